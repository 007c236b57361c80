namespace CV4.Interface
{
    public partial class FrmReportes
    {
        private System.ComponentModel.IContainer components;
        private CV4.Interface.Controls.Reportes.CtrlCentroDeReportes ctrl_Centro_De_Reportes1;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private System.Windows.Forms.Button button1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmReportes));
            this.ctrl_Centro_De_Reportes1 = new CV4.Interface.Controls.Reportes.CtrlCentroDeReportes();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.button1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctrl_Centro_De_Reportes1
            // 
            this.ctrl_Centro_De_Reportes1.GlobalModifiedData = false;
            this.ctrl_Centro_De_Reportes1.Location = new System.Drawing.Point(4, 24);
            this.ctrl_Centro_De_Reportes1.LookAndFeel.SkinName = "Black";
            this.ctrl_Centro_De_Reportes1.LookAndFeel.UseDefaultLookAndFeel = false;
            this.ctrl_Centro_De_Reportes1.Name = "ctrl_Centro_De_Reportes1";
            this.ctrl_Centro_De_Reportes1.Size = new System.Drawing.Size(586, 399);
            this.ctrl_Centro_De_Reportes1.TabIndex = 1;
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.ctrl_Centro_De_Reportes1);
            this.groupControl1.Location = new System.Drawing.Point(0, 0);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(595, 435);
            this.groupControl1.TabIndex = 2;
            this.groupControl1.Text = "REPORTES";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(748, 140);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(206, 95);
            this.button1.TabIndex = 3;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            // 
            // FrmReportes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1177, 592);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.groupControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.LookAndFeel.SkinName = "Black";
            this.Name = "FrmReportes";
            this.Text = "Centro de Reportes";
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
