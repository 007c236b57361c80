/*
 * Builds a fixed dialog, centred on screen, whose label says in Spanish that the program cannot
 * start and which build to install, putting msg in both places. Its one button closes the dialog
 * with DialogResult.OK, and Enter presses it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace CV4.Interface.PopUps
{
    /// <summary>
    /// The error shown when the program's build does not fit the operating system: msg is the
    /// system's architecture ("64" or "32").
    /// </summary>
    public class FrmErrorMessage : XtraForm
    {
        private LabelControl lbl_Mensaje;
        private SimpleButton btn_Cerrar;

        public FrmErrorMessage(string msg)
        {
            InitializeComponent();
            lbl_Mensaje.Text = String.Format("El programa no puede iniciar: su sistema operativo es de {0} bits.\n" +
                                             "Instale la versión de Consultorio Virtual 4 para {0} bits.", msg);
        }

        private void InitializeComponent()
        {
            this.lbl_Mensaje = new LabelControl();
            this.btn_Cerrar = new SimpleButton();
            this.SuspendLayout();
            // 
            // lbl_Mensaje
            // 
            this.lbl_Mensaje.Location = new Point(12, 20);
            this.lbl_Mensaje.Name = "lbl_Mensaje";
            // 
            // btn_Cerrar
            // 
            this.btn_Cerrar.DialogResult = DialogResult.OK;
            this.btn_Cerrar.Location = new Point(330, 80);
            this.btn_Cerrar.Name = "btn_Cerrar";
            this.btn_Cerrar.Size = new Size(80, 26);
            this.btn_Cerrar.Text = "Cerrar";
            // 
            // FrmErrorMessage
            // 
            this.AcceptButton = this.btn_Cerrar;
            this.ClientSize = new Size(420, 118);
            this.Controls.Add(this.lbl_Mensaje);
            this.Controls.Add(this.btn_Cerrar);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "FrmErrorMessage";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Mensaje del Sistema";
            this.ResumeLayout(false);
        }
    }
}
