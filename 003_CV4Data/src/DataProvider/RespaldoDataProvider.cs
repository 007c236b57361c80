/*
 * Maps rows of TBL_RESPALDO to Respaldo backup records and runs Firebird backup and restore
 * through the client's service classes. Reads use the base class's GetDataSet and Get(DataRow).
 * Add reserves a PKID from TBL_RESPALDO_PKID_GEN and inserts a bare row, and Save then fills
 * ARCHIVO, EXITOSO and FECHARECOMENDADA. Remove deletes the row outright rather than flagging it.
 * BackUp and Restore connect as Sysdba only to obtain a connection string, which they hand to
 * FbBackup or FbRestore, and both route progress lines to Security.ServiceOutput.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CV4.Core.Entities;
using CV4.Data.Extensions;

namespace CV4.Data.DataProvider
{
    public class RespaldoDataProvider : BaseDataProvider<Respaldo>
    {
        #region IRespaldoDataProvider Members

        /// <summary>
        /// If any initializer in the first block throws, for example on a NULL FECHARECOMENDADA,
        /// the whole object is rebuilt with the default date. The second block still casts PKID and
        /// parses EXITOSO, so a bad value in either of them throws out of this method.
        /// </summary>
        public override Respaldo Get(DataRow row)
        {
            Respaldo respaldo;
            try
            {
                respaldo = new Respaldo
                    {
                        Id = (int) row["PKID"],
                        Archivo = row["ARCHIVO"].ToString(),
                        FechaRecomendada = Convert.ToDateTime(row["FECHARECOMENDADA"]),
                        Exitoso = (Respaldo.Result) Enum.Parse(typeof (Respaldo.Result), row["EXITOSO"].ToString()),
                    };
            }
            catch
            {
                respaldo = new Respaldo
                    {
                        Id = (int) row["PKID"],
                        Archivo = row["ARCHIVO"].ToString(),
                        FechaRecomendada = DateTime.Parse(Functions.DefaultDate),
                        Exitoso = (Respaldo.Result)Enum.Parse(typeof(Respaldo.Result), row["EXITOSO"].ToString()),
                    };
            }

            // A separate try lets a bad creation date fall back on its own, leaving the fields
            // already mapped intact.
            try
            {
                respaldo.FechaDeCreacion = Convert.ToDateTime(row["FECHADECREACION"]);
            }
            catch
            {
                respaldo.FechaDeCreacion = DateTime.Parse(Functions.DefaultDate);
            }

            return respaldo;
        }

        /// <summary>
        /// No deletion filter is applied. A missing row yields a new Respaldo with Id 0 rather than
        /// null.
        /// </summary>
        public override Respaldo Get(int id)
        {
            string strQueryMain;
            DataSet dataSet;

            Respaldo respaldo = new Respaldo();

            strQueryMain = string.Format("SELECT FIRST 1 * FROM TBL_RESPALDO WHERE PKID = {0};", id);

            dataSet = GetDataSet(strQueryMain);

            if (dataSet.Tables[0].Rows.Count > 0)
            {
                respaldo = Get(dataSet.Tables[0].Rows[0]);
            }

            return respaldo;
        }

        public override IList<Respaldo> Get()
        {
            // Returns every row, since backup records are removed physically.
            const string strQuery = "SELECT * FROM TBL_RESPALDO;";

            DataSet dataSet;
            List<Respaldo> lista = new List<Respaldo>();

            dataSet = GetDataSet(strQuery);

            if (dataSet.Tables[0].Rows.Count > 0)
            {
                Respaldo respaldo;
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    respaldo = Get(row);
                    lista.Add(respaldo);
                }
            }
            return lista;
        }

        /// <summary>
        /// Id 0 means not yet added, so nothing is written. FECHADECREACION is not part of the
        /// update.
        /// </summary>
        public override Respaldo Save(Respaldo respaldo)
        {
            if (respaldo.Id == 0)
            {
                return respaldo;
            }

            string strQuery = @"UPDATE    TBL_RESPALDO 
                 SET        ARCHIVO             = @ARCHIVO,
                            EXITOSO             = @EXITOSO,
                            FECHARECOMENDADA    = @FECHARECOMENDADA
                WHERE       PKID                = @PKID;";

            string respaldoFile = Functions.RemoveSpecialCharacters(respaldo.Archivo);
            // The date is sent as a DateTime: the "MM-dd-yy" text of ToFirebirdCompatible was parsed
            // back with the current culture (es-MX swaps day and month) and a two-digit year.
            object respaldoDay = respaldo.FechaRecomendada;
            Security sec = new Security();
            sec.Connect(Security.Database.MiConsultorio);

            FirebirdSql.Data.FirebirdClient.FbTransaction transaction = sec.Connection.BeginTransaction();

            FirebirdSql.Data.FirebirdClient.FbCommand fbCommand = new FirebirdSql.Data.FirebirdClient.FbCommand(strQuery, sec.Connection, transaction)
            {
                CommandType = CommandType.Text
            };
            fbCommand.Parameters.AddWithValue("@ARCHIVO", (object)respaldoFile ?? DBNull.Value);
            // The enum is stored as its integer value, which Get(DataRow) reads back as numeric
            // text.
            fbCommand.Parameters.AddWithValue("@EXITOSO", (int) respaldo.Exitoso);
            fbCommand.Parameters.AddWithValue("@FECHARECOMENDADA", (object)respaldoDay ?? DBNull.Value);
            fbCommand.Parameters.AddWithValue("@PKID", respaldo.Id);
            try
            {
                fbCommand.ExecuteNonQuery();
                transaction.Commit();
                transaction.Dispose();
            }
            finally
            {
                sec.Disconnect();
            }

            return respaldo;
        }

        /// <summary>
        /// Deletes the row in its own transaction, committed only after the statement succeeds.
        /// With Id 0, nothing is removed unless a row actually has PKID 0.
        /// </summary>
        public override void Remove(Respaldo respaldo)
        {
            string strQuery = string.Format("DELETE FROM TBL_RESPALDO WHERE PKID = {0};", respaldo.Id);

            Security sec = new Security();
            sec.Connect(Security.Database.MiConsultorio);

            FirebirdSql.Data.FirebirdClient.FbTransaction transaction = sec.Connection.BeginTransaction();

            FirebirdSql.Data.FirebirdClient.FbCommand fbCommand = new FirebirdSql.Data.FirebirdClient.FbCommand(strQuery, sec.Connection, transaction)
            {
                CommandType = CommandType.Text
            };
            try
            {
                fbCommand.ExecuteNonQuery();
                transaction.Commit();
                transaction.Dispose();
            }
            finally
            {
                sec.Disconnect();
            }
        }

        /// <summary>
        /// The generator value is consumed as soon as GEN_ID runs, even if the insert that follows
        /// fails. If the reader returns no row, the record keeps its previous Id.
        /// </summary>
        public override Respaldo Add(Respaldo respaldo)
        {
            Security sec = new Security();
            sec.Connect(Security.Database.MiConsultorio);

            FirebirdSql.Data.FirebirdClient.FbCommand fbCmd = new FirebirdSql.Data.FirebirdClient.FbCommand
                ("SELECT GEN_ID(TBL_RESPALDO_PKID_GEN,1) AS ID FROM rdb$database; ", sec.Connection)
            {
                CommandType = CommandType.Text
            };

            try
            {
                FirebirdSql.Data.FirebirdClient.FbDataReader fbDataReader = fbCmd.ExecuteReader();

                if (fbDataReader.Read())
                {
                    var id = Convert.ToInt32(fbDataReader["ID"]);
                    var strQuery = @"INSERT INTO TBL_RESPALDO (PKID) VALUES ({0});";
                    strQuery = string.Format(strQuery, id);
                    FirebirdSql.Data.FirebirdClient.FbTransaction fbTransaction = sec.Connection.BeginTransaction();
                    fbCmd = new FirebirdSql.Data.FirebirdClient.FbCommand(strQuery, sec.Connection, fbTransaction)
                    {
                        CommandType = CommandType.Text
                    };
                    fbCmd.ExecuteNonQuery();
                    fbTransaction.Commit();
                    fbTransaction.Dispose();
                    respaldo.Id = id;
                }
            }
            finally
            {
                sec.Disconnect();
            }

            return respaldo;
        }

        /// <summary>
        /// The Sysdba connection serves only to produce a connection string; FbBackup opens its own
        /// service attachment from it.
        /// </summary>
        public void BackUp(string fileName)
        {
            FirebirdSql.Data.Services.FbBackup backupSvc = new FirebirdSql.Data.Services.FbBackup();

            Security sec = new Security();

            try
            {
                sec.Connect(Security.Database.MiConsultorio, Security.DatabaseUser.Sysdba);

                backupSvc.ConnectionString = sec.Connection.ConnectionString;

                backupSvc.BackupFiles.Add(new FirebirdSql.Data.Services.FbBackupFile(fileName, 2048));

                backupSvc.Verbose = true;

                // IgnoreLimbo tells the backup to skip limbo transactions instead of stopping on
                // them.
                backupSvc.Options = FirebirdSql.Data.Services.FbBackupFlags.IgnoreLimbo;

                // With Verbose set, every line of service output is passed to this handler while
                // Execute runs.
                backupSvc.ServiceOutput += new EventHandler<FirebirdSql.Data.Services.ServiceOutputEventArgs>(Security.ServiceOutput);

                backupSvc.Execute();
            }
            finally
            {
                sec.Disconnect();
            }
        }


        /// <summary>
        /// The connection string is captured first. Then this connection and all others are closed
        /// before the restore starts, because Replace overwrites the database file in place.
        /// </summary>
        public void Restore(string fileName)
        {
            Security sec = new Security();

            try
            {
                FirebirdSql.Data.Services.FbRestore restoreSvc = new FirebirdSql.Data.Services.FbRestore();

                sec.Connect(Security.Database.MiConsultorio, Security.DatabaseUser.Sysdba);

                string strConnectionString = sec.Connection.ConnectionString;

                sec.Disconnect();
                sec.CloseAllConnections();

                restoreSvc.ConnectionString = strConnectionString;

                restoreSvc.BackupFiles.Add(new FirebirdSql.Data.Services.FbBackupFile(fileName, 2048));

                restoreSvc.Verbose = true;

                // The restored database is created with 4096-byte pages.
                restoreSvc.PageSize = 4096;

                // Create together with Replace restores into a new file or replaces the existing
                // database.
                restoreSvc.Options = FirebirdSql.Data.Services.FbRestoreFlags.Create | FirebirdSql.Data.Services.FbRestoreFlags.Replace;

                restoreSvc.ServiceOutput += new EventHandler<FirebirdSql.Data.Services.ServiceOutputEventArgs>(Security.ServiceOutput);

                restoreSvc.Execute();
            }
            finally
            {
                // Runs on every path, including when Connect or Execute throws. On the normal
                // path, the connection was already closed before the restore began.
                sec.Disconnect();
            }
        }

        #endregion
    }
}
