/*
 * Central access point for the Firebird database connection and for machine and configuration
 * settings. Connect builds a connection string from the configured work mode. In local mode it
 * points at MiConsultorio.fdb under the executable's folder on localhost. In network mode it
 * points at the install path on the configured server. Work mode, server name, install path,
 * license key and dictionary culture are read and written through CvConfigurationManager, and
 * GetApplicationPath turns the work mode into either a local folder or a UNC share path. One
 * FbConnection is kept per instance and reused across Connect calls, which ExecuteNonQuery and
 * TestConnection pair with Disconnect.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using CV4.Core;
using CV4.Core.Entities;
using CV4.Data.DataProvider;
using DevExpress.XtraSpellChecker;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Services;

namespace CV4.Data
{
    public class Security
    {
        public enum DatabaseUser
        {
            Sysdba,
            Reports
        }

        public enum Database
        {
            MiConsultorio,
            Master
        }

        public enum WorkMode
        {
            Local,
            Network
        }

        /// <summary>
        /// Created by the first Connect on this instance and kept for its lifetime.
        /// </summary>
        public FbConnection Connection { get; private set; }

        /// <summary>
        /// Share name used for the UNC application path and as the fallback install path in
        /// Connect.
        /// </summary>
        private static string SharedFolderName
        {
            get { return "CV4"; }
        }

        /// <summary>
        /// Decoded from the Base64 literal on each access, so every caller gets its own new array.
        /// </summary>
        private static byte[] EncryptionPassword
        {
            get { return Convert.FromBase64String("AAECAwQFBgcICQoLDA0ODw=="); }
        }

        public static string RespaldoPath
        {
            get
            {
                return @"Data\Respaldos";
            }
        }

        public static int AdminUserId
        {
            get
            {
                return 1;
            }
        }

        public static string AdminManagerPwd
        {
            get
            {
                return "<ADMIN_MANAGER_PASSWORD>";
            }
        }

        /// <summary>
        /// Captured at construction from the executable's folder. GetInstallPath falls back to it,
        /// and saves it, when no install path is configured.
        /// </summary>
        private readonly string _defaultInstallPath;

        public Security()
        {
            // Local is passed on purpose so the default is the executable folder whatever work
            // mode is configured.
            _defaultInstallPath = GetApplicationPath(WorkMode.Local);
        }

        public void Connect(Database oConnectionDatabase)
        {
            this.Connect(oConnectionDatabase, DatabaseUser.Sysdba);
        }

        public void Connect(Database oConnecionDatabase, DatabaseUser dbUser)
        {
            string username;
            string password;

            // Both cases set the same user name and password, so dbUser does not change the
            // resulting connection string.
            switch (dbUser)
            {
                // user and password for reports 
                case DatabaseUser.Reports:
                    username = "SYSDBA";
                    password = "masterkey";
                    break;

                // user and password for crud operations
                default:
                    username = "SYSDBA";
                    password = "masterkey";
                    break;
            }

            // GetInstallPath may write a default back to configuration; an empty result is
            // replaced by the share name.
            string sInstallPath = GetInstallPath();
            sInstallPath = string.IsNullOrEmpty(sInstallPath) ? SharedFolderName : sInstallPath;
            WorkMode sWorkMode = GetWorkMode();
            // Every database uses port 3050, pooling, SQL dialect 3 and a connection timeout of
            // 900 seconds.
            FbConnectionStringBuilder cs = new FbConnectionStringBuilder()
                                               {
                                                   UserID = username,
                                                   Password = password,
                                                   ServerType = FbServerType.Default,
                                                   Port = 3050,
                                                   Pooling = true,
                                                   Dialect = 3,
                                                   ConnectionTimeout = 900
                                               };

            switch (oConnecionDatabase)
            {
                case Database.MiConsultorio:

                    switch (sWorkMode)
                    {
                        // Example: server SRV with install path C:\CV4\ gives DataSource SRV and
                        // Database "SRV:C:\CV4\Data\MiConsultorio.fdb". That file path is resolved
                        // on the server's own disk.
                        case WorkMode.Network:
                            string serverName = GetServerName();
                            string dataFile = sInstallPath + @"Data\MiConsultorio.fdb";
                            cs.DataSource = serverName;
                            cs.Database = serverName + ":" + dataFile;
                            break;

                        // Local mode ignores the configured install path and uses the executable
                        // folder on localhost.
                        case WorkMode.Local:
                            const string serverNameStr = "localhost";
                            string dataFileStr = GetApplicationPath(WorkMode.Local) + @"Data\MiConsultorio.fdb";
                            cs.DataSource = serverNameStr;
                            cs.Database = dataFileStr;
                            break;
                    }

                    break;
                case Database.Master:
                    cs = null;
                    break;
            }

            // Only the first call builds the connection. A later call with another work mode or
            // database keeps the existing connection string.
            if (Connection == null)
            {
                Connection = new FbConnection(cs.ToString());
            }

            // An open connection is left as it is, so repeated Connect calls do not reopen it.
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
        }

        public void Disconnect()
        {
            // Needs a prior Connect, since Connection starts null. Close and Dispose run only when
            // the connection is not already closed.
            if (Connection.State != ConnectionState.Closed)
            {
                Connection.Close();
                Connection.Dispose();
            }
        }

        public void CloseAllConnections()
        {
            // Clears every Firebird client pool in the process, not just this instance's
            // connection. This matters because Connect turns pooling on.
            FbConnection.ClearAllPools();
        }

        /// <summary>
        /// Returns true only when Connect to MiConsultorio succeeds. Any exception it throws yields
        /// false.
        /// </summary>
        public bool TestConnection()
        {
            bool isTestPassed;
            
            try
            {
                this.Connect(Database.MiConsultorio);
                isTestPassed = true;
                this.Disconnect();
            }
            catch
            {
                isTestPassed = false;
                this.Disconnect();
            }

            return isTestPassed;
        }

        public WorkMode GetWorkMode()
        {
            WorkMode workMode;

            // Matching is exact and case-sensitive. Anything other than "NETWORK", including an
            // empty or missing value, means Local.
            string modoDeTrabajo = CvConfigurationManager.Get(CvConfigurationKey.C010_CommonMododeTrabajo);

            if (string.IsNullOrEmpty(modoDeTrabajo))
            {
                workMode = WorkMode.Local;
            }
            else
            {
                switch (modoDeTrabajo)
                {
                    case "LOCAL":
                        workMode = WorkMode.Local;
                        break;

                    case "NETWORK":
                        workMode = WorkMode.Network;
                        break;

                    default:
                        workMode = WorkMode.Local;
                        break;
                }
            }

            return workMode;
        }

        public void SetWorkMode(WorkMode workMode)
        {
            // An enum value that is neither case writes an empty string, which GetWorkMode reads
            // back as Local.
            string wm = string.Empty;

            if (workMode == WorkMode.Local)
            {
                wm = "LOCAL";
            }

            if (workMode == WorkMode.Network)
            {
                wm = "NETWORK";
            }

            CvConfigurationManager.Set(CvConfigurationKey.C010_CommonMododeTrabajo, wm);
        }

        public static string GetServerName()
        {
            // Returns the configured value unchanged; no default is applied when it is missing.
            var name = CvConfigurationManager.Get(CvConfigurationKey.C011_CommonNombreServidor);

            return name;
        }

        public void SetServerName(string serverName)
        {
            CvConfigurationManager.Set(CvConfigurationKey.C011_CommonNombreServidor, serverName);
        }

        public string GetApplicationPath()
        {
            return GetApplicationPath(GetWorkMode());
        }

        public string GetApplicationPath(WorkMode workMode)
        {
            string sAppPath;

            if (workMode == WorkMode.Local)
            {
                // Uses the folder of the first module of this assembly and appends a trailing
                // backslash when one is absent.
                Module[] m = Assembly.GetExecutingAssembly().GetModules();
                sAppPath = Path.GetDirectoryName(m[0].FullyQualifiedName);

                if (sAppPath != null && sAppPath != "" && (sAppPath[sAppPath.Length - 1] != '\\')) sAppPath += "\\";
            }
            else
            {
                // Example: server SRV gives "\\SRV\CV4\".
                sAppPath = @"\\" + GetServerName() + @"\" + SharedFolderName + @"\";
            }

            if (sAppPath != null)
            {
                // Paths under the Manager or Importer build folders are mapped to the Interface
                // folder. For example, "...\CV4.Manager\bin\" becomes "...\CV4.Interface\bin\".
                sAppPath = sAppPath.Replace("CV4.Manager", "CV4.Interface");
                sAppPath = sAppPath.Replace("CV4.Importer", "CV4.Interface");
            }

            return sAppPath;
        }

        public DataSet GetNetworkComputers(List<string> listComputers)
        {
            // Builds one table named "TABLE" with an ID numbered from 0 in list order and a
            // COMPUTERNAME column. An empty list gives the columns and no rows. AcceptChanges then
            // marks the added rows as unchanged.
            var dataset = new DataSet();
            dataset.Tables.Add(new DataTable("TABLE"));

            var idColumn = new DataColumn("ID", typeof(int));
            var compNameColumn = new DataColumn("COMPUTERNAME", typeof(string));

            dataset.Tables["TABLE"].Columns.Add(idColumn);
            dataset.Tables["TABLE"].Columns.Add(compNameColumn);

            var count = 0;

            foreach (var comp in listComputers)
            {
                var row = dataset.Tables["TABLE"].NewRow();
                row["ID"] = count++;
                row["COMPUTERNAME"] = comp;
                dataset.Tables["TABLE"].Rows.Add(row);
            }

            dataset.AcceptChanges();

            return dataset;
        }

        public static string GetComputerName()
        {
            return System.Environment.MachineName;
        }

        public string GetLicenseKey()
        {
            string licenseKey = CvConfigurationManager.Get(CvConfigurationKey.Z001_LicensingKey);

            return licenseKey;
        }

        public void SetLicenseKey(string licenseKey)
        {
            CvConfigurationManager.Set(CvConfigurationKey.Z001_LicensingKey, licenseKey);
        }

        public bool IsLicenseKeyValid(string licenseKey)
        {
            var isValid = false;

            // The result comes from ActivacionDataProvider's IsValid after ValidateLicense. The
            // Activacion object is disposed when the using block ends.
            using (var activation = new Activacion())
            {
                activation.LicenseKey = licenseKey;

                var activationProvider = new ActivacionDataProvider();
                activationProvider.ValidateLicense();

                isValid = activationProvider.IsValid();
            }

            return isValid;
        }

        public string GetInstallPath()
        {
            string installPath = CvConfigurationManager.Get(CvConfigurationKey.C012_CommonRutaInstalacion);

            // A missing install path is replaced by the executable folder and saved, so later
            // reads find it configured.
            if (string.IsNullOrEmpty(installPath))
            {
                installPath = _defaultInstallPath;
                SetInstallPath(installPath);
            }

            // A path without a trailing backslash gets one and is saved back; for example,
            // "D:\CV4" becomes "D:\CV4\". An empty string passes unchanged, because LastIndexOf
            // returns -1 and Length - 1 is also -1.
            if (installPath.LastIndexOf("\\") != (installPath.Length - 1))
            {
                installPath += "\\";
                SetInstallPath(installPath);
            }

            return installPath;
        }

        public void SetInstallPath(string path)
        {
            CvConfigurationManager.Set(CvConfigurationKey.C012_CommonRutaInstalacion, path);
        }

        public static void CopyAll(DirectoryInfo source, DirectoryInfo target,
                                   bool overwriteTarget, string searchPattern, bool copySubDirectories)
        {
            // Creates the target when needed, then copies the top-level files that match
            // searchPattern, or all files when it is null or empty. With overwriteTarget false, an
            // existing target file makes CopyTo throw IOException.
            if (!Directory.Exists(target.FullName))
                Directory.CreateDirectory(target.FullName);

            FileInfo[] files = !string.IsNullOrEmpty(searchPattern) ? source.GetFiles(searchPattern) : source.GetFiles();

            foreach (FileInfo fi in files)
            {
                fi.CopyTo(Path.Combine(target.ToString(), fi.Name), overwriteTarget);
            }

            if (copySubDirectories)
            {
                // Each source subfolder gets a matching target subfolder and is copied with the
                // same pattern and flags, down to any depth.
                foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
                {
                    DirectoryInfo nextTargetSubDir = target.CreateSubdirectory(diSourceSubDir.Name);
                    CopyAll(diSourceSubDir, nextTargetSubDir, overwriteTarget, searchPattern, copySubDirectories);
                }
            }
        }

        public static void DeleteDirectory(DirectoryInfo dir, bool recursive)
        {
            // A missing directory is ignored. A non-empty one with recursive false makes Delete
            // throw IOException.
            if (dir.Exists)
            {
                dir.Delete(recursive);
            }
        }

        public DirectoryInfo GetDirectoryPath(string startPath, string directorytoSearch)
        {
            var source = new DirectoryInfo(startPath);

            if (Directory.Exists(startPath))
            {
                foreach (var subDirectory in source.GetDirectories())
                {
                    // The name comparison ignores case using the current culture.
                    if (subDirectory.Name.Equals(directorytoSearch, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return source;
                    }
                    else
                    {
                        GetDirectoryPath(subDirectory.FullName, directorytoSearch);
                    }
                }
            }

            // A missing start path, or one with no matching child, still returns a DirectoryInfo
            // for startPath.
            return source;
        }

        public static void ServiceOutput(object sender, ServiceOutputEventArgs e)
        {
            // Handler with the signature of the Firebird services ServiceOutput event; it writes
            // each message to the console.
            Console.WriteLine(e.Message);
        }

        public string GetDictionaryCulture()
        {
            var dctCulture = CvConfigurationManager.Get(CvConfigurationKey.C051_Cv4DataDiccionario);

            // Falls back to es-MX when no dictionary culture is configured.
            if (string.IsNullOrEmpty(dctCulture))
            {
                dctCulture = "es-MX";
            }

            return dctCulture;
        }

        public string GetDictionaryPath()
        {
            var dctCulture = GetDictionaryCulture();
            // Example: culture es-MX and application path P\ give "P\ES\Diccionarios\es-MX\es-MX".
            // InitializeDictionary then appends .dic and .aff to this base path.
            return GetApplicationPath() + @"ES\Diccionarios\" + dctCulture + @"\" + dctCulture;
        }

        public SpellCheckerOpenOfficeDictionary InitializeDictionary()
        {
            var dctPath = GetDictionaryPath();
            var dctCulture = GetDictionaryCulture();

            // CultureInfo throws CultureNotFoundException when the configured culture name is not
            // recognised.
            var oDictionary = new SpellCheckerOpenOfficeDictionary
            {
                DictionaryPath = dctPath + ".dic",
                GrammarPath = dctPath + ".aff",
                Culture = new System.Globalization.CultureInfo(dctCulture)
            };

            return oDictionary;
        }

        public void ExecuteNonQuery(string sql)
        {
            // Opens the shared connection, or reuses an open one. Because Connect runs before the
            // try, a failure there propagates without reaching Disconnect.
            Connect(Database.MiConsultorio);

            var command = new FbCommand(sql, Connection)
                              {
                                  CommandType = CommandType.Text,
                                  CommandText =  sql
                              };

            try
            {
                command.ExecuteNonQuery();
            }
            finally
            {
                // Disconnect runs whether the command succeeds or throws, so the connection is
                // closed again after each statement.
                Disconnect();
            }
        }

        public byte[] GetEncryptionPassword()
        {
            // Each call gets its own new array from the EncryptionPassword property.
            return EncryptionPassword;
        }
    }
}
