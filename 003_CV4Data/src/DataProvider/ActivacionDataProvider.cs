/*
 * Keeps one Activacion record in step with a QlmLicense object and a license key stored through
 * Security. The constructor builds the license object and an empty Activacion. GetCurrentLicense
 * loads the stored key and then calls ValidateLicense, which rebuilds the license object, checks
 * the key against the computer identifier, writes Status and Message into Activacion and may save
 * the key. The query methods read the license object's flags through IsTrue. Activation and
 * release go through the web service. ActivateLicense keeps the activation key in
 * CvConfigurationManager, where WasActivatedOverTheInternet and GetLicenseRecords read it back.
 */
namespace CV4.Data.DataProvider
{
    #region IMPORTS

    using System;
    using System.Collections.Generic;

    using CV4.Core;
    using CV4.Core.Entities;
    using CV4.Data.Classes;

    using InteractiveStudios.QlmLicenseLib;

    #endregion

    /// <summary>
    /// Clase ActivacionDataProvider
    /// </summary>
    public sealed class ActivacionDataProvider : IDisposable
    {
        #region ATTRIBUTES

        /// <summary>
        /// ValidateLicense never saves this demo key and IsSubscription excludes it. SetDemoKey
        /// writes it into the stored key, and UpdateDemoKey swaps keys from the IsPreviousDemoKey
        /// list for it.
        /// </summary>
        private const string _demoKey = "EEJ60-50Z00-GHFKP-R8B4K-1T45RV3TI";

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets the demo key.
        /// </summary>
        /// <value>The demo key.</value>
        public static string DemoKey
        {
            get
            {
                return _demoKey;
            }
        }

        #endregion

        #region QLM-FIELDS
        /// <summary>
        /// ActivateLicense, DeactivateLicense, GetLicenseRecords and GetCustomerInfo all use this
        /// endpoint.
        /// </summary>
        private const string QlmWebServiceUrl = "http://licensing.example/Qlm/QlmService.asmx";
        private const string QlmVersion = "5.0.00";
        private const string QlmPublicKey = "<QLM_PUBLIC_KEY>";
        /// <summary>
        /// Major and minor version, passed to DefineProduct together with the product id, name and
        /// keys each time InitLicense runs.
        /// </summary>
        private const int CvMajorVersion = 4;
        private const int CvMinorVersion = 0;
        private const string QlmEncryptionKey = "<QLM_ENCRYPTION_KEY>";
        private const string QlmPersistanceKey = "<QLM_PERSISTENCE_KEY>";
        private const string QlmProductName = "Consultorio Virtual 4.0";
        private const int QlmProductId = 1;
        private const string QlmCommunicationEncryptionKey = "<QLM_COMMUNICATION_ENCRYPTION_KEY>";
        /// <summary>
        /// Static, so every instance shares it, and each constructor call replaces it with a new
        /// Security object.
        /// </summary>
        private static Security _security;
        /// <summary>
        /// InitLicense rebuilds this on construction and at the start of every ValidateLicense.
        /// Dispose sets it to null, and any later call that reads it throws.
        /// </summary>
        private QlmLicense _license;
        /// <summary>
        /// Public record that this class fills in: LicenseKey, Status, Message and NeedsActivation.
        /// ActivateLicense and DeactivateLicense return this same instance rather than a copy.
        /// </summary>
        public Activacion Activacion;
 

        #endregion

        #region CONSTRUCTOR

        public ActivacionDataProvider()
        {
            _security = new Security();
            InitLicense();
            // Activacion starts empty; no key is loaded until GetCurrentLicense or ActivateLicense
            // runs.
            Activacion = new Activacion();
        }

        #endregion

        #region QLM-FUNCTIONS

        /// <summary>
        /// Gets the current license.
        /// </summary>
        public void GetCurrentLicense()
        {
            // The stored key goes into Activacion first, because ValidateLicense validates only
            // Activacion.LicenseKey.
            var licenseKey = _security.GetLicenseKey();
            Activacion.LicenseKey = licenseKey;
            ValidateLicense();
        }

