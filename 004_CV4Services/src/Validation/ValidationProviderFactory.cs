/*
 * Chooses the validator for a control from its declared vital-sign type, creating a new provider
 * on each call.
 */
using System;
using CV4.Services.Validation.Interfaces;
using CV4.Services.Validation.Providers;

namespace CV4.Services.Validation
{
    public static class ValidationProviderFactory
    {
        public static IValidationProvider Create(IControlToValidate control)
        {
            switch (control.Type)
            {
                case ValidationEnums.Type.PresionArterial:
                    return new PresionArterialValidatorProvider();
                case ValidationEnums.Type.Temperatura:
                    return new TemperaturaValidatorProvider();
                case ValidationEnums.Type.FrecuenciaRespiratoria:
                    return new FrecuenciaRespiratoriaValidatorProvider();
                case ValidationEnums.Type.Peso:
                    return new PesoValidatorProvider();
                case ValidationEnums.Type.FrecuenciaCardiaca:
                    return new FrecuenciaCardiacaValidatorProvider();
            }
            // Types without a case, such as Talla, reach this ArgumentException.
            throw new ArgumentException("Invalid IControlToValidate type");
        }
    }
}
