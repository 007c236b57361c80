using CV4.Core.Entities;
using CV4.Data.DataProvider;
using CV4.Services.Validation.Interfaces;

namespace CV4.Services.Validation.Validators
{
    /// <summary>
    /// One control per vital sign: the value that the visit form holds. A value of 0 means that
    /// nothing was entered.
    /// </summary>
    public class PresionArterialValidator : IControlToValidate
    {
        public ValidationEnums.Type Type { get { return ValidationEnums.Type.PresionArterial; } }
        public Paciente Paciente { get; set; }
        public int PresionSistolica { get; set; }
        public int PresionDiastolica { get; set; }
    }

    public class TemperaturaValidator : IControlToValidate
    {
        public ValidationEnums.Type Type { get { return ValidationEnums.Type.Temperatura; } }
        public Paciente Paciente { get; set; }
        public decimal Temperatura { get; set; }
    }

    public class FrecuenciaRespiratoriaValidator : IControlToValidate
    {
        public ValidationEnums.Type Type { get { return ValidationEnums.Type.FrecuenciaRespiratoria; } }
        public Paciente Paciente { get; set; }
        public int FrecuenciaRespiratoria { get; set; }
    }

    public class FrecuenciaCardiacaValidator : IControlToValidate
    {
        public ValidationEnums.Type Type { get { return ValidationEnums.Type.FrecuenciaCardiaca; } }
        public Paciente Paciente { get; set; }
        public int FrecuenciaCardiaca { get; set; }
    }

    /// <summary>
    /// The weight (kg), checked against the ideal weight for the patient's height (m).
    /// </summary>
    public class PesoValidator : IControlToValidate
    {
        public ValidationEnums.Type Type { get { return ValidationEnums.Type.Peso; } }
        public Paciente Paciente { get; set; }
        public decimal Peso { get; set; }
        public decimal Talla { get; set; }
    }

    /// <summary>
    /// Reads the blood pressure limits from the database (TBL_PRESION_ARTERIAL).
    /// </summary>
    public class PresionArterialRecomendada : IPresionArterialRecomendada
    {
        public PresionArterial Get(string nivel)
        {
            return new PresionArterialDataProvider().Get(nivel);
        }
    }
}