        /// <summary>
        /// Determines whether [is permanent].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [is permanent] [the specified activacion]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsPermanent()
        {
            // Status comes from the last ValidateLicense or DeactivateLicense. Through IsTrue, a
            // status of 0, or any status whose bits are a subset of the valid flag, also counts as
            // permanent here.
            return IsTrue((int)Activacion.Status, (int)ELicenseStatus.qlVALID);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            _license = null;
        }

        /// <summary>
        /// Initializes the license.
        /// </summary>
        private void InitLicense()
        {
            _license = new QlmLicense();
            _license.DefineProduct(QlmProductId, QlmProductName, CvMajorVersion, CvMinorVersion, QlmEncryptionKey, QlmPersistanceKey);
            _license.Version = QlmVersion;
            _license.PublicKey = QlmPublicKey;
            _license.CommunicationEncryptionKey = QlmCommunicationEncryptionKey;
        }

        /// <summary>
        /// Validates the license.
        /// </summary>
        /// <returns></returns>
        public bool ValidateLicense()
        {
            var isValidated = false;
            // Recreating the license object drops whatever a previous validation or activation
            // left on it, so each call starts from scratch.
            InitLicense();

            var identifier = Security.GetComputerName();
            // The key is checked against the identifier from Security.GetComputerName. The
            // returned message is copied into Activacion.Message at the end, whatever the outcome.
            var message = _license.ValidateLicenseEx(Activacion.LicenseKey, identifier);
            var status = (int)_license.GetStatus();

            // Any of these five flags rejects the key: isValidated stays false and nothing is
            // saved, but Status and Message are still updated below.
            if (!IsTrue(status, (int)ELicenseStatus.qlINVALID_HARDWARE) &&
                !IsTrue(status, (int)ELicenseStatus.qlINVALID_PRODUCT) &&
                !IsTrue(status, (int)ELicenseStatus.qlINVALID_SIGNATURE) &&
                !IsTrue(status, (int)ELicenseStatus.qlINVALID_VERSION) &&
                !IsTrue(status, (int)ELicenseStatus.qlKEY_TAMPERED))
            {
                // A no-license status that is not expired is accepted. The demo key passes here,
                // but it is not written back, so the stored key is left as it was.
                if (IsTrue(status, (int)ELicenseStatus.qlNO_LICENSE))
                {
                    if (!IsTrue(status, (int)ELicenseStatus.qlEXPIRED))
                    {
                        if (Activacion.LicenseKey != DemoKey)
                        {
                            SaveLicenceKey();
                        }

                        isValidated = true;
                    }
                }
                else if (IsTrue(status, (int) ELicenseStatus.qlVALID))
                {
                    isValidated = true;
                    // A computer-bound license sets NeedsActivation and returns false even though
                    // its status is valid. Any other valid license type is saved to the store.
                    if (_license.LicenseType == ELicenseType.ltComputer)
                    {
                        Activacion.NeedsActivation = true;
                        isValidated = false;
                    }
                    else
                    {
                        SaveLicenceKey();
                    }
                }
            }

            Activacion.Status = _license.GetStatus();
            Activacion.Message = message;
            return isValidated;
        }

        /// <summary>
        /// Two flag values match when the bits of one are all contained in the other. For example,
        /// status 6 with flag 2 gives 6 &amp; 2 = 2, which equals the flag, so true; status 4 with
        /// flag 2 gives 0, which equals neither, so false. A zero on either side always gives true,
        /// because 0 &amp; x = 0 equals the zero argument.
        /// </summary>
        public bool IsTrue(int nVal1, int nVal2)
        {
            return (nVal1 & nVal2) == nVal1 || (nVal1 & nVal2) == nVal2;
        }

