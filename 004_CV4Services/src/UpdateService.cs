/*
 * Reports and applies database updates and software version information, passing most calls to one
 * UpdateSqlDataProvider created with the service. Version text is converted here: the database
 * version integer becomes dotted text, and the fixed software version text becomes a number.
 * Update script files are found by their cv4s extension.
 */
using System;
using System.IO;
using CV4.Data.DataProvider;
using CV4.Services.Interfaces;

namespace CV4.Services
{
    public class UpdateService: IUpdateService
    {
        private readonly UpdateSqlDataProvider _updateSqlDataProvider;


        public UpdateService()
        {
            _updateSqlDataProvider = new UpdateSqlDataProvider();
        }
        
        public bool IsDatabaseUpdateAvailable()
        {
            return _updateSqlDataProvider.CheckForUpdate();

        }
      
        public string GetTextDatabaseVersion()
        {
            var updateSqlDataProvider = new UpdateSqlDataProvider();
            var currentVersion = updateSqlDataProvider.GetDatabaseVersion();

            var databaseVersion = string.Empty;

            var c = currentVersion.ToString();

            foreach (var currentChar in c)
            {
                databaseVersion = databaseVersion + currentChar + ".";
            }
            if (databaseVersion.Length > 7)
            {
                return databaseVersion.Substring(0, 7);
            }
            return databaseVersion;
        }

        public string GetTextSoftwareVersion()
        {
            // The software version is fixed in code; GetSoftwareMajorVersion and
            // GetSoftwareFullVersion derive their numbers from this text.
            return "4.0.1.7";
        }

        public int GetDatabaseVersion()
        {
            return _updateSqlDataProvider.GetDatabaseVersion();
        }

        public FileInfo[] GetFiles()
        {
            // The format call yields the search pattern "*.cv4s".
            return _updateSqlDataProvider.GetFiles(string.Format("*.{0}", "cv4s"));
        }

        public int FileVersion(string name)
        {
            return _updateSqlDataProvider.FileVersion(name);
        }

        public bool ProcedureExist(string s)
        {
            return _updateSqlDataProvider.ProcedureExist(s);
        }

        public void ProcedureCreateRequirements(int fileVersion)
        {
            _updateSqlDataProvider.ProcedureCreateRequirements(fileVersion);
        }

        public bool PerformUpdate(FileInfo sFile)
        {
           return _updateSqlDataProvider.PerformUpdate(sFile);
        }

        public bool ProcedureCreatePostRequirements(int fileVersion)
        {
            return _updateSqlDataProvider.ProcedureCreatePostRequirements(fileVersion);
        }

        public void MoveProcessedFile(FileInfo sFile)
        {
            _updateSqlDataProvider.MoveProcessedFile(sFile);
        }

        public void SetDatabaseVersion(string toString)
        {
            _updateSqlDataProvider.SetDatabaseVersion(toString);
        }

        public bool CheckForUpdate()
        {
           return _updateSqlDataProvider.CheckForUpdate();
        }

        public void ResetUpdateFiles(string targetPath)
        {
            _updateSqlDataProvider.ResetUpdateFiles(targetPath);
        }
      
        public void ProcessUpdateNoInterface()
        {
            _updateSqlDataProvider.ProcessUpdateNoInterface();
        }

        public int GetSoftwareMajorVersion()
        {
            var version = GetTextSoftwareVersion();
            var s = version.Substring(0, 1);
            return Convert.ToInt32(s);


        }

        public void EncryptUpdateFiles()
        {
            _updateSqlDataProvider.EncryptUpdateFiles();
        }

        public int GetSoftwareFullVersion()
        {
            var version = GetTextSoftwareVersion();
            var versionNumber = ConvertVersionFromTextToNumber(version);
            return versionNumber;
        }

        public int ConvertVersionFromTextToNumber(string textVersion)
        {
            var versionValues = textVersion.Split(' ');
            var s = versionValues[0].Replace(@".", "");
            return Convert.ToInt32(s);
        }
    }
}
