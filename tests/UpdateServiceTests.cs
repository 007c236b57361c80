/*
 * Walks the update service through the same steps the wizard takes, using a real script file, and
 * checks how software versions convert between text and numbers. The constructor makes sure the
 * processed-updates folder exists. Dispose deletes the whole local Updates folder and sets the
 * database version back to 4013, so tests do not depend on each other's files or versions.
 */
using System;
using System.IO;
using CV4.Data;
using CV4.Data.DataProvider;
using CV4.Services;
using Xunit;

namespace CV4.Tests
{
    public class UpdateServiceTests : IDisposable
    {
        private readonly UpdateService _service = new UpdateService();
        private readonly UpdateSqlDataProvider _update = new UpdateSqlDataProvider();
        /// <summary>
        /// A random table name keeps the script's CREATE TABLE from clashing with tables left by
        /// earlier runs.
        /// </summary>
        private readonly string _tag = "T" + new Random().Next(100000, 999999);

        public UpdateServiceTests()
        {
            Directory.CreateDirectory(_update.UpdateProcessedPath);
        }

        public void Dispose()
        {
            Directory.Delete(new Security().GetApplicationPath(Security.WorkMode.Local) + "Updates", true);
            _service.SetDatabaseVersion("4013");
        }

        [Fact]
        public void WizardSteps_EncryptRunAndMoveTheWaitingScript_ThenSetTheVersion()
        {
            Assert.False(_service.IsDatabaseUpdateAvailable());
            File.WriteAllText(_update.UpdatePath + "4904.sql", $"CREATE TABLE {_tag} (ID INTEGER);\n");
            // A plain .sql file already counts as an available update, but GetFiles lists nothing
            // until the file has been encrypted.
            Assert.True(_service.IsDatabaseUpdateAvailable());
            Assert.Empty(_service.GetFiles());

            // Encryption replaces 4904.sql with 4904.cv4s, which is the only file the later steps
            // handle.
            _service.EncryptUpdateFiles();
            var file = Assert.Single(_service.GetFiles());
            Assert.Equal("4904.cv4s", file.Name);
            Assert.True(_service.CheckForUpdate());
            // The version is taken from the file name, 4904 here, and recorded only after the
            // script has run and been moved.
            var version = _service.FileVersion(file.Name);
            Assert.True(_service.PerformUpdate(file));
            _service.MoveProcessedFile(file);
            _service.SetDatabaseVersion(version.ToString());

            // An empty but existing table proves that the script ran.
            Assert.Equal(0, TestData.Int($"SELECT COUNT(*) FROM {_tag}"));
            Assert.True(File.Exists(_update.UpdateProcessedPath + "4904.cv4s"));
            Assert.False(_service.CheckForUpdate());
            Assert.Equal(4904, _service.GetDatabaseVersion());
            Assert.Equal("4.9.0.4", _service.GetTextDatabaseVersion());
        }

        [Fact]
        public void SoftwareVersion_TextAndNumbers()
        {
            Assert.Equal("4.0.1.7", _service.GetTextSoftwareVersion());
            Assert.Equal(4017, _service.GetSoftwareFullVersion());
            Assert.Equal(4, _service.GetSoftwareMajorVersion());
            Assert.Equal(4102, _service.ConvertVersionFromTextToNumber("4.1.0.2 beta"));
        }
    }
}
