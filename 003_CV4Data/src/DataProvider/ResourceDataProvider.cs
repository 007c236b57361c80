/*
 * Maps rows of the Firebird table TBL_RESOURCE to Resource entities and writes them back. Reads go
 * through the base class's GetDataSet and then the row mapper Get(DataRow), and the single-row and
 * list reads skip rows whose ISDELETED is not 0. Add takes a new key from the TBL_RESOURCE_ID_GEN
 * generator and inserts a row holding only the key and the user id, so the remaining columns are
 * written by a later Save. Remove is a soft delete done through Save. Every write opens its own
 * Security connection and disconnects in a finally block.
 */
using System;
using System.Collections.Generic;
using CV4.Core.Entities;
using System.Data;
using CV4.Data.Extensions;

namespace CV4.Data.DataProvider
{
    public class ResourceDataProvider : BaseDataProvider<Resource>
    {

        #region IResourceDataProvider Members


        /// <summary>
        /// UNIQUEID, USUARIOID and RESOURCENAME are read without a DBNull check, so a NULL in
        /// either int column makes the cast throw. The nullable columns below are copied only when
        /// present; otherwise the entity keeps its default values.
        /// </summary>
        public override Resource Get(DataRow row)
        {
            Resource resource;
            resource = new Resource
                {
                    Id = (int)row["UNIQUEID"],
                    UsuarioId = (int)row["USUARIOID"],
                    ResourceName = row["RESOURCENAME"].ToString()
                };
            if (!Convert.IsDBNull(row["COLOR"])) resource.Color = (int)row["COLOR"];
            // Convert.ToByte throws OverflowException for any stored value outside 0–255.
            if (!Convert.IsDBNull(row["IMAGE"])) resource.Image = Convert.ToByte(row["IMAGE"]);
            if (!Convert.IsDBNull(row["CUSTOMERFIELD1"])) resource.CustomerField1 = Convert.ToByte(row["CUSTOMERFIELD1"]);
            
            // Any conversion failure, including a NULL date (DBNull cannot be converted to
            // DateTime), falls back to Functions.DefaultDate.
            try
            {
                resource.FechaDeCreacion = Convert.ToDateTime(row["FECHADECREACION"]);
            }
            catch
            {
                resource.FechaDeCreacion = DateTime.Parse(Functions.DefaultDate);
            }

            // The unboxing cast needs the column to arrive as a 16-bit value; any other type
            // throws.
            if (!Convert.IsDBNull(row["ISDELETED"])) resource.IsDeleted = (short)row["ISDELETED"];

            return resource;
        }

        /// <summary>
        /// Never returns null. When no non-deleted row matches, the result is a fresh Resource with
        /// Id 0, so callers test Id. For example, a row with UNIQUEID 7 and ISDELETED = 1 gives Id
        /// 0.
        /// </summary>
        public override Resource Get(int id)
        {
            string strQueryMain;
            DataSet dataSet;

            Resource resource = new Resource();

            strQueryMain = string.Format("SELECT FIRST 1 * FROM TBL_RESOURCE WHERE UNIQUEID = {0} AND ISDELETED = 0;", id);

            dataSet = GetDataSet(strQueryMain);

            if (dataSet.Tables[0].Rows.Count > 0)
            {
                resource = Get(dataSet.Tables[0].Rows[0]);
            }

            return resource;
        }

        /// <summary>
        /// No ORDER BY is given, so the list follows whatever order the database returns.
        /// </summary>
        public override IList<Resource> Get()
        {
            const string strQuery = "SELECT * FROM TBL_RESOURCE WHERE ISDELETED = 0;" ;

            DataSet dataSet;
            List<Resource> lista = new List<Resource>();

            dataSet = GetDataSet(strQuery);

            if (dataSet.Tables[0].Rows.Count > 0)
            {
                Resource Resource;
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    Resource = Get(row);
                    lista.Add(Resource);
                }

            }
            return lista;
        }

