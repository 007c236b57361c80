/*
 * Shows one patient's record in a tabbed window, loading the patient through PacienteService and
 * handing the same Paciente to the control on each tab. The constructor builds the controls, then
 * LoadForm fetches the patient, stores the user, hides what a receptionist may not use,
 * initializes every tab and sets the title. Saving runs each data control's own save in turn, and
 * closing checks the controls' modified flags and offers to save first. A new visit is stored
 * through ConsultaBasicaService before its editing dialog opens, and the visit list is reloaded
 * when that dialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CV4.Core.Entities;
using CV4.Core.Enums;
using CV4.Interface.Consultas;
using CV4.Interface.Controls.Pacientes;
using CV4.Interface.Pacientes;
using CV4.Services;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using AccessControlModulesEnum = CV4.Core.Enums.AccessControlModule.AccessControlModulesEnum;

namespace CV4.Interface.Pacientes {
    public class FrmPacientes : XtraForm {
        /// <summary>
        /// Loaded once by LoadForm; every tab control receives this same instance, and the access
        /// checks and new visits read its MedicoId and Id.
        /// </summary>
        private Paciente _paciente;

        /// <summary>
        /// Set by SetUser from one Usuario; the as casts leave _medico or _recepcionista null when
        /// the user is not of that type.
        /// </summary>
        private Usuario _usuario;
        private Recepcionista _recepcionista;
        private Medico _medico;

        private IContainer components;
        private XtraTabControl xtraTabControl1;
        private XtraTabPage xtraTabPage_InformacionPersonal;
        private XtraTabPage xtraTabPage_Antecedentes;
        private XtraTabPage xtraTabPage_ExploracionFisica;
        private XtraTabPage xtraTabPage_Interrogatorio;
        private XtraTabPage xtraTabPage_Alergias;
        private CtrlPacientes ctrl_Pacientes1;
        private CtrlAntecedentes ctrl_Antecedentes1;
        private CtrlExploracion ctrl_Exploracion1;
        private GroupControl gc_Acciones;
        private SimpleButton btn_DeletePaciente;
        private SimpleButton btn_Cancelar;
        private SimpleButton btn_Guardar;
        private SimpleButton btn_NewVisit;
        private XtraTabPage xtraTabPage_Consultas;
        public CtrlConsultas ctrl_Consultas1;
        private XtraTabPage xtraTabPage_Incapacidad;
        private CtrlIncapacidad ctrl_Incapacidad1;
        private CtrlAlergias ctrl_Alergias1;
        private CtrlInterrogatorio ctrl_Interrogatorio1;

        /// <summary>
        /// Built by PacientesLoadName; it stays empty until loading gets that far, so earlier
        /// messages show no name.
        /// </summary>
        private String _nombreDelPaciente = String.Empty;
        public FrmPacientes(CV4.Core.Entities.Usuario usuario, int pacienteId) {
            _recepcionista = null;

            // InitializeComponent must run before LoadForm, which calls into the tab controls it
            // creates.
            InitializeComponent();
            
            // With the parent look-and-feel cleared, the skin set on this form applies instead of
            // an inherited one.
            LookAndFeel.ParentLookAndFeel = null;
            LoadForm(usuario, pacienteId);
        }

        /// <summary>
        /// Carga inicial del formulario
        /// </summary>
        /// <param name="usuario">Usuario que abrio el expediente (medico o recepcionista)</param>
        /// <param name="pacienteId">Id del paciente al que se le consultara su expediente</param>
        private void LoadForm(Usuario usuario, int pacienteId)
        {
            // Any exception while fetching the patient or initializing a tab is shown to the user
            // and the form is closed.
            try
            {
                var pacienteServices = new PacienteService();
                _paciente = pacienteServices.Get(pacienteId);

                // SetUser must come first because SetAccessByModule reads _usuario.Id; both run
                // after _paciente is loaded, since the checks use its MedicoId.
                SetUser(usuario);
                SetAccessByModule(usuario.UsuarioTipo);

                // Each tab control gets the patient; the consultas and incapacidad controls also
                // get the user.
                ctrl_Pacientes1.CtrlPacientesInit(_paciente);
                ctrl_Antecedentes1.CtrlAntecedentesInit(_paciente);
                ctrl_Exploracion1.CtrlExploracionInit(_paciente);
                ctrl_Interrogatorio1.CtrlInterrogatorioInit(_paciente);
                ctrl_Alergias1.CtrlAlergiasInit(_paciente);
                ctrl_Consultas1.CtrlConsultasInit(_usuario, _paciente);
                ctrl_Incapacidad1.CtrlIncapacidadInit(_usuario, _paciente);

                PacientesLoadName();
            }
            catch (Exception ex)
            {

                MessageBox.Show("Un error se ha producido al cargar la informacion del paciente " + _paciente.NombreApellido + ".\n\n" 
                                + ex.Message, "Mensaje del Sistema", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
            }
        }
        /// <summary>
        /// Keeps the user both as the base type and, through as casts, as doctor or receptionist.
        /// </summary>
        private void SetUser(Usuario usuario)
        {
            _usuario = usuario;
            _medico = usuario as Medico;
            _recepcionista = usuario as Recepcionista;
        }
        /// <summary>
        /// Walks a fixed list of eight modules and, for a receptionist without access to one, hides
        /// the matching tab or disables the matching button.
        /// </summary>
        private void SetAccessByModule(UsuarioTipo usuarioTipo)
        {
            var accessControlServices = new AccessControlService();

            var accessControlList = new List<AccessControlModulesEnum> {
                AccessControlModulesEnum.ExpedienteInformacionPersonalEdit,
                AccessControlModulesEnum.ExpedienteAntecedentesEdit,
                AccessControlModulesEnum.ExpedienteInterrogatorioEdit,
                AccessControlModulesEnum.ExpedienteExploracionFisicaEdit,
                AccessControlModulesEnum.ExpedienteAlergiasEdit,
                AccessControlModulesEnum.ExpedienteConsultasEdit,
                AccessControlModulesEnum.DeletePaciente,
                AccessControlModulesEnum.ExpedienteIncapacidadEdit
            };

            foreach (var itemAccess in accessControlList)
            {
                // Only receptionists are checked; any other user type keeps every tab and button.
                // Access is asked per module with the receptionist's user id and the patient's
                // doctor id. Example: if ExpedienteConsultasEdit is denied, the Consultas tab is
                // hidden and Nueva Consulta is disabled.
                if (usuarioTipo == UsuarioTipo.Recepcionista && !accessControlServices.CheckAccessControl(itemAccess, _usuario.Id, _paciente.MedicoId))
                {
                    switch (itemAccess)
                    {
                        case AccessControlModulesEnum.ExpedienteInformacionPersonalEdit:
                            xtraTabPage_InformacionPersonal.PageVisible = false;
                            break;
                        case AccessControlModulesEnum.ExpedienteAntecedentesEdit:
                            xtraTabPage_Antecedentes.PageVisible = false;
                            break;
                        case AccessControlModulesEnum.ExpedienteExploracionFisicaEdit:
                            xtraTabPage_ExploracionFisica.PageVisible = false;
                            break;
                        case AccessControlModulesEnum.ExpedienteInterrogatorioEdit:
                            xtraTabPage_Interrogatorio.PageVisible = false;
                            break;
                        case AccessControlModulesEnum.ExpedienteAlergiasEdit:
                            xtraTabPage_Alergias.PageVisible = false;
                            break;
                        case AccessControlModulesEnum.ExpedienteConsultasEdit:
                            xtraTabPage_Consultas.PageVisible = false;
                            btn_NewVisit.Enabled = false;
                            break;
                        case AccessControlModulesEnum.DeletePaciente:
                            btn_DeletePaciente.Enabled = false;
                            break;
                        case AccessControlModulesEnum.ExpedienteIncapacidadEdit:
                            xtraTabPage_Incapacidad.PageVisible = false;
                            break;
                    }
                }
            }
        }
       
        /// <summary>
        /// Saves the five data tabs in a fixed order; an exception stops the remaining saves and is
        /// reported with the patient's name. Consultas and incapacidad are not saved here.
        /// </summary>
        private void PacientesSave() {
            try
            {
                ctrl_Pacientes1.PacientesSave();
                ctrl_Antecedentes1.AntecedentesSave();
                ctrl_Exploracion1.ExploracionSave();
                ctrl_Interrogatorio1.InterrogatorioSave();
                ctrl_Alergias1.AlergiasSave();

                MessageBox.Show(String.Format("El expediente del paciente {0} ha sido guardado exitosamente.", _nombreDelPaciente), "Mensaje del Sistema", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Un error se ha producido al guardar el expediente del paciente {0}. ERROR: {1}", _nombreDelPaciente, ex.Message), "Mensaje del Sistema", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Joins the three trimmed name parts, trims the ends and collapses the double space left
        /// by an empty middle part. Example: "Ana ", "", "Ruiz" gives "Ana  Ruiz", then "Ana Ruiz";
        /// title becomes "Expediente: Ana Ruiz".
        /// </summary>
        private void PacientesLoadName() {
            _nombreDelPaciente = String.Format("{0} {1} {2}", _paciente.Nombre.Trim(), _paciente.Apellido.Trim(), _paciente.SegundoApellido.Trim());
            _nombreDelPaciente = _nombreDelPaciente.Trim();
            _nombreDelPaciente = _nombreDelPaciente.Replace("  ", " ");

            Text = String.Format("Expediente: {0}", _nombreDelPaciente);
        }

        /// <summary>
        /// Runs on every close, including those from the buttons; if none of the checked controls
        /// reports changes, the window simply closes.
        /// </summary>
        private void FrmPacientesClosing(object sender, CancelEventArgs e) {
            bool globalModifiedData = false;

            if (ctrl_Pacientes1.GlobalModifiedData) globalModifiedData = true;
            if (ctrl_Antecedentes1.GlobalModifiedData) globalModifiedData = true;
            if (ctrl_Exploracion1.GlobalModifiedData) globalModifiedData = true;
            if (ctrl_Interrogatorio1.GlobalModifiedData) globalModifiedData = true;
            if (ctrl_Alergias1.GlobalModifiedData) globalModifiedData = true;
            if (ctrl_Consultas1.GlobalModifiedData) globalModifiedData = true;


            if (!globalModifiedData) return;

            var q = "Desea guardar las modificaciones realizadas al expediente del paciente " + _nombreDelPaciente +
                    " antes de cerrar la ventana?";
            var dialogResult = MessageBox.Show(q, "Mensaje del Sistema", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            // Yes saves and closes, Cancel keeps the window open, and No lets the close proceed
            // without saving.
            switch (dialogResult) {
                case DialogResult.Yes: //Guardar!
                        // The current close is cancelled first so the save happens while the form
                        // is still open; Close is then called again. With a patient Id of 0, the
                        // window stays open and nothing is saved.
                        e.Cancel = true;
                        if (_paciente.Id == 0) return;
                        PacientesSave();
                        Close();
                    break;
                case DialogResult.Cancel: //Cancel!
                    e.Cancel = true;
                    break;
            }

        }
     
        private void BtnGuardarClick(object sender, EventArgs e) {
            PacientesSave();
        }

        /// <summary>
        /// Opens the delete dialog modally and closes this window only when it returns OK; the
        /// closing handler still runs then.
        /// </summary>
        private void BtnDeletePacienteClick(object sender, EventArgs e)
        {
            var frmDeletePaciente = new FrmDeletePaciente(_paciente, _usuario);
            var dialogResult = frmDeletePaciente.ShowDialog();
            if (dialogResult == DialogResult.OK)
                Close();
        }

        private void BtnCancelarClick(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// Creates and saves a visit dated today for this patient, then opens it for editing.
        /// </summary>
        private void BtnNewVisitClick(object sender, EventArgs e)
        {
            try
            {
                //Averiguar quien es el medico
                var medicoServices = new MedicoService();
                // A receptionist uses the patient's assigned doctor; any other user is looked up
                // as a doctor by user id.
                var medicoId = _recepcionista != null ? _paciente.MedicoId : medicoServices.GetByUsuarioId(_usuario.Id).MedicoId;

                //instancia una nueva consulta
                var consultaServices = new ConsultaBasicaService();
                var consulta = new Consulta {PacienteId = _paciente.Id, MedicoId = medicoId, FechaDeConsulta = DateTime.Today};
                // The visit is saved before its dialog opens; an Id of 0 or less means it was not
                // stored and nothing opens. The visit remains saved whatever the dialog returns;
                // this method only reloads the list on OK.
                consulta = consultaServices.Save(consulta);

                //controlar que la consulta si fue guardada
                if (consulta.Id <= 0) return;

                //abrir expediente para edicion/creacion
                var frmConsultaBasica = new FrmConsultaBasica(_usuario, _paciente, consulta.Id);
                var dialogResult = frmConsultaBasica.ShowDialog();
                if (dialogResult == DialogResult.OK)
                    ctrl_Consultas1.LoadConsultasList(_paciente.Id);

            }
            catch (Exception ex)
            {

                // Errors from the lookup, the save or the dialog are reported here and leave the
                // form open.
                MessageBox.Show(string.Format("Un error se ha producido al crear una nueva Consulta en el expediente de {0}.\n\n{1}",
                                              _paciente.NombreApellido, ex.Message),
                    "Mensaje del Sistema", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Disposes the designer's component container, when one exists, before the base form
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the seven tabs with their controls and the actions panel, and wires the four
        /// button Click handlers and the Closing handler; layout is suspended while properties are
        /// set and resumed at the end.
        /// </summary>
        private void InitializeComponent() {
            var resources = new ComponentResourceManager(typeof(FrmPacientes));
            this.xtraTabControl1 = new XtraTabControl();
            this.xtraTabPage_InformacionPersonal = new XtraTabPage();
            this.ctrl_Pacientes1 = new CtrlPacientes();
            this.xtraTabPage_Antecedentes = new XtraTabPage();
            this.ctrl_Antecedentes1 = new CtrlAntecedentes();
            this.xtraTabPage_ExploracionFisica = new XtraTabPage();
            this.ctrl_Exploracion1 = new CtrlExploracion();
            this.xtraTabPage_Interrogatorio = new XtraTabPage();
            this.ctrl_Interrogatorio1 = new CtrlInterrogatorio();
            this.xtraTabPage_Alergias = new XtraTabPage();
            this.ctrl_Alergias1 = new CtrlAlergias();
            this.xtraTabPage_Incapacidad = new XtraTabPage();
            this.ctrl_Incapacidad1 = new CtrlIncapacidad();
            this.xtraTabPage_Consultas = new XtraTabPage();
            this.ctrl_Consultas1 = new CtrlConsultas();
            this.gc_Acciones = new GroupControl();
            this.btn_NewVisit = new SimpleButton();
            this.btn_DeletePaciente = new SimpleButton();
            this.btn_Cancelar = new SimpleButton();
            this.btn_Guardar = new SimpleButton();
            ((ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabPage_InformacionPersonal.SuspendLayout();
            this.xtraTabPage_Antecedentes.SuspendLayout();
            this.xtraTabPage_ExploracionFisica.SuspendLayout();
            this.xtraTabPage_Interrogatorio.SuspendLayout();
            this.xtraTabPage_Alergias.SuspendLayout();
            this.xtraTabPage_Incapacidad.SuspendLayout();
            this.xtraTabPage_Consultas.SuspendLayout();
            ((ISupportInitialize)(this.gc_Acciones)).BeginInit();
            this.gc_Acciones.SuspendLayout();
            this.SuspendLayout();
            // 
            // xtraTabControl1
            // 
            this.xtraTabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.xtraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.xtraTabPage_InformacionPersonal;
            this.xtraTabControl1.Size = new System.Drawing.Size(778, 534);
            this.xtraTabControl1.TabIndex = 0;
            this.xtraTabControl1.TabPages.AddRange(new XtraTabPage[] {
                this.xtraTabPage_InformacionPersonal,
                this.xtraTabPage_Antecedentes,
                this.xtraTabPage_ExploracionFisica,
                this.xtraTabPage_Interrogatorio,
                this.xtraTabPage_Alergias,
                this.xtraTabPage_Incapacidad,
                this.xtraTabPage_Consultas});
            // 
            // xtraTabPage_InformacionPersonal
            // 
            this.xtraTabPage_InformacionPersonal.Controls.Add(this.ctrl_Pacientes1);
            this.xtraTabPage_InformacionPersonal.Name = "xtraTabPage_InformacionPersonal";
            this.xtraTabPage_InformacionPersonal.Size = new System.Drawing.Size(771, 505);
            this.xtraTabPage_InformacionPersonal.Text = "Información Personal";
            // 
            // ctrl_Pacientes1
            // 
            this.ctrl_Pacientes1.Dock = DockStyle.Fill;
            this.ctrl_Pacientes1.Location = new System.Drawing.Point(0, 0);
            this.ctrl_Pacientes1.LookAndFeel.SkinName = "Black";
            this.ctrl_Pacientes1.Name = "ctrl_Pacientes1";
            this.ctrl_Pacientes1.Size = new System.Drawing.Size(771, 505);
            this.ctrl_Pacientes1.TabIndex = 0;
            // 
            // xtraTabPage_Antecedentes
            // 
            this.xtraTabPage_Antecedentes.Controls.Add(this.ctrl_Antecedentes1);
            this.xtraTabPage_Antecedentes.Name = "xtraTabPage_Antecedentes";
            this.xtraTabPage_Antecedentes.Size = new System.Drawing.Size(771, 505);
            this.xtraTabPage_Antecedentes.Text = "Antecedentes Personales";
            // 
            // ctrl_Antecedentes1
            // 
            this.ctrl_Antecedentes1.Dock = DockStyle.Fill;
            this.ctrl_Antecedentes1.Location = new System.Drawing.Point(0, 0);
            this.ctrl_Antecedentes1.LookAndFeel.SkinName = "Black";
            this.ctrl_Antecedentes1.Name = "ctrl_Antecedentes1";
            this.ctrl_Antecedentes1.Size = new System.Drawing.Size(771, 505);
            this.ctrl_Antecedentes1.TabIndex = 0;
            // 
            // xtraTabPage_ExploracionFisica
            // 
            this.xtraTabPage_ExploracionFisica.Controls.Add(this.ctrl_Exploracion1);
            this.xtraTabPage_ExploracionFisica.Name = "xtraTabPage_ExploracionFisica";
            this.xtraTabPage_ExploracionFisica.Size = new System.Drawing.Size(771, 505);
            this.xtraTabPage_ExploracionFisica.Text = "Exploración Física";
            // 
            // ctrl_Exploracion1
            // 
            this.ctrl_Exploracion1.Dock = DockStyle.Fill;
            this.ctrl_Exploracion1.Location = new System.Drawing.Point(0, 0);
            this.ctrl_Exploracion1.LookAndFeel.SkinName = "Black";
            this.ctrl_Exploracion1.Name = "ctrl_Exploracion1";
            this.ctrl_Exploracion1.Size = new System.Drawing.Size(771, 505);
            this.ctrl_Exploracion1.TabIndex = 0;
            // 
            // xtraTabPage_Interrogatorio
            // 
            this.xtraTabPage_Interrogatorio.Controls.Add(this.ctrl_Interrogatorio1);
            this.xtraTabPage_Interrogatorio.Name = "xtraTabPage_Interrogatorio";
            this.xtraTabPage_Interrogatorio.Size = new System.Drawing.Size(771, 505);
            this.xtraTabPage_Interrogatorio.Text = "Interrogatorio";
            // 
            // ctrl_Interrogatorio1
            // 
            this.ctrl_Interrogatorio1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ctrl_Interrogatorio1.Location = new System.Drawing.Point(0, 0);
            this.ctrl_Interrogatorio1.LookAndFeel.SkinName = "Black";
            this.ctrl_Interrogatorio1.Name = "ctrl_Interrogatorio1";
            this.ctrl_Interrogatorio1.Size = new System.Drawing.Size(768, 498);
            this.ctrl_Interrogatorio1.TabIndex = 0;
            // 
            // xtraTabPage_Alergias
            // 
            this.xtraTabPage_Alergias.Controls.Add(this.ctrl_Alergias1);
            this.xtraTabPage_Alergias.Name = "xtraTabPage_Alergias";
            this.xtraTabPage_Alergias.Size = new System.Drawing.Size(771, 505);
            this.xtraTabPage_Alergias.Text = "Alergias";
            // 
            // ctrl_Alergias1
            // 
            this.ctrl_Alergias1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ctrl_Alergias1.Location = new System.Drawing.Point(0, 0);
            this.ctrl_Alergias1.LookAndFeel.SkinName = "Black";
            this.ctrl_Alergias1.Name = "ctrl_Alergias1";
            this.ctrl_Alergias1.Size = new System.Drawing.Size(768, 502);
            this.ctrl_Alergias1.TabIndex = 0;
            // 
            // xtraTabPage_Incapacidad
            // 
            this.xtraTabPage_Incapacidad.Controls.Add(this.ctrl_Incapacidad1);
            this.xtraTabPage_Incapacidad.Name = "xtraTabPage_Incapacidad";
            this.xtraTabPage_Incapacidad.Size = new System.Drawing.Size(771, 505);
            this.xtraTabPage_Incapacidad.Text = "Incapacidad";
            // 
            // ctrl_Incapacidad1
            // 
            this.ctrl_Incapacidad1.Dock = DockStyle.Fill;
            this.ctrl_Incapacidad1.Location = new System.Drawing.Point(0, 0);
            this.ctrl_Incapacidad1.Name = "ctrl_Incapacidad1";
            this.ctrl_Incapacidad1.Size = new System.Drawing.Size(771, 505);
            this.ctrl_Incapacidad1.TabIndex = 0;
            // 
            // xtraTabPage_Consultas
            // 
            this.xtraTabPage_Consultas.Controls.Add(this.ctrl_Consultas1);
            this.xtraTabPage_Consultas.Name = "xtraTabPage_Consultas";
            this.xtraTabPage_Consultas.Size = new System.Drawing.Size(771, 505);
            this.xtraTabPage_Consultas.Text = "Consultas";
            // 
            // ctrl_Consultas1
            // 
            this.ctrl_Consultas1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ctrl_Consultas1.Location = new System.Drawing.Point(0, 0);
            this.ctrl_Consultas1.LookAndFeel.SkinName = "Black";
            this.ctrl_Consultas1.Name = "ctrl_Consultas1";
            this.ctrl_Consultas1.Size = new System.Drawing.Size(738, 504);
            this.ctrl_Consultas1.TabIndex = 0;
            // 
            // gc_Acciones
            // 
            this.gc_Acciones.AppearanceCaption.Options.UseTextOptions = true;
            this.gc_Acciones.AppearanceCaption.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gc_Acciones.Controls.Add(this.btn_NewVisit);
            this.gc_Acciones.Controls.Add(this.btn_DeletePaciente);
            this.gc_Acciones.Controls.Add(this.btn_Cancelar);
            this.gc_Acciones.Controls.Add(this.btn_Guardar);
            this.gc_Acciones.Dock = DockStyle.Right;
            this.gc_Acciones.Location = new System.Drawing.Point(782, 0);
            this.gc_Acciones.Name = "gc_Acciones";
            this.gc_Acciones.Size = new System.Drawing.Size(113, 534);
            this.gc_Acciones.TabIndex = 1;
            this.gc_Acciones.Text = "ACCIONES";
            // 
            // btn_NewVisit
            // 
            this.btn_NewVisit.Location = new System.Drawing.Point(4, 72);
            this.btn_NewVisit.Name = "btn_NewVisit";
            this.btn_NewVisit.Size = new System.Drawing.Size(105, 45);
            this.btn_NewVisit.TabIndex = 1;
            this.btn_NewVisit.Text = "Nueva Consulta";
            this.btn_NewVisit.Click += new EventHandler(this.BtnNewVisitClick);
            // 
            // btn_DeletePaciente
            // 
            this.btn_DeletePaciente.Appearance.Options.UseTextOptions = true;
            this.btn_DeletePaciente.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.btn_DeletePaciente.Image = Properties.Resources.report_delete_32;
            this.btn_DeletePaciente.ImageLocation = ImageLocation.TopCenter;
            this.btn_DeletePaciente.Location = new System.Drawing.Point(4, 168);
            this.btn_DeletePaciente.Name = "btn_DeletePaciente";
            this.btn_DeletePaciente.Size = new System.Drawing.Size(105, 45);
            this.btn_DeletePaciente.TabIndex = 3;
            this.btn_DeletePaciente.Text = "Eliminar Expediente";
            this.btn_DeletePaciente.Click += new EventHandler(this.BtnDeletePacienteClick);
            // 
            // btn_Cancelar
            // 
            this.btn_Cancelar.Image = Properties.Resources.cancel_icon_24;
            this.btn_Cancelar.ImageLocation = ImageLocation.TopCenter;
            this.btn_Cancelar.Location = new System.Drawing.Point(4, 120);
            this.btn_Cancelar.Name = "btn_Cancelar";
            this.btn_Cancelar.Size = new System.Drawing.Size(105, 45);
            this.btn_Cancelar.TabIndex = 2;
            this.btn_Cancelar.Text = "Cerrar";
            this.btn_Cancelar.Click += new EventHandler(this.BtnCancelarClick);
            // 
            // btn_Guardar
            // 
            this.btn_Guardar.Image = Properties.Resources.page_save;
            this.btn_Guardar.ImageLocation = ImageLocation.TopCenter;
            this.btn_Guardar.Location = new System.Drawing.Point(4, 24);
            this.btn_Guardar.Name = "btn_Guardar";
            this.btn_Guardar.Size = new System.Drawing.Size(105, 45);
            this.btn_Guardar.TabIndex = 0;
            this.btn_Guardar.Text = "Guardar";
            this.btn_Guardar.Click += new EventHandler(this.BtnGuardarClick);
            // 
            // FrmPacientes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(895, 534);
            this.Controls.Add(this.gc_Acciones);
            this.Controls.Add(this.xtraTabControl1);
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.LookAndFeel.SkinName = "Black";
            this.Name = "FrmPacientes";
            this.Text = "Busqueda de Pacientes";
            this.Closing += new CancelEventHandler(this.FrmPacientesClosing);
            ((ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.xtraTabPage_InformacionPersonal.ResumeLayout(false);
            this.xtraTabPage_Antecedentes.ResumeLayout(false);
            this.xtraTabPage_ExploracionFisica.ResumeLayout(false);
            this.xtraTabPage_Interrogatorio.ResumeLayout(false);
            this.xtraTabPage_Alergias.ResumeLayout(false);
            this.xtraTabPage_Incapacidad.ResumeLayout(false);
            this.xtraTabPage_Consultas.ResumeLayout(false);
            ((ISupportInitialize)(this.gc_Acciones)).EndInit();
            this.gc_Acciones.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
