/*
 * Runs the Consultorio program's start-up, login and main window through the Ui helper. Ui.Run
 * takes code to run on the UI thread and, optionally, a callback that receives each opened form;
 * the callback returns false for forms it leaves alone. Form fields are filled and private
 * handlers are called by name, and Ui.Opened is then read to see which windows and messages
 * appeared. Settings go through CvConfigurationManager and rows through TestData. Tests that
 * change the culture, skin, update folder or database version put them back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CV4.Core;
using CV4.Core.Entities;
using CV4.Data;
using CV4.Data.DataProvider;
using CV4.Interface;
using CV4.Interface.Pacientes;
using CV4.Interface.PopUps;
using CV4.Services;
using DevExpress.XtraEditors;
using Xunit;

namespace CV4.Tests
{
    /// <summary>Jobs 1 to 3 of the Consultorio program: the start, the login and the main window.</summary>
    public class ConsultorioTests
    {
        /// <summary>
        /// Calls the named handler and returns true, so a form callback can end with it in one
        /// expression.
        /// </summary>
        private static bool Press(Form form, string button)
        {
            Ui.Call(form, button);
            return true;
        }

        [Fact]
        public void Start_WithSplash_ShowsEachStep_AndStopsAtTheLicenceScreen_WhichRefusesTheKey()
        {
            // Turns the splash on so its status texts can be watched. The theme, language and demo
            // licensing key are set so start-up reaches the licence screen.
            CvConfigurationManager.Set(CvConfigurationKey.CvSplashHablitado, "True");
            CvConfigurationManager.Set(CvConfigurationKey.Temas, "Black");
            CvConfigurationManager.Set(CvConfigurationKey.LanguageShortName, "es-AR");
            CvConfigurationManager.Set(CvConfigurationKey.Z001_LicensingKey, ActivacionDataProvider.DemoKey);
            Directory.CreateDirectory(new UpdateSqlDataProvider().UpdatePath);
            string culture = null;
            var statuses = new List<string>();
            var running = true;
            // Polls Splasher.Status every 50 ms on a separate thread while the program runs. Each
            // distinct non-empty status is kept once, in the order first seen; a status shown for
            // less than one poll interval can be missed.
            var poll = new Thread(() =>
            {
                while (running)
                {
                    var status = Splasher.Status;
                    if (status != string.Empty && !statuses.Contains(status)) statuses.Add(status);
                    Thread.Sleep(50);
                }
            });
            poll.Start();
            try
            {
                Ui.Run(() =>
                {
                    // The program sets the thread's cultures from the configured language. They
                    // are read right after Main returns and then set back, so later tests run in
                    // the original culture.
                    var before = Thread.CurrentThread.CurrentCulture;
                    Ui.Program("Main");
                    culture = Thread.CurrentThread.CurrentCulture.Name + " " + Thread.CurrentThread.CurrentUICulture.Name;
                    Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = before;
                }, form =>
                {
                    // Only the licence form is handled. A key is typed and the activate handler is
                    // called, and the callback reports success once the form has a dialog result.
                    if (!(form is FrmActivacion)) return false;
                    Ui.Get<TextEdit>(form, "txt_Clave").Text = "AAAAA-BBBBB";
                    Ui.Call(form, "BtnActivarClick");
                    return form.DialogResult != DialogResult.None;
                });
            }
            finally
            {
                // Stops and joins the polling thread even if the run throws. It also clears the
                // skin and culture settings, so the next start does not inherit them.
                running = false;
                poll.Join();
                CvConfigurationManager.Set(CvConfigurationKey.SKIN_NAME, string.Empty);
                CvConfigurationManager.Set(CvConfigurationKey.CULTURA, string.Empty);
            }

            // Both the formatting culture and the UI culture are expected to be es-AR, and the
            // skin is expected to be Black.
            Assert.Equal("es-AR es-AR", culture);
            Assert.Equal("Black", DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName);
            Assert.Equal(new[] { "Cargando...", "Configurando Tema...", "Verificando connectividad...", "Inicializando sistema...",
                                 "Configurando licencia...", "Actualizando el sistema..." }, statuses);
            // Exactly two windows are expected: the activation form, then a refusal message. The
            // typed key is stored as ActivationKey while the licensing key keeps the demo value.
            Assert.Equal("FrmActivacion", Ui.Opened[0]);
            Assert.StartsWith("No se pudo activar la licencia.", Ui.Opened[1]);
            Assert.Equal(2, Ui.Opened.Count);
            Assert.Equal("AAAAA-BBBBB", CvConfigurationManager.Get(CvConfigurationKey.ActivationKey));
            Assert.Equal(ActivacionDataProvider.DemoKey, CvConfigurationManager.Get(CvConfigurationKey.Z001_LicensingKey));
        }

        [Fact]
        public void Start_WithoutSplash_EndsWithCode1_WhenTheDatabaseCannotBeReached()
        {
            // Copies the build output into a fresh temporary folder so the real executable can run
            // under mono with an edited config, leaving the shared config untouched.
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cv4-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                foreach (var file in Directory.GetFiles(bin, "*.dll").Concat(Directory.GetFiles(bin, "Consultorio Virtual 4.exe*")))
                    File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
                var config = Path.Combine(dir, "Consultorio Virtual 4.exe.config");
                // Turns the splash off in the copied config by plain text replacement. If the
                // attribute text differs, nothing is replaced and the splash stays on.
                File.WriteAllText(config, File.ReadAllText(config).Replace("\"CVSPLASHHABLITADO\" value=\"True\"", "\"CVSPLASHHABLITADO\" value=\"False\""));

                var watch = Stopwatch.StartNew();
                using (var process = Process.Start(new ProcessStartInfo("mono", $"\"{dir}/Consultorio Virtual 4.exe\"") { UseShellExecute = false }))
                {
                    // The 60-second limit keeps a hung process from blocking the run. Exit code 1
                    // is the result expected when the database cannot be reached.
                    Assert.True(process.WaitForExit(60000));
                    Assert.Equal(1, process.ExitCode);
                }
                // Without the splash the run must finish in under 9 seconds.
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(9), "the path without splash has no pauses");
            }
            finally
            {
                // The temporary copy is removed whether or not the assertions pass.
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void Start_WaitingScripts_OpenTheUpdateWizard_WhichRunsThemThenGoesOnToTheLicence()
        {
            var update = new UpdateSqlDataProvider();
            // A random table name keeps the script's CREATE TABLE from colliding with a table left
            // by an earlier run.
            var table = "T" + new Random().Next(100000, 999999);
            CvConfigurationManager.Set(CvConfigurationKey.Z001_LicensingKey, ActivacionDataProvider.DemoKey);
            Directory.CreateDirectory(update.UpdateProcessedPath);
            try
            {
                // A waiting script named by its version number is placed in the update folder. The
                // wizard is expected to list it as 4905.cv4s.
                File.WriteAllText(update.UpdatePath + "4905.sql", $"CREATE TABLE {table} (ID INTEGER);\n");
                Ui.Run(() => Ui.Program("LoadUpdates"), form =>
                {
                    if (!(form is FrmUpdateSql)) return false;
                    Assert.Equal(new[] { "4905.cv4s" }, Ui.Get<ListBox>(form, "lst_Archivos").Items.Cast<string>());
                    return Press(form, "BtnActualizarClick");
                });

                // After the wizard runs, start-up goes on to the licence form.
                Assert.Equal(new[] { "FrmUpdateSql", "FrmActivacion" }, Ui.Opened);
                // The count query fails unless the script created the table, so a result of 0
                // proves it ran.
                Assert.Equal(0, TestData.Int($"SELECT COUNT(*) FROM {table}"));
                // The database version is raised to the script's number, and the script is kept in
                // the processed folder.
                Assert.Equal(4905, new UpdateService().GetDatabaseVersion());
                Assert.True(File.Exists(update.UpdateProcessedPath + "4905.cv4s"));
            }
            finally
            {
                // Deletes the whole Updates folder and sets the version back to 4013, so later
                // tests start from the same database version.
                Directory.Delete(new Security().GetApplicationPath(Security.WorkMode.Local) + "Updates", true);
                new UpdateService().SetDatabaseVersion("4013");
            }
        }

        /// <summary>
        /// Builds a form callback that handles only the login form: it fills in the user name and
        /// password, then presses Accept.
        /// </summary>
        private static Func<Form, bool> LogIn(string nombre, string contrasena)
        {
            return form =>
            {
                if (!(form is FrmLogin)) return false;
                Ui.Get<TextEdit>(form, "txt_Usuario").Text = nombre;
                Ui.Get<TextEdit>(form, "txt_Contrasena").Text = contrasena;
                return Press(form, "BtnAceptarClick");
            };
        }

        [Fact]
        public void Login_OpensTheMainWindowOfADoctorAndOfAReceptionist_AndLogsIt()
        {
            var medico = TestData.Medico();
            var recepcionista = TestData.Recepcionista(new[] { medico.MedicoId });
            // The same login path is run once for a doctor and once for a receptionist granted to
            // that doctor.
            foreach (var usuarioId in new[] { medico.Id, recepcionista.Id })
            {
                var titles = new List<string>();
                Ui.Run(() => Ui.Program("LoadLogin"), form => { titles.Add(form.Text); return LogIn(TestData.Login(usuarioId), "clave")(form); });

                // A successful login opens the main window and writes exactly one log row with
                // category 1 for that user.
                Assert.Equal(new[] { "FrmLogin", "MainForm" }, Ui.Opened);
                Assert.Equal(1, TestData.Int("SELECT COUNT(*) FROM TBL_LOG WHERE USUARIOID = @p0 AND CATEGORIAID = 1;", usuarioId));
            }
        }

        [Fact]
        public void Login_AnEmptyFieldOrAWrongPassword_ShowsAMessageAndKeepsTheWindow()
        {
            var nombre = TestData.Login(TestData.User(1));
            // Two cases share one user: an empty password and a wrong one.
            foreach (var pair in new[] { new[] { nombre, "" }, new[] { nombre, "otra" } })
            {
                FrmLogin login = null;
                Ui.Run(() =>
                {
                    // The form is created and its handler called directly, without Show, so only
                    // the message it raises is counted as opened.
                    login = new FrmLogin();
                    LogIn(pair[0], pair[1])(login);
                });

                // A failed login leaves DialogResult at None and no logged-in user, and produces a
                // single opened entry.
                Assert.Equal(DialogResult.None, login.DialogResult);
                Assert.Null(login.LoggedInUsuario);
                Assert.Single(Ui.Opened);
            }
        }

        /// <summary>
        /// Inserts, for the doctor, a user setting row with category 1 and value 'True'; the first
        /// main-window test adds it before creating a patient.
        /// </summary>
        private static void SetExpedienteSetting(Medico medico)
        {
            TestData.Sql("INSERT INTO TBL_CONFIG_USUARIO (USUARIOID, CATEGORIAID, VALOR) VALUES (@p0, 1, 'True');", medico.Id);
        }

        private static DataGridView Lista(MainForm main)
        {
            return Ui.Get<DataGridView>(main, "grd_Pacientes");
        }

        [Fact]
        public void MainForm_Doctor_ListsAndSearchesHisPatients_NewPatientTakesTheNextFileNumber_AndItsRecordOpens()
        {
            var medico = TestData.Medico(TestData.Consultorio());
            SetExpedienteSetting(medico);
            TestData.Paciente(medico, "CV-7", "Zoe");
            TestData.Paciente(TestData.Medico(), "CV-1", "Otro");
            Ui.Run(() =>
            {
                var main = new MainForm(medico);
                main.Show();
                // Only the doctor's own patient is listed; the other doctor's CV-1 is left out.
                Assert.Equal(1, Lista(main).Rows.Count);

                // The new patient's record opens as the only form owned by the main window, and
                // the list grows to two rows. Numbering continues from the highest existing
                // number, so CV-7 is followed by CV-8.
                Ui.Call(main, "BtnNuevoPacienteClick");
                var record = Assert.IsType<FrmPacientes>(main.OwnedForms.Single());
                Assert.Equal(2, Lista(main).Rows.Count);
                var nuevoId = TestData.Int("SELECT PACIENTEID FROM TBL_PACIENTE WHERE MEDICOID = @p0 AND EXPEDIENTENO = 'CV-8';", medico.MedicoId);

                // Typing in the search box filters the list without regard to case; 'zoe' leaves
                // the single row Zoe Lopez, read from cell 1 and trimmed.
                Ui.Get<TextEdit>(main, "txt_Buscar").Text = "zoe";
                Assert.Equal("Zoe Lopez", Lista(main).Rows.Cast<DataGridViewRow>().Single().Cells[1].Value.ToString().Trim());

                // The name is changed directly in the database while the record is open. After the
                // record closes, the list still holds two rows.
                TestData.Sql("UPDATE TBL_PACIENTE SET NOMBRE = 'Zoenia' WHERE PACIENTEID = @p0;", nuevoId);
                record.Close();
                Assert.Equal(2, Lista(main).Rows.Count);
                main.Close();
            });
        }

        [Fact]
        public void MainForm_Receptionist_AddsUnderADoctorSheMaySee_AndWithoutOneIsRefused()
        {
            var medico = TestData.Medico();
            // conAcceso is granted the doctor's records; sinAcceso has no grants at all.
            var conAcceso = TestData.Recepcionista(new[] { medico.MedicoId });
            var sinAcceso = TestData.Recepcionista(new int[0]);
            Ui.Run(() =>
            {
                var main = new MainForm(conAcceso);
                // With one granted doctor, the new patient is created under that doctor and
                // appears in her list.
                Ui.Call(main, "BtnNuevoPacienteClick");
                main.OwnedForms.Single().Close();
                Assert.Equal(1, TestData.Int("SELECT COUNT(*) FROM TBL_PACIENTE WHERE MEDICOID = @p0;", medico.MedicoId));
                Assert.Equal(1, Lista(main).Rows.Count);

                var refused = new MainForm(sinAcceso);
                // Without any grant, no record opens; the single expected message below is the
                // refusal.
                Ui.Call(refused, "BtnNuevoPacienteClick");
                Assert.Empty(refused.OwnedForms);
            });

            Assert.Equal(new[] { "No tiene acceso a los expedientes de ningún médico." }, Ui.Opened);
        }
    }
}
