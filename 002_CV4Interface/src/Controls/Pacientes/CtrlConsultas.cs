/*
 * Shows the visits ConsultaBasicaService returns for the patient. Double-clicking a row or
 * pressing Abrir opens that visit in FrmConsultaBasica, and the grid reloads only when the form
 * returns OK. CtrlConsultasInit must run first, since opening a visit uses the stored user and
 * patient.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CV4.Core.Entities;
using CV4.Interface.Consultas;
using CV4.Services;
using DevExpress.XtraEditors;

namespace CV4.Interface.Controls.Pacientes
{
    /// <summary>
    /// The patient's visits, the latest first; a visit opens in FrmConsultaBasica.
    /// </summary>
    public class CtrlConsultas : XtraUserControl
    {
        private Usuario _usuario;
        private Paciente _paciente;

        private DataGridView grd_Consultas;
        private SimpleButton btn_Abrir;

        public CtrlConsultas()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The visits are saved in their own window, so this tab holds no unsaved changes.
        /// </summary>
        public bool GlobalModifiedData
        {
            get { return false; }
        }

        public void CtrlConsultasInit(Usuario usuario, Paciente paciente)
        {
            _usuario = usuario;
            _paciente = paciente;
            LoadConsultasList(paciente.Id);
        }

        public void LoadConsultasList(int pacienteId)
        {
            grd_Consultas.DataSource = new ConsultaBasicaService().GetByPacienteId(pacienteId);
        }

        private void BtnAbrirClick(object sender, EventArgs e)
        {
            // An empty grid has no current row, so the click does nothing.
            if (grd_Consultas.CurrentRow == null) return;
            var consulta = (Consulta)grd_Consultas.CurrentRow.DataBoundItem;
            var frmConsultaBasica = new FrmConsultaBasica(_usuario, _paciente, consulta.Id);
            if (frmConsultaBasica.ShowDialog() == DialogResult.OK)
                LoadConsultasList(_paciente.Id);
        }

        /// <summary>
        /// AutoGenerateColumns is off, so only the six columns bound by DataPropertyName show;
        /// double-click shares BtnAbrirClick with the button.
        /// </summary>
        private void InitializeComponent()
        {
            this.grd_Consultas = new DataGridView();
            this.btn_Abrir = new SimpleButton();
            this.SuspendLayout();
            // 
            // grd_Consultas
            // 
            this.grd_Consultas.AllowUserToAddRows = false;
            this.grd_Consultas.AutoGenerateColumns = false;
            this.grd_Consultas.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "FechaDeConsulta", HeaderText = "Fecha", Width = 100 });
            this.grd_Consultas.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Motivo", HeaderText = "Motivo", Width = 330 });
            this.grd_Consultas.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Peso", HeaderText = "Peso", Width = 60 });
            this.grd_Consultas.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Temperatura", HeaderText = "Temp.", Width = 60 });
            this.grd_Consultas.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "PresionSistolica", HeaderText = "Sistólica", Width = 70 });
            this.grd_Consultas.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "PresionDiastolica", HeaderText = "Diastólica", Width = 70 });
            this.grd_Consultas.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grd_Consultas.Location = new Point(8, 8);
            this.grd_Consultas.MultiSelect = false;
            this.grd_Consultas.Name = "grd_Consultas";
            this.grd_Consultas.ReadOnly = true;
            this.grd_Consultas.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grd_Consultas.Size = new Size(720, 450);
            this.grd_Consultas.CellDoubleClick += new DataGridViewCellEventHandler(this.BtnAbrirClick);
            // 
            // btn_Abrir
            // 
            this.btn_Abrir.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btn_Abrir.Location = new Point(628, 466);
            this.btn_Abrir.Name = "btn_Abrir";
            this.btn_Abrir.Size = new Size(100, 26);
            this.btn_Abrir.Text = "Abrir Consulta";
            this.btn_Abrir.Click += new EventHandler(this.BtnAbrirClick);
            // 
            // CtrlConsultas
            // 
            this.Controls.Add(this.grd_Consultas);
            this.Controls.Add(this.btn_Abrir);
            this.Name = "CtrlConsultas";
            this.Size = new Size(738, 504);
            this.ResumeLayout(false);
        }
    }
}
