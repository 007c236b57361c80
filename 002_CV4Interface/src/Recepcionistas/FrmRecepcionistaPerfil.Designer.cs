namespace CV4.Interface.Recepcionistas
{
    public partial class FrmRecepcionistaPerfil
    {
        private System.ComponentModel.IContainer components;
        private CV4.Interface.Controls.Recepcionista.CtrlRecepcionistaPerfil ctrl_Recepcionista_Perfil1;
        private DevExpress.XtraEditors.GroupControl gc_Acciones;
        private DevExpress.XtraEditors.SimpleButton btn_Guardar;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmRecepcionistaPerfil));
            this.gc_Acciones = new DevExpress.XtraEditors.GroupControl();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.btn_Guardar = new DevExpress.XtraEditors.SimpleButton();
            this.ctrl_Recepcionista_Perfil1 = new CV4.Interface.Controls.Recepcionista.CtrlRecepcionistaPerfil();
            ((System.ComponentModel.ISupportInitialize)(this.gc_Acciones)).BeginInit();
            this.gc_Acciones.SuspendLayout();
            this.SuspendLayout();
            // 
            // gc_Acciones
            // 
            this.gc_Acciones.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.gc_Acciones.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.gc_Acciones.Appearance.Options.UseBackColor = true;
            this.gc_Acciones.Appearance.Options.UseFont = true;
            this.gc_Acciones.AppearanceCaption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.gc_Acciones.AppearanceCaption.Options.UseFont = true;
            this.gc_Acciones.AppearanceCaption.Options.UseTextOptions = true;
            this.gc_Acciones.AppearanceCaption.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gc_Acciones.Controls.Add(this.simpleButton1);
            this.gc_Acciones.Controls.Add(this.btn_Guardar);
            this.gc_Acciones.Dock = System.Windows.Forms.DockStyle.Right;
            this.gc_Acciones.Location = new System.Drawing.Point(840, 0);
            this.gc_Acciones.Name = "gc_Acciones";
            this.gc_Acciones.Size = new System.Drawing.Size(113, 484);
            this.gc_Acciones.TabIndex = 1;
            this.gc_Acciones.Text = "ACCIONES";
            // 
            // simpleButton1
            // 
            this.simpleButton1.CausesValidation = false;
            this.simpleButton1.Image = CV4.Interface.Properties.Resources.Cancel_24x24;
            this.simpleButton1.Location = new System.Drawing.Point(5, 73);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(105, 45);
            this.simpleButton1.TabIndex = 1;
            this.simpleButton1.Text = "Cerrar";
            this.simpleButton1.Click += new System.EventHandler(this.BtnCerrarClick);
            // 
            // btn_Guardar
            // 
            this.btn_Guardar.Image = CV4.Interface.Properties.Resources.Save_24x24;
            this.btn_Guardar.Location = new System.Drawing.Point(5, 23);
            this.btn_Guardar.Name = "btn_Guardar";
            this.btn_Guardar.Size = new System.Drawing.Size(105, 45);
            this.btn_Guardar.TabIndex = 0;
            this.btn_Guardar.Text = "Guardar";
            this.btn_Guardar.Click += new System.EventHandler(this.BtnGuardarClick);
            // 
            // ctrl_Recepcionista_Perfil1
            // 
            this.ctrl_Recepcionista_Perfil1.Location = new System.Drawing.Point(0, 0);
            this.ctrl_Recepcionista_Perfil1.LookAndFeel.SkinName = "Black";
            this.ctrl_Recepcionista_Perfil1.Name = "ctrl_Recepcionista_Perfil1";
            this.ctrl_Recepcionista_Perfil1.Size = new System.Drawing.Size(816, 484);
            this.ctrl_Recepcionista_Perfil1.TabIndex = 0;
            // 
            // FrmRecepcionistaPerfil
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(953, 484);
            this.Controls.Add(this.gc_Acciones);
            this.Controls.Add(this.ctrl_Recepcionista_Perfil1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.LookAndFeel.SkinName = "Black";
            this.Name = "FrmRecepcionistaPerfil";
            this.Text = "Mi Perfil";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmRecepcionistaPerfilFormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.gc_Acciones)).EndInit();
            this.gc_Acciones.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
