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
