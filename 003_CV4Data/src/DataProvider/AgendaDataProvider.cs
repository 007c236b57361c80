/*
 * Loads appointment and resource data from the MiConsultorio Firebird database. GetAppointments
 * and LoadResources each connect through Security, fill one table of a new ds_agenda and
 * disconnect in a finally block. LoadAppointments builds a filtered query and returns the data
 * together with an adapter whose generated commands can write changes back. Its RowUpdated handler
 * copies the generated appointment id into each row after it is inserted.
 */
namespace CV4.Data.DataProvider
{
    using FirebirdSql.Data.FirebirdClient;
    using System;
    using System.Data;
    using CV4.Core;
    using CV4.Core.Entities;
    using CV4.Data.DataSets;
    using CV4.Data.Model;

    public class AgendaDataProvider
    {
        /// <summary>
        /// Gets the main dataset.
        /// </summary>
        /// <returns></returns>
        public ds_agenda GetAppointments()
        {
            var dataSet = new ds_agenda();
            var security = new Security();

            try
            {
                security.Connect(Security.Database.MiConsultorio);
                // Returns every appointment row with no filter.
                const string sql = "SELECT * FROM TBL_APPOINTMENT;";
                var selectCommand = new FbCommand(sql, security.Connection) { CommandType = CommandType.Text };
                var adapter = new FbDataAdapter(selectCommand);
                adapter.Fill(dataSet, "dt_tbl_appointment");
            }
            finally
            {
                // Disconnect runs even if Fill throws.
                security.Disconnect();
            }

            return dataSet;
        }

        public ds_agenda LoadResources(Recepcionista recepcionista, int resourceId)
        {
            var dataSet = new ds_agenda();
            var security = new Security();

            try
            {
                security.Connect(Security.Database.MiConsultorio);
                var selectCommand = new FbCommand("SP_APPOINTMENT_SEL_RESOURCES", security.Connection)
                {
                    CommandType = CommandType.StoredProcedure
                };

                var usuarioId = new FbParameter { ParameterName = "USUARIOID_IN" };
                var resourceIdParam = new FbParameter { ParameterName = "RESOURCEID_IN" };

                if (recepcionista != null)
                {
                    // With a receptionist, a positive resourceId that differs from the
                    // receptionist's own id sends both values: receptionist 3 with resource 7
                    // gives USUARIOID_IN 3 and RESOURCEID_IN 7.
                    if (resourceId > 0 && recepcionista.Id != resourceId)
                    {
                        usuarioId.Value = recepcionista.Id;
                        resourceIdParam.Value = resourceId;
                    }
                    else
                    {
                        // Otherwise RESOURCEID_IN is null. USUARIOID_IN is null for resourceId 0,
                        // the receptionist's id for a negative resourceId, and resourceId itself
                        // when the two match: receptionist 3 with resource 3 gives 3, and with
                        // resource 0 gives null.
                        usuarioId.Value = resourceId == 0 ? DBNull.Value : (object)(recepcionista.Id != resourceId ? recepcionista.Id : resourceId);
                        resourceIdParam.Value = DBNull.Value;
                    }
                }
                else
                {
                    // Without a receptionist, resourceId 0 becomes null and any other value is
                    // passed through unchanged.
                    usuarioId.Value = resourceId == 0 ? DBNull.Value : (object)resourceId;
                    resourceIdParam.Value = DBNull.Value;
                }

                usuarioId.FbDbType = FbDbType.Integer;
                usuarioId.Direction = ParameterDirection.Input;
                
                resourceIdParam.FbDbType = FbDbType.Integer;
                resourceIdParam.Direction = ParameterDirection.Input;

                selectCommand.Parameters.Add(usuarioId);
                selectCommand.Parameters.Add(resourceIdParam);
                
                var adapter = new FbDataAdapter(selectCommand);
                adapter.Fill(dataSet, "dt_tbl_resource");
            }
            finally
            {
                security.Disconnect();
            }

            return dataSet;
        }

        /// <summary>
        /// Each LoadAppointments call replaces both, so they hold only the most recent adapter and
        /// dataset.
        /// </summary>
        private FbDataAdapter _adapterAppointments;
        private DataSet _dataSetAppointments;

