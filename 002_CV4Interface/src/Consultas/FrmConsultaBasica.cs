/*
 * Edits one visit loaded by id. The constructor reads it through ConsultaBasicaService into the
 * editors, each vital-sign box rechecks its sign when it is left, and Guardar reads every editor
 * back into the same Consulta and saves it. Numbers pass through Numero on the way in and through
 * Decimal or Entero on the way out, so a blank box and a 0 stand for the same value both ways. The
 * layout is built in rows by AddEditor, AddSigno and AddMensaje. The patient is kept only for the
 * title and for the id each validator receives.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using CV4.Core.Entities;
using CV4.Core.Models.Validation;
using CV4.Services;
using CV4.Services.Validation;
using CV4.Services.Validation.Interfaces;
using CV4.Services.Validation.Validators;
using DevExpress.XtraEditors;

namespace CV4.Interface.Consultas
{
    /// <summary>
    /// A visit: its date, reason and vital signs. Each sign is checked through ValidationService
    /// when it is left, with the message shown beside it (an empty sign, 0, is not checked).
    /// Guardar saves the visit and returns OK.
    /// </summary>
    public class FrmConsultaBasica : XtraForm
    {
        /// <summary>
        /// Read for the window title and for the patient id passed to every validation call.
        /// </summary>
        private readonly Paciente _paciente;
        /// <summary>
        /// Filled in the constructor and, after a save, replaced by the object the service returns,
        /// so a second Guardar works on the saved copy.
        /// </summary>
        private Consulta _consulta;

        private DateEdit date_FechaDeConsulta;
        private MemoEdit memo_Motivo;
        private TextEdit txt_Peso, txt_Talla, txt_Temperatura, txt_FrecuenciaCardiaca, txt_FrecuenciaRespiratoria;
        private TextEdit txt_PresionSistolica, txt_PresionDiastolica;
        private LabelControl lbl_PesoMensaje, lbl_TemperaturaMensaje, lbl_FrecuenciaCardiacaMensaje;
        private LabelControl lbl_FrecuenciaRespiratoriaMensaje, lbl_PresionArterialMensaje;
        private SimpleButton btn_Guardar;
        private SimpleButton btn_Cancelar;

        public FrmConsultaBasica(Usuario usuario, Paciente paciente, int consultaId)
        {
            _paciente = paciente;
            InitializeComponent();

            _consulta = new ConsultaBasicaService().Get(consultaId);
            Text = String.Format("Consulta: {0} {1}", paciente.Nombre, paciente.Apellido);
            date_FechaDeConsulta.DateTime = _consulta.FechaDeConsulta;
            memo_Motivo.EditValue = _consulta.Motivo;
            txt_Peso.EditValue = Numero(_consulta.Peso);
            txt_Talla.EditValue = Numero(_consulta.Talla);
            txt_Temperatura.EditValue = Numero(_consulta.Temperatura);
            txt_FrecuenciaCardiaca.EditValue = Numero(_consulta.FrecuenciaCardiaca);
            txt_FrecuenciaRespiratoria.EditValue = Numero(_consulta.FrecuenciaRespiratoria);
            txt_PresionSistolica.EditValue = Numero(_consulta.PresionSistolica);
            txt_PresionDiastolica.EditValue = Numero(_consulta.PresionDiastolica);
        }

        /// <summary>
        /// Turns 0 into an empty box so an unset sign opens blank; other values use the current
        /// culture, so 36.5 shows as 36,5 under a comma-decimal culture.
        /// </summary>
        private static string Numero(decimal value)
        {
            return value == 0 ? string.Empty : value.ToString(CultureInfo.CurrentCulture);
        }

        private static decimal Decimal(TextEdit textEdit)
        {
            decimal value;
            // Text that is empty or does not parse, such as abc, gives 0, the same value Numero
            // shows as blank; 72.4 gives 72.4.
            return decimal.TryParse(textEdit.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out value) ? value : 0;
        }

        private static int Entero(TextEdit textEdit)
        {
            // Math.Round on a decimal rounds halves to even, so 72.5 gives 72 and 73.5 gives 74; a
            // value outside the int range makes the cast throw OverflowException.
            return (int)Math.Round(Decimal(textEdit));
        }

        private static void ShowResult(LabelControl label, ValidationResult result)
        {
            // A valid result clears the label, so a corrected value removes the old message.
            label.Text = result.IsValid ? string.Empty : result.Message;
        }

        private void SignoValidated(object sender, EventArgs e)
        {
            var validationService = new ValidationService();
            // Peso and Talla share one validator and one label, so leaving either box rechecks the
            // pair; the final else serves the two pressure boxes, the only other controls wired to
            // this handler.
            if (sender == txt_Peso || sender == txt_Talla)
                ShowResult(lbl_PesoMensaje, validationService.Validate(new PesoValidator { Peso = Decimal(txt_Peso), Talla = Decimal(txt_Talla) }, _paciente.Id));
            else if (sender == txt_Temperatura)
                ShowResult(lbl_TemperaturaMensaje, validationService.Validate(new TemperaturaValidator { Temperatura = Decimal(txt_Temperatura) }, _paciente.Id));
            else if (sender == txt_FrecuenciaCardiaca)
                ShowResult(lbl_FrecuenciaCardiacaMensaje, validationService.Validate(new FrecuenciaCardiacaValidator { FrecuenciaCardiaca = Entero(txt_FrecuenciaCardiaca) }, _paciente.Id));
            else if (sender == txt_FrecuenciaRespiratoria)
                ShowResult(lbl_FrecuenciaRespiratoriaMensaje, validationService.Validate(new FrecuenciaRespiratoriaValidator { FrecuenciaRespiratoria = Entero(txt_FrecuenciaRespiratoria) }, _paciente.Id));
            else
                ShowResult(lbl_PresionArterialMensaje, validationService.Validate(new PresionArterialValidator { PresionSistolica = Entero(txt_PresionSistolica), PresionDiastolica = Entero(txt_PresionDiastolica) }, _paciente.Id));
        }

        private void BtnGuardarClick(object sender, EventArgs e)
        {
            // Only the day is stored; any time part the editor holds is dropped.
            _consulta.FechaDeConsulta = date_FechaDeConsulta.DateTime.Date;
            _consulta.Motivo = memo_Motivo.Text;
            _consulta.Peso = Decimal(txt_Peso);
            _consulta.Talla = Decimal(txt_Talla);
            _consulta.Temperatura = Decimal(txt_Temperatura);
            _consulta.FrecuenciaCardiaca = Entero(txt_FrecuenciaCardiaca);
            _consulta.FrecuenciaRespiratoria = Entero(txt_FrecuenciaRespiratoria);
            _consulta.PresionSistolica = Entero(txt_PresionSistolica);
            _consulta.PresionDiastolica = Entero(txt_PresionDiastolica);

            try
            {
                // Setting DialogResult closes the modal window with OK; when Save throws, the
                // window stays open with the typed values kept.
                _consulta = new ConsultaBasicaService().Save(_consulta);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Un error se ha producido al guardar la consulta.\n\n" + ex.Message, "Mensaje del Sistema",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private T AddEditor<T>(T editor, string caption, int row) where T : Control
        {
            // Rows are 28 pixels apart and the label sits 3 pixels below its editor to line up the
            // text; row 3 puts the label at y 99 and the editor at y 96.
            Controls.Add(new LabelControl { Location = new Point(12, 15 + row * 28), Text = caption });
            editor.Location = new Point(160, 12 + row * 28);
            editor.Size = new Size(100, 20);
            Controls.Add(editor);
            return editor;
        }

        private TextEdit AddSigno(string caption, int row)
        {
            var textEdit = AddEditor(new TextEdit(), caption, row);
            // Validated fires after the box loses focus and passes validation, which is when the
            // sign is rechecked.
            textEdit.Validated += new EventHandler(this.SignoValidated);
            return textEdit;
        }

        private LabelControl AddMensaje(int row)
        {
            var label = new LabelControl { ForeColor = Color.Red, Location = new Point(270, 15 + row * 28) };
            Controls.Add(label);
            return label;
        }

        /// <summary>
        /// Row 2 is left free because the 48-pixel memo from row 1 reaches into it; Talla and the
        /// diastolic box have no message label of their own and report through the labels on rows 3
        /// and 8.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.date_FechaDeConsulta = AddEditor(new DateEdit(), "Fecha:", 0);
            this.memo_Motivo = AddEditor(new MemoEdit(), "Motivo de la consulta:", 1);
            this.memo_Motivo.Size = new Size(300, 48);
            this.txt_Peso = AddSigno("Peso (kg):", 3);
            this.lbl_PesoMensaje = AddMensaje(3);
            this.txt_Talla = AddSigno("Talla (m):", 4);
            this.txt_Temperatura = AddSigno("Temperatura (°C):", 5);
            this.lbl_TemperaturaMensaje = AddMensaje(5);
            this.txt_FrecuenciaCardiaca = AddSigno("Frecuencia cardiaca:", 6);
            this.lbl_FrecuenciaCardiacaMensaje = AddMensaje(6);
            this.txt_FrecuenciaRespiratoria = AddSigno("Frecuencia respiratoria:", 7);
            this.lbl_FrecuenciaRespiratoriaMensaje = AddMensaje(7);
            this.txt_PresionSistolica = AddSigno("Presión sistólica:", 8);
            this.txt_PresionDiastolica = AddSigno("Presión diastólica:", 9);
            this.lbl_PresionArterialMensaje = AddMensaje(8);
            // 
            // btn_Guardar
            // 
            this.btn_Guardar = new SimpleButton();
            this.btn_Guardar.Location = new Point(296, 300);
            this.btn_Guardar.Name = "btn_Guardar";
            this.btn_Guardar.Size = new Size(80, 26);
            this.btn_Guardar.Text = "Guardar";
            this.btn_Guardar.Click += new EventHandler(this.BtnGuardarClick);
            // 
            // btn_Cancelar
            // 
            this.btn_Cancelar = new SimpleButton();
            this.btn_Cancelar.CausesValidation = false;
            this.btn_Cancelar.DialogResult = DialogResult.Cancel;
            this.btn_Cancelar.Location = new Point(382, 300);
            this.btn_Cancelar.Name = "btn_Cancelar";
            this.btn_Cancelar.Size = new Size(80, 26);
            this.btn_Cancelar.Text = "Cancelar";
            // 
            // FrmConsultaBasica
            // 
            this.CancelButton = this.btn_Cancelar;
            this.ClientSize = new Size(474, 338);
            this.Controls.Add(this.btn_Guardar);
            this.Controls.Add(this.btn_Cancelar);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "FrmConsultaBasica";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Consulta";
            this.ResumeLayout(false);
        }
    }
}
