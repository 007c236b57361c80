using CV4.Data.DataProvider;
using AccessControlModulesEnum = CV4.Core.Enums.AccessControlModule.AccessControlModulesEnum;

namespace CV4.Services
{
    public class AccessControlService
    {
        /// <summary>
        /// True when the user has been granted this part of the doctor's records.
        /// </summary>
        public bool CheckAccessControl(AccessControlModulesEnum module, int usuarioId, int medicoId)
        {
            return new AccessControlDataProvider().CheckAccessControl((int)module, usuarioId, medicoId);
        }
    }
}
