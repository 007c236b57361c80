/*
 * Checks access by looking for a non-deleted TBL_MODULO_ACCESO row that matches the user, doctor
 * and module, over a MiConsultorio connection opened through Security.
 */
using System;
using System.Data;
using FirebirdSql.Data.FirebirdClient;


namespace CV4.Data.DataProvider {
    public class AccessControlDataProvider {
        /// <summary>
        /// Verify if the medic is allow to work in this tool
        /// </summary>
        public bool CheckAccessControl(int moduleId, int usuarioId, int medicoId) {
            // Stays false when no row is found or its ACCESOID is 0 or less.
            bool result = false;
            string sqlStatement = string.Empty;

            sqlStatement += "SELECT	ACCESOID ";
            sqlStatement += "FROM	    TBL_MODULO_ACCESO ";
            sqlStatement += "WHERE     ISDELETED = 0";
            sqlStatement += "          AND USUARIOID = @UsuarioId ";
            sqlStatement += "          AND MEDICOID = @MedicoId ";
            sqlStatement += "          AND MODULOID = @ModuloId;";

            Security security = new Security();

            security.Connect(Security.Database.MiConsultorio);

            FbCommand cmd = new FbCommand(sqlStatement, security.Connection) { CommandType = CommandType.Text };
            cmd.Parameters.AddWithValue("@UsuarioId", usuarioId);
            cmd.Parameters.AddWithValue("@MedicoId", medicoId);
            cmd.Parameters.AddWithValue("@ModuloId", moduleId);
            try {
                FbDataReader dr = cmd.ExecuteReader();
                // Only the first returned row is checked, and Disconnect in the finally runs even
                // when the query throws.
                if (dr.Read() && Convert.ToInt32(dr["ACCESOID"]) > 0) {
                    result = true;
                }

            } finally {
                security.Disconnect();
            }

            return result;
        }
    }
}
