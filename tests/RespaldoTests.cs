/*
 * Tests RespaldoDataProvider: a backup log row is added, saved, read and removed, and a database
 * backup is restored. It checks that rows written after a backup are gone after a restore, and
 * that a failed backup or restore leaves the data as it was.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using CV4.Core.Entities;
using CV4.Data;
using CV4.Data.DataProvider;
using Xunit;

namespace CV4.Tests
{
    public class RespaldoTests
    {
        private readonly RespaldoDataProvider _provider = new RespaldoDataProvider();

        private Respaldo Log(string archivo)
        {
            // Add creates the row and gives it an id; the following Save stores the file name, the
            // result and the date.
            var respaldo = _provider.Add(new Respaldo());
            respaldo.Archivo = archivo;
            respaldo.Exitoso = Respaldo.Result.Exitoso;
            respaldo.FechaRecomendada = new DateTime(2031, 12, 25, 10, 30, 0);
            return _provider.Save(respaldo);
        }

        [Fact]
        public void LogRow_AddSaveGetRemove_InTheProgramsCulture()
        {
            var cultura = Thread.CurrentThread.CurrentCulture;
            // Saves under es-MX so dates and numbers are written in that culture; the thread's
            // culture is restored even if the save fails.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("es-MX");
            Respaldo respaldo;
            try { respaldo = Log("/respaldos/RESPALDO_'CV4--.GBK"); }
            finally { Thread.CurrentThread.CurrentCulture = cultura; }
            Assert.True(respaldo.Id > 0);

            var leido = _provider.Get(respaldo.Id);
            Assert.Equal(respaldo.Id, leido.Id);
            // The quote and the "--" are removed from the file name when it is saved.
            Assert.Equal("/respaldos/RESPALDO_CV4.GBK", leido.Archivo);
            Assert.Equal(Respaldo.Result.Exitoso, leido.Exitoso);
            Assert.Equal(respaldo.FechaRecomendada, leido.FechaRecomendada);
            // The creation date is set to today during the save.
            Assert.Equal(DateTime.Today, leido.FechaDeCreacion.Date);

            _provider.Remove(respaldo);
            // Get on a removed row gives a Respaldo with Id 0.
            Assert.Equal(0, _provider.Get(respaldo.Id).Id);
        }

        [Fact]
        public void BackUpThenRestore_DropsWhatWasWrittenAfterTheBackup()
        {
            var gbk = Path.Combine(Path.GetTempPath(), "cv4_" + Guid.NewGuid().ToString("N") + ".GBK");
            try
            {
                var antes = Log("antes");
                _provider.BackUp(gbk);
                Assert.True(new FileInfo(gbk).Length > 0);
                var despues = Log("despues");

                // Connections are closed before the restore replaces the database.
                new Security().CloseAllConnections();
                _provider.Restore(gbk);

                Assert.Equal("antes", _provider.Get(antes.Id).Archivo);
                // The row logged after the backup is missing once the backup is restored.
                Assert.Equal(0, _provider.Get(despues.Id).Id);
            }
            finally
            {
                File.Delete(gbk);
            }
        }

        [Fact]
        public void BackUpAndRestore_FailuresThrowAndKeepTheDatabase()
        {
            var respaldo = Log("intacto");
            // The folder in this path is never created, so both calls fail.
            var missing = Path.Combine(Path.GetTempPath(), "cv4_" + Guid.NewGuid().ToString("N"), "x.GBK");

            Assert.ThrowsAny<Exception>(() => _provider.BackUp(missing));
            new Security().CloseAllConnections();
            Assert.ThrowsAny<Exception>(() => _provider.Restore(missing));

            // The row written before the failed calls is still there and unchanged.
            Assert.Equal("intacto", _provider.Get(respaldo.Id).Archivo);
        }
    }
}
