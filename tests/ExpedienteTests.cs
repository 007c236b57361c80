/*
 * Exercises the patient record window, FrmPacientes, and the forms it opens, on the UI thread
 * through the Ui helper. Each tab is a user control whose inner editors are found by name,
 * changed, and saved through private handlers called by name. The results are then read back
 * through the services or with SQL. A tab's unsaved state comes from its GlobalModifiedData
 * property, read by reflection. Dialogs raised along the way are answered by the callback passed
 * to Ui.Run, and Ui.Opened shows which messages appeared.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CV4.Core.Entities;
using CV4.Interface.Consultas;
using CV4.Interface.Controls.Pacientes;
using CV4.Interface.Pacientes;
using CV4.Services;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Xunit;

namespace CV4.Tests
{
    /// <summary>Jobs 4 to 6 of the Consultorio program: the patient's record, its deletion and a new visit.</summary>
    public class ExpedienteTests
    {
        /// <summary>
        /// Finds the tab control on the form by name, then the named editor inside it.
        /// </summary>
        private static T Editor<T>(FrmPacientes form, string control, string editor)
        {
            return Ui.Get<T>(Ui.Get<object>(form, control), editor);
        }

        private static bool Modified(FrmPacientes form, string control)
        {
            // Looks the control up twice and reads its GlobalModifiedData property by reflection.
            // A missing property makes GetProperty return null, so the call throws, and a non-bool
            // value fails the cast.
            return (bool)Ui.Get<object>(form, control).GetType().GetProperty("GlobalModifiedData").GetValue(Ui.Get<object>(form, control));
        }

        /// <summary>
        /// The six tab controls checked in the record; the save test edits the first five, and the
        /// last is the visits tab.
        /// </summary>
        private static readonly string[] Tabs = { "ctrl_Pacientes1", "ctrl_Antecedentes1", "ctrl_Exploracion1", "ctrl_Interrogatorio1", "ctrl_Alergias1", "ctrl_Consultas1" };

        [Fact]
        public void Record_EachTabLoadsItsPart_ChangesMarkIt_AndSaveWritesThemAll()
        {
            var medico = TestData.Medico();
            var paciente = TestData.Paciente(medico, "CV-3");
            Ui.Run(() =>
            {
                var form = new FrmPacientes(medico, paciente.Id);
                // The title is built from the patient's name, which is Ana Lopez for the default
                // test patient.
                Assert.Equal("Expediente: Ana Lopez", form.Text);
                Assert.Equal("CV-3", Editor<TextEdit>(form, "ctrl_Pacientes1", "txt_ExpedienteNo").Text);
                // A freshly loaded record has no tab marked as modified.
                Assert.All(Tabs, tab => Assert.False(Modified(form, tab)));

                Editor<TextEdit>(form, "ctrl_Pacientes1", "txt_Nombre").Text = "Ana María";
                Editor<LookUpEdit>(form, "ctrl_Pacientes1", "lkp_Genero").EditValue = "F";
                Editor<LookUpEdit>(form, "ctrl_Antecedentes1", "lkp_TipoDeSangre").EditValue = 2;
                Editor<LookUpEdit>(form, "ctrl_Antecedentes1", "lkp_Tabaquismo").EditValue = 1;
                Editor<MemoEdit>(form, "ctrl_Antecedentes1", "memo_Texto").Text = "Apendicectomía";
                Editor<MemoEdit>(form, "ctrl_Exploracion1", "memo_Texto").Text = "Normal";
                Editor<MemoEdit>(form, "ctrl_Interrogatorio1", "memo_Texto").Text = "Sin síntomas";
                Editor<MemoEdit>(form, "ctrl_Alergias1", "memo_Texto").Text = "Penicilina";
                // Only the five edited tabs are marked; the visits tab stays unmarked.
                Assert.All(Tabs.Take(5), tab => Assert.True(Modified(form, tab)));

                Ui.Call(form, "BtnGuardarClick");
                // Saving clears every tab's flag and shows a single confirmation message.
                Assert.All(Tabs, tab => Assert.False(Modified(form, tab)));
            });

            Assert.Equal(new[] { "El expediente del paciente Ana Lopez ha sido guardado exitosamente." }, Ui.Opened);
            var saved = new PacienteService().Get(paciente.Id);
            Assert.Equal(new[] { "Ana María", "F", "CV-3" }, new[] { saved.Nombre, saved.Genero, saved.ExpedienteNo });
            var historia = saved.HistoriaBasica;
            // Alcoholism was never set, so it reads back as 0.
            Assert.Equal(new[] { 2, 1, 0 }, new[] { historia.TipoDeSangreId, historia.TabaquismoId, historia.AlcoholismoId });
            Assert.Equal(new[] { "Apendicectomía", "Normal", "Sin síntomas", "Penicilina" },
                         new[] { historia.Antecedentes, historia.Exploracion, historia.Interrogatorio, historia.Alergias });
        }

        [Fact]
        public void Closing_WithChanges_AsksFirst_CancelKeepsTheWindow_YesSavesAndCloses_WithoutChangesNoQuestion()
        {
            var medico = TestData.Medico();
            var paciente = TestData.Paciente(medico);
            // Cancel runs first, then Yes. Each run writes allergies containing the answer's name,
            // so the stored text shows which answer saved.
            foreach (var answer in new[] { DialogResult.Cancel, DialogResult.Yes })
            {
                FrmPacientes form = null;
                Ui.Run(() =>
                {
                    form = new FrmPacientes(medico, paciente.Id);
                    form.Show();
                    Editor<MemoEdit>(form, "ctrl_Alergias1", "memo_Texto").Text = "Polen " + answer;
                    form.Close();
                    // Cancel keeps the window open; Yes saves and closes it.
                    Assert.Equal(answer == DialogResult.Cancel, form.Visible);
                }, dialog =>
                {
                    // Every window other than the record itself is given the answer as its dialog
                    // result.
                    if (!(dialog is FrmPacientes)) dialog.DialogResult = answer;
                    return true;
                });

                Assert.Contains(Ui.Opened, text => text.StartsWith("Desea guardar las modificaciones"));
            }
            // Only the Yes run saved, so 'Polen Yes' is stored and 'Polen Cancel' was discarded.
            Assert.Equal("Polen Yes", new PacienteService().Get(paciente.Id).HistoriaBasica.Alergias);

            // With no edits, closing disposes the form and no question is shown.
            Ui.Run(() =>
            {
                var form = new FrmPacientes(medico, paciente.Id);
                form.Show();
                form.Close();
                Assert.True(form.IsDisposed);
            });
            Assert.Empty(Ui.Opened);
        }

        [Fact]
        public void Receptionist_SeesTheTabsAndButtonsHerModulesGrant_ForThePatientsDoctor()
        {
            var medico = TestData.Medico();
            var paciente = TestData.Paciente(medico);
            // The numbers after the doctor list are the receptionist's modules. With these, three
            // of the seven tabs are expected visible, and the new-visit and delete buttons
            // disabled.
            var recepcionista = TestData.Recepcionista(new[] { medico.MedicoId }, 1, 5, 8);
            Ui.Run(() =>
            {
                var form = new FrmPacientes(recepcionista, paciente.Id);
                var visible = new[] { "InformacionPersonal", "Antecedentes", "ExploracionFisica", "Interrogatorio", "Alergias", "Incapacidad", "Consultas" }
                    .Where(page => Ui.Get<XtraTabPage>(form, "xtraTabPage_" + page).PageVisible);
                Assert.Equal(new[] { "InformacionPersonal", "Alergias", "Incapacidad" }, visible);
                Assert.False(Ui.Get<SimpleButton>(form, "btn_NewVisit").Enabled);
                Assert.False(Ui.Get<SimpleButton>(form, "btn_DeletePaciente").Enabled);

                // The doctor's own view of the same patient keeps all seven tab pages.
                var doctorsView = new FrmPacientes(medico, paciente.Id);
                Assert.Equal(7, Ui.Get<XtraTabControl>(doctorsView, "xtraTabControl1").TabPages.Count);
            });
        }

        [Fact]
        public void Photo_IsCopiedAndStored_ThenRemoved_AndAFileThatIsNoImageIsRefused()
        {
            var medico = TestData.Medico();
            var paciente = TestData.Paciente(medico);
            // A 4×4 PNG in the temp folder serves as the photo source.
            var source = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            new Bitmap(4, 4).Save(source, ImageFormat.Png);
            var service = new PacienteService();
            Directory.CreateDirectory(PacienteService.GetPictureFilePath());
            try
            {
                Ui.Run(() =>
                {
                    var form = new FrmPacientes(medico, paciente.Id);
                    var ctrl = Ui.Get<CtrlPacientes>(form, "ctrl_Pacientes1");
                    // SetFoto is expected to copy the file under a name starting with the patient
                    // id and an underscore, store that name on the patient, and show the
                    // 4-pixel-wide image.
                    Ui.Call(ctrl, "SetFoto", source);
                    var foto = service.Get(paciente.Id).Foto;
                    Assert.StartsWith(paciente.Id + "_", foto);
                    Assert.True(File.Exists(service.GetPictureFullPath(paciente.Id)));
                    Assert.Equal(4, Ui.Get<PictureEdit>(ctrl, "pic_Foto").Image.Width);

                    // A .txt path is refused: the stored name stays the same, and one message
                    // lists the accepted formats.
                    Ui.Call(ctrl, "SetFoto", Path.ChangeExtension(source, ".txt"));
                    Assert.Equal(foto, service.Get(paciente.Id).Foto);

                    // The copied file's path is read before removal, so its deletion can be
                    // checked afterwards.
                    var file = service.GetPictureFullPath(paciente.Id);
                    Ui.Call(ctrl, "BtnQuitarFotoClick");
                    Assert.Equal(string.Empty, service.Get(paciente.Id).Foto);
                    Assert.False(File.Exists(file));
                });
                Assert.Equal(new[] { "La imagen debe ser un archivo .jpg, .png, .bmp o .gif." }, Ui.Opened);
            }
            finally
            {
                // Only the source is deleted here; the copy is already gone after the removal
                // step.
                File.Delete(source);
            }
        }

        [Fact]
        public void SickLeave_NewOneAndAChangeToTheChosenOne_AreSavedWithThePatient()
        {
            var medico = TestData.Medico();
            var paciente = TestData.Paciente(medico);
            Ui.Run(() =>
            {
                var form = new FrmPacientes(medico, paciente.Id);
                form.Show();
                var ctrl = Ui.Get<CtrlIncapacidad>(form, "ctrl_Incapacidad1");
                // BtnNuevaClick starts a new entry, which the first save adds with dates and a
                // reason.
                Ui.Call(ctrl, "BtnNuevaClick");
                Ui.Get<DateEdit>(ctrl, "date_FechaInicio").DateTime = new DateTime(2026, 3, 1);
                Ui.Get<DateEdit>(ctrl, "date_FechaFin").DateTime = new DateTime(2026, 3, 5);
                Ui.Get<MemoEdit>(ctrl, "memo_Motivo").Text = "Gripe";
                Ui.Call(ctrl, "BtnGuardarClick");

                var grid = Ui.Get<DataGridView>(ctrl, "grd_Incapacidades");
                // Selecting the first row makes the next save change that entry instead of adding
                // one, so the grid still holds one row.
                grid.CurrentCell = grid.Rows[0].Cells[0];
                Ui.Get<MemoEdit>(ctrl, "memo_Motivo").Text = "Gripe fuerte";
                Ui.Call(ctrl, "BtnGuardarClick");
                Assert.Equal(1, grid.Rows.Count);
            });

            var incapacidad = Assert.Single(new PacienteService().Get(paciente.Id).Incapacidades);
            Assert.Equal("Gripe fuerte", incapacidad.Motivo);
            // The end date from the first save survives the edit.
            Assert.Equal(new DateTime(2026, 3, 5), incapacidad.FechaFin);
        }

        [Fact]
        public void Delete_RunsOnAWorker_ClosesTheRecord_AndTheFileNumberIsRecycled()
        {
            // Patients CV-1 and CV-2 exist. Deleting CV-2, the highest number, should make it the
            // next number again.
            var medico = TestData.Medico(TestData.Consultorio());
            TestData.Paciente(medico, "CV-1");
            var paciente = TestData.Paciente(medico, "CV-2");
            var progress = 0;
            FrmPacientes record = null;
            Ui.Run(() =>
            {
                record = new FrmPacientes(medico, paciente.Id);
                record.Show();
                Ui.Call(record, "BtnDeletePacienteClick");
            }, form =>
            {
                // The record form is reported as handled and other forms are not. For the delete
                // form, the progress bar's value is captured as it closes, then delete is pressed.
                if (!(form is FrmDeletePaciente)) return form is FrmPacientes;
                var bar = Ui.Get<ProgressBar>(form, "prg_Eliminar");
                form.FormClosing += (sender, e) => progress = bar.Value;
                Ui.Call(form, "BtnEliminarClick");
                return true;
            });

            Assert.Equal(new[] { "FrmPacientes", "FrmDeletePaciente" }, Ui.Opened);
            Assert.True(record.IsDisposed);
            // The bar reached 100 before the delete form closed, and the record was disposed.
            Assert.Equal(100, progress);
            // Deletion sets ISDELETED to 1 and leaves the row in place. The patient drops out of
            // the search list, and CV-2 is offered again.
            Assert.Equal(1, TestData.Int("SELECT ISDELETED FROM TBL_PACIENTE WHERE PACIENTEID = @p0;", paciente.Id));
            Assert.Equal("CV-2", new PacienteService().GetNextExpedienteNo(medico.MedicoId));
            Assert.Equal(0, new PacienteService().GetSearchList(medico.Id).dt_paciente_search.Select("PACIENTEID = " + paciente.Id).Length);
        }

        [Fact]
        public void NewVisit_ChecksEachSign_SavesTheVisit_AndReloadsTheList()
        {
            var medico = TestData.Medico();
            var paciente = TestData.Paciente(medico);
            string fiebre = null, normal = null;
            FrmPacientes record = null;
            Ui.Run(() =>
            {
                record = new FrmPacientes(medico, paciente.Id);
                // The visit form is filled by the callback. When it returns, the visits grid shows
                // the one saved visit.
                Ui.Call(record, "BtnNewVisitClick");
                Assert.Equal(1, Ui.Get<DataGridView>(record.ctrl_Consultas1, "grd_Consultas").Rows.Count);
            }, form =>
            {
                if (!(form is FrmConsultaBasica)) return false;
                var temperatura = Ui.Get<TextEdit>(form, "txt_Temperatura");
                temperatura.Text = "39";
                // SignoValidated is called directly with the temperature box as sender. 39 gives
                // the fever warning, and 36.5 then clears the label.
                Ui.Call(form, "SignoValidated", temperatura, EventArgs.Empty);
                fiebre = Ui.Get<LabelControl>(form, "lbl_TemperaturaMensaje").Text;
                temperatura.Text = "36.5";
                Ui.Call(form, "SignoValidated", temperatura, EventArgs.Empty);
                normal = Ui.Get<LabelControl>(form, "lbl_TemperaturaMensaje").Text;
                Ui.Get<MemoEdit>(form, "memo_Motivo").Text = "Dolor de cabeza";
                Ui.Get<TextEdit>(form, "txt_PresionSistolica").Text = "120";
                Ui.Call(form, "BtnGuardarClick");
                return true;
            });

            Assert.Equal("Posible fiebre", fiebre);
            Assert.Equal(string.Empty, normal);
            var consulta = Assert.Single(new ConsultaBasicaService().GetByPacienteId(paciente.Id));
            // The visit is stored for the doctor with today's date, the reason, 36.5 as a decimal
            // and systolic pressure 120.
            Assert.Equal(new object[] { medico.MedicoId, DateTime.Today, "Dolor de cabeza", 36.5m, 120 },
                         new object[] { consulta.MedicoId, consulta.FechaDeConsulta, consulta.Motivo, consulta.Temperatura, consulta.PresionSistolica });
        }
    }
}