        /// <summary>
        /// Loads the appointments.
        /// </summary>
        /// <returns></returns>
        public DataSetAdapter LoadAppointments(Medico medico, Recepcionista recepcionista, int resourceId)
        {
            // The base query keeps appointments whose patient is not deleted and appointments with
            // no patient. The 1 = 1 clause lets each filter below begin with AND.
            var sql = @"SELECT    TBL_APPOINTMENT.*  
                    FROM	  TBL_APPOINTMENT	
			                    LEFT OUTER JOIN TBL_PACIENTE
            	                    ON TBL_APPOINTMENT.PACIENTEID = TBL_PACIENTE.PACIENTEID
                    WHERE 	1 = 1
		            AND (TBL_PACIENTE.ISDELETED = 0 OR TBL_APPOINTMENT.PACIENTEID IS NULL) ";

            if (medico != null)
            {
                // A doctor overrides the resourceId argument with the doctor's own id, and the
                // filter is added only when that id is positive.
                resourceId = medico.Id;
                if (resourceId > 0)
                    sql = sql + "AND   USUARIOID = " + resourceId + " ";
            }

            if (recepcionista != null)
            {
                // A receptionist sees their own appointments plus those of doctors linked to their
                // user id in TBL_PACIENTE_ACCESO. When both a doctor and a receptionist are given,
                // both filters apply.
                sql = sql + "AND    (USUARIOID = " + recepcionista.Id + " ";
                sql = sql + "OR     USUARIOID IN (SELECT TBL_MEDICO.USUARIOID FROM TBL_MEDICO INNER JOIN TBL_PACIENTE_ACCESO ON TBL_MEDICO.MEDICOID = TBL_PACIENTE_ACCESO.MEDICOID WHERE TBL_PACIENTE_ACCESO.USUARIOID = " + recepcionista.Id;
                sql = sql + ")) ";
            }

            var security = new Security();
            var dataSetAdapter = new DataSetAdapter();
            // This method never calls Disconnect: the returned adapter and its generated commands
            // keep using security.Connection.
            security.Connect(Security.Database.MiConsultorio);
            _dataSetAppointments = new DataSet();
            _adapterAppointments = new FbDataAdapter(sql, security.Connection);
            // The handler is attached before the adapter is returned, so every later Update that
            // inserts rows through this adapter triggers it.
            _adapterAppointments.RowUpdated += new EventHandler<FbRowUpdatedEventArgs>(AdapterRowUpdated);
            _adapterAppointments.Fill(_dataSetAppointments, "dt_tbl_appointment");
            // The builder derives insert, update and delete commands from the select text, and
            // they are assigned to the adapter here.
            var cb = new FbCommandBuilder(_adapterAppointments);
            _adapterAppointments.InsertCommand = cb.GetInsertCommand();
            _adapterAppointments.UpdateCommand = cb.GetUpdateCommand();
            _adapterAppointments.DeleteCommand = cb.GetDeleteCommand();
            dataSetAdapter.DataSet = _dataSetAppointments;
            dataSetAdapter.Adapter = _adapterAppointments;
            return dataSetAdapter;
        }

        /// <summary>
        /// Adapters the row updated.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="FirebirdSql.Data.FirebirdClient.FbRowUpdatedEventArgs"/> instance containing the event data.</param>
        private static void AdapterRowUpdated(object sender, FbRowUpdatedEventArgs e)
        {
            // Only successful inserts go on; updates, deletes and failed rows return early.
            if (e.Status != UpdateStatus.Continue)
                return;
            if (e.StatementType != StatementType.Insert)
                return;
            var security = new Security();

            try
            {
                security.Connect(Security.Database.MiConsultorio);
                var conn = security.Connection;
                int id;
                // GEN_ID with an increment of 0 reads the generator's current value without
                // advancing it; the query runs on a separate connection.
                using (var cmd = new FbCommand("SELECT GEN_ID(TBL_APPOINTMENT_ID_GEN,0) FROM rdb$database", conn))
                {
                    id = Convert.ToInt32(cmd.ExecuteScalar());
                }

                // Writing the id into the in-memory row keeps the DataSet in line with the newly
                // inserted database row.
                e.Row["APPOINTMENTID"] = id;
                conn.Close();
            }
            finally
            {
                security.Disconnect();
            }
        }
    }
}
