/*
 * Collects a user name and password, looks the user up through UsuarioService and, on a match,
 * keeps that user in LoggedInUsuario and closes with OK. Cancel or Escape closes with Cancel and
 * leaves LoggedInUsuario null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CV4.Core.Entities;
using CV4.Services;
using DevExpress.XtraEditors;

namespace CV4.Interface
{
    /// <summary>
    /// The login: OK with LoggedInUsuario set when the user name and password match a user.
    /// </summary>
    public class FrmLogin : XtraForm
    {
        private LabelControl lbl_Usuario;
        private LabelControl lbl_Contrasena;
        private TextEdit txt_Usuario;
        private TextEdit txt_Contrasena;
        private SimpleButton btn_Aceptar;
        private SimpleButton btn_Cancelar;

        public FrmLogin()
        {
            InitializeComponent();
        }

        public Usuario LoggedInUsuario { get; private set; }

        private void BtnAceptarClick(object sender, EventArgs e)
        {
            // The name is trimmed first, so a name of only blanks counts as empty. The password is
            // checked exactly as typed.
            if (txt_Usuario.Text.Trim() == string.Empty || txt_Contrasena.Text == string.Empty)
            {
                MessageBox.Show("Escriba su nombre de usuario y su contraseña.", "Mensaje del Sistema",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The lookup gets the same trimmed name. A null result means no user matched.
            var usuario = new UsuarioService().Get(txt_Usuario.Text.Trim(), txt_Contrasena.Text);
            if (usuario == null)
            {
                MessageBox.Show("El nombre de usuario o la contraseña no son correctos.", "Mensaje del Sistema",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            LoggedInUsuario = usuario;
            // Setting DialogResult closes a form shown with ShowDialog, so LoggedInUsuario has to
            // be set first.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.lbl_Usuario = new LabelControl();
            this.lbl_Contrasena = new LabelControl();
            this.txt_Usuario = new TextEdit();
            this.txt_Contrasena = new TextEdit();
            this.btn_Aceptar = new SimpleButton();
            this.btn_Cancelar = new SimpleButton();
            this.SuspendLayout();
            // 
            // lbl_Usuario
            // 
            this.lbl_Usuario.Location = new Point(12, 18);
            this.lbl_Usuario.Name = "lbl_Usuario";
            this.lbl_Usuario.Text = "Usuario:";
            // 
            // lbl_Contrasena
            // 
            this.lbl_Contrasena.Location = new Point(12, 48);
            this.lbl_Contrasena.Name = "lbl_Contrasena";
            this.lbl_Contrasena.Text = "Contraseña:";
            // 
            // txt_Usuario
            // 
            this.txt_Usuario.Location = new Point(90, 15);
            this.txt_Usuario.Name = "txt_Usuario";
            this.txt_Usuario.Size = new Size(180, 20);
            // 
            // txt_Contrasena
            // 
            this.txt_Contrasena.Location = new Point(90, 45);
            this.txt_Contrasena.Name = "txt_Contrasena";
            this.txt_Contrasena.Properties.PasswordChar = '*';
            this.txt_Contrasena.Size = new Size(180, 20);
            // 
            // btn_Aceptar
            // 
            this.btn_Aceptar.Location = new Point(104, 80);
            this.btn_Aceptar.Name = "btn_Aceptar";
            this.btn_Aceptar.Size = new Size(80, 26);
            this.btn_Aceptar.Text = "Aceptar";
            this.btn_Aceptar.Click += new EventHandler(this.BtnAceptarClick);
            // 
            // btn_Cancelar
            // 
            this.btn_Cancelar.DialogResult = DialogResult.Cancel;
            this.btn_Cancelar.Location = new Point(190, 80);
            this.btn_Cancelar.Name = "btn_Cancelar";
            this.btn_Cancelar.Size = new Size(80, 26);
            this.btn_Cancelar.Text = "Cancelar";
            // 
            // FrmLogin
            // 
            this.AcceptButton = this.btn_Aceptar;
            this.CancelButton = this.btn_Cancelar;
            this.ClientSize = new Size(284, 118);
            this.Controls.Add(this.lbl_Usuario);
            this.Controls.Add(this.lbl_Contrasena);
            this.Controls.Add(this.txt_Usuario);
            this.Controls.Add(this.txt_Contrasena);
            this.Controls.Add(this.btn_Aceptar);
            this.Controls.Add(this.btn_Cancelar);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "FrmLogin";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Iniciar Sesión";
            this.ResumeLayout(false);
        }
    }
}
