using static CV4.Data.DataProvider.DbHelper;

namespace CV4.Data.DataProvider
{
    /// <summary>
    /// The parts of a doctor's records that a user may edit (TBL_MODULO_ACCESO).
    /// </summary>
    public class ModuloAccesoDataProvider
    {
        public void RemoveAll(int usuarioId, int medicoId)
        {
            Execute("DELETE FROM TBL_MODULO_ACCESO WHERE USUARIOID = @UsuarioId AND MEDICOID = @MedicoId;",
                Parameter("@UsuarioId", usuarioId), Parameter("@MedicoId", medicoId));
        }
    }
}
