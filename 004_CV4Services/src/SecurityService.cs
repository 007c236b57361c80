/*
 * Exposes the data layer's Security class to the service layer: database connection test, server
 * and computer names, license key, application path, work mode, connection shutdown and encryption
 * password. Instance methods go through one Security object created per service. Server name,
 * computer name and directory deletion call Security's static members instead.
 */
using System.Dynamic;
using System.IO;
using CV4.Data;
using CV4.Services.Interfaces;

namespace CV4.Services
{
    public class SecurityService : ISecurityService
    {
        private readonly Security _security;

        public SecurityService()
        {
            _security = new Security();
        }

        public bool CanConnectToDatabase()
        {
            return _security.TestConnection();
        }

        public string GetServerName()
        {
            return Security.GetServerName();
        }

        public string GetLicenseKey()
        {
            return _security.GetLicenseKey();
        }

        public string GetComputerName()
        {
            return Security.GetComputerName();
        }

        public void SetLicenseKey(string licenseKey)
        {
            _security.SetLicenseKey(licenseKey);
        }

        public string GetApplicationPath()
        {
            return _security.GetApplicationPath();
        }

        /// <summary>
        /// Unlike the parameterless overload, this one takes the work mode explicitly;
        /// RespaldoService calls it with WorkMode.Local.
        /// </summary>
        public string GetApplicationPath(Security.WorkMode workMode)
        {
            return _security.GetApplicationPath(workMode);
        }

        public Security.WorkMode GetWorkMode()
        {
            return _security.GetWorkMode();
        }

        public void SetWorkMode(Security.WorkMode workMode)
        {
            _security.SetWorkMode(workMode);
        }

        public void SetServerName(string serverName)
        {
            _security.SetServerName(serverName);
        }

        public void CloseAllConnections()
        {
            _security.CloseAllConnections();
        }

        public byte[] GetEncryptionPassword()
        {
            return _security.GetEncryptionPassword();
        }

        /// <summary>
        /// Static, so callers such as RespaldoService can delete directories without creating a
        /// service.
        /// </summary>
        public static void DeleteDirectory(DirectoryInfo dirInfo, bool b)
        {
            Security.DeleteDirectory(dirInfo,b);
        }
    }
}
