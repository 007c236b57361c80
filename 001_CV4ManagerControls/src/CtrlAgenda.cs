/*
 * Lets the user choose the time zone the Agenda runs under and keeps that choice as the Agenda
 * configuration value. The constructor builds the layout and then fills the editor from the stored
 * value. SaveControl writes the editor's TimeZoneId back as its enum name. Load reads it with a
 * case-insensitive Enum.Parse, so a stored name maps back to the same TimeZoneId.
 */
using System;
using System.Windows.Forms;
using CV4.Core.Entities;
using CV4.Services;
using DevExpress.XtraScheduler;

namespace CV4.Manager.Controls
{
    public class CtrlAgenda : DevExpress.XtraEditors.XtraUserControl
    {
        private readonly CVConfigurationService _configuracion;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grp_TimeZone;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraScheduler.UI.TimeZoneEdit timeZoneEdit1;

        public CtrlAgenda()
        {
            // This must run before LoadControl, because LoadControl writes to timeZoneEdit1, which
            // is created here.
            InitializeComponent();

            _configuracion = new CVConfigurationService();
            LoadControl();
        }
        public void LoadControl()
        {
            var timezone = _configuracion.Get(ConfigCvCategoria.Agenda);

            // With no stored entry, the editor keeps its designer default.
            if (timezone == null)
                return;

            TimeZoneId timezoneId;
            try
            {
                // An empty stored value also returns early, so it skips the Mexico fallback in the
                // catch below.
                if (string.IsNullOrEmpty(timezone.Valor))
                    return;

                // Matching ignores case, so "mexico" and "Mexico" give the same value; a name
                // outside TimeZoneId throws and is caught.
                timezoneId = (TimeZoneId)Enum.Parse(typeof(TimeZoneId), timezone.Valor, true);
            }
            catch (Exception)
            {
                timezoneId = TimeZoneId.Mexico;
            }
            timeZoneEdit1.TimeZoneId = timezoneId;
        }
        public bool SaveControl()
        {
            return SaveTimeZone();
        }
        private bool SaveTimeZone()
        {
            bool Guarda = false;

            TimeZoneId timezoneId = timeZoneEdit1.TimeZoneId;

            // Configuration is written only when the editor holds a value; otherwise the method
            // returns false and changes nothing.
            if (timeZoneEdit1.EditValue != null)
            {
                try
                {
                    // The value is stored as the enum name, the form that LoadControl parses back.
                    _configuracion.GetOrSetIfDoesntExist(ConfigCvCategoria.Agenda, timezoneId.ToString());
                    Guarda = true;
                }
                catch (Exception Ex)
                {
                    // A failure is shown to the user and reported as false rather than rethrown.
                    MessageBox.Show(string.Format("Un error se ha producido al guardar la hora horaria seleccionada.\n\n{0}.", Ex.Message), "Mensaje de Informacion", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return Guarda;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds one group box holding the three labels and the time-zone editor, with
        /// BeginInit/EndInit around the editor's property setup.
        /// </summary>
        private void InitializeComponent()
        {
            this.grp_TimeZone = new System.Windows.Forms.GroupBox();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.timeZoneEdit1 = new DevExpress.XtraScheduler.UI.TimeZoneEdit();
            this.grp_TimeZone.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timeZoneEdit1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // grp_TimeZone
            // 
            this.grp_TimeZone.Controls.Add(this.timeZoneEdit1);
            this.grp_TimeZone.Controls.Add(this.labelControl9);
            this.grp_TimeZone.Controls.Add(this.labelControl8);
            this.grp_TimeZone.Controls.Add(this.labelControl1);
            this.grp_TimeZone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.grp_TimeZone.Location = new System.Drawing.Point(3, 3);
            this.grp_TimeZone.Name = "grp_TimeZone";
            this.grp_TimeZone.Size = new System.Drawing.Size(631, 129);
            this.grp_TimeZone.TabIndex = 1;
            this.grp_TimeZone.TabStop = false;
            this.grp_TimeZone.Text = "Zona Horaria";
            // 
            // labelControl9
            // 
            this.labelControl9.Location = new System.Drawing.Point(6, 63);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Size = new System.Drawing.Size(66, 13);
            this.labelControl9.TabIndex = 1;
            this.labelControl9.Text = "Zona Horaria:";
            // 
            // labelControl8
            // 
            this.labelControl8.Location = new System.Drawing.Point(6, 108);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(377, 13);
            this.labelControl8.TabIndex = 2;
            this.labelControl8.Text = "Nota: Los cambios tomaran efecto la próxima vez que inicie Consultorio Virtual.";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(6, 24);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(373, 26);
            this.labelControl1.TabIndex = 1;
            this.labelControl1.Text = "Seleccione la zona horaria bajo la cual deberá funcionar la Agenda. \r\nLe recomen" +
    "damos seleccionar la misma zona horaria que usa su computadora.\r\n";
            // 
            // timeZoneEdit1
            // 
            this.timeZoneEdit1.Location = new System.Drawing.Point(78, 60);
            this.timeZoneEdit1.Name = "timeZoneEdit1";
            this.timeZoneEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.timeZoneEdit1.Size = new System.Drawing.Size(301, 20);
            this.timeZoneEdit1.TabIndex = 3;
            // 
            // CtrlAgenda
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grp_TimeZone);
            this.Name = "CtrlAgenda";
            this.Size = new System.Drawing.Size(643, 285);
            this.grp_TimeZone.ResumeLayout(false);
            this.grp_TimeZone.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timeZoneEdit1.Properties)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