        public int Duration()
        {
            // Duration, DaysLeft, IsValid, ExpiryDate and GetStatus read the license object
            // directly, so they reflect the last validation or activation done on it.
            return _license.Duration;
        }

        /// <summary>
        /// Número de días restantes antes de que la licencia expire.
        /// </summary>
        /// <returns></returns>
        public int DaysLeft()
        {
            return _license.DaysLeft;
        }

        /// <summary>
        /// Determines whether this instance is evaluation.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is evaluation; otherwise, <c>false</c>.
        /// </returns>
        public bool IsEvaluation()
        {
            // Besides the library's own evaluation check, the key in Activacion must equal the
            // stored key. After ActivateLicense sets a new key that no ValidateLicense call has
            // saved yet, this can return false.
            return _license.IsEvaluation() && Activacion.LicenseKey == _security.GetLicenseKey();
        }

        /// <summary>
        /// Determines whether this instance is valid.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </returns>
        public bool IsValid()
        {
            return _license.IsValid();
        }

        /// <summary>
        /// Returns the expiry date for the given license.
        /// <remarks>The returned DateTime value has no UTC conversion.</remarks>
        /// </summary>
        /// <returns></returns>
        public DateTime ExpiryDate()
        {
            return _license.ExpiryDate;
        }

        /// <summary>
        /// Gets the license status.
        /// <remarks>
        /// Returns the status of the current license based on any errors.
        /// Note that the returned TELicenseStatus is actually a set of combined flags
        /// that describes the status of the license.
        /// </remarks>
        /// </summary>
        /// <returns></returns>
        public int GetStatus()
        {
            return (int)_license.GetStatus();
        }

        /// <summary>
        /// Gets a value indicating whether this instance is expired.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is expired; otherwise, <c>false</c>.
        /// </value>
        public bool IsExpired()
        {
            var status = (int)_license.GetStatus();
            // Through IsTrue, a status of 0 also reports as expired.
            return IsTrue(status, (int)ELicenseStatus.qlEXPIRED);
        }

        public bool IsSubscription()
        {
            var isSubscription = false;
            // An evaluation license counts as a subscription only when its key is not the demo
            // key, so a demo-key evaluation returns false.
            if (IsEvaluation() && Activacion.LicenseKey != DemoKey)
            {
                isSubscription = true;
            }

            return isSubscription;
        }

        public bool IsKeyTampered()
        {
            var status = (int)_license.GetStatus();
            return IsTrue(status, (int) ELicenseStatus.qlKEY_TAMPERED);
        }

        /// <summary>
        /// Activates the license.
        /// </summary>
        /// <param name="activationKey">The activation key.</param>
        /// <param name="userData">The user data.</param>
        /// <param name="affiliateId">The affiliate id.</param>
        /// <returns></returns>
        public Activacion ActivateLicense(string activationKey, string userData, string affiliateId)
        {
            string sXMLResults;
            var computerIdentifier = Security.GetComputerName();
            // The computer identifier is sent as both the computer id and the computer name, and
            // the server reply comes back as XML in sXMLResults.
            _license.ActivateLicenseEx(QlmWebServiceUrl, activationKey, computerIdentifier, computerIdentifier,
                QlmVersion, userData, affiliateId, out sXMLResults);

            ILicenseInfo linfo = new LicenseInfo();
            var sErr = string.Empty;
            // Only a successful parse replaces Activacion.LicenseKey with the computer key from
            // the server. On failure the previous key stays, and sErr carries the explanation into
            // Message.
            if (_license.ParseResults(sXMLResults, ref linfo, ref sErr))
            {
                Activacion.LicenseKey = linfo.ComputerKey;
            }

            Activacion.Message = sErr;
            // The activation key is stored in configuration whether or not the parse succeeded.
            CvConfigurationManager.Set(CvConfigurationKey.ActivationKey, activationKey);

            // The new key is neither validated nor saved here; a later ValidateLicense call does
            // both.
            return Activacion;
        }

