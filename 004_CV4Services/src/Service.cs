/*
 * Bundles the ledger, patient and configuration-manager services behind one object; each is
 * created eagerly in the constructor and can be replaced through its setter.
 */
using CV4.Services.Interfaces;

namespace CV4.Services
{
    public class Service : IService
    {
        public ILedgerService LedgerService { get; set; }
        public IPacienteService PacienteService { get; set; }
        public ICvConfigurationManagerService CvConfigurationManagerService { get; set; }


        public Service()
        {
            LedgerService = new LedgerService();
            PacienteService = new PacienteService();
            CvConfigurationManagerService = new CvConfigurationManagerService();
        }

    }
}
