using System;
using System.Data;
using FirebirdSql.Data.FirebirdClient;

namespace CV4.Data.DataProvider
{
    /// <summary>
    /// Runs one parameterized statement on its own connection, as the other providers do.
    /// </summary>
    internal static class DbHelper
    {
        public static FbParameter Parameter(string name, object value)
        {
            return new FbParameter(name, value ?? DBNull.Value);
        }

        /// <summary>
        /// Runs the statement and returns its first value (the id of an INSERT ... RETURNING),
        /// or null.
        /// </summary>
        public static object Execute(string sql, params FbParameter[] parameters)
        {
            var security = new Security();
            try
            {
                security.Connect(Security.Database.MiConsultorio);
                var command = new FbCommand(sql, security.Connection) { CommandType = CommandType.Text };
                command.Parameters.AddRange(parameters);
                return command.ExecuteScalar();
            }
            finally
            {
                security.Disconnect();
            }
        }

        public static DataTable Query(string sql, params FbParameter[] parameters)
        {
            var security = new Security();
            try
            {
                security.Connect(Security.Database.MiConsultorio);
                var command = new FbCommand(sql, security.Connection) { CommandType = CommandType.Text };
                command.Parameters.AddRange(parameters);
                var table = new DataTable("TABLE");
                new FbDataAdapter(command).Fill(table);
                return table;
            }
            finally
            {
                security.Disconnect();
            }
        }

        public static int ToInt(object value)
        {
            return Convert.IsDBNull(value) || value == null ? 0 : Convert.ToInt32(value);
        }

        public static DateTime ToDate(object value)
        {
            return Convert.IsDBNull(value) || value == null ? DateTime.Parse(Functions.DefaultDate) : Convert.ToDateTime(value);
        }

        /// <summary>
        /// The default date stands for no date and is stored as NULL.
        /// </summary>
        public static object FromDate(DateTime value)
        {
            return Functions.IsDefaultDate(value) ? (object)DBNull.Value : value;
        }
    }
}
