using CV4.Core.Entities;

namespace CV4.Services
{
    /// <summary>
    /// What a background job over one doctor's patients is handed.
    /// </summary>
    public class WorkInfoMedico
    {
        public Medico Medico { get; set; }
    }
}
