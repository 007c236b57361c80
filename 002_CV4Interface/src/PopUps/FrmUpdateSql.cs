/*
 * Lists the update scripts waiting to run when the form opens, and applies them when Actualizar is
 * clicked. The constructor calls LoadFiles, which runs the encryption step before listing, so the
 * list shows the files as GetFiles returns them after that step. The click handler asks GetFiles
 * again and handles each file: it either runs the UpdateService steps or moves the file aside,
 * then records that file's version. On success the form closes with OK; any exception shows a
 * message and leaves the form open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CV4.Services;
using DevExpress.XtraEditors;

namespace CV4.Interface.PopUps
{
    /// <summary>
    /// The database update wizard: lists the waiting update scripts (plain .sql scripts are
    /// encrypted first) and runs them with UpdateService's steps, in the order of
    /// UpdateSqlDataProvider.ProcessUpdateNoInterface. OK when all have run.
    /// </summary>
    public class FrmUpdateSql : XtraForm
    {
        /// <summary>
        /// One service instance does both the listing and the updating for as long as the form
        /// lives.
        /// </summary>
        private readonly UpdateService _updateService = new UpdateService();

        private LabelControl lbl_Version;
        private ListBox lst_Archivos;
        private SimpleButton btn_Actualizar;
        private SimpleButton btn_Cancelar;

        public FrmUpdateSql()
        {
            InitializeComponent();
            LoadFiles();
        }

        private void LoadFiles()
        {
            _updateService.EncryptUpdateFiles();
            lbl_Version.Text = String.Format("Versión de la base de datos: {0}   Versión del programa: {1}",
                                             _updateService.GetTextDatabaseVersion(), _updateService.GetTextSoftwareVersion());
            lst_Archivos.Items.Clear();
            foreach (var file in _updateService.GetFiles())
                lst_Archivos.Items.Add(file.Name);
        }

        private void BtnActualizarClick(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // The database version is read once, before the loop, so the versions written
                // inside the loop do not change later comparisons. For example, with the database
                // at 4010 and files 4009 and 4012, 4009 is only moved and 4012 is run.
                var databaseVersion = _updateService.GetDatabaseVersion();
                foreach (var sqlFile in _updateService.GetFiles())
                {
                    var fileVersion = _updateService.FileVersion(sqlFile.Name);
                    _updateService.ProcedureExist("SP_UPDATE_" + fileVersion);

                    if (databaseVersion <= fileVersion)
                    {
                        _updateService.ProcedureCreateRequirements(fileVersion);
                        _updateService.PerformUpdate(sqlFile);
                        _updateService.ProcedureCreatePostRequirements(fileVersion);
                    }
                    else
                    {
                        _updateService.MoveProcessedFile(sqlFile);
                    }

                    // This runs for applied and moved files alike, so the stored version ends as
                    // the version of the last file in GetFiles order.
                    _updateService.SetDatabaseVersion(Convert.ToString(fileVersion));
                }

                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // A failure stops the loop at that file, and the versions already set for earlier
                // files stay written.
                MessageBox.Show("Un error se ha producido al actualizar el sistema.\n\n" + ex.Message, "Mensaje del Sistema",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void InitializeComponent()
        {
            this.lbl_Version = new LabelControl();
            this.lst_Archivos = new ListBox();
            this.btn_Actualizar = new SimpleButton();
            this.btn_Cancelar = new SimpleButton();
            this.SuspendLayout();
            // 
            // lbl_Version
            // 
            this.lbl_Version.Location = new Point(12, 12);
            this.lbl_Version.Name = "lbl_Version";
            // 
            // lst_Archivos
            // 
            this.lst_Archivos.Location = new Point(12, 36);
            this.lst_Archivos.Name = "lst_Archivos";
            this.lst_Archivos.Size = new Size(416, 160);
            // 
            // btn_Actualizar
            // 
            this.btn_Actualizar.Location = new Point(262, 206);
            this.btn_Actualizar.Name = "btn_Actualizar";
            this.btn_Actualizar.Size = new Size(80, 26);
            this.btn_Actualizar.Text = "Actualizar";
            this.btn_Actualizar.Click += new EventHandler(this.BtnActualizarClick);
            // 
            // btn_Cancelar
            // 
            this.btn_Cancelar.DialogResult = DialogResult.Cancel;
            this.btn_Cancelar.Location = new Point(348, 206);
            this.btn_Cancelar.Name = "btn_Cancelar";
            this.btn_Cancelar.Size = new Size(80, 26);
            this.btn_Cancelar.Text = "Cancelar";
            // 
            // FrmUpdateSql
            // 
            this.CancelButton = this.btn_Cancelar;
            this.ClientSize = new Size(440, 244);
            this.Controls.Add(this.lbl_Version);
            this.Controls.Add(this.lst_Archivos);
            this.Controls.Add(this.btn_Actualizar);
            this.Controls.Add(this.btn_Cancelar);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "FrmUpdateSql";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Actualización del Sistema";
            this.ResumeLayout(false);
        }
    }
}
