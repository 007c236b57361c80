using CV4.Core.Enums;

namespace CV4.Core.Entities
{
    /// <summary>
    /// A login user (TBL_USUARIO). Medico and Recepcionista are users too: their Id is the
    /// Usuario id, and MedicoId or RecepcionistaId is the key of their own table.
    /// </summary>
    public class Usuario : BaseEntity
    {
        public string NombreDeUsuario { get; set; }
        public string Contrasena { get; set; }
        public int Status { get; set; }
        public UsuarioTipo UsuarioTipo { get; set; }
    }

    public class Medico : Usuario
    {
        public int MedicoId { get; set; }
        public int ConsultorioId { get; set; }
        public string MedicoNo { get; set; }
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public string SegundoApellido { get; set; }
    }

    public class Recepcionista : Usuario
    {
        public int RecepcionistaId { get; set; }
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public string SegundoApellido { get; set; }
    }
}
