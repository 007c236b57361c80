/*
 * Lists the patient's sick leaves that are not marked deleted and edits one at a time. Choosing a
 * row copies it into the editors, Nueva clears the choice and resets the editors to today, and
 * Guardar writes the editors into the chosen leave or a new one. Saving goes through the whole
 * patient with PacienteService. The list is then rebuilt from the patient's collection, so a new
 * leave shows only after a save.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CV4.Core.Entities;
using CV4.Services;
using DevExpress.XtraEditors;

namespace CV4.Interface.Controls.Pacientes
{
    /// <summary>
    /// The patient's sick leaves: the list, a new one and changes to the chosen one, each saved
    /// with the patient.
    /// </summary>
    public class CtrlIncapacidad : XtraUserControl
    {
        private Paciente _paciente;

        private DataGridView grd_Incapacidades;
        private LabelControl lbl_FechaInicio;
        private LabelControl lbl_FechaFin;
        private LabelControl lbl_Motivo;
        private DateEdit date_FechaInicio;
        private DateEdit date_FechaFin;
        private MemoEdit memo_Motivo;
        private SimpleButton btn_Nueva;
        private SimpleButton btn_Guardar;

        public CtrlIncapacidad()
        {
            InitializeComponent();
        }

        public void CtrlIncapacidadInit(Usuario usuario, Paciente paciente)
        {
            _paciente = paciente;
            LoadList();
        }

        /// <summary>
        /// Null when the grid has no current row, which is how Guardar knows to create a new leave.
        /// </summary>
        private Incapacidad Selected
        {
            get { return grd_Incapacidades.CurrentRow == null ? null : (Incapacidad)grd_Incapacidades.CurrentRow.DataBoundItem; }
        }

        private void LoadList()
        {
            // Only leaves with IsDeleted 0 are shown; ToList binds a snapshot, so changes to the
            // collection appear on the next LoadList.
            grd_Incapacidades.DataSource = _paciente.Incapacidades.Where(i => i.IsDeleted == 0).ToList();
        }

        private void GrdIncapacidadesSelectionChanged(object sender, EventArgs e)
        {
            var incapacidad = Selected;
            if (incapacidad == null) return;
            date_FechaInicio.DateTime = incapacidad.FechaInicio;
            date_FechaFin.DateTime = incapacidad.FechaFin;
            memo_Motivo.EditValue = incapacidad.Motivo;
        }

        private void BtnNuevaClick(object sender, EventArgs e)
        {
            // Clearing the current cell as well as the selection makes Selected null, so the next
            // Guardar adds a leave; the editors are reset last, after any selection-change event
            // has filled them.
            grd_Incapacidades.ClearSelection();
            grd_Incapacidades.CurrentCell = null;
            date_FechaInicio.DateTime = DateTime.Today;
            date_FechaFin.DateTime = DateTime.Today;
            memo_Motivo.EditValue = string.Empty;
        }

        /// <summary>
        /// Writes the fields into the chosen sick leave, or into a new one when none is chosen,
        /// and saves the patient.
        /// </summary>
        private void BtnGuardarClick(object sender, EventArgs e)
        {
            var incapacidad = Selected;
            if (incapacidad == null)
            {
                // The new leave is tied to the patient and added to its collection, so saving the
                // patient includes it.
                incapacidad = new Incapacidad { PacienteId = _paciente.Id };
                _paciente.Incapacidades.Add(incapacidad);
            }

            // Only the day is kept from each date editor.
            incapacidad.FechaInicio = date_FechaInicio.DateTime.Date;
            incapacidad.FechaFin = date_FechaFin.DateTime.Date;
            incapacidad.Motivo = memo_Motivo.Text;

            try
            {
                new PacienteService().Save(_paciente);
                LoadList();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Un error se ha producido al guardar la incapacidad.\n\n" + ex.Message, "Mensaje del Sistema",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void InitializeComponent()
        {
            this.grd_Incapacidades = new DataGridView();
            this.lbl_FechaInicio = new LabelControl();
            this.lbl_FechaFin = new LabelControl();
            this.lbl_Motivo = new LabelControl();
            this.date_FechaInicio = new DateEdit();
            this.date_FechaFin = new DateEdit();
            this.memo_Motivo = new MemoEdit();
            this.btn_Nueva = new SimpleButton();
            this.btn_Guardar = new SimpleButton();
            this.SuspendLayout();
            // 
            // grd_Incapacidades
            // 
            this.grd_Incapacidades.AllowUserToAddRows = false;
            this.grd_Incapacidades.AutoGenerateColumns = false;
            this.grd_Incapacidades.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "FechaInicio", HeaderText = "Inicio", Width = 100 });
            this.grd_Incapacidades.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "FechaFin", HeaderText = "Fin", Width = 100 });
            this.grd_Incapacidades.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Motivo", HeaderText = "Motivo", Width = 500 });
            this.grd_Incapacidades.Location = new Point(8, 8);
            this.grd_Incapacidades.MultiSelect = false;
            this.grd_Incapacidades.Name = "grd_Incapacidades";
            this.grd_Incapacidades.ReadOnly = true;
            this.grd_Incapacidades.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grd_Incapacidades.Size = new Size(750, 250);
            this.grd_Incapacidades.SelectionChanged += new EventHandler(this.GrdIncapacidadesSelectionChanged);
            // 
            // lbl_FechaInicio
            // 
            this.lbl_FechaInicio.Location = new Point(8, 272);
            this.lbl_FechaInicio.Name = "lbl_FechaInicio";
            this.lbl_FechaInicio.Text = "Inicio:";
            // 
            // date_FechaInicio
            // 
            this.date_FechaInicio.Location = new Point(60, 268);
            this.date_FechaInicio.Name = "date_FechaInicio";
            this.date_FechaInicio.Size = new Size(120, 20);
            // 
            // lbl_FechaFin
            // 
            this.lbl_FechaFin.Location = new Point(200, 272);
            this.lbl_FechaFin.Name = "lbl_FechaFin";
            this.lbl_FechaFin.Text = "Fin:";
            // 
            // date_FechaFin
            // 
            this.date_FechaFin.Location = new Point(240, 268);
            this.date_FechaFin.Name = "date_FechaFin";
            this.date_FechaFin.Size = new Size(120, 20);
            // 
            // lbl_Motivo
            // 
            this.lbl_Motivo.Location = new Point(8, 300);
            this.lbl_Motivo.Name = "lbl_Motivo";
            this.lbl_Motivo.Text = "Motivo:";
            // 
            // memo_Motivo
            // 
            this.memo_Motivo.Location = new Point(60, 298);
            this.memo_Motivo.Name = "memo_Motivo";
            this.memo_Motivo.Size = new Size(698, 120);
            // 
            // btn_Nueva
            // 
            this.btn_Nueva.Location = new Point(592, 428);
            this.btn_Nueva.Name = "btn_Nueva";
            this.btn_Nueva.Size = new Size(80, 26);
            this.btn_Nueva.Text = "Nueva";
            this.btn_Nueva.Click += new EventHandler(this.BtnNuevaClick);
            // 
            // btn_Guardar
            // 
            this.btn_Guardar.Location = new Point(678, 428);
            this.btn_Guardar.Name = "btn_Guardar";
            this.btn_Guardar.Size = new Size(80, 26);
            this.btn_Guardar.Text = "Guardar";
            this.btn_Guardar.Click += new EventHandler(this.BtnGuardarClick);
            // 
            // CtrlIncapacidad
            // 
            this.Controls.Add(this.grd_Incapacidades);
            this.Controls.Add(this.lbl_FechaInicio);
            this.Controls.Add(this.date_FechaInicio);
            this.Controls.Add(this.lbl_FechaFin);
            this.Controls.Add(this.date_FechaFin);
            this.Controls.Add(this.lbl_Motivo);
            this.Controls.Add(this.memo_Motivo);
            this.Controls.Add(this.btn_Nueva);
            this.Controls.Add(this.btn_Guardar);
            this.Name = "CtrlIncapacidad";
            this.Size = new Size(771, 505);
            this.ResumeLayout(false);
        }
    }
}
