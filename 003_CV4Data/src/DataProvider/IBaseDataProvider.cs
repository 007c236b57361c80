/*
 * Declares the generic contract for entity data providers and an abstract base that supplies
 * shared query helpers. Subclasses implement the six abstract members. List runs a parameterized
 * query through DbHelper and maps each row with the subclass's Get(DataRow). GetDataSet connects
 * to MiConsultorio through Security, runs the SQL as a stored procedure or as text depending on
 * its name, fills a DataSet and disconnects. ToDataSet turns any list of objects into a one-table
 * DataSet by reflection.
 */
using System;
using System.Collections.Generic;
using CV4.Core.Entities;
using FirebirdSql.Data.FirebirdClient;
using System.Data;
using System.Reflection;

namespace CV4.Data.DataProvider
{
    /// <summary>
    /// Clase abstracta para acceso a datos
    /// Implementacion del patron Layer Super Type.
    /// </summary>
    public interface IBaseDataProvider<T> where T : BaseEntity
    {
        /// <summary>
        /// Maps one DataRow to an entity; List in the base class relies on this overload.
        /// </summary>
        T Get(DataRow row);

        T Get(int id);

        /// <summary>
        /// Busca todas las entidades T.
        /// </summary>
        /// <returns></returns>
        IList<T> Get();

        T Save(T entity);

        void Remove(T entity);

        T Add(T entity);
    }

    public abstract class BaseDataProvider<T> : IBaseDataProvider<T> where T : BaseEntity
    {
        public abstract T Get(System.Data.DataRow row);

        public abstract T Get(int id);

        public abstract IList<T> Get();

        public abstract T Save(T entity);

        public abstract void Remove(T entity);

        public abstract T Add(T entity);

        /// <summary>
        /// The entities of the rows that a parameterized query returns.
        /// </summary>
        protected List<T> List(string sql, params FbParameter[] parameters)
        {
            var list = new List<T>();
            foreach (DataRow row in DbHelper.Query(sql, parameters).Rows)
            {
                // The subclass's Get(DataRow) builds each entity, so the list order matches the
                // row order of the query result.
                list.Add(Get(row));
            }

            return list;
        }

        public DataSet GetDataSet(string sql)
        {
            var securityParameters = new List<FbParameter>();
            return GetDataSet(sql, securityParameters);
        }

        public DataSet GetDataSet(string sql, IList<FbParameter> parameters)
        {
            var dataSet = new DataSet();
            var security = new Security();

            try
            {
                security.Connect(Security.Database.MiConsultorio);
                // Names starting with SP_ or RP_ run as stored procedures, and anything else runs
                // as plain SQL text. The prefix check is case-sensitive.
                CommandType type = (sql.StartsWith("SP_") || sql.StartsWith("RP_")) ? CommandType.StoredProcedure : CommandType.Text;
                var selectCommand = new FbCommand(sql, security.Connection) { CommandType = type };

                if (parameters.Count > 0)
                {
                    foreach (var parameter in parameters)
                    {
                        selectCommand.Parameters.Add(parameter);
                    }
                }

                var adapter = new FbDataAdapter(selectCommand);
                // Fill without a table name puts the first result set in a table named "Table".
                adapter.Fill(dataSet);
                return dataSet;
            }
            finally
            {
                // The finally block runs after the return value is computed, so the filled DataSet
                // is handed back after Disconnect.
                security.Disconnect();
            }
        }

        ///   <summary>
        ///   Creates a dataset from a generic list which contains collections of properties of an object.
        ///   </summary>
        ///   <typeparam name="T">typename</typeparam>
        ///   <param name="list"></param>
        ///   <returns></returns>
        public DataSet ToDataSet<T>(IList<T> list)
        {
            // This method's T is its own type parameter and hides the class's entity type, so it
            // accepts a list of any type.
            var type = typeof(T);
            var dataSet = new DataSet();
            var table = new DataTable("TABLE");
            dataSet.Tables.Add(table);

            foreach (var prop in type.GetProperties())
            {
                // Nullable types are unwrapped, and enums get a string column while other types
                // keep their own: int? becomes an Int32 column.
                var u = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                var t = u;
                if (u.BaseType != null && u.BaseType.FullName != null)
                {
                    t = System.Type.GetType(u.BaseType.FullName) == typeof(System.Enum) ? System.Type.GetType("System.String") : u;
                }

                // A property name that appears twice, such as a hidden base property, adds its
                // column only once.
                if (!table.Columns.Contains(prop.Name))
                {
                    table.Columns.Add(prop.Name, t);
                }
            }

            foreach (var item in list)
            {
                var row = table.NewRow();

                foreach (var prop in type.GetProperties())
                {
                    // Null values become DBNull, and any DateTime that Functions.IsDefaultDate
                    // accepts is also replaced by DBNull.
                    row[prop.Name] = prop.GetValue(item, null) ?? System.DBNull.Value;
                    if (row[prop.Name].GetType() == typeof (System.DateTime) && Functions.IsDefaultDate(System.Convert.ToDateTime(row[prop.Name])))
                    {
                        row[prop.Name] = System.DBNull.Value;
                    }
                }

                table.Rows.Add(row);
            }

            return dataSet;
        }
    }
}
