using CV4.Core.Entities;
using CV4.Core.Models.Validation;

namespace CV4.Services.Validation.Interfaces
{
    /// <summary>
    /// A vital sign to check, and the patient it belongs to.
    /// </summary>
    public interface IControlToValidate
    {
        ValidationEnums.Type Type { get; }
        Paciente Paciente { get; set; }
    }

    public interface IValidationProvider
    {
        ValidationResult Validate(IControlToValidate control);
    }

    public interface IValidationService
    {
        ValidationResult Validate(IControlToValidate control, int pacienteId);
    }

    /// <summary>
    /// The blood pressure limits ("alto", "bajo"); null when a limit is not stored.
    /// </summary>
    public interface IPresionArterialRecomendada
    {
        PresionArterial Get(string nivel);
    }
}
