/*
 * Shows two look-up editors, one for the visual theme and one for the localization culture. Each
 * list comes from Functions, and each editor is preselected from CvConfigurationManager. The
 * constructor only builds the layout, so the host must call LoadControl to fill the editors.
 * SaveControl writes each choice back under its own configuration key. It returns true only when
 * both writes succeed.
 */
using System.Windows.Forms;
using CV4.Core;
using CV4.Data;

namespace CV4.Manager.Controls
{
    public class CtrlGeneralInfo : DevExpress.XtraEditors.XtraUserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grp_Apariencia;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LookUpEdit lue_Theme;
        private System.Windows.Forms.GroupBox groupBox1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LookUpEdit lue_Culture;

        public CtrlGeneralInfo()
        {
            InitializeComponent();
        }
        public void LoadControl()
        {
            LoadTheme();
            LoadCulture();
        }
        public bool SaveControl()
        {
            // Both saves run before their results are combined, so the culture is still saved when
            // the theme save fails.
            var theme = SaveTheme();
            var localization = SaveCulture();
            return theme && localization;
        }
        private void LoadTheme()
        {
            var themes = Functions.GetThemeList();
            lue_Theme.Properties.DataSource = themes;
            lue_Theme.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("THEME", 100, "THEME"));

            // The stored theme string becomes the EditValue directly, so it shows as selected only
            // when it equals an entry in the theme list.
            var configurado = CvConfigurationManager.Get(CvConfigurationKey.Temas);