        /// <summary>
        /// Id 0 means the entity was never added, so nothing is written and the object comes back
        /// unchanged.
        /// </summary>
        public override Resource Save(Resource resource)
        {
            if (resource.Id == 0)
            {
                return resource;
            }

            string strQuery = @"UPDATE    TBL_RESOURCE 	  
                SET 	    USUARIOID = @USUARIOID,
                            RESOURCENAME = @RESOURCENAME,
                            COLOR = @COLOR,
                            IMAGE = @IMAGE,                            
                            CUSTOMERFIELD1 = @CUSTOMERFIELD1,
                            ISDELETED = @ISDELETED
                WHERE       UNIQUEID = @UNIQUEID;";

            // Only the stored value is stripped of special characters; the entity keeps the
            // original name.
            string resourceName = Functions.RemoveSpecialCharacters(resource.ResourceName);

            var customerField1 = resource.CustomerField1;

            Security sec = new Security();
            sec.Connect(Security.Database.MiConsultorio);

            FirebirdSql.Data.FirebirdClient.FbTransaction transaction = sec.Connection.BeginTransaction();

            FirebirdSql.Data.FirebirdClient.FbCommand fbCommand = new FirebirdSql.Data.FirebirdClient.FbCommand(strQuery, sec.Connection, transaction)
            {
                CommandType = CommandType.Text
            };
            fbCommand.Parameters.AddWithValue("@USUARIOID", resource.UsuarioId);
            // Null values are turned into DBNull.Value so that the column is set to SQL NULL.
            fbCommand.Parameters.AddWithValue("@RESOURCENAME", (object)resourceName ?? DBNull.Value);
            fbCommand.Parameters.AddWithValue("@COLOR", (object)resource.Color ?? DBNull.Value);
            fbCommand.Parameters.AddWithValue("@IMAGE", (object)resource.Image ?? DBNull.Value);
            fbCommand.Parameters.AddWithValue("@CUSTOMERFIELD1", (object)customerField1 ?? DBNull.Value);
            fbCommand.Parameters.AddWithValue("@ISDELETED", resource.IsDeleted);
            fbCommand.Parameters.AddWithValue("@UNIQUEID", resource.Id);
            try
            {
                // The update is committed only if ExecuteNonQuery returns without throwing.
                fbCommand.ExecuteNonQuery();
                transaction.Commit();
                transaction.Dispose();
            }
            finally
            {
                sec.Disconnect();
            }

            return resource;
        }

        /// <summary>
        /// Every column is rewritten, so any other unsaved changes on the entity are persisted too.
        /// An entity with Id 0 is not persisted at all, because Save returns early.
        /// </summary>
        public override void Remove(Resource resource)
        {
            resource.IsDeleted = 1;
            Save(resource);
        }

        /// <summary>
        /// GEN_ID increments the generator by one outside any transaction. The insert then runs in
        /// its own transaction. If the reader yields no row, the resource is returned with its
        /// previous Id.
        /// </summary>
        public override Resource Add(Resource resource)
        {
            Security sec = new Security();
            sec.Connect(Security.Database.MiConsultorio);

            FirebirdSql.Data.FirebirdClient.FbCommand fbCmd = new FirebirdSql.Data.FirebirdClient.FbCommand
                ("SELECT GEN_ID(TBL_RESOURCE_ID_GEN,1) AS ID FROM rdb$database; ", sec.Connection)
            {
                CommandType = CommandType.Text
            };

            try
            {
                FirebirdSql.Data.FirebirdClient.FbDataReader fbDataReader = fbCmd.ExecuteReader();

                if (fbDataReader.Read())
                {
                    var id = Convert.ToInt32(fbDataReader["ID"]);
                    var strQuery = @"INSERT INTO TBL_RESOURCE (UNIQUEID, USUARIOID) 
                                        VALUES ({0}, {1});";
                    strQuery = string.Format(strQuery, id, resource.UsuarioId);
                    FirebirdSql.Data.FirebirdClient.FbTransaction fbTransaction = sec.Connection.BeginTransaction();
                    fbCmd = new FirebirdSql.Data.FirebirdClient.FbCommand(strQuery, sec.Connection, fbTransaction)
                    {
                        CommandType = CommandType.Text
                    };
                    fbCmd.ExecuteNonQuery();
                    fbTransaction.Commit();
                    fbTransaction.Dispose();
                    // The Id is assigned only after the commit has succeeded.
                    resource.Id = id;
                }
            }
            finally
            {
                sec.Disconnect();
            }

            return resource;
        }

        public Resource GetByUsuarioId(int usuarioId)
        {
            // The as cast works because Get() builds a List<Resource>. Find returns the first
            // match in query order, or null.
            List<Resource> resources = Get() as List<Resource>;
            return resources.Find(r => r.UsuarioId == usuarioId);
        }

        /// <summary>
        /// Sets the last resource's ID as the generator's initial value
        /// </summary>
        public void UpdateGeneratorToLastResource()
        {
            // Get the non-deleted resources
            IList<Resource> resources = Get();

            // Do generator fix only if there are resources
            int count = resources.Count;
            if (count > 0)
            {
                // "Last" means last in query order, which has no ORDER BY, so it need not be the
                // highest Id. After RESTART WITH 42, the next GEN_ID(...,1) in Add yields 43.
                Resource lastResource = resources[resources.Count - 1];
                if (lastResource != null)
                {
                    // Connect to db
                    Security security = new Security();
                    security.Connect(Security.Database.MiConsultorio);

                    // Query
                    string strQuery = string.Format("ALTER SEQUENCE TBL_RESOURCE_ID_GEN RESTART WITH {0};", lastResource.Id);

                    FirebirdSql.Data.FirebirdClient.FbCommand cmd = new FirebirdSql.Data.FirebirdClient.FbCommand(strQuery, security.Connection)
                    {
                        CommandType = CommandType.Text
                    };
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    finally
                    {
                        security.Disconnect();
                    }
                }
            }
        }

        #endregion
    }
}
