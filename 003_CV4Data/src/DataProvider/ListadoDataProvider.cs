/*
 * Reads and edits four lookup lists in the MiConsultorio Firebird database, each kept in its own
 * table and chosen by a Listado value. Each method opens a fresh Security connection, runs one
 * statement and disconnects. Only reads are wrapped in try/finally. Rows are soft-deleted through
 * an ISDELETED flag that every listing query filters on, and CanBeDeleted reports the one list
 * that Delete handles.
 */
using System;
using System.Data;
using CV4.Core;
using CV4.Core.Enums;
using FirebirdSql.Data.FirebirdClient;

namespace CV4.Data.DataProvider
{
    public class ListadoDataProvider
    {
        /// <summary>
        /// Backing field for Instance; null until the first read.
        /// </summary>
        private static ListadoDataProvider _instance;

        public static ListadoDataProvider Instance
        {
            // Built on the first read of Instance and returned again on every later read.
            get { return _instance ?? (_instance = new ListadoDataProvider()); }
        }

        /// <summary>
        /// Returns a DataSet whose "TABLE" table has ID and DESCRIPCION columns for the chosen
        /// list, with live rows only, sorted by description.
        /// </summary>
        public DataSet GetListado(Listado type)
        {
            var sql = GetListadoSql(type);
            var dataSet = new DataSet();
            // A Listado with no query returns an empty DataSet holding no tables, and no
            // connection is opened.
            if (!string.IsNullOrEmpty(sql))
            {
                var security = new Security();
                security.Connect(Security.Database.MiConsultorio);
                var query = new FbCommand(sql, security.Connection) { CommandType = CommandType.Text };
                try
                {
                    var da = new FbDataAdapter(query);
                    da.Fill(dataSet, "TABLE");
                }
                finally
                {
                    // Disconnects even when Fill throws, so a failed read does not leave the
                    // connection open.
                    security.Disconnect();
                }
            }
            return dataSet;
        }

        /// <summary>
        /// Renames one row of the chosen list. For example, Save(Listado.Categoria, 7, "x") sets
        /// PARAMETRO to the cleaned "x" where PARAMETROID = 7. Always returns true, because any
        /// failure surfaces as an exception.
        /// </summary>
        public bool Save(Listado type, int id, string value)
        {
            // The stored text is whatever Functions.RemoveSpecialCharacters returns, not the
            // caller's raw string.
            value = Functions.RemoveSpecialCharacters(value);
            var sql = string.Empty;
            switch (type)
            {
                case Listado.AjusteCargo:
                    sql = "UPDATE LK_CARGO_CONCEPTO SET DESCRIPCION = @value WHERE CONCEPTOID = @id;";
                    break;
                case Listado.TipoCargo:
                    sql = "UPDATE LK_CARGO_TIPO SET DESCRIPCION = @value WHERE CARGO_TIPOID = @id;";
                    break;
                case Listado.Categoria:
                    sql = "UPDATE LK_PARAMETRO SET PARAMETRO = @value WHERE PARAMETROID = @id;";
                    break;
                case Listado.FormaPago:
                    sql = "UPDATE LK_FORMA_PAGO SET DESCRIPCION = @value WHERE FORMAPAGOID = @id;";
                    break;
            }

            var security = new Security();
            security.Connect(Security.Database.MiConsultorio);
            var command = new FbCommand(sql, security.Connection) { CommandType = CommandType.Text };
            // Both values are bound as parameters instead of being spliced into the SQL. A null
            // result is bound as an empty string.
            command.Parameters.AddWithValue("@value", value ?? string.Empty);
            command.Parameters.AddWithValue("@id", id);
            command.ExecuteNonQuery();
            security.Disconnect();

            return true;
        }

        /// <summary>
        /// Inserts only the description column for the chosen list and always returns true. The new
        /// row's ID is not returned to the caller.
        /// </summary>
        public bool Add(Listado type, string value)
        {
            value = Functions.RemoveSpecialCharacters(value);
            var sql = string.Empty;
            switch (type)
            {
                case Listado.AjusteCargo:
                    sql = "INSERT INTO LK_CARGO_CONCEPTO(DESCRIPCION) VALUES (@value);";
                    break;
                case Listado.TipoCargo:
                    sql = "INSERT INTO LK_CARGO_TIPO(DESCRIPCION) VALUES(@value);";
                    break;
                case Listado.Categoria:
                    sql = "INSERT INTO LK_PARAMETRO(PARAMETRO) VALUES(@value);";
                    break;
                case Listado.FormaPago:
                    sql = "INSERT INTO LK_FORMA_PAGO(DESCRIPCION) VALUES(@value);";
                    break;
            }

            var security = new Security();
            security.Connect(Security.Database.MiConsultorio);
            var command = new FbCommand(sql, security.Connection) { CommandType = CommandType.Text };
            command.Parameters.AddWithValue("@value", value ?? string.Empty);
            command.ExecuteNonQuery();
            security.Disconnect();

            return true;
        }

        /// <summary>
        /// Soft-deletes a Categoria row by setting ISDELETED = 1. The row then drops out of
        /// GetListado, whose queries keep only ISDELETED = 0.
        /// </summary>
        public bool Delete(Listado type, int id)
        {
            var sql = String.Empty;
            switch (type)
            {
                case Listado.Categoria:
                    sql = "UPDATE LK_PARAMETRO SET ISDELETED = 1 WHERE PARAMETROID = " + id +";";
                    break;
            }

            var security = new Security();
            security.Connect(Security.Database.MiConsultorio);
            var command = new FbCommand(sql, security.Connection) { CommandType = CommandType.Text };
            command.ExecuteNonQuery();
            security.Disconnect();

            return true;
        }

        /// <summary>
        /// Maps each Listado value to its listing SELECT. Any other value yields an empty string.
        /// </summary>
        private static string GetListadoSql(Listado type)
        {
            var sql = string.Empty;
            switch (type)
            {
                case Listado.AjusteCargo:
                    sql = "SELECT CONCEPTOID AS ID, DESCRIPCION FROM LK_CARGO_CONCEPTO WHERE ISDELETED = 0 ORDER BY DESCRIPCION;";
                    break;
                case Listado.TipoCargo:
                    sql = "SELECT CARGO_TIPOID AS ID, DESCRIPCION FROM LK_CARGO_TIPO WHERE ISDELETED = 0 ORDER BY DESCRIPCION;";
                    break;
                case Listado.Categoria:
                    // PARAMETRO is aliased to DESCRIPCION so that all four lists share the same
                    // column shape.
                    sql = "SELECT PARAMETROID AS ID, PARAMETRO AS DESCRIPCION FROM LK_PARAMETRO WHERE ISDELETED = 0 ORDER BY PARAMETRO;";
                    break;
                case Listado.FormaPago:
                    sql = "SELECT FORMAPAGOID AS ID, DESCRIPCION FROM LK_FORMA_PAGO WHERE ISDELETED = 0 ORDER BY DESCRIPCION;";
                    break;
            }
            return sql;
        }

        /// <summary>
        /// Returns true only for Categoria, the one list that Delete has a statement for.
        /// </summary>
        public bool CanBeDeleted(Listado type)
        {
            switch (type)
            {
                case Listado.AjusteCargo:
                case Listado.TipoCargo:
                case Listado.FormaPago:
                    return false;
                case Listado.Categoria:
                    return true;
                default:
                    return false;
            }
        }
    }
}
