/*
 * Adds blood type, smoking and drinking lookups in a row above the inherited text box, and each
 * lookup marks the tab modified through the base handler. Init fills the three lists and their
 * current ids before calling LoadTexto. AntecedentesSave writes the ids and text back before
 * saving the patient, so Init must run first.
 */
using System;
using System.Drawing;
using CV4.Core.Entities;
using CV4.Services;
using DevExpress.XtraEditors;

namespace CV4.Interface.Controls.Pacientes
{
    /// <summary>
    /// The patient's background: blood type, smoking and drinking (the three lookup lists) and the
    /// text of the HistoriaBasica's Antecedentes.
    /// </summary>
    public class CtrlAntecedentes : CtrlHistoriaBasica
    {
        private LookUpEdit lkp_TipoDeSangre;
        private LookUpEdit lkp_Tabaquismo;
        private LookUpEdit lkp_Alcoholismo;

        /// <summary>
        /// The lookups sit 250 pixels apart from x 8; moving the memo from y 28 to y 80 and
        /// shrinking it by 52 keeps its bottom edge at 488, where the base placed it.
        /// </summary>
        public CtrlAntecedentes() : base("Antecedentes personales:")
        {
            lkp_TipoDeSangre = NewLookUp("Tipo de sangre:", 8);
            lkp_Tabaquismo = NewLookUp("Tabaquismo:", 258);
            lkp_Alcoholismo = NewLookUp("Alcoholismo:", 508);
            lbl_Titulo.Top = 60;
            memo_Texto.Location = new Point(8, 80);
            memo_Texto.Height -= 52;
        }

        private LookUpEdit NewLookUp(string titulo, int left)
        {
            Controls.Add(new LabelControl { Location = new Point(left, 8), Text = titulo });
            var lookUp = new LookUpEdit { Location = new Point(left, 28), Size = new Size(200, 20) };
            // EditValue is the row's ID column, while DESCRIPCION is what the list shows.
            lookUp.Properties.ValueMember = "ID";
            lookUp.Properties.DisplayMember = "DESCRIPCION";
            lookUp.EditValueChanged += new EventHandler(EditorEditValueChanged);
            Controls.Add(lookUp);
            return lookUp;
        }

        public void CtrlAntecedentesInit(Paciente paciente)
        {
            // Set before the lists and values change so their change events do not mark the tab
            // modified; LoadTexto clears it and resets the flag.
            Loading = true;
            var pacienteService = new PacienteService();
            lkp_TipoDeSangre.Properties.DataSource = pacienteService.GetTipoDeSangreDropDown().Tables[0];
            lkp_Tabaquismo.Properties.DataSource = pacienteService.GetTabaquismoDropDown().Tables[0];
            lkp_Alcoholismo.Properties.DataSource = pacienteService.GetAlcoholismoDropDown().Tables[0];
            lkp_TipoDeSangre.EditValue = paciente.HistoriaBasica.TipoDeSangreId;
            lkp_Tabaquismo.EditValue = paciente.HistoriaBasica.TabaquismoId;
            lkp_Alcoholismo.EditValue = paciente.HistoriaBasica.AlcoholismoId;
            LoadTexto(paciente, paciente.HistoriaBasica.Antecedentes);
        }

        public void AntecedentesSave()
        {
            // With nothing chosen the EditValue is null and is saved as 0.
            Paciente.HistoriaBasica.TipoDeSangreId = Convert.ToInt32(lkp_TipoDeSangre.EditValue ?? 0);
            Paciente.HistoriaBasica.TabaquismoId = Convert.ToInt32(lkp_Tabaquismo.EditValue ?? 0);
            Paciente.HistoriaBasica.AlcoholismoId = Convert.ToInt32(lkp_Alcoholismo.EditValue ?? 0);
            Paciente.HistoriaBasica.Antecedentes = memo_Texto.Text;
            SavePaciente();
        }
    }
}
