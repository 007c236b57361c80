using System;
using System.Collections.Generic;
using InteractiveStudios.QlmLicenseLib;

namespace CV4.Core.Entities
{
    /// <summary>
    /// An agenda resource (TBL_RESOURCE): the user whose appointments it holds.
    /// </summary>
    public class Resource : BaseEntity
    {
        public int UsuarioId { get; set; }
        public string ResourceName { get; set; }
        public int? Color { get; set; }
        public byte? Image { get; set; }
        public byte? CustomerField1 { get; set; }
    }

    /// <summary>
    /// A row of the backup log (TBL_RESPALDO).
    /// </summary>
    public class Respaldo : BaseEntity
    {
        public enum Result
        {
            NoExitoso = 0,
            Exitoso = 1
        }

        public string Archivo { get; set; }
        public DateTime FechaRecomendada { get; set; }
        public Result Exitoso { get; set; }
    }

    /// <summary>
    /// The state of the licence: its key, status flags and the last message.
    /// </summary>
    public class Activacion : IDisposable
    {
        public string LicenseKey { get; set; }
        public ELicenseStatus Status { get; set; }
        public string Message { get; set; }
        public bool NeedsActivation { get; set; }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// An account movement (TBL_LEDGER): a debit for a charge or a credit for a payment.
    /// </summary>
    public class Ledger : BaseEntity
    {
        public Ledger()
        {
            CargoLineas = new List<CargoLinea>();
        }

        public int PacienteId { get; set; }
        public int ConsultaId { get; set; }
        public int ConceptoId { get; set; }
        public int FormaPagoId { get; set; }
        public DateTime Fecha { get; set; }
        public decimal Debito { get; set; }
        public decimal Credito { get; set; }
        public string Observaciones { get; set; }
        public int OldCargoId { get; set; }
        public List<CargoLinea> CargoLineas { get; set; }
    }

    /// <summary>
    /// A charge of the old accounts (TBL_CARGO), moved into the ledger by the 4012 update.
    /// </summary>
    public class Cargo : BaseEntity
    {
        public Cargo()
        {
            CargoLineas = new List<CargoLinea>();
        }

        public int PacienteId { get; set; }
        public int ConsultaId { get; set; }
        public int CargoTipoId { get; set; }
        public int FormaPagoId { get; set; }
        public DateTime FechaDeCargo { get; set; }
        public DateTime FechaDeCobro { get; set; }
        public string Observaciones { get; set; }
        public int Pagado { get; set; }
        public int IsMoved { get; set; }
        public List<CargoLinea> CargoLineas { get; set; }
    }

    public class CargoLinea : BaseEntity
    {
        public int CargoId { get; set; }
        public int LedgerId { get; set; }
        public string Descripcion { get; set; }
        public decimal Total { get; set; }
    }

    public class Medicamento : BaseEntity
    {
        public string MedicamentoNombre { get; set; }
        public string Presentacion { get; set; }
        public string NombreComercial { get; set; }
        public string DosisRecomendada { get; set; }
    }

    public class MedicamentoCatalogo : BaseEntity
    {
        public string Nombre { get; set; }
    }

    public class MedicamentoCategoria : BaseEntity
    {
        public string Nombre { get; set; }
    }

    /// <summary>
    /// A drug listed under a catalogue and a category (TBL_MEDICAMENTO_LISTA).
    /// </summary>
    public class MedicamentoLista : BaseEntity
    {
        public MedicamentoLista()
        {
            Catalogo = new MedicamentoCatalogo();
            Categoria = new MedicamentoCategoria();
            Medicamento = new Medicamento();
        }

        public MedicamentoCatalogo Catalogo { get; set; }
        public MedicamentoCategoria Categoria { get; set; }
        public Medicamento Medicamento { get; set; }
    }

    /// <summary>
    /// A disease of the CIE-10 catalogue (TBL_CIE), keyed by its text id.
    /// </summary>
    public class Cie : BaseEntity
    {
        public string CieId { get; set; }
        public string Descripcion { get; set; }
        public string Codigo { get; set; }
        public string CategoriaId { get; set; }
    }

