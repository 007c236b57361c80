namespace CV4.Core.Enums
{
    /// <summary>
    /// The simple lookup lists handled by ListadoDataProvider. Conceptos is the payment concept
    /// list, LK_CARGO_CONCEPTO, under another name.
    /// </summary>
    public enum Listado
    {
        AjusteCargo = 1,
        Conceptos = AjusteCargo,
        TipoCargo = 2,
        Categoria = 3,
        FormaPago = 4
    }
}

namespace CV4.Core.Enums
{
    /// <summary>
    /// The kind of a user (TBL_USUARIO.USUARIOTIPOID, LK_USUARIO_TIPO).
    /// </summary>
    public enum UsuarioTipo
    {
        Medico = 1,
        Recepcionista = 2
    }
}

namespace CV4.Core.Enums
{
    public class AccessControlModule
    {
        /// <summary>
        /// The parts of a patient's record that a receptionist may be granted
        /// (TBL_MODULO_ACCESO.MODULOID).
        /// </summary>
        public enum AccessControlModulesEnum
        {
            ExpedienteInformacionPersonalEdit = 1,
            ExpedienteAntecedentesEdit = 2,
            ExpedienteInterrogatorioEdit = 3,
            ExpedienteExploracionFisicaEdit = 4,
            ExpedienteAlergiasEdit = 5,
            ExpedienteConsultasEdit = 6,
            DeletePaciente = 7,
            ExpedienteIncapacidadEdit = 8
        }
    }
}
