/*
 * Reads, inserts and deletes rows of TBL_PACIENTE_ACCESO, each of which pairs a user id with a
 * médico id, and maps them to PacienteAcceso objects. Reads go through the inherited GetDataSet
 * and then through Get(DataRow). Add and Remove each open their own Security connection to the
 * MiConsultorio database, run one statement inside a transaction, and disconnect in a finally
 * block. A row is identified by the (USUARIOID, MEDICOID) pair, so the lookup by a single id is
 * refused.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using FirebirdSql.Data.FirebirdClient;

using CV4.Core.Entities;

namespace CV4.Data.DataProvider
{
	/// <summary>
	/// Summary description for PacienteAccesoDataProvider.
	/// </summary>
	public class PacienteAccesoDataProvider : BaseDataProvider<PacienteAcceso>
	{
		public PacienteAccesoDataProvider()
		{
		}

		#region IDataProvider<PacienteAccesoList, PacienteAccesoFilter> Members

		//=====================================
		public override PacienteAcceso Get(DataRow row)
		{
			PacienteAcceso temp = new PacienteAcceso();

			// Both id columns are unboxed straight to int, so a DBNull or a non-Int32 value here
			// throws InvalidCastException.
			temp.UsuarioId = (int)row["USUARIOID"];
			temp.MedicoId = (int)row["MEDICOID"];

			// Any conversion failure, a DBNull included, is caught and replaced by the parsed
			// Functions.DefaultDate value.
			try
			{
				temp.FechaDeCreacion = System.Convert.ToDateTime(row["FECHADECREACION"]);
			}
			catch
			{
				temp.FechaDeCreacion = System.DateTime.Parse(Functions.DefaultDate);;
			}

			return temp;
		}//end void Get

        //=====================================
        public override PacienteAcceso Get(int id)
        {
            // A single id cannot identify a row in this table, so callers must use Get(usuarioId,
            // medicoId) instead.
            throw new InvalidOperationException("Invalid Method for PacienteAcceso");
        }//end void Get

        //=====================================
        public PacienteAcceso Get(int usuarioId, int medicoId)
        {
            // Unlike Get(), this lookup does not filter on ISDELETED.
            string sql = string.Format("SELECT FIRST 1 * FROM TBL_PACIENTE_ACCESO WHERE USUARIOID = {0} AND MEDICOID = {1};", usuarioId, medicoId);

            DataSet ds = this.GetDataSet(sql);

            PacienteAcceso temp = new PacienteAcceso();

            // When no row matches, the freshly constructed PacienteAcceso is returned instead of
            // null, so callers detect absence by inspecting its fields.
            if(ds.Tables[0].Rows.Count > 0)
                temp = this.Get(ds.Tables[0].Rows[0]);

            return temp;

        }//end void Get

		//=========================
		public override IList<PacienteAcceso> Get()
		{
			// Only rows with ISDELETED = 0 are mapped; an empty result gives an empty list.
			DataSet ds = this.GetDataSet("SELECT * FROM TBL_PACIENTE_ACCESO WHERE ISDELETED = 0;");

			List<PacienteAcceso> temp = new List<PacienteAcceso>();

            #region get pacienteAcceso                        
            if (ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    PacienteAcceso pacienteAcceso = this.Get(row);

                    temp.Add(pacienteAcceso);
                }
            }//end get pacienteAcceso
            #endregion

			return temp;
		}//end void Get

		//==============================
		public override PacienteAcceso Save(PacienteAcceso pacienteAcceso)
		{
            // Returns its argument as is, without running any statement.
            return pacienteAcceso;
        }//end void Save(PacienteAcceso item)

        //====================================
        public override void Remove(PacienteAcceso pacienteAcceso)
        {
            Security sg = new Security();
            // The finally block releases the connection whether the delete or the commit succeeds
            // or throws.
            try
            {
                //===================================
                sg.Connect(Security.Database.MiConsultorio);

                // This is a physical delete of every row matching the pair, not an ISDELETED flag
                // update.
                string sql = string.Format("DELETE FROM TBL_PACIENTE_ACCESO WHERE USUARIOID = {0} AND MEDICOID = {1};", pacienteAcceso.UsuarioId, pacienteAcceso.MedicoId );

                sql = string.Format(sql, pacienteAcceso.UsuarioId, pacienteAcceso.MedicoId);

                //==================
                FbTransaction tx = sg.Connection.BeginTransaction();

                FbCommand sp = new FbCommand(sql, sg.Connection, tx);

                sp.CommandType = System.Data.CommandType.Text;

                sp.ExecuteNonQuery();

                tx.Commit();

                tx.Dispose();
            }//end try
            finally
            {
                sg.Disconnect();
            }
        }//end void Remove(PacienteAccesoItem item)

		//========================================
        public override PacienteAcceso Add(PacienteAcceso pacienteAcceso)
        {

            Security sg = new Security();

            try
            {
                //===============================
                sg.Connect(Security.Database.MiConsultorio);
                
                string sql = "INSERT INTO TBL_PACIENTE_ACCESO (USUARIOID, MEDICOID) VALUES ({0},{1});";

                // Only the two id columns are written by this insert.
                sql = string.Format(sql, pacienteAcceso.UsuarioId, pacienteAcceso.MedicoId);

                //==================
                FbTransaction tx = sg.Connection.BeginTransaction();

                FbCommand sp = new FbCommand(sql, sg.Connection, tx);

                sp.CommandType = CommandType.Text;

                sp.ExecuteNonQuery();

                tx.Commit();

                tx.Dispose();

            }
            finally
            {
                sg.Disconnect();
            }

            // The same instance is returned, with no fields changed.
            return pacienteAcceso;
        }//end Add(PacienteAccesoItem item)
		#endregion
	}//end class PacienteAccesoDataProvider
}//end namespace CV4.Data.DataProvider
