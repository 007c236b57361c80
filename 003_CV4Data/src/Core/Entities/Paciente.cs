/*
 * Holds a patient's record: identity, contact, family and social details, plus one basic history
 * and a list of dated Incapacidad periods. No property is validated, and NombreApellido is the
 * only computed member.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CV4.Core.Entities
{
    public class Paciente : BaseEntity
    {
        /// <summary>
        /// Starts with an empty HistoriaBasica and an empty Incapacidades list, so callers can fill
        /// the history or add periods without null checks. The history's Id and PacienteId stay 0
        /// until they are set.
        /// </summary>
        public Paciente()
        {
            HistoriaBasica = new HistoriaBasica();
            Incapacidades = new List<Incapacidad>();
        }

        public int MedicoId { get; set; }
        public string ExpedienteNo { get; set; }
        public string Titulo { get; set; }
        public string Nombre { get; set; }
        public string SegundoNombre { get; set; }
        public string Apellido { get; set; }
        public string SegundoApellido { get; set; }
        public string Direccion { get; set; }
        public string Ciudad { get; set; }
        public string Estado { get; set; }
        public string CodigoPostal { get; set; }
        public string TelefonoCasa { get; set; }
        public string TelefonoOficina { get; set; }
        public string Email { get; set; }
        public string NombrePadre { get; set; }
        public string NombreMadre { get; set; }
        public string NombrePareja { get; set; }
        public string EstadoCivil { get; set; }
        public string Procedencia { get; set; }
        public string Ocupacion { get; set; }
        public string Escolaridad { get; set; }
        public string InfoAdicional { get; set; }
        public string Genero { get; set; }
        public string LugarDeNacimiento { get; set; }
        public DateTime FechaDeNacimiento { get; set; }
        /// <summary>
        /// Edad is a string kept apart from FechaDeNacimiento, and nothing in this class works out
        /// one from the other.
        /// </summary>
        public string Edad { get; set; }
        public string SeguroSocial { get; set; }
        public string Notas { get; set; }
        public string Foto { get; set; }
        public int Cv3PacienteId { get; set; }
        public HistoriaBasica HistoriaBasica { get; set; }
        public List<Incapacidad> Incapacidades { get; set; }

        /// <summary>
        /// The name and the surnames, as the search list's NOMBREAPELLIDOS.
        /// </summary>
        public string NombreApellido
        {
            // Skips null or blank parts and trims the rest, so no extra spaces appear, and
            // SegundoNombre is left out. For example, Nombre "Ana ", Apellido "Ruiz" and
            // SegundoApellido null give "Ana Ruiz"; if all three are blank the result is an empty
            // string.
            get { return string.Join(" ", new[] { Nombre, Apellido, SegundoApellido }.Where(s => !string.IsNullOrWhiteSpace(s)).Select(s => s.Trim())); }
        }
    }

    /// <summary>
    /// The patient's basic history: blood type, smoking and drinking habits (ids of LK_TIPODESANGRE,
    /// LK_TABAQUISMO and LK_ALCOHOLISMO) and the text of each section of the record.
    /// </summary>
    public class HistoriaBasica : BaseEntity
    {
        /// <summary>
        /// PacienteId links the history to its Paciente, and the Paciente constructor does not set
        /// it.
        /// </summary>
        public int PacienteId { get; set; }
        public int TipoDeSangreId { get; set; }
        public int TabaquismoId { get; set; }
        public int AlcoholismoId { get; set; }
        public string Antecedentes { get; set; }
        public string Exploracion { get; set; }
        public string Interrogatorio { get; set; }
        public string Alergias { get; set; }
    }

    public class Incapacidad : BaseEntity
    {
        public int PacienteId { get; set; }
        /// <summary>
        /// FechaInicio and FechaFin bound the period; nothing here checks that the end comes after
        /// the start.
        /// </summary>
        public DateTime FechaInicio { get; set; }
        public DateTime FechaFin { get; set; }
        public string Motivo { get; set; }
    }
}
