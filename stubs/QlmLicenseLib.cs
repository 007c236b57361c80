// Stand-in for InteractiveStudios.QlmLicenseLib, a commercial licence library and its licence
// server, which cannot be had here. It validates no key: its status always says the licence is
// invalid. Every call to the licence server (activation, release, records, customers) is
// refused. It makes no key.
using System;
using System.Data;

namespace InteractiveStudios.QlmLicenseLib
{
    [Flags]
    public enum ELicenseStatus
    {
        qlVALID = 1,
        qlINVALID = 2,
        qlEXPIRED = 4,
        qlNO_LICENSE = 8,
        qlINVALID_HARDWARE = 16,
        qlINVALID_PRODUCT = 32,
        qlINVALID_SIGNATURE = 64,
        qlINVALID_VERSION = 128,
        qlKEY_TAMPERED = 256
    }

    public enum ELicenseType
    {
        ltEvaluation,
        ltComputer,
        ltGeneric
    }

    public interface ILicenseInfo
    {
        string ComputerKey { get; set; }
        string Status { get; set; }
    }

    public class LicenseInfo : ILicenseInfo
    {
        public string ComputerKey { get; set; }
        public string Status { get; set; }
    }

    public class QlmLicense
    {
        private const string Refused = "El servidor de licencias no está disponible: la solicitud fue rechazada.";

        public string Version { get; set; }
        public string PublicKey { get; set; }
        public string CommunicationEncryptionKey { get; set; }
        public ELicenseType LicenseType { get { return ELicenseType.ltEvaluation; } }
        public int Duration { get { return 0; } }
        public int DaysLeft { get { return 0; } }
        public DateTime ExpiryDate { get { return DateTime.MinValue; } }

        /// <summary>
        /// Ignores every argument, whereas in QLM this call sets the product that later key
        /// validation checks against.
        /// </summary>
        public void DefineProduct(int productId, string productName, int majorVersion, int minorVersion,
            string encryptionKey, string persistenceKey)
        {
        }

        public string ValidateLicenseEx(string licenseKey, string computerIdentifier)
        {
            return "La licencia no es válida.";
        }

        public ELicenseStatus GetStatus()
        {
            return ELicenseStatus.qlINVALID;
        }

        public bool IsValid()
        {
            return false;
        }

        public bool IsEvaluation()
        {
            return false;
        }

        public void ActivateLicenseEx(string webServiceUrl, string activationKey, string computerKey,
            string computerName, string version, string userData, string affiliateId, out string response)
        {
            response = Refused;
        }

        public void ReleaseLicense(string webServiceUrl, string activationKey, string computerKey, out string response)
        {
            response = Refused;
        }

        /// <summary>
        /// Parses nothing: the raw text is copied to message and the result is false. QLM would
        /// read the server's reply into licenseInfo.
        /// </summary>
        public bool ParseResults(string results, ref ILicenseInfo licenseInfo, ref string message)
        {
            message = results;
            return false;
        }

        public void GetDataSet(string webServiceUrl, string whereClause, ref string results, ref string where)
        {
            throw new InvalidOperationException(Refused);
        }

        public DataSet GetCustomersInfo(string webServiceUrl, string field, string comparison, string value, out string error)
        {
            error = Refused;
            return null;
        }
    }
}