            lue_Theme.EditValue = configurado;
            lue_Theme.Properties.BestFit();
            lue_Theme.Properties.AutoSearchColumnIndex = 1;
        }
        private bool SaveTheme()
        {
            bool Guarda = false;

            var theme = lue_Theme.EditValue;
            // A null editor value becomes an empty string, which the length check below treats as
            // nothing to save.
            var sthem = theme == null ? string.Empty : theme.ToString();

            // With no selection, SaveTheme returns false without writing, and that makes
            // SaveControl return false too.
            if (sthem.Length > 0)
                try
                {
                    CvConfigurationManager.Set(CvConfigurationKey.Temas, sthem);
                    Guarda = true;
                }
                catch (System.Exception Ex)
                {
                    MessageBox.Show(string.Format("Un error se ha producido al guardar el tema seleccionado.\n\n{0}.", Ex.Message), "Mensaje de Informacion", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            return Guarda;
        }
        private void LoadCulture()
        {
            var cultura = Functions.GetLocalizationList();
            lue_Culture.Properties.DataSource = cultura;

            // The value is the Culture code and the text shown is the Name, so the user picks by
            // name but the code is what gets saved and matched.
            lue_Culture.Properties.ValueMember = @"Culture";
            lue_Culture.Properties.DisplayMember = @"Name";

            lue_Culture.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Culture", 100, "Culture"));
            lue_Culture.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 100, "Name"));

            // The Culture column is hidden, so the dropdown lists only the names.
            lue_Culture.Properties.Columns["Culture"].Visible = false;

            // The stored LanguageShortName is matched against the Culture values, so it must be
            // stored in that same code form.
            var configurado = CvConfigurationManager.Get(CvConfigurationKey.LanguageShortName);

            lue_Culture.EditValue = configurado;
            lue_Culture.Properties.BestFit();
            lue_Culture.Properties.AutoSearchColumnIndex = 1;
        }
        private bool SaveCulture()
        {
            bool Guarda = false;

            var theme = lue_Culture.EditValue;
            var sthem = theme == null ? string.Empty : theme.ToString();

            if (sthem.Length > 0)
                try
                {
                    // This stores the Culture code from ValueMember, not the displayed Name.
                    CvConfigurationManager.Set(CvConfigurationKey.LanguageShortName, sthem);
                    Guarda = true;
                }
                catch (System.Exception Ex)
                {
                    // A failure is shown to the user and reported as false rather than rethrown.
                    MessageBox.Show(string.Format("Un error se ha producido al guardar la cultura seleccionada.\n\n{0}.", Ex.Message), "Mensaje de Informacion", MessageBoxButtons.OK, MessageBoxIcon.Error);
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
        /// Lays out two group boxes of 631 by 129 pixels: themes at y=3 and localization at y=138,
        /// directly below it.
        /// </summary>
        private void InitializeComponent()
        {
            this.grp_Apariencia = new System.Windows.Forms.GroupBox();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.lue_Theme = new DevExpress.XtraEditors.LookUpEdit();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.lue_Culture = new DevExpress.XtraEditors.LookUpEdit();
            this.grp_Apariencia.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lue_Theme.Properties)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lue_Culture.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // grp_Apariencia
            // 
            this.grp_Apariencia.Controls.Add(this.labelControl9);
            this.grp_Apariencia.Controls.Add(this.labelControl8);
            this.grp_Apariencia.Controls.Add(this.labelControl1);
            this.grp_Apariencia.Controls.Add(this.lue_Theme);
            this.grp_Apariencia.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.grp_Apariencia.Location = new System.Drawing.Point(3, 3);
            this.grp_Apariencia.Name = "grp_Apariencia";
            this.grp_Apariencia.Size = new System.Drawing.Size(631, 129);
            this.grp_Apariencia.TabIndex = 1;
            this.grp_Apariencia.TabStop = false;
            this.grp_Apariencia.Text = "Mis Temas";
            // 
            // labelControl9
            // 
            this.labelControl9.Location = new System.Drawing.Point(6, 63);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Size = new System.Drawing.Size(30, 13);
            this.labelControl9.TabIndex = 1;
            this.labelControl9.Text = "Tema:";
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
            this.labelControl1.Size = new System.Drawing.Size(492, 26);
            this.labelControl1.TabIndex = 1;
            this.labelControl1.Text = "Consultorio Virtual le permite cambiar los efectos visuales del programa. \r\nHaga" +
    " clic en un tema para cambiar los colores de las ventanas y el diseño de la inte" +
    "rface del programa.\r\n";
            // 
            // lue_Theme
            // 
            this.lue_Theme.Location = new System.Drawing.Point(42, 60);
            this.lue_Theme.Name = "lue_Theme";
            this.lue_Theme.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lue_Theme.Properties.DropDownRows = 9;
            this.lue_Theme.Properties.NullText = "";
            this.lue_Theme.Properties.ShowFooter = false;
            this.lue_Theme.Properties.ShowHeader = false;
            this.lue_Theme.Size = new System.Drawing.Size(204, 20);
            this.lue_Theme.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelControl2);
            this.groupBox1.Controls.Add(this.labelControl3);
            this.groupBox1.Controls.Add(this.labelControl4);
            this.groupBox1.Controls.Add(this.lue_Culture);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.groupBox1.Location = new System.Drawing.Point(3, 138);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(631, 129);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Localización";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(6, 65);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(23, 13);
            this.labelControl2.TabIndex = 1;
            this.labelControl2.Text = "País:";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(6, 108);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(377, 13);
            this.labelControl3.TabIndex = 2;
            this.labelControl3.Text = "Nota: Los cambios tomaran efecto la próxima vez que inicie Consultorio Virtual.";
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(6, 24);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(466, 26);
            this.labelControl4.TabIndex = 1;
            this.labelControl4.Text = "Consultorio Virtual le permite adaptar el formatos de fechas y monedas usadas en " +
    "su país/región. \r\nSeleccione un país para localizar el formato del programa.";
            // 
            // lue_Culture
            // 
            this.lue_Culture.Location = new System.Drawing.Point(42, 62);
            this.lue_Culture.Name = "lue_Culture";
            this.lue_Culture.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lue_Culture.Properties.DropDownRows = 9;
            this.lue_Culture.Properties.NullText = "";
            this.lue_Culture.Properties.ShowFooter = false;
            this.lue_Culture.Properties.ShowHeader = false;
            this.lue_Culture.Size = new System.Drawing.Size(204, 20);
            this.lue_Culture.TabIndex = 0;
            // 
            // CtrlGeneralInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.grp_Apariencia);
            this.Name = "CtrlGeneralInfo";
            this.Size = new System.Drawing.Size(643, 285);
            this.grp_Apariencia.ResumeLayout(false);
            this.grp_Apariencia.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lue_Theme.Properties)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lue_Culture.Properties)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
