/*
 * Shows the patients a doctor or receptionist may reach in a read-only grid, and lets the user
 * filter it, add a patient, open a record or open the configuration. Each constructor stores the
 * user, and LoadPacientes fetches the list by that user's Id into a sorted DataView.
 * FilterPacientes narrows that view on each change of the search box. Creating a patient or
 * closing an opened record calls LoadPacientes again, so the grid follows those changes.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CV4.Core.Entities;
using CV4.Interface.Classes;
using CV4.Interface.Pacientes;
using CV4.Services;
using DevExpress.XtraEditors;

namespace CV4.Interface
{
    /// <summary>
    /// The main window of a doctor or a receptionist: the patients the user may see, a search box,
    /// a new patient, the patient's record and the configuration program.
    /// </summary>
    public class MainForm : XtraForm
    {
        /// <summary>
        /// Holds the same object as whichever of _medico or _recepcionista is set. The other stays
        /// null, and BtnNuevoPacienteClick uses that to tell the two roles apart.
        /// </summary>
        private readonly Usuario _usuario;
        private readonly Medico _medico;
        private readonly Recepcionista _recepcionista;
        /// <summary>
        /// Replaced on each LoadPacientes, and FilterPacientes writes its RowFilter, so it must
        /// exist before any filtering.
        /// </summary>
        private DataView _pacientes;

        private Panel pnl_Busqueda;
        private LabelControl lbl_Buscar;
        private TextEdit txt_Buscar;
        private LabelControl lbl_Medico;
        private LookUpEdit lkp_Medico;
        private DataGridView grd_Pacientes;
        private GroupControl gc_Acciones;
        private SimpleButton btn_NuevoPaciente;
        private SimpleButton btn_AbrirExpediente;
        private SimpleButton btn_Configuracion;

        public MainForm(Medico medico)
        {
            _usuario = _medico = medico;
            InitializeComponent();
            // A new patient of a doctor always takes that doctor's own MedicoId, so the doctor
            // chooser is hidden.
            lbl_Medico.Visible = lkp_Medico.Visible = false;
            LoadForm(String.Format("Dr(a). {0} {1}", medico.Nombre, medico.Apellido));
        }

        public MainForm(Recepcionista recepcionista)
        {
            _usuario = _recepcionista = recepcionista;
            InitializeComponent();
            lkp_Medico.Properties.ValueMember = "MEDICOID";
            lkp_Medico.Properties.DisplayMember = "MEDICO";
            lkp_Medico.Properties.DataSource = new RecepcionistaService().GetMedicoLista(recepcionista.RecepcionistaId).Tables[0];
            // Selecting the first doctor gives a new patient a doctor without a choice by the
            // user. With no doctors the value stays empty, and a new patient is refused.
            if (lkp_Medico.Items.Count > 0) lkp_Medico.SelectedIndex = 0;
            LoadForm(String.Format("{0} {1}", recepcionista.Nombre, recepcionista.Apellido));
        }

        private void LoadForm(string nombre)
        {
            Text = "Consultorio Virtual 4 - " + nombre;
            LoadPacientes();
        }

        /// <summary>
        /// The patients of the user's doctors, filtered by the search box.
        /// </summary>
        public void LoadPacientes()
        {
            _pacientes = new PacienteService().GetSearchList(_usuario.Id).dt_paciente_search.DefaultView;
            _pacientes.Sort = "NOMBREAPELLIDOS";
            grd_Pacientes.DataSource = _pacientes;
            // A freshly fetched view has no filter, so the current search text is applied again.
            FilterPacientes();
        }

        private void FilterPacientes()
        {
            // Wraps each [, ], * and % in brackets so the DataView LIKE reads them as plain
            // characters, and doubles single quotes for the string literal. For example, "50%"
            // becomes "50[%]" and "O'Neil" becomes "O''Neil". An empty box gives LIKE '%%', which
            // keeps every row with a value in either column.
            var text = Regex.Replace(txt_Buscar.Text.Trim(), @"[\[\]\*%]", "[$0]").Replace("'", "''");
            _pacientes.RowFilter = String.Format("NOMBREAPELLIDOS LIKE '%{0}%' OR EXPEDIENTENO LIKE '%{0}%'", text);
        }

        private void TxtBuscarEditValueChanged(object sender, EventArgs e)
        {
            FilterPacientes();
        }

        private void BtnNuevoPacienteClick(object sender, EventArgs e)
        {
            // A null EditValue becomes 0, which the next check refuses.
            var medicoId = _medico != null ? _medico.MedicoId : Convert.ToInt32(lkp_Medico.EditValue ?? 0);
            if (medicoId <= 0)
            {
                MessageBox.Show("No tiene acceso a los expedientes de ningún médico.", "Mensaje del Sistema",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                var pacienteService = new PacienteService();
                var paciente = new Paciente { MedicoId = medicoId, Nombre = string.Empty, Apellido = string.Empty, SegundoApellido = string.Empty };
                // Only when the doctor's setting asks for it is the record number filled from the
                // next one; otherwise Paciente keeps its own value.
                if (new MedicoService().AutoGenerateExpedienteNo(medicoId))
                    paciente.ExpedienteNo = pacienteService.GetNextExpedienteNo(medicoId);

                // The saved object is used because it carries the Id needed to open the new
                // record.
                paciente = pacienteService.Save(paciente);
                LoadPacientes();
                OpenPaciente(paciente.Id);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Un error se ha producido al crear el nuevo paciente.\n\n" + ex.Message, "Mensaje del Sistema",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void BtnAbrirExpedienteClick(object sender, EventArgs e)
        {
            if (grd_Pacientes.CurrentRow == null) return;
            // A double-click on a cell also comes here, since DataGridViewCellEventArgs is an
            // EventArgs. The row's bound DataRowView supplies the PACIENTEID column.
            OpenPaciente(Convert.ToInt32(((DataRowView)grd_Pacientes.CurrentRow.DataBoundItem)["PACIENTEID"]));
        }

        private void OpenPaciente(int pacienteId)
        {
            var frmPacientes = new FrmPacientes(_usuario, pacienteId);
            // FrmPacientes may already be disposed when its constructor returns; in that case
            // nothing is shown or hooked.
            if (frmPacientes.IsDisposed) return;
            frmPacientes.FormClosed += (sender, e) => LoadPacientes();
            // Shown modeless and owned by this window, so several records can be open at once, and
            // each reloads the list when closed.
            frmPacientes.Show(this);
        }

        private void BtnConfiguracionClick(object sender, EventArgs e)
        {
            try
            {
                new Functions().ConfigurationManagerOpen();
            }
            catch (Exception ex)
            {
                MessageBox.Show("No se pudo abrir la configuración.\n\n" + ex.Message, "Mensaje del Sistema",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void InitializeComponent()
        {
            this.pnl_Busqueda = new Panel();
            this.lbl_Buscar = new LabelControl();
            this.txt_Buscar = new TextEdit();
            this.lbl_Medico = new LabelControl();
            this.lkp_Medico = new LookUpEdit();
            this.grd_Pacientes = new DataGridView();
            this.gc_Acciones = new GroupControl();
            this.btn_NuevoPaciente = new SimpleButton();
            this.btn_AbrirExpediente = new SimpleButton();
            this.btn_Configuracion = new SimpleButton();
            this.pnl_Busqueda.SuspendLayout();
            this.gc_Acciones.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnl_Busqueda
            // 
            this.pnl_Busqueda.Controls.Add(this.lbl_Buscar);
            this.pnl_Busqueda.Controls.Add(this.txt_Buscar);
            this.pnl_Busqueda.Controls.Add(this.lbl_Medico);
            this.pnl_Busqueda.Controls.Add(this.lkp_Medico);
            this.pnl_Busqueda.Dock = DockStyle.Top;
            this.pnl_Busqueda.Name = "pnl_Busqueda";
            this.pnl_Busqueda.Size = new Size(782, 36);
            // 
            // lbl_Buscar
            // 
            this.lbl_Buscar.Location = new Point(8, 11);
            this.lbl_Buscar.Name = "lbl_Buscar";
            this.lbl_Buscar.Text = "Buscar:";
            // 
            // txt_Buscar
            // 
            this.txt_Buscar.Location = new Point(60, 8);
            this.txt_Buscar.Name = "txt_Buscar";
            this.txt_Buscar.Size = new Size(260, 20);
            this.txt_Buscar.EditValueChanged += new EventHandler(this.TxtBuscarEditValueChanged);
            // 
            // lbl_Medico
            // 
            this.lbl_Medico.Location = new Point(340, 11);
            this.lbl_Medico.Name = "lbl_Medico";
            this.lbl_Medico.Text = "Médico:";
            // 
            // lkp_Medico
            // 
            this.lkp_Medico.Location = new Point(392, 8);
            this.lkp_Medico.Name = "lkp_Medico";
            this.lkp_Medico.Size = new Size(260, 20);
            // 
            // grd_Pacientes
            // 
            this.grd_Pacientes.AllowUserToAddRows = false;
            this.grd_Pacientes.AllowUserToDeleteRows = false;
            this.grd_Pacientes.AutoGenerateColumns = false;
            this.grd_Pacientes.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "EXPEDIENTENO", HeaderText = "Expediente", Width = 100 });
            this.grd_Pacientes.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "NOMBREAPELLIDOS", HeaderText = "Paciente", Width = 300 });
            this.grd_Pacientes.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "TELEFONOCASA", HeaderText = "Teléfono", Width = 120 });
            this.grd_Pacientes.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "MEDICO", HeaderText = "Médico", Width = 200 });
            this.grd_Pacientes.Dock = DockStyle.Fill;
            this.grd_Pacientes.Name = "grd_Pacientes";
            this.grd_Pacientes.ReadOnly = true;
            this.grd_Pacientes.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grd_Pacientes.CellDoubleClick += new DataGridViewCellEventHandler(this.BtnAbrirExpedienteClick);
            // 
            // gc_Acciones
            // 
            this.gc_Acciones.Controls.Add(this.btn_NuevoPaciente);
            this.gc_Acciones.Controls.Add(this.btn_AbrirExpediente);
            this.gc_Acciones.Controls.Add(this.btn_Configuracion);
            this.gc_Acciones.Dock = DockStyle.Right;
            this.gc_Acciones.Name = "gc_Acciones";
            this.gc_Acciones.Size = new Size(113, 500);
            this.gc_Acciones.Text = "ACCIONES";
            // 
            // btn_NuevoPaciente
            // 
            this.btn_NuevoPaciente.Location = new Point(4, 24);
            this.btn_NuevoPaciente.Name = "btn_NuevoPaciente";
            this.btn_NuevoPaciente.Size = new Size(105, 45);
            this.btn_NuevoPaciente.Text = "Nuevo Paciente";
            this.btn_NuevoPaciente.Click += new EventHandler(this.BtnNuevoPacienteClick);
            // 
            // btn_AbrirExpediente
            // 
            this.btn_AbrirExpediente.Location = new Point(4, 72);
            this.btn_AbrirExpediente.Name = "btn_AbrirExpediente";
            this.btn_AbrirExpediente.Size = new Size(105, 45);
            this.btn_AbrirExpediente.Text = "Abrir Expediente";
            this.btn_AbrirExpediente.Click += new EventHandler(this.BtnAbrirExpedienteClick);
            // 
            // btn_Configuracion
            // 
            this.btn_Configuracion.Location = new Point(4, 120);
            this.btn_Configuracion.Name = "btn_Configuracion";
            this.btn_Configuracion.Size = new Size(105, 45);
            this.btn_Configuracion.Text = "Configuración";
            this.btn_Configuracion.Click += new EventHandler(this.BtnConfiguracionClick);
            // 
            // MainForm
            // 
            this.ClientSize = new Size(895, 500);
            this.Controls.Add(this.grd_Pacientes);
            this.Controls.Add(this.pnl_Busqueda);
            this.Controls.Add(this.gc_Acciones);
            this.Name = "MainForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.pnl_Busqueda.ResumeLayout(false);
            this.gc_Acciones.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
