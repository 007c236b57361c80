using CV4.Core;
using CV4.Data;
using CV4.Services.Interfaces;

namespace CV4.Services
{
    /// <summary>
    /// Reads the settings file through CvConfigurationManager.
    /// </summary>
    public class CvConfigurationManagerService : ICvConfigurationManagerService
    {
        public string Get(CvConfigurationKey key)
        {
            return CvConfigurationManager.Get(key);
        }
    }
}
