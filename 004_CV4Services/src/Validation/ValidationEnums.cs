/*
 * Lists the vital-sign kinds that a control to validate can declare, which selects its validator.
 */
namespace CV4.Services.Validation
{
    public class ValidationEnums
    {
        public enum Type
        {
            Peso,
            Talla,
            FrecuenciaRespiratoria,
            PresionArterial,
            Temperatura,
            FrecuenciaCardiaca
        };
    }
}
