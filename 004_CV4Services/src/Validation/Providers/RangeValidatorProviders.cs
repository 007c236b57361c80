using CV4.Core.Models.Validation;
using CV4.Data.DataProvider;
using CV4.Services.Validation.Interfaces;
using CV4.Services.Validation.Validators;

namespace CV4.Services.Validation.Providers
{
    /// <summary>
    /// Flags a value outside its normal range with a message, as PresionArterialValidatorProvider
    /// does. 0 means that nothing was entered and counts as valid.
    /// </summary>
    public abstract class RangeValidatorProvider : IValidationProvider
    {
        public abstract ValidationResult Validate(IControlToValidate control);

        protected static ValidationResult Check(decimal value, decimal minimo, decimal maximo, string bajo, string alto)
        {
            var message = string.Empty;
            if (value != 0 && value < minimo)
            {
                message = bajo;
            }
            if (value != 0 && value > maximo)
            {
                message = alto;
            }

            return new ValidationResult { IsValid = message.Length == 0, Message = message };
        }
    }

    public class TemperaturaValidatorProvider : RangeValidatorProvider
    {
        public override ValidationResult Validate(IControlToValidate control)
        {
            return Check(((TemperaturaValidator)control).Temperatura, 35.5m, 37.5m, "Posible hipotermia", "Posible fiebre");
        }
    }

    public class FrecuenciaRespiratoriaValidatorProvider : RangeValidatorProvider
    {
        public override ValidationResult Validate(IControlToValidate control)
        {
            return Check(((FrecuenciaRespiratoriaValidator)control).FrecuenciaRespiratoria, 12, 20, "Posible bradipnea", "Posible taquipnea");
        }
    }

    public class FrecuenciaCardiacaValidatorProvider : RangeValidatorProvider
    {
        public override ValidationResult Validate(IControlToValidate control)
        {
            return Check(((FrecuenciaCardiacaValidator)control).FrecuenciaCardiaca, 60, 100, "Posible bradicardia", "Posible taquicardia");
        }
    }

    /// <summary>
    /// Checks the weight against the ideal weight (TBL_PESO_IDEAL) of a medium frame for the
    /// patient's gender and height; without a row for them, any weight passes.
    /// </summary>
    public class PesoValidatorProvider : RangeValidatorProvider
    {
        public override ValidationResult Validate(IControlToValidate control)
        {
            var pesoValidator = (PesoValidator)control;
            var pesoIdeal = new PesoIdealDataProvider().Get(pesoValidator.Talla.ToString(), control.Paciente.Genero, "Mediana");
            if (pesoIdeal.Id == 0)
            {
                return new ValidationResult { IsValid = true, Message = string.Empty };
            }

            return Check(pesoValidator.Peso, pesoIdeal.Minimo, pesoIdeal.Maximo, "Peso por debajo del ideal", "Peso por encima del ideal");
        }
    }
}