        public Activacion DeactivateLicense(string activationKey)
        {
            var success = false;
            string sXMLResults;
            var serialKey = Security.GetComputerName();
            _license.ReleaseLicense(QlmWebServiceUrl, activationKey, serialKey, out sXMLResults);
            ILicenseInfo linfo = new LicenseInfo();
            var sErr = string.Empty;
            if (_license.ParseResults(sXMLResults, ref linfo, ref sErr))
            {
                // The release counts as done when the server status is the text "success" or the
                // error text equals exactly this sentence built from the key and identifier. Any
                // other wording falls through to the failure message.
                if (linfo.Status.Equals("success") || sErr == String.Format("ActivationKey {0} has been released for computer id: {1}.", activationKey, serialKey))
                {
                    sErr = "La licencia ha sido desactivada exitosamente.";
                    // On success the key is cleared, Status becomes no-license, and the demo key
                    // is written to the store, so the next GetCurrentLicense validates the demo
                    // key.
                    Activacion.LicenseKey = string.Empty;
                    Activacion.Status = ELicenseStatus.qlNO_LICENSE;
                    SetDemoKey();
                    success = true;
                }
            }

            // Failure covers both a failed parse and an unrecognized reply, and the server's own
            // error text is replaced by this message.
            if (!success)
            {
                sErr = String.Format("La licencia {0} no pudo ser desactivada.", activationKey);
            }

            Activacion.Message = sErr;
            return Activacion;
        }

        private void SaveLicenceKey()
        {
            // Writes whatever Activacion.LicenseKey currently holds; ValidateLicense calls it
            // after a key is accepted.
            _security.SetLicenseKey(Activacion.LicenseKey);
        }

        /// <summary>
        /// Updates the demo key.
        /// </summary>
        public void UpdateDemoKey()
        {
            // A missing or empty stored key is left alone. Only a stored key on the
            // IsPreviousDemoKey list is replaced by the current DemoKey.
            var currentDemoKey = _security.GetLicenseKey();
            if (string.IsNullOrEmpty(currentDemoKey))
            {
                return;
            }
            if (IsPreviousDemoKey(currentDemoKey))
            {
                SetDemoKey();
            }
        }

        public void SetDemoKey()
        {
            _security.SetLicenseKey(DemoKey);
        }

        /// <summary>
        /// Exact, case-sensitive comparisons against a fixed list of six keys. Every check runs,
        /// and any one match makes the result true.
        /// </summary>
        private static bool IsPreviousDemoKey(string currentDemoKey)
        {
            var match = false;
            if (currentDemoKey.Equals("EAH70-40Z00-G14KG-58G42-1K4MSV5RQ"))
            {
                match = true;
            }

            if (currentDemoKey.Equals("EJJC0-N0R00-GHFN7-S8Y4S-1P4CNP3M9"))
            {
                match = true;
            }

            if (currentDemoKey.Equals("E4NX0-90G00-KMFKK-S8T4S-1M42F6VP8"))
            {
                match = true;
            }

            if (currentDemoKey.Equals("EZJ60-50500-GHFFF-N894I-1R45ATWQX"))
            {
                match = true;
            }

            if (currentDemoKey.Equals("EVJX0-G0Y00-GHFEX-R8N43-1P4D72723"))
            {
                match = true;
            }

            if (currentDemoKey.Equals("EKJE0-90X00-GHFBV-K8Z42-1I4HPF49D"))
            {
                match = true;
            }

            return match;
        }

