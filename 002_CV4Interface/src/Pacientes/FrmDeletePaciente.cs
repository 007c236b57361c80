/*
 * Shows a confirmation with the record number and name. On Eliminar it disables both buttons and
 * runs the deletion on bgw_Eliminar through PacienteDataProviderWorkerClass, which receives the
 * worker so it can report progress. Progress events advance the bar. On completion, an error
 * closes the form with Cancel, while success fills the bar and closes with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CV4.Core.Entities;
using CV4.Data.DataProvider;
using DevExpress.XtraEditors;

namespace CV4.Interface.Pacientes
{
    /// <summary>
    /// Asks to confirm, then deletes the patient's record on a BackgroundWorker that reports its
    /// progress (PacienteDataProviderWorkerClass); OK when it is deleted.
    /// </summary>
    public class FrmDeletePaciente : XtraForm
    {
        private readonly Paciente _paciente;

        private LabelControl lbl_Mensaje;
        private ProgressBar prg_Eliminar;
        private SimpleButton btn_Eliminar;
        private SimpleButton btn_Cancelar;
        private BackgroundWorker bgw_Eliminar;

        public FrmDeletePaciente(Paciente paciente, Usuario usuario)
        {
            _paciente = paciente;
            InitializeComponent();
            lbl_Mensaje.Text = String.Format("¿Desea eliminar el expediente {0} del paciente {1} {2}?\nEl No. de expediente será reciclado.",
                                             paciente.ExpedienteNo, paciente.Nombre, paciente.Apellido);
        }

        private void BtnEliminarClick(object sender, EventArgs e)
        {
            // Disabling both buttons blocks a second RunWorkerAsync, which throws while the worker
            // is busy, and blocks a click on Cancel during the deletion.
            btn_Eliminar.Enabled = btn_Cancelar.Enabled = false;
            bgw_Eliminar.RunWorkerAsync(new WorkInfo(_paciente));
        }

        private void BgwEliminarDoWork(object sender, DoWorkEventArgs e)
        {
            var worker = new PacienteDataProviderWorkerClass((WorkInfo)e.Argument, bgw_Eliminar);
            worker.Delete(((WorkInfo)e.Argument).Paciente.Id);
        }

        private void BgwEliminarProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Each report adds half its percentage to the bar, capped at Maximum. With the default
            // Maximum of 100, two reports of 60 give 30 and then 60.
            prg_Eliminar.Value = Math.Min(prg_Eliminar.Maximum, prg_Eliminar.Value + e.ProgressPercentage / 2);
        }

        private void BgwEliminarRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show("Un error se ha producido al eliminar el expediente.\n\n" + e.Error.Message, "Mensaje del Sistema",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Closing with Cancel makes a failed deletion look, to the caller, the same as a
                // declined one.
                DialogResult = DialogResult.Cancel;
                return;
            }

            prg_Eliminar.Value = prg_Eliminar.Maximum;
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.lbl_Mensaje = new LabelControl();
            this.prg_Eliminar = new ProgressBar();
            this.btn_Eliminar = new SimpleButton();
            this.btn_Cancelar = new SimpleButton();
            this.bgw_Eliminar = new BackgroundWorker();
            this.SuspendLayout();
            // 
            // lbl_Mensaje
            // 
            this.lbl_Mensaje.Location = new Point(12, 12);
            this.lbl_Mensaje.Name = "lbl_Mensaje";
            // 
            // prg_Eliminar
            // 
            this.prg_Eliminar.Location = new Point(12, 60);
            this.prg_Eliminar.Name = "prg_Eliminar";
            this.prg_Eliminar.Size = new Size(400, 18);
            // 
            // btn_Eliminar
            // 
            this.btn_Eliminar.Location = new Point(246, 90);
            this.btn_Eliminar.Name = "btn_Eliminar";
            this.btn_Eliminar.Size = new Size(80, 26);
            this.btn_Eliminar.Text = "Eliminar";
            this.btn_Eliminar.Click += new EventHandler(this.BtnEliminarClick);
            // 
            // btn_Cancelar
            // 
            this.btn_Cancelar.DialogResult = DialogResult.Cancel;
            this.btn_Cancelar.Location = new Point(332, 90);
            this.btn_Cancelar.Name = "btn_Cancelar";
            this.btn_Cancelar.Size = new Size(80, 26);
            this.btn_Cancelar.Text = "Cancelar";
            // 
            // bgw_Eliminar
            // 
            this.bgw_Eliminar.WorkerReportsProgress = true;
            this.bgw_Eliminar.DoWork += new DoWorkEventHandler(this.BgwEliminarDoWork);
            this.bgw_Eliminar.ProgressChanged += new ProgressChangedEventHandler(this.BgwEliminarProgressChanged);
            this.bgw_Eliminar.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BgwEliminarRunWorkerCompleted);
            // 
            // FrmDeletePaciente
            // 
            this.CancelButton = this.btn_Cancelar;
            this.ClientSize = new Size(424, 128);
            this.Controls.Add(this.lbl_Mensaje);
            this.Controls.Add(this.prg_Eliminar);
            this.Controls.Add(this.btn_Eliminar);
            this.Controls.Add(this.btn_Cancelar);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "FrmDeletePaciente";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Eliminar Expediente";
            this.ResumeLayout(false);
        }
    }
}
