/*
 * Tests the update data provider directly against the database. Scripts are written as .sql,
 * encrypted into .cv4s, run, and moved to the processed folder only when they succeed. Every test
 * gets a random table tag, and Dispose deletes the local Updates folder and restores database
 * version 4013. The Attachments helper counts open database attachments before and after, which
 * shows whether a run leaves a connection open even when it fails.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using CV4.Data;
using CV4.Data.Classes;
using CV4.Data.DataProvider;
using Xunit;

namespace CV4.Tests
{
    public class UpdateTests : IDisposable
    {
        private readonly UpdateSqlDataProvider _update = new UpdateSqlDataProvider();
        private readonly string _tag = "T" + new Random().Next(100000, 999999);

        public UpdateTests()
        {
            Directory.CreateDirectory(_update.UpdateProcessedPath);
        }

        public void Dispose()
        {
            Directory.Delete(new Security().GetApplicationPath(Security.WorkMode.Local) + "Updates", true);
            _update.SetDatabaseVersion("4013");
        }

        /// <summary>
        /// Compares folders by file name alone, so full paths do not matter.
        /// </summary>
        private string[] Files(string path) => Directory.GetFiles(path).Select(Path.GetFileName).ToArray();

        /// <summary>Writes a script and encrypts the update folder as the program does.</summary>
        private FileInfo Script(string version, string sql)
        {
            File.WriteAllText(_update.UpdatePath + version + ".sql", sql);
            // The unencrypted .sql file is already reported as an update before encryption.
            Assert.True(_update.CheckForUpdate());
            _update.EncryptUpdateFiles();
            return new FileInfo(_update.UpdatePath + version + ".cv4s");
        }

        [Fact]
        public void PerformUpdate_RunsTheEncryptedScriptAndMovesIt()
        {
            // SET TERM switches the statement terminator to ^ so that the procedure body, with its
            // own semicolons, runs as one statement and the runner has to honour it; the procedure
            // returns 7, the sum of the one inserted row.
            var file = Script("4901", $"CREATE TABLE {_tag} (ID INTEGER);\nINSERT INTO {_tag} VALUES (7);\nSET TERM ^ ;\n" +
                $"CREATE PROCEDURE SP_{_tag} RETURNS (N INTEGER) AS BEGIN SELECT SUM(ID) FROM {_tag} INTO :N; SUSPEND; END^\nSET TERM ; ^\n");
            Assert.Equal(new[] { "4901.cv4s" }, Files(_update.UpdatePath));
            Assert.True(_update.CheckForUpdate());

            Assert.True(_update.PerformUpdate(file));

            Assert.Equal(7, TestData.Int($"SELECT N FROM SP_{_tag}"));
            Assert.Empty(Files(_update.UpdatePath));
            Assert.Equal(new[] { "4901.cv4s" }, Files(_update.UpdateProcessedPath));
            Assert.False(_update.CheckForUpdate());
        }

        [Fact]
        public void PerformUpdate_FailingScriptReturnsFalseStaysAndLeavesNoAttachment()
        {
            // Invalid SQL makes the run fail, and then the script must stay in place.
            var file = Script("4902", "CREATE TABLE;\n");
            var attachments = Attachments();

            Assert.False(_update.PerformUpdate(file));

            Assert.Equal(new[] { "4902.cv4s" }, Files(_update.UpdatePath));
            Assert.Empty(Files(_update.UpdateProcessedPath));
            // An equal count shows that the failed run closed its connection.
            Assert.Equal(attachments, Attachments());
        }

        private static int Attachments()
        {
            // Pooled connections are closed first so they are not counted; the query leaves out
            // system attachments and its own connection.
            new Security().CloseAllConnections();
            return TestData.Int("SELECT COUNT(*) FROM MON$ATTACHMENTS WHERE MON$SYSTEM_FLAG = 0 AND MON$ATTACHMENT_ID <> CURRENT_CONNECTION");
        }

        [Fact]
        public void DatabaseVersion_IsStoredDottedAndReadBackAsNumber()
        {
            _update.SetDatabaseVersion("4014");
            // The version is stored in dotted form under category 1 and read back as a number.
            Assert.Equal("4.0.1.4", TestData.Sql("SELECT VALOR FROM TBL_CONFIG_CV WHERE CATEGORIAID = 1"));
            Assert.Equal(4014, _update.GetDatabaseVersion());

            // An empty stored version reads as 4000.
            TestData.Sql("UPDATE TBL_CONFIG_CV SET VALOR = '' WHERE CATEGORIAID = 1");
            Assert.Equal(4000, _update.GetDatabaseVersion());
        }

        [Fact]
        public void ProcessUpdateNoInterface_RunsWaitingScriptsAndSetsTheVersion()
        {
            Script("4903", $"CREATE TABLE {_tag} (ID INTEGER);\n");

            // With no interface, every waiting script runs and the version is taken from the last
            // file name, 4903.
            _update.ProcessUpdateNoInterface();

            Assert.Equal(0, TestData.Int($"SELECT COUNT(*) FROM {_tag}"));
            Assert.Equal(new[] { "4903.cv4s" }, Files(_update.UpdateProcessedPath));
            Assert.Equal(4903, _update.GetDatabaseVersion());
        }

        [Fact]
        public void Update4013_ImportsIdealWeightsAndConcepts_RerunUpdatesInPlace_NoAttachmentLeft()
        {
            var attachments = Attachments();
            // Numbers are written in the current culture, and the test checks that 50.5 and the
            // maximum come back exactly as written.
            var altura = 1.55m.ToString(CultureInfo.CurrentCulture);
            var pesos = new PesoIdealDataProvider();
            string[] conceptos = { "Inyección", "Curación", "Cirugía", "Medicamento", "Hospital", "Cirujano" };
            // The second pass changes only the maximum, which shows that a rerun updates the
            // existing row in place: the count stays at 1 and the maximum becomes 61.5.
            foreach (var maximo in new[] { 60.25m, 61.5m })
            {
                var txt = _update.UpdatePath + "peso_ideal.txt";
                // Fields are height, sex, a size value (the tag, matched against TALLA below),
                // minimum and maximum; only the encrypted copy is left in the folder.
                File.WriteAllText(txt, $"{altura},F,{_tag},{50.5m.ToString(CultureInfo.CurrentCulture)},{maximo.ToString(CultureInfo.CurrentCulture)}\n");
                new FileEncryption().EncryptFile(txt);
                File.Delete(txt);

                Assert.True(_update.ProcedureCreatePostRequirements(4013));

                var peso = pesos.Get(altura, "F", _tag);
                Assert.Equal(new[] { 50.5m, maximo }, new[] { peso.Minimo, peso.Maximo });
                Assert.Equal(1, TestData.Int("SELECT COUNT(*) FROM TBL_PESO_IDEAL WHERE TALLA = @p0", _tag));
                Assert.Empty(Files(_update.UpdatePath));
                // After the import, the encrypted data file is moved to the processed folder as
                // peso_ideal.cv4t.
                Assert.Equal(new[] { "peso_ideal.cv4t" }, Files(_update.UpdateProcessedPath));
                // Each concept exists exactly once, even after the second run.
                foreach (var concepto in conceptos)
                    Assert.Equal(1, TestData.Int("SELECT COUNT(*) FROM LK_CARGO_CONCEPTO WHERE DESCRIPCION = @p0", concepto));
            }
            Assert.Equal(attachments, Attachments());
        }
    }
}