        /// <summary>
        /// Determines whether the current key is a pirated key.
        /// </summary>
        /// <returns></returns>
        public bool IsPiratedKey()
        {
            // Dashes are removed from both sides before comparing, so a key written with or
            // without dashes matches the same entry.
            var licenseKey = Activacion.LicenseKey;
            var piratedKeys = new Dictionary<string, string>();
            var boundActivationKey1 = "<PIRATED-ACTIVATION-KEY-1>".Replace("-", "");
            // Each bound key maps to the one computer identifier it may run on.
            piratedKeys.Add(boundActivationKey1, "WORKSTATION-PC1");
            var boundActivationKey2 = "<PIRATED-ACTIVATION-KEY-2>".Replace("-", "");
            piratedKeys.Add(boundActivationKey2, "OFFICE+HP");
            var computerIdentifier = Security.GetComputerName();
            
            string computerNameToCompare;
            piratedKeys.TryGetValue(licenseKey.Replace("-", ""), out computerNameToCompare);
            // A bound key on any other computer is flagged; on its own computer it falls through
            // to the checks below. A key not in the dictionary leaves computerNameToCompare null
            // and skips this test.
            if (!string.IsNullOrEmpty(computerNameToCompare) && !computerIdentifier.Equals(computerNameToCompare))
            {
                return true;
            }

            // These two keys are flagged on any computer.
            var blockedActivationKey1 = "<PIRATED-ACTIVATION-KEY-3>".Replace("-", "");
            if (licenseKey.Replace("-", "") == blockedActivationKey1)
            {
                return true;
            }

            var blockedActivationKey2 = "<PIRATED-ACTIVATION-KEY-4>".Replace("-", "");
            if (licenseKey.Replace("-", "") == blockedActivationKey2)
            {
                return true;
            }
            
            return false;
        }

        public bool WasActivatedOverTheInternet()
        {
            // Reads the activation key saved by ActivateLicense; any non-empty value counts, even
            // one saved after a failed activation.
            var activationKey = CvConfigurationManager.Get(CvConfigurationKey.ActivationKey);
            return !string.IsNullOrEmpty(activationKey);
        }

