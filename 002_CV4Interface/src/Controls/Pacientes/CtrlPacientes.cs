/*
 * Edits the patient's personal data. CtrlPacientesInit copies the patient into the editors with
 * _loading set, any later change raises GlobalModifiedData, and PacientesSave writes the editors
 * back, saves through PacienteService and clears the flag. The photo takes its own path: changing
 * or removing it updates the file and the database at once, apart from PacientesSave. LoadFoto
 * then redraws the photo from the path the service reports. AddEditor lays the editors out on a
 * two-column grid.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CV4.Core.Entities;
using CV4.Services;
using DevExpress.XtraEditors;
using Functions = CV4.Data.Functions;

namespace CV4.Interface.Controls.Pacientes
{
    /// <summary>
    /// The patient's personal information and photo.
    /// </summary>
    public class CtrlPacientes : XtraUserControl
    {
        private Paciente _paciente;
        /// <summary>
        /// Set during CtrlPacientesInit so that filling the editors does not count as an edit.
        /// </summary>
        private bool _loading;

        private TextEdit txt_ExpedienteNo, txt_Titulo, txt_Nombre, txt_SegundoNombre, txt_Apellido, txt_SegundoApellido;
        private TextEdit txt_LugarDeNacimiento, txt_EstadoCivil, txt_SeguroSocial, txt_Ocupacion, txt_Escolaridad, txt_Procedencia;
        private TextEdit txt_Direccion, txt_Ciudad, txt_Estado, txt_CodigoPostal, txt_TelefonoCasa, txt_TelefonoOficina, txt_Email;
        private TextEdit txt_NombrePadre, txt_NombreMadre, txt_NombrePareja;
        private MemoEdit memo_InfoAdicional, memo_Notas;
        private LookUpEdit lkp_Genero;
        private DateEdit date_FechaDeNacimiento;
        private LabelControl lbl_Edad;
        private PictureEdit pic_Foto;
        private SimpleButton btn_Foto;
        private SimpleButton btn_QuitarFoto;

        public CtrlPacientes()
        {
            InitializeComponent();
        }

        public bool GlobalModifiedData { get; private set; }

        public void CtrlPacientesInit(Paciente paciente)
        {
            // Raised before the lookup list and every editor are filled, since each of those
            // changes fires EditValueChanged.
            _loading = true;
            _paciente = paciente;
            lkp_Genero.Properties.DataSource = new PacienteService().GetGeneroDropDown().Tables[0];

            txt_ExpedienteNo.EditValue = paciente.ExpedienteNo;
            txt_Titulo.EditValue = paciente.Titulo;
            txt_Nombre.EditValue = paciente.Nombre;
            txt_SegundoNombre.EditValue = paciente.SegundoNombre;
            txt_Apellido.EditValue = paciente.Apellido;
            txt_SegundoApellido.EditValue = paciente.SegundoApellido;
            lkp_Genero.EditValue = paciente.Genero;
            date_FechaDeNacimiento.DateTime = paciente.FechaDeNacimiento;
            // Shows the stored age text; it is recomputed only when the patient is saved.
            lbl_Edad.Text = paciente.Edad;
            txt_LugarDeNacimiento.EditValue = paciente.LugarDeNacimiento;
            txt_EstadoCivil.EditValue = paciente.EstadoCivil;
            txt_SeguroSocial.EditValue = paciente.SeguroSocial;
            txt_Ocupacion.EditValue = paciente.Ocupacion;
            txt_Escolaridad.EditValue = paciente.Escolaridad;
            txt_Procedencia.EditValue = paciente.Procedencia;
            txt_Direccion.EditValue = paciente.Direccion;
            txt_Ciudad.EditValue = paciente.Ciudad;
            txt_Estado.EditValue = paciente.Estado;
            txt_CodigoPostal.EditValue = paciente.CodigoPostal;
            txt_TelefonoCasa.EditValue = paciente.TelefonoCasa;
            txt_TelefonoOficina.EditValue = paciente.TelefonoOficina;
            txt_Email.EditValue = paciente.Email;
            txt_NombrePadre.EditValue = paciente.NombrePadre;
            txt_NombreMadre.EditValue = paciente.NombreMadre;
            txt_NombrePareja.EditValue = paciente.NombrePareja;
            memo_InfoAdicional.EditValue = paciente.InfoAdicional;
            memo_Notas.EditValue = paciente.Notas;
            LoadFoto();

            _loading = false;
            // Cleared after _loading is reset so the tab opens unmodified.
            GlobalModifiedData = false;
        }

        public void PacientesSave()
        {
            // Text boxes are trimmed; the two memos below are kept as typed.
            _paciente.ExpedienteNo = txt_ExpedienteNo.Text.Trim();
            _paciente.Titulo = txt_Titulo.Text.Trim();
            _paciente.Nombre = txt_Nombre.Text.Trim();
            _paciente.SegundoNombre = txt_SegundoNombre.Text.Trim();
            _paciente.Apellido = txt_Apellido.Text.Trim();
            _paciente.SegundoApellido = txt_SegundoApellido.Text.Trim();
            // A null EditValue, with no gender chosen, becomes an empty string.
            _paciente.Genero = Convert.ToString(lkp_Genero.EditValue);
            _paciente.FechaDeNacimiento = date_FechaDeNacimiento.DateTime.Date;
            // When AgeGetAgeYear gives a negative number the stored age is empty; otherwise it is
            // the text from AgeGetAge.
            _paciente.Edad = Functions.AgeGetAgeYear(_paciente.FechaDeNacimiento) < 0 ? string.Empty : Functions.AgeGetAge(_paciente.FechaDeNacimiento);
            _paciente.LugarDeNacimiento = txt_LugarDeNacimiento.Text.Trim();
            _paciente.EstadoCivil = txt_EstadoCivil.Text.Trim();
            _paciente.SeguroSocial = txt_SeguroSocial.Text.Trim();
            _paciente.Ocupacion = txt_Ocupacion.Text.Trim();
            _paciente.Escolaridad = txt_Escolaridad.Text.Trim();
            _paciente.Procedencia = txt_Procedencia.Text.Trim();
            _paciente.Direccion = txt_Direccion.Text.Trim();
            _paciente.Ciudad = txt_Ciudad.Text.Trim();
            _paciente.Estado = txt_Estado.Text.Trim();
            _paciente.CodigoPostal = txt_CodigoPostal.Text.Trim();
            _paciente.TelefonoCasa = txt_TelefonoCasa.Text.Trim();
            _paciente.TelefonoOficina = txt_TelefonoOficina.Text.Trim();
            _paciente.Email = txt_Email.Text.Trim();
            _paciente.NombrePadre = txt_NombrePadre.Text.Trim();
            _paciente.NombreMadre = txt_NombreMadre.Text.Trim();
            _paciente.NombrePareja = txt_NombrePareja.Text.Trim();
            _paciente.InfoAdicional = memo_InfoAdicional.Text;
            _paciente.Notas = memo_Notas.Text;

            // If Save throws, the age label and the flag stay as they were and the exception
            // reaches the caller.
            new PacienteService().Save(_paciente);
            lbl_Edad.Text = _paciente.Edad;
            GlobalModifiedData = false;
        }

        private void LoadFoto()
        {
            // An empty path from the service means the patient has no photo.
            var fileName = new PacienteService().GetPictureFullPath(_paciente.Id);
            // The old image is disposed before it is replaced, whether or not a new one follows.
            if (pic_Foto.Image != null) pic_Foto.Image.Dispose();
            pic_Foto.Image = null;
            if (fileName == string.Empty) return;
            // FromStream needs its stream for the image's lifetime, so the pixels are copied into
            // a new Bitmap that outlives both usings, letting the file close at once.
            using (var stream = File.OpenRead(fileName))
            using (var image = Image.FromStream(stream))
                pic_Foto.Image = new Bitmap(image);
        }

        /// <summary>
        /// Copies the image into the photo folder under a new name, replacing the patient's photo.
        /// </summary>
        private void SetFoto(string sourceFile)
        {
            var extension = Path.GetExtension(sourceFile);
            // The extension, dot included as in .jpg, is checked here rather than left to the
            // dialog filter.
            if (!Functions.PictureHasValidFormat(extension))
            {
                MessageBox.Show("La imagen debe ser un archivo .jpg, .png, .bmp o .gif.", "Mensaje del Sistema",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var pacienteService = new PacienteService();
            // The new name is made before the old file is removed, then the file is copied and the
            // database updated, so the in-memory patient and the picture change last.
            var fileName = Functions.FotoGenerateFileName(_paciente.Id, extension);
            pacienteService.RemovePictureFile(_paciente.Id);
            pacienteService.SavePictureFile(_paciente.Id, fileName, sourceFile);
            pacienteService.SavePictureDatabase(_paciente.Id, fileName);
            _paciente.Foto = fileName;
            LoadFoto();
        }

        private void BtnFotoClick(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = "Imágenes|*.jpg;*.png;*.bmp;*.gif" })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                    SetFoto(dialog.FileName);
            }
        }

        /// <summary>
        /// Removes the file and the database entry at once, without asking, and does not raise
        /// GlobalModifiedData.
        /// </summary>
        private void BtnQuitarFotoClick(object sender, EventArgs e)
        {
            var pacienteService = new PacienteService();
            pacienteService.RemovePictureFile(_paciente.Id);
            pacienteService.RemovePictureDatabase(_paciente.Id);
            _paciente.Foto = string.Empty;
            LoadFoto();
        }

        private void EditorEditValueChanged(object sender, EventArgs e)
        {
            if (!_loading) GlobalModifiedData = true;
        }

        /// <summary>
        /// Columns are 270 pixels apart and rows 26; column 1, row 4 puts the label at (278, 115)
        /// and the editor at (390, 112), the label 3 pixels lower to line up the text.
        /// </summary>
        private T AddEditor<T>(T editor, string caption, int column, int row) where T : Control
        {
            Controls.Add(new LabelControl { Location = new Point(8 + column * 270, 11 + row * 26), Text = caption });
            editor.Location = new Point(120 + column * 270, 8 + row * 26);
            editor.Size = new Size(140, 20);
            Controls.Add(editor);
            return editor;
        }

        /// <summary>
        /// Only text boxes are wired here; the lookup, the date and the memos get the same handler
        /// by hand in InitializeComponent.
        /// </summary>
        private TextEdit AddTextEdit(string caption, int column, int row)
        {
            var textEdit = AddEditor(new TextEdit(), caption, column, row);
            textEdit.EditValueChanged += new EventHandler(EditorEditValueChanged);
            return textEdit;
        }

        /// <summary>
        /// The memo on row 10 is 46 pixels high and reaches into row 11, so Notas starts on row 12;
        /// the photo and its buttons sit at x 560, right of column 1's editors, which end at 530.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.txt_ExpedienteNo = AddTextEdit("No. de expediente:", 0, 0);
            this.txt_Titulo = AddTextEdit("Título:", 0, 1);
            this.txt_Nombre = AddTextEdit("Nombre:", 0, 2);
            this.txt_SegundoNombre = AddTextEdit("Segundo nombre:", 0, 3);
            this.txt_Apellido = AddTextEdit("Apellido:", 0, 4);
            this.txt_SegundoApellido = AddTextEdit("Segundo apellido:", 0, 5);
            this.lkp_Genero = AddEditor(new LookUpEdit(), "Género:", 0, 6);
            this.lkp_Genero.Properties.ValueMember = "GENEROID";
            this.lkp_Genero.Properties.DisplayMember = "GENERO";
            this.lkp_Genero.EditValueChanged += new EventHandler(EditorEditValueChanged);
            this.date_FechaDeNacimiento = AddEditor(new DateEdit(), "Fecha de nacimiento:", 0, 7);
            this.date_FechaDeNacimiento.EditValueChanged += new EventHandler(EditorEditValueChanged);
            this.lbl_Edad = AddEditor(new LabelControl(), "Edad:", 0, 8);
            this.txt_LugarDeNacimiento = AddTextEdit("Lugar de nacimiento:", 0, 9);
            this.txt_EstadoCivil = AddTextEdit("Estado civil:", 0, 10);
            this.txt_SeguroSocial = AddTextEdit("Seguro social:", 0, 11);
            this.txt_Ocupacion = AddTextEdit("Ocupación:", 0, 12);
            this.txt_Escolaridad = AddTextEdit("Escolaridad:", 0, 13);
            this.txt_Procedencia = AddTextEdit("Procedencia:", 0, 14);
            this.txt_Direccion = AddTextEdit("Dirección:", 1, 0);
            this.txt_Ciudad = AddTextEdit("Ciudad:", 1, 1);
            this.txt_Estado = AddTextEdit("Estado:", 1, 2);
            this.txt_CodigoPostal = AddTextEdit("Código postal:", 1, 3);
            this.txt_TelefonoCasa = AddTextEdit("Teléfono casa:", 1, 4);
            this.txt_TelefonoOficina = AddTextEdit("Teléfono oficina:", 1, 5);
            this.txt_Email = AddTextEdit("Correo electrónico:", 1, 6);
            this.txt_NombrePadre = AddTextEdit("Nombre del padre:", 1, 7);
            this.txt_NombreMadre = AddTextEdit("Nombre de la madre:", 1, 8);
            this.txt_NombrePareja = AddTextEdit("Nombre de la pareja:", 1, 9);
            this.memo_InfoAdicional = AddEditor(new MemoEdit(), "Información adicional:", 1, 10);
            this.memo_InfoAdicional.Height = 46;
            this.memo_InfoAdicional.EditValueChanged += new EventHandler(EditorEditValueChanged);
            this.memo_Notas = AddEditor(new MemoEdit(), "Notas:", 1, 12);
            this.memo_Notas.Height = 72;
            this.memo_Notas.EditValueChanged += new EventHandler(EditorEditValueChanged);
            // 
            // pic_Foto
            // 
            this.pic_Foto = new PictureEdit();
            this.pic_Foto.Location = new Point(560, 8);
            this.pic_Foto.Name = "pic_Foto";
            this.pic_Foto.Size = new Size(160, 200);
            // 
            // btn_Foto
            // 
            this.btn_Foto = new SimpleButton();
            this.btn_Foto.Location = new Point(560, 214);
            this.btn_Foto.Name = "btn_Foto";
            this.btn_Foto.Size = new Size(78, 26);
            this.btn_Foto.Text = "Cambiar Foto";
            this.btn_Foto.Click += new EventHandler(this.BtnFotoClick);
            // 
            // btn_QuitarFoto
            // 
            this.btn_QuitarFoto = new SimpleButton();
            this.btn_QuitarFoto.Location = new Point(642, 214);
            this.btn_QuitarFoto.Name = "btn_QuitarFoto";
            this.btn_QuitarFoto.Size = new Size(78, 26);
            this.btn_QuitarFoto.Text = "Quitar Foto";
            this.btn_QuitarFoto.Click += new EventHandler(this.BtnQuitarFotoClick);
            // 
            // CtrlPacientes
            // 
            this.Controls.Add(this.pic_Foto);
            this.Controls.Add(this.btn_Foto);
            this.Controls.Add(this.btn_QuitarFoto);
            this.Name = "CtrlPacientes";
            this.Size = new Size(771, 505);
            this.ResumeLayout(false);
        }
    }
}