    public class CieCategoria : BaseEntity
    {
        public string CategoriaId { get; set; }
        public string Categoria { get; set; }
        public string ParentCategoriaId { get; set; }
    }

    /// <summary>
    /// The ideal weight range for a height, gender and frame size (TBL_PESO_IDEAL).
    /// </summary>
    public class PesoIdeal : BaseEntity
    {
        public decimal Altura { get; set; }
        public string Genero { get; set; }
        public string Talla { get; set; }
        public decimal Minimo { get; set; }
        public decimal Maximo { get; set; }
    }

    /// <summary>
    /// A grant that lets a user (a receptionist or another doctor) see a doctor's patients
    /// (TBL_PACIENTE_ACCESO).
    /// </summary>
    public class PacienteAcceso : BaseEntity
    {
        public int UsuarioId { get; set; }
        public int MedicoId { get; set; }
    }

    /// <summary>
    /// The kinds of entry in the activity log (TBL_LOG.CATEGORIAID).
    /// </summary>
    public class LogCategoria
    {
        public enum CategoriaEnum
        {
            Login = 1
        }
    }

    /// <summary>
    /// A visit (TBL_CONSULTA): its date, reason and vital signs.
    /// </summary>
    public class Consulta : BaseEntity
    {
        public int PacienteId { get; set; }
        public int MedicoId { get; set; }
        public DateTime FechaDeConsulta { get; set; }
        public string Motivo { get; set; }
        public decimal Peso { get; set; }
        public decimal Talla { get; set; }
        public decimal Temperatura { get; set; }
        public int FrecuenciaCardiaca { get; set; }
        public int FrecuenciaRespiratoria { get; set; }
        public int PresionSistolica { get; set; }
        public int PresionDiastolica { get; set; }
    }

    /// <summary>
    /// A vaccine given in a visit (TBL_CONSULTA_VACUNA).
    /// </summary>
    public class ConsultaVacuna : BaseEntity
    {
        public int ConsultaId { get; set; }
        public string Vacuna { get; set; }
        public string Dosis { get; set; }
    }

    /// <summary>
    /// The rows of the payment lists: LK_FORMA_PAGO, LK_CARGO_CONCEPTO and LK_PARAMETRO.
    /// </summary>
    public class FormaDePago : BaseEntity
    {
        public string Descripcion { get; set; }
    }

    public class CargoConcepto : BaseEntity
    {
        public string Descripcion { get; set; }
    }

    public class CargoCategoria : BaseEntity
    {
        public string Descripcion { get; set; }
    }

    /// <summary>
    /// Categories of TBL_CONFIG_CV (CATEGORIAID).
    /// </summary>
    public enum ConfigCvCategoria
    {
        VersionBaseDeDatos = 1,
        Agenda = 2
    }

    /// <summary>
    /// Categories of TBL_CONFIG_USUARIO (CATEGORIAID).
    /// </summary>
    public enum ConfigUsuarioCategoria
    {
        Expediente = 1
    }

    /// <summary>
    /// A setting of the program (TBL_CONFIG_CV) and a setting of one user (TBL_CONFIG_USUARIO).
    /// </summary>
    public class ConfiguracionCv : BaseEntity
    {
        public ConfigCvCategoria Categoria { get; set; }
        public string Valor { get; set; }
    }

    public class ConfiguracionUsuario : BaseEntity
    {
        public int UsuarioId { get; set; }
        public ConfigUsuarioCategoria Categoria { get; set; }
        public string Valor { get; set; }
    }

    /// <summary>
    /// A blood pressure limit (TBL_PRESION_ARTERIAL): "alto" or "bajo".
    /// </summary>
    public class PresionArterial
    {
        public string Nivel { get; set; }
        public int Sistolica { get; set; }
        public int Diastolica { get; set; }
    }

    /// <summary>
    /// A report (TBL_REPORTE) and the category it is listed under (TBL_REPORTE_CATEGORIA).
    /// </summary>
    public class Reporte : BaseEntity
    {
        public string Nombre { get; set; }
        public ReporteCategoria Categoria { get; set; }
    }

    public class ReporteCategoria : BaseEntity
    {
        public string Nombre { get; set; }
    }
}