        public List<Model.QlmLicenseData> GetLicenseRecords()
        {
            var activationKey = CvConfigurationManager.Get(CvConfigurationKey.ActivationKey);
            var whereClause = string.Empty;
            var sXMLResults = string.Empty;
            // The filter selects server records whose ActivationKey equals the saved key, with
            // single quotes doubled so the value stays one SQL string literal. A missing key
            // becomes an empty string.
            _license.GetDataSet(QlmWebServiceUrl, string.Format(" ActivationKey='{0}'", (activationKey ?? string.Empty).Replace("'", "''")), ref sXMLResults, ref whereClause);

            // Each XML row becomes one model item. DBNull maps to an empty string for text, to
            // null for numbers and dates, and to false for booleans.
            var table = Helper.ConvertXmlToDataTable(sXMLResults);
            var qlmLicenseDatas = new List<Model.QlmLicenseData>();
            foreach (System.Data.DataRow record in table.Rows)
            {
                var item = new Model.QlmLicenseData();
                item.ActivationCount = record["ActivationCount"] == DBNull.Value ? string.Empty : record["ActivationCount"].ToString();
                item.ActivationDate = record["ActivationDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(record["ActivationDate"]);
                item.ActivationKey = record["ActivationKey"] == DBNull.Value ? string.Empty : record["ActivationKey"].ToString();
                item.AffiliateId = record["AffiliateId"] == DBNull.Value ? string.Empty : record["AffiliateId"].ToString();
                item.AvailableLicenses = record["AvailableLicenses"] == DBNull.Value ? (int?)null : Convert.ToInt32(record["AvailableLicenses"]);
                item.ClientVersion = record["ClientVersion"] == DBNull.Value ? string.Empty : record["ClientVersion"].ToString();
                item.Comment = record["Comment"] == DBNull.Value ? string.Empty : record["Comment"].ToString();
                item.ComputerId = record["ComputerId"] == DBNull.Value ? string.Empty : record["ComputerId"].ToString();
                item.ComputerKey = record["ComputerKey"] == DBNull.Value ? string.Empty : record["ComputerKey"].ToString();
                item.ComputerName = record["ComputerName"] == DBNull.Value ? string.Empty : record["ComputerName"].ToString();
                item.Disabled = (record["Disabled"] != DBNull.Value ? Convert.ToBoolean(record["Disabled"]) : false);
                item.FloatingSeats = record["FloatingSeats"] == DBNull.Value ? (int?)null : Convert.ToInt32(record["FloatingSeats"]);
                item.GenericLicense = (record["GenericLicense"] != DBNull.Value ? Convert.ToBoolean(record["GenericLicense"]) : false);
                item.Id = record["Id"] == DBNull.Value ? (int?)null : Convert.ToInt32(record["Id"]);
                item.LastAccessedDate = record["LastAccessedDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(record["LastAccessedDate"]);
                item.MaintenancePlanNotification = (record["MaintenancePlanNotification"] != DBNull.Value ? Convert.ToBoolean(record["MaintenancePlanNotification"]) : false);
                item.MaintenanceRenewalDate = record["MaintenanceRenewalDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(record["MaintenanceRenewalDate"]);
                item.MajorVersion = record["MajorVersion"] == DBNull.Value ? string.Empty : record["MajorVersion"].ToString();
                item.MinorVersion = record["MinorVersion"] == DBNull.Value ? string.Empty : record["MinorVersion"].ToString();
                item.NumLicenses = record["NumLicenses"] == DBNull.Value ? (int?)null : Convert.ToInt32(record["NumLicenses"]);
                item.OrderDate = record["OrderDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(record["OrderDate"]);
                item.OrderId = record["OrderId"] == DBNull.Value ? string.Empty : record["OrderId"].ToString();
                item.OrderStatus = record["OrderStatus"] == DBNull.Value ? (long?)null : Convert.ToInt64(record["OrderStatus"]);
                item.ProductId = record["ProductId"] == DBNull.Value ? (int?)null : Convert.ToInt32(record["ProductId"]);
                item.ReceiptId = record["ReceiptId"] == DBNull.Value ? string.Empty : record["ReceiptId"].ToString();
                item.ReleaseCount = record["ReleaseCount"] == DBNull.Value ? (int?)null : Convert.ToInt32(record["ReleaseCount"]);
                item.ReleaseDate = record["ReleaseDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(record["ReleaseDate"]);
                item.SubscriptionExpiryDate = record["SubscriptionExpiryDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(record["SubscriptionExpiryDate"]);
                item.UserData1 = record["UserData1"] == DBNull.Value ? string.Empty : record["UserData1"].ToString();
                item.UserId = record["ID"] == DBNull.Value ? (int?)null : Convert.ToInt32(record["ID"]);
                qlmLicenseDatas.Add(item);
            }

            return qlmLicenseDatas;
        }

        public Model.QlmCustomerInfo GetCustomerInfo(int userId)
        {
            string error;
            // Looks up the customer on the server where CustomerId equals userId; the error text
            // is not used.
            var dataset = _license.GetCustomersInfo(QlmWebServiceUrl, "CustomerId", "=", userId.ToString(), out error);
            var customerInfo = new Model.QlmCustomerInfo();

            // A missing dataset or table, or no rows, returns a blank info object whose UserId is
            // left unset.
            if (dataset == null) return customerInfo;
            if (dataset.Tables["Table"] == null) return customerInfo;
            if (dataset.Tables["Table"].Rows == null) return customerInfo;
            if (dataset.Tables["Table"].Rows.Count <= 0) return customerInfo;

            var rows = dataset.Tables["Table"].Rows;
            if (rows != null)
            {
                // Only the first row is read, even when more are returned.
                var row = rows[0];
                customerInfo.UserId = userId;
                customerInfo.FullName = row["FullName"] == DBNull.Value ? string.Empty : row["FullName"].ToString();
                customerInfo.Email = row["Email"] == DBNull.Value ? string.Empty : row["Email"].ToString();
            }

            return customerInfo;
        }

        #endregion
    }
}
