/*
 * Flags blood pressure readings that fall beyond the recommended high or low limits supplied by
 * PresionArterialRecomendada, returning a ValidationResult with a warning message.
 */
using CV4.Core.Models.Validation;
using CV4.Services.Validation.Interfaces;
using CV4.Services.Validation.Validators;

namespace CV4.Services.Validation.Providers
{
    public class PresionArterialValidatorProvider : IValidationProvider
    {
        private readonly IPresionArterialRecomendada _presionArterialRecomendada;

        public PresionArterialValidatorProvider()
        {
            _presionArterialRecomendada = new PresionArterialRecomendada();
        }

        public ValidationResult Validate(IControlToValidate control)
        {       
            


            // The control must be a PresionArterialValidator; any other type throws
            // InvalidCastException.
            var presionArterialValidator = (PresionArterialValidator)control;
            var message = string.Empty;
            var isValid = true;

            var sistolica = presionArterialValidator.PresionSistolica;
            var diastolica = presionArterialValidator.PresionDiastolica;

            var presionArterialAlta = _presionArterialRecomendada.Get("alto");
            var presionArterialBaja = _presionArterialRecomendada.Get("bajo");
            // When both readings are zero they count as not entered and pass as valid.
            if (sistolica != 0 || diastolica != 0)
            {   
                // A reading is flagged only when both systolic and diastolic exceed the high
                // limits, or both fall below the low ones; a missing "alto" or "bajo" limit skips
                // that check. For example, with high limits of 140 and 90, a reading of 150 over
                // 85 stays valid.
                if(presionArterialAlta != null && sistolica > presionArterialAlta.Sistolica && diastolica > presionArterialAlta.Diastolica)
                {
                    isValid = false;
                    message = "Posible hipertesión";
                }
                if (presionArterialBaja != null && sistolica < presionArterialBaja.Sistolica && diastolica < presionArterialBaja.Diastolica)
                {
                    isValid = false;
                    message = "Posible hipotensión";
                }

            }
            
            return new ValidationResult{IsValid =  isValid, Message = message};


        

        }
    }
}
