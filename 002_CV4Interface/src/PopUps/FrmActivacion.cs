/*
 * Shows the state of an ActivacionDataProvider and its Activacion message. On Activar it passes
 * the trimmed key to ActivateLicense and then asks ValidateLicense. Only a licence that validates
 * closes the form with OK; otherwise the message is shown and the state redrawn, and Salir closes
 * with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CV4.Data.DataProvider;
using DevExpress.XtraEditors;

namespace CV4.Interface.PopUps
{
    /// <summary>
    /// The licence screen: shows the licence's state and message and takes an activation key. OK
    /// only when the licence validates after the activation.
    /// </summary>
    public class FrmActivacion : XtraForm
    {
        private readonly ActivacionDataProvider _license;

        private LabelControl lbl_Estado;
        private LabelControl lbl_Mensaje;
        private LabelControl lbl_Clave;
        private TextEdit txt_Clave;
        private SimpleButton btn_Activar;
        private SimpleButton btn_Cancelar;

        public FrmActivacion(ActivacionDataProvider currentLicense)
        {
            _license = currentLicense;
            InitializeComponent();
            ShowLicenseState();
        }

        private void ShowLicenseState()
        {
            // The checks run in this order: an unexpired evaluation shows the days left, an
            // expired licence shows expiry, and every other case asks for a key.
            if (_license.IsEvaluation() && !_license.IsExpired())
                lbl_Estado.Text = String.Format("Versión de evaluación: quedan {0} días.", _license.DaysLeft());
            else if (_license.IsExpired())
                lbl_Estado.Text = "La licencia ha expirado.";
            else
                lbl_Estado.Text = "La licencia no es válida. Escriba su clave de activación.";

            lbl_Mensaje.Text = _license.Activacion.Message;
        }

        private void BtnActivarClick(object sender, EventArgs e)
        {
            // The result is kept only for its Message in the error box. Success is decided by
            // ValidateLicense, not by this object.
            var activacion = _license.ActivateLicense(txt_Clave.Text.Trim(), string.Empty, string.Empty);

            if (_license.ValidateLicense())
            {
                DialogResult = DialogResult.OK;
                return;
            }

            MessageBox.Show("No se pudo activar la licencia.\n\n" + activacion.Message, "Mensaje del Sistema",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
            // The labels are redrawn because the attempt may have changed the licence's state and
            // message.
            ShowLicenseState();
        }

        private void InitializeComponent()
        {
            this.lbl_Estado = new LabelControl();
            this.lbl_Mensaje = new LabelControl();
            this.lbl_Clave = new LabelControl();
            this.txt_Clave = new TextEdit();
            this.btn_Activar = new SimpleButton();
            this.btn_Cancelar = new SimpleButton();
            this.SuspendLayout();
            // 
            // lbl_Estado
            // 
            this.lbl_Estado.Location = new Point(12, 12);
            this.lbl_Estado.Name = "lbl_Estado";
            // 
            // lbl_Mensaje
            // 
            this.lbl_Mensaje.Location = new Point(12, 36);
            this.lbl_Mensaje.Name = "lbl_Mensaje";
            // 
            // lbl_Clave
            // 
            this.lbl_Clave.Location = new Point(12, 75);
            this.lbl_Clave.Name = "lbl_Clave";
            this.lbl_Clave.Text = "Clave de activación:";
            // 
            // txt_Clave
            // 
            this.txt_Clave.Location = new Point(130, 72);
            this.txt_Clave.Name = "txt_Clave";
            this.txt_Clave.Size = new Size(290, 20);
            // 
            // btn_Activar
            // 
            this.btn_Activar.Location = new Point(254, 110);
            this.btn_Activar.Name = "btn_Activar";
            this.btn_Activar.Size = new Size(80, 26);
            this.btn_Activar.Text = "Activar";
            this.btn_Activar.Click += new EventHandler(this.BtnActivarClick);
            // 
            // btn_Cancelar
            // 
            this.btn_Cancelar.DialogResult = DialogResult.Cancel;
            this.btn_Cancelar.Location = new Point(340, 110);
            this.btn_Cancelar.Name = "btn_Cancelar";
            this.btn_Cancelar.Size = new Size(80, 26);
            this.btn_Cancelar.Text = "Salir";
            // 
            // FrmActivacion
            // 
            this.AcceptButton = this.btn_Activar;
            this.CancelButton = this.btn_Cancelar;
            this.ClientSize = new Size(432, 148);
            this.Controls.Add(this.lbl_Estado);
            this.Controls.Add(this.lbl_Mensaje);
            this.Controls.Add(this.lbl_Clave);
            this.Controls.Add(this.txt_Clave);
            this.Controls.Add(this.btn_Activar);
            this.Controls.Add(this.btn_Cancelar);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "FrmActivacion";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Activación de la Licencia";
            this.ResumeLayout(false);
        }
    }
}
