/*
 * Tests RespaldoService backups. It writes a .GBK database backup, writes a ZIP of a folder and
 * records the result as a Respaldo row, restores that ZIP, and clears the photo and template
 * folders before a restore. Each instance works in its own temp folder, which Dispose removes.
 */
using System;
using System.IO;
using System.Linq;
using CV4.Core.Entities;
using CV4.Data;
using CV4.Data.Classes;
using CV4.Services;
using Xunit;

namespace CV4.Tests
{
    public class RespaldoServiceTests : IDisposable
    {
        private readonly RespaldoService _service = new RespaldoService();
        /// <summary>
        /// xUnit calls Dispose after each test, so every test's folder is deleted with its
        /// contents.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "cv4rs_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
        }

        /// <summary>The log row the service saved for this file, removed once read.</summary>
        private Respaldo Logged(string archivo)
        {
            // Single fails if the service logged no row or more than one row for the file; the row
            // is removed so the log table does not keep growing.
            var row = _service.Get().Single(r => r.Archivo == archivo);
            _service.Remove(row);
            return row;
        }

        [Fact]
        public void BackUpDatabase_WritesTodaysGbkIntoTheFolder_FalseWhenItCannot()
        {
            var today = DateTime.Today;
            var name = _service.GetBackUpName();
            // The name is two-digit day, then month and year with no padding. For example, 4 May
            // 2020 gives "RESPALDO_CV4_0452020".
            Assert.Equal("RESPALDO_CV4_" + today.Day.ToString("00") + today.Month + today.Year, name);
            // the server writes the file: the tests' database folder is one it may write into
            var folder = Path.GetDirectoryName(Path.GetDirectoryName(typeof(Security).Assembly.Location)) + "/";
            try
            {
                // The backup is written as name + ".GBK" in that folder and is deleted in the
                // finally block.
                Assert.True(_service.BackUpDatabase(folder));
                Assert.True(new FileInfo(folder + name + ".GBK").Length > 0);
            }
            finally { File.Delete(folder + name + ".GBK"); }

            // This test never creates _dir, so the backup fails and returns false instead of
            // throwing.
            Assert.False(_service.BackUpDatabase(_dir + "/"));
        }

        [Fact]
        public void BackUpZipFile_WritesAndLogsTheZip_RestoreZipFileExtractsIt()
        {
            var source = Path.Combine(_dir, "Fotos");
            Directory.CreateDirectory(source);
            File.WriteAllText(Path.Combine(source, "a.jpg"), "uno");
            File.WriteAllText(Path.Combine(source, "b.log"), "dos");
            var zip = _dir + "/" + _service.GetBackUpName() + ".ZIP";

            // The last argument leaves out files with that extension, so b.log is not found after
            // the restore.
            _service.BackUpZipFile(_dir + "/", new FileInfo(source), ".log");

            var row = Logged(zip);
            Assert.Equal(Respaldo.Result.Exitoso, row.Exitoso);
            Assert.Equal(DateTime.Today.AddDays(7), row.FechaRecomendada);

            var output = Path.Combine(_dir, "out");
            _service.RestoreZipFile(zip, output);
            // GetZippedPath gives the folder the ZIP unpacks into, relative to output.
            var restored = Path.Combine(output, ZipUtility.GetZippedPath(zip, output, null));
            Assert.Equal("uno", File.ReadAllText(Path.Combine(restored, "a.jpg")));
            Assert.False(File.Exists(Path.Combine(restored, "b.log")));
            // Restoring does not delete the ZIP.
            Assert.True(File.Exists(zip));
        }

        [Fact]
        public void BackUpZipFile_Failing_LogsNoExitosoAndRethrows()
        {
            Directory.CreateDirectory(_dir);
            var missing = _dir + "/no/";

            // The target folder does not exist, so the exception passes out of the service after
            // the failed attempt is logged.
            Assert.ThrowsAny<Exception>(() => _service.BackUpZipFile(missing, new FileInfo(_dir), ""));

            var row = Logged(missing + _service.GetBackUpName() + ".ZIP");
            Assert.Equal(Respaldo.Result.NoExitoso, row.Exitoso);
            Assert.Equal(DateTime.Today, row.FechaRecomendada);
        }

        [Fact]
        public void DeleteCurrentFilesForRestore_DeletesFotosAndTemplates_KeepsTheDefaultBackUpFolder()
        {
            var app = new Security().GetApplicationPath(Security.WorkMode.Local);
            Assert.Equal(app + @"Data\Respaldos", _service.GetDefaultPath());
            // Remembers whether Data already existed, so the finally block removes it only if this
            // test created it. "-" is a folder name that is not there, so nothing is removed.
            var hadData = Directory.Exists(app + "Data");
            Directory.CreateDirectory(_service.GetDefaultPath());
            foreach (var folder in new[] { "Fotos", "Templates" })
            {
                Directory.CreateDirectory(app + folder + @"\sub");
                File.WriteAllText(app + folder + @"\sub\x.txt", "x");
            }
            try
            {
                _service.DeleteCurrentFilesForRestore();

                Assert.False(Directory.Exists(app + "Fotos"));
                Assert.False(Directory.Exists(app + "Templates"));
                // The default backup folder inside Data survives the clean-up.
                Assert.True(Directory.Exists(_service.GetDefaultPath()));
            }
            finally
            {
                foreach (var folder in new[] { "Fotos", "Templates", hadData ? "-" : "Data" })
                    if (Directory.Exists(app + folder)) Directory.Delete(app + folder, true);
            }
        }
    }
}
