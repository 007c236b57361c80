/*
 * A base tab that builds a title and a text box. Each subclass in this file pairs two methods: an
 * Init that hands its section of HistoriaBasica to LoadTexto, and a Save that writes the text back
 * into that section and calls SavePaciente. EditorEditValueChanged raises the modified flag unless
 * Loading is set, and each load and successful save clears it.
 */
using System;
using System.Windows.Forms;
using CV4.Core.Entities;
using CV4.Services;
using DevExpress.XtraEditors;

namespace CV4.Interface.Controls.Pacientes
{
    /// <summary>
    /// A tab that edits one text section of the patient's HistoriaBasica, saved with the patient.
    /// </summary>
    public class CtrlHistoriaBasica : XtraUserControl
    {
        protected Paciente Paciente;
        /// <summary>
        /// While true, editor changes come from code and do not count as edits.
        /// </summary>
        protected bool Loading;
        protected MemoEdit memo_Texto;
        protected LabelControl lbl_Titulo;

        public CtrlHistoriaBasica(string titulo)
        {
            lbl_Titulo = new LabelControl { Location = new System.Drawing.Point(8, 8), Name = "lbl_Titulo", Text = titulo };
            memo_Texto = new MemoEdit
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                Location = new System.Drawing.Point(8, 28), Name = "memo_Texto", Size = new System.Drawing.Size(750, 460)
            };
            memo_Texto.EditValueChanged += new EventHandler(EditorEditValueChanged);
            Controls.Add(lbl_Titulo);
            Controls.Add(memo_Texto);
            Size = new System.Drawing.Size(768, 498);
        }

        /// <summary>
        /// True once the user changes an editor after the last load or save.
        /// </summary>
        public bool GlobalModifiedData { get; protected set; }

        protected void LoadTexto(Paciente paciente, string texto)
        {
            Loading = true;
            // Stores the patient that the Save methods write into, so Init must come before any
            // Save.
            Paciente = paciente;
            memo_Texto.EditValue = texto;
            Loading = false;
            GlobalModifiedData = false;
        }

        protected void SavePaciente()
        {
            // Saves the whole patient, not only this section; if Save throws, the flag is not
            // reset and the tab still counts as modified.
            new PacienteService().Save(Paciente);
            GlobalModifiedData = false;
        }

        protected void EditorEditValueChanged(object sender, EventArgs e)
        {
            // Shared by the memo and by any editors that subclasses wire to it.
            if (!Loading) GlobalModifiedData = true;
        }
    }

    public class CtrlExploracion : CtrlHistoriaBasica
    {
        public CtrlExploracion() : base("Exploración física:") { }

        public void CtrlExploracionInit(Paciente paciente)
        {
            LoadTexto(paciente, paciente.HistoriaBasica.Exploracion);
        }

        public void ExploracionSave()
        {
            // Only this section changes here; the rest of the patient is saved as it stands in
            // memory.
            Paciente.HistoriaBasica.Exploracion = memo_Texto.Text;
            SavePaciente();
        }
    }

    public class CtrlInterrogatorio : CtrlHistoriaBasica
    {
        public CtrlInterrogatorio() : base("Interrogatorio por aparatos y sistemas:") { }

        public void CtrlInterrogatorioInit(Paciente paciente)
        {
            LoadTexto(paciente, paciente.HistoriaBasica.Interrogatorio);
        }

        public void InterrogatorioSave()
        {
            Paciente.HistoriaBasica.Interrogatorio = memo_Texto.Text;
            SavePaciente();
        }
    }

    public class CtrlAlergias : CtrlHistoriaBasica
    {
        public CtrlAlergias() : base("Alergias:") { }

        public void CtrlAlergiasInit(Paciente paciente)
        {
            LoadTexto(paciente, paciente.HistoriaBasica.Alergias);
        }

        public void AlergiasSave()
        {
            Paciente.HistoriaBasica.Alergias = memo_Texto.Text;
            SavePaciente();
        }
    }
}
