/*
 * Validates a vital-sign control for a patient by attaching the patient to the control and running
 * the provider picked for its type.
 */
using CV4.Core.Models.Validation;
using CV4.Services.Validation.Interfaces;

namespace CV4.Services.Validation
{
    public class ValidationService : IValidationService
    {

        private readonly CV4.Services.Interfaces.IPacienteService _pacienteService;

        public ValidationService()
        {
            _pacienteService = new PacienteService();
        }

        public ValidationResult Validate( IControlToValidate control, int pacienteId)
        {
            // The patient is loaded and set on the control first; the provider then validates the
            // control with that patient attached.
            control.Paciente = _pacienteService.Get(pacienteId);
            var provider = ValidationProviderFactory.Create(control);
            return provider.Validate(control);    	
        }	
    
    }



    
}
