namespace CV4.Interface.Recepcionistas
{
    #region Using Directives

    using System;
    using System.Windows.Forms;
    using Core.Entities;
    using DevExpress.XtraEditors;

    #endregion

    /// <summary>
    /// The Recepcionista Perfil Form
    /// </summary>
    public partial class FrmRecepcionistaPerfil : XtraForm
    {
        private Usuario _usuario;
        private Recepcionista _recepcionista;

        /// <summary>
        /// Initializes a new instance of the <see cref="FrmRecepcionistaPerfil" /> class.
        /// </summary>
        /// <param name="usuario">The usuario.</param>
        public FrmRecepcionistaPerfil(Usuario usuario)
        {
            InitializeComponent();
            LoadForm(usuario);
        }

        /// <summary>
        /// Loads the form.
        /// </summary>
        /// <param name="usuario">The usuario.</param>
        private void LoadForm(Usuario usuario)
        {
            SetUser(usuario);
            // The title is set outside the try block, so a null usuario throws from the
            // constructor instead of showing the error box.
            Text = string.Format("Mi Perfil - {0}"
                                 , _usuario.NombreDeUsuario);
            // A failure while filling the profile control is only reported; the window still
            // opens.
            try
            {
                ctrl_Recepcionista_Perfil1.CtrlRecepcionistaPerfilInit(_recepcionista);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Un error se ha producido al cargar el perfil del usuario {0}\n\n{1}"
                                              , _usuario.NombreDeUsuario
                                              , ex.Message),
                                "Mensaje del Sistema",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sets the user
        /// </summary>
        /// <param name="usuario">The usuario.</param>
        private void SetUser(Usuario usuario)
        {
            _usuario = usuario;
            // _recepcionista is null when usuario is not a Recepcionista, while _usuario still
            // holds it for the title.
            _recepcionista = usuario as Recepcionista;
        }

        /// <summary>
        /// Handles the Click event of the btnGuardar control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void BtnGuardarClick(object sender
                                     , EventArgs e)
        {
            MiPerfilSave();
        }

        /// <summary>
        /// Mis the perfil save.
        /// </summary>
        /// <returns></returns>
        private bool MiPerfilSave()
        {
            // Returns true only when the control reports success; every outcome shows the user a
            // message.
            bool result;

            try
            {
                result = ctrl_Recepcionista_Perfil1.RecepcionistaSave();
                if (result)
                {
                    MessageBox.Show("El archivo ha sido guardado exitosamente.",
                                    "Mensaje del Sistema",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show("Un error se ha producido al guardar el archivo\n\n.",
                                    "Mensaje del Sistema",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                // An exception counts as a failed save, so the closing handler keeps the window
                // open.
                result = false;
                MessageBox.Show(string.Format("Un error se ha producido al guardar el archivo.\n\n{0}"
                                              , ex.Message),
                                "Mensaje del Sistema",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
            return result;
        }

        /// <summary>
        /// Handles the FormClosing event of the FrmRecepcionistaPerfil control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.FormClosingEventArgs"/> instance containing the event data.</param>
        private void FrmRecepcionistaPerfilFormClosing(object sender
                                                       , FormClosingEventArgs e)
        {
            bool exit = false;
            // No prompt is shown unless the profile control reports unsaved changes.
            if (ctrl_Recepcionista_Perfil1.GlobalModifiedData)
            {
                exit = true;
            }

            if (!exit)
            {
                return;
            }

            var result = MessageBox.Show("Desea guardar las modificaciones realizadas antes de cerrar la ventana?"
                                         , "Mensaje del Sistema"
                                         , MessageBoxButtons.YesNoCancel
                                         , MessageBoxIcon.Question);
            // Choosing No leaves e.Cancel untouched, so the window closes and the changes are
            // dropped.
            switch (result)
            {
                case DialogResult.Yes:
                    // Closing is cancelled before saving, so a failed save keeps the window and
                    // its edits open; it closes only after a successful save.
                    e.Cancel = true;
                    if (MiPerfilSave())
                    {
                        Close();
                    }
                    break;
                case DialogResult.Cancel:
                    e.Cancel = true;
                    break;
            }
        }

        /// <summary>
        /// Handles the Click event of the btnCerrar control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void BtnCerrarClick(object sender
                                    , EventArgs e)
        {
            Close();
        }
    }
}
