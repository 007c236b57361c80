/*
 * Reads and writes appSettings entries in the "Consultorio Virtual 4.exe.config" file, which it
 * finds through the application path from Security. Every call reopens that file through
 * SetConfigFile. Each key is stored under its enum name in upper case. Get falls back to fixed
 * defaults when a key is empty or missing, and writes a default back only when the key was
 * missing. Set updates an existing entry, or adds a new one through AddKey.
 */
using System;
using System.Configuration;
using CV4.Core;
using CV4.Data.Exceptions;

namespace CV4.Data {
    /// <summary>
    /// Provides access to the local configuration file.
    /// </summary>
    public static class CvConfigurationManager {

        /// <summary>
        /// Gets the specied value.
        /// </summary>
        /// <param name="key">The value to get.</param>
        public static string Get(CvConfigurationKey key) {
            string result;
            try {
                // GetKey throws NullReferenceException when the key is absent, which sends control
                // to the catch below.
                result = GetKey(key);

                // An empty value present in the file gets the same defaults, but it is not written
                // back to the file.
                if (string.IsNullOrEmpty(result)) {
                    switch (key) {
                        case CvConfigurationKey.SKIN_NAME:
                            result = "Office 2007 Blue";
                            break;
                        case CvConfigurationKey.MODO_IXNONO:
                            result = "False";
                            break;
                        case CvConfigurationKey.CULTURA:
                            result = "es-MX";
                            break;
                        case CvConfigurationKey.CULTURA_DIAGNOSIS:
                            result = "es-MX";
                            break;
                        default:
                            result = string.Empty;
                            break;
                    }
                }
            } catch (NullReferenceException) {
                // Example: reading CULTURA when the file has no "CULTURA" entry yields "es-MX",
                // and AddKey then stores CULTURA=es-MX so the next read finds it.
                switch (key) {
                    case CvConfigurationKey.SKIN_NAME:
                        result = "Office 2007 Blue";
                        break;
                    case CvConfigurationKey.MODO_IXNONO:
                        result = "False";
                        break;
                    case CvConfigurationKey.CULTURA:
                        result = "es-MX";
                        break;
                    case CvConfigurationKey.CULTURA_DIAGNOSIS:
                        result = "es-MX";
                        break;
                    default:
                        result = string.Empty;
                        break;
                }
                // AddKey returns false instead of throwing, so a failed write still lets the
                // default be returned.
                CvConfigurationManager.AddKey(key, result);
            }
            return result;
        }

        /// <summary>
        /// Sets the specied value.
        /// </summary>
        /// <param name="key">The specied value.</param>
        /// <param name="value">The value to set.</param>
        public static void Set(CvConfigurationKey key, string value) {
            Configuration config = SetConfigFile();

            try {
                // The indexer gives null for a missing key, so setting Value then throws and the
                // catch takes over.
                config.AppSettings.Settings[key.ToString().ToUpper()].Value = value;
            } catch (NullReferenceException) {
                // AddKey saves and refreshes on its own, so the method returns at once instead of
                // saving a second time.
                CvConfigurationManager.AddKey(key, value);
                return;
            }

            // RefreshSection makes later ConfigurationManager reads reload appSettings from disk.
            config.Save(ConfigurationSaveMode.Modified, true);
            ConfigurationManager.RefreshSection("appSettings");
        }

        private static string GetKey(CvConfigurationKey key) {
            Configuration config = SetConfigFile();

            // The enum name upper-cased is the stored key, e.g. SKIN_NAME.
            string keyValue = config.AppSettings.Settings[key.ToString().ToUpper()].Value;

            // When an entry exists with a null value, an empty string is written back through Set.
            if (keyValue == null) {
                CvConfigurationManager.Set(key, string.Empty);
                return string.Empty;
            }
            return keyValue;
        }

        private static Configuration SetConfigFile() {
            Configuration config;

            Security _objSecurity = new Security();

            try {
                // Get the configuration for the executing application
                ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();
                // A null path becomes "", so the file name below is then used on its own.
                var appPath = _objSecurity.GetApplicationPath(Security.WorkMode.Local) ?? "";

                // The path points to the CV4.Interface folder even when the running code sits
                // under CV4.Manager, so both read the same config file.
                fileMap.ExeConfigFilename = appPath.Replace("CV4.Manager", "CV4.Interface") + "Consultorio Virtual 4.exe.config";

                config = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);

            } catch (Exception ex) {
                // Any failure to open the file is rethrown as CvGeneralException with the file
                // name and the original message.
                throw new CvGeneralException(string.Format(@"Error al cargar el archivo ""{0}"". Descripcion: {1}", "Consultorio Virtual 4.exe.config", ex.Message));
            }

            return config;
        }

        /// <summary>
        /// Adds the key with the given value, saves, and refreshes appSettings; it returns true on
        /// success and false on any exception.
        /// </summary>
        private static bool AddKey(CvConfigurationKey key, string value) {
            bool success;
            string sKey = key.ToString().ToUpper();

            if (string.IsNullOrEmpty(sKey)) {
                return false;
            }
            try {
                Configuration config = SetConfigFile();

                //Guarda un par de claves
                config.AppSettings.Settings.Add(sKey, value);
                config.Save(ConfigurationSaveMode.Modified, true);
                ConfigurationManager.RefreshSection("appSettings");
                success = true;
            } catch {
                success = false;
            }
            return success;
        }

    }

}
