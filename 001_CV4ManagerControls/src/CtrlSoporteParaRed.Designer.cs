namespace CV4.Manager.Controls
{
    partial class CtrlSoporteParaRed
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox_ThisComputer;
        private DevExpress.XtraEditors.TextEdit txt_ComputerName;
        private DevExpress.XtraEditors.SimpleButton btn_ShareFolder;
        private DevExpress.XtraEditors.MemoEdit memoEdit__WorkMode_Servidor;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private System.Windows.Forms.GroupBox groupBox_NetworkComputer;
        private DevExpress.XtraEditors.MemoEdit memoEdit_InstallationPathHelp;
        private DevExpress.XtraEditors.LabelControl lbl_InstalledPath;
        private DevExpress.XtraEditors.MemoEdit memoEdit_InstallationPath;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LookUpEdit lue_NetworkComputers;
        private DevExpress.XtraEditors.MemoEdit memoEdit_WorkMode_Cliente;
        private DevExpress.XtraEditors.CheckEdit chk_SetNetwork_WorkMode;
        private System.Windows.Forms.GroupBox groupBox_NetworkMode;
        private DevExpress.XtraEditors.MemoEdit memoEdit_WorkMode;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.RadioGroup radioGroup_Workmode;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider;
        private System.ComponentModel.BackgroundWorker backgroundWorker_NetworkComputers;
        private DevExpress.XtraEditors.PictureEdit pictureEdit_RefreshNetworkComputers;
        private DevExpress.XtraEditors.LabelControl labelControl1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CtrlSoporteParaRed));
            this.groupBox_ThisComputer = new System.Windows.Forms.GroupBox();
            this.txt_ComputerName = new DevExpress.XtraEditors.TextEdit();
            this.btn_ShareFolder = new DevExpress.XtraEditors.SimpleButton();
            this.memoEdit__WorkMode_Servidor = new DevExpress.XtraEditors.MemoEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.groupBox_NetworkComputer = new System.Windows.Forms.GroupBox();
            this.pictureEdit_RefreshNetworkComputers = new DevExpress.XtraEditors.PictureEdit();
            this.memoEdit_InstallationPathHelp = new DevExpress.XtraEditors.MemoEdit();
            this.lbl_InstalledPath = new DevExpress.XtraEditors.LabelControl();
            this.memoEdit_InstallationPath = new DevExpress.XtraEditors.MemoEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.lue_NetworkComputers = new DevExpress.XtraEditors.LookUpEdit();
            this.memoEdit_WorkMode_Cliente = new DevExpress.XtraEditors.MemoEdit();
            this.chk_SetNetwork_WorkMode = new DevExpress.XtraEditors.CheckEdit();
            this.groupBox_NetworkMode = new System.Windows.Forms.GroupBox();
            this.memoEdit_WorkMode = new DevExpress.XtraEditors.MemoEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.radioGroup_Workmode = new DevExpress.XtraEditors.RadioGroup();
            this.dxErrorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            this.backgroundWorker_NetworkComputers = new System.ComponentModel.BackgroundWorker();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.groupBox_ThisComputer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txt_ComputerName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit__WorkMode_Servidor.Properties)).BeginInit();
            this.groupBox_NetworkComputer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit_RefreshNetworkComputers.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit_InstallationPathHelp.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit_InstallationPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lue_NetworkComputers.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit_WorkMode_Cliente.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chk_SetNetwork_WorkMode.Properties)).BeginInit();
            this.groupBox_NetworkMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit_WorkMode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroup_Workmode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox_ThisComputer
            // 
            this.groupBox_ThisComputer.Controls.Add(this.labelControl1);
            this.groupBox_ThisComputer.Controls.Add(this.txt_ComputerName);
            this.groupBox_ThisComputer.Controls.Add(this.btn_ShareFolder);
            this.groupBox_ThisComputer.Controls.Add(this.memoEdit__WorkMode_Servidor);
            this.groupBox_ThisComputer.Controls.Add(this.labelControl4);
            this.groupBox_ThisComputer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox_ThisComputer.Location = new System.Drawing.Point(425, 176);
            this.groupBox_ThisComputer.Name = "groupBox_ThisComputer";
            this.groupBox_ThisComputer.Size = new System.Drawing.Size(390, 208);
            this.groupBox_ThisComputer.TabIndex = 9;
            this.groupBox_ThisComputer.TabStop = false;
            this.groupBox_ThisComputer.Text = "Modo Servidor";
            this.groupBox_ThisComputer.Visible = false;
            // 
            // txt_ComputerName
            // 
            this.txt_ComputerName.Location = new System.Drawing.Point(175, 15);
            this.txt_ComputerName.Name = "txt_ComputerName";
            this.txt_ComputerName.Properties.ReadOnly = true;
            this.txt_ComputerName.Size = new System.Drawing.Size(209, 20);
            this.txt_ComputerName.TabIndex = 6;
            // 
            // btn_ShareFolder
            // 
            this.btn_ShareFolder.Appearance.Options.UseTextOptions = true;
            this.btn_ShareFolder.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.btn_ShareFolder.Image = global::CV4.Manager.Properties.Resources.Open_24x24;
            this.btn_ShareFolder.Location = new System.Drawing.Point(128, 129);
            this.btn_ShareFolder.Name = "btn_ShareFolder";
            this.btn_ShareFolder.Size = new System.Drawing.Size(125, 33);
            this.btn_ShareFolder.TabIndex = 5;
            this.btn_ShareFolder.Text = "Compartir Directorio";
            this.btn_ShareFolder.Click += new System.EventHandler(this.BtnShareFolderClick);
            // 
            // memoEdit__WorkMode_Servidor
            // 
            this.memoEdit__WorkMode_Servidor.EditValue = "Este el nombre del SERVIDOR al cual deberán conectarse las computadoras CLIENTE.";
            this.memoEdit__WorkMode_Servidor.Location = new System.Drawing.Point(6, 42);
            this.memoEdit__WorkMode_Servidor.Name = "memoEdit__WorkMode_Servidor";
            this.memoEdit__WorkMode_Servidor.Properties.Appearance.BackColor = System.Drawing.Color.MistyRose;
            this.memoEdit__WorkMode_Servidor.Properties.Appearance.ForeColor = System.Drawing.Color.DimGray;
            this.memoEdit__WorkMode_Servidor.Properties.Appearance.Options.UseBackColor = true;
            this.memoEdit__WorkMode_Servidor.Properties.Appearance.Options.UseForeColor = true;
            this.memoEdit__WorkMode_Servidor.Properties.ReadOnly = true;
            this.memoEdit__WorkMode_Servidor.Size = new System.Drawing.Size(378, 34);
            this.memoEdit__WorkMode_Servidor.TabIndex = 4;
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(11, 18);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(159, 13);
            this.labelControl4.TabIndex = 0;
            this.labelControl4.Text = "2. Nombre de esta computadora:";
            // 
            // groupBox_NetworkComputer
            // 
            this.groupBox_NetworkComputer.Controls.Add(this.pictureEdit_RefreshNetworkComputers);
            this.groupBox_NetworkComputer.Controls.Add(this.memoEdit_InstallationPathHelp);
            this.groupBox_NetworkComputer.Controls.Add(this.lbl_InstalledPath);
            this.groupBox_NetworkComputer.Controls.Add(this.memoEdit_InstallationPath);
            this.groupBox_NetworkComputer.Controls.Add(this.labelControl3);
            this.groupBox_NetworkComputer.Controls.Add(this.lue_NetworkComputers);
            this.groupBox_NetworkComputer.Controls.Add(this.memoEdit_WorkMode_Cliente);
            this.groupBox_NetworkComputer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox_NetworkComputer.Location = new System.Drawing.Point(15, 176);
            this.groupBox_NetworkComputer.Name = "groupBox_NetworkComputer";
            this.groupBox_NetworkComputer.Size = new System.Drawing.Size(390, 244);
            this.groupBox_NetworkComputer.TabIndex = 8;
            this.groupBox_NetworkComputer.TabStop = false;
            this.groupBox_NetworkComputer.Text = "Modo Cliente";
            this.groupBox_NetworkComputer.Visible = false;
            // 
            // pictureEdit_RefreshNetworkComputers
            // 
            this.pictureEdit_RefreshNetworkComputers.EditValue = global::CV4.Manager.Properties.Resources.Refresh_16x16;
            this.pictureEdit_RefreshNetworkComputers.Location = new System.Drawing.Point(285, 41);
            this.pictureEdit_RefreshNetworkComputers.Name = "pictureEdit_RefreshNetworkComputers";
            this.pictureEdit_RefreshNetworkComputers.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.pictureEdit_RefreshNetworkComputers.Properties.Appearance.Options.UseBackColor = true;
            this.pictureEdit_RefreshNetworkComputers.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pictureEdit_RefreshNetworkComputers.Size = new System.Drawing.Size(22, 22);
            toolTipTitleItem1.Text = "Actualizar la lista de servidor";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Presione este botón para actualizar la lista de servidores en su red local.";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.pictureEdit_RefreshNetworkComputers.SuperTip = superToolTip1;
            this.pictureEdit_RefreshNetworkComputers.TabIndex = 9;
            this.pictureEdit_RefreshNetworkComputers.Click += new System.EventHandler(this.PictureEditRefreshNetworkComputersClick);
            // 
            // memoEdit_InstallationPathHelp
            // 
            this.memoEdit_InstallationPathHelp.EditValue = "Escriba el directorio completo (en el SERVIDOR) donde Consultorio Virtual fue instalado. Ejemplo: \r\nC:\\Archivos de Programa\\Garrador Solutions\\Consultorio Virtual v4.0\\";
            this.memoEdit_InstallationPathHelp.Location = new System.Drawing.Point(6, 181);
            this.memoEdit_InstallationPathHelp.Name = "memoEdit_InstallationPathHelp";
            this.memoEdit_InstallationPathHelp.Properties.Appearance.BackColor = System.Drawing.Color.MistyRose;
            this.memoEdit_InstallationPathHelp.Properties.Appearance.ForeColor = System.Drawing.Color.DimGray;
            this.memoEdit_InstallationPathHelp.Properties.Appearance.Options.UseBackColor = true;
            this.memoEdit_InstallationPathHelp.Properties.Appearance.Options.UseForeColor = true;
            this.memoEdit_InstallationPathHelp.Properties.ReadOnly = true;
            this.memoEdit_InstallationPathHelp.Size = new System.Drawing.Size(378, 57);
            this.memoEdit_InstallationPathHelp.TabIndex = 7;
            this.memoEdit_InstallationPathHelp.Visible = false;
            // 
            // lbl_InstalledPath
            // 
            this.lbl_InstalledPath.Location = new System.Drawing.Point(6, 120);
            this.lbl_InstalledPath.Name = "lbl_InstalledPath";
            this.lbl_InstalledPath.Size = new System.Drawing.Size(283, 13);
            this.lbl_InstalledPath.TabIndex = 8;
            this.lbl_InstalledPath.Text = "3. Escriba el directorio de instalación de Consultorio Virtual:";
            this.lbl_InstalledPath.Visible = false;
            // 
            // memoEdit_InstallationPath
            // 
            this.memoEdit_InstallationPath.Location = new System.Drawing.Point(6, 138);
            this.memoEdit_InstallationPath.Name = "memoEdit_InstallationPath";
            this.memoEdit_InstallationPath.Properties.MaxLength = 250;
            this.memoEdit_InstallationPath.Size = new System.Drawing.Size(378, 37);
            this.memoEdit_InstallationPath.TabIndex = 6;
            this.memoEdit_InstallationPath.Visible = false;
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(6, 21);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(297, 13);
            this.labelControl3.TabIndex = 5;
            this.labelControl3.Text = "2. Seleccione el nombre del Servidor al que desea conectarse:";
            // 
            // lue_NetworkComputers
            // 
            this.lue_NetworkComputers.Location = new System.Drawing.Point(6, 42);
            this.lue_NetworkComputers.Name = "lue_NetworkComputers";
            this.lue_NetworkComputers.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lue_NetworkComputers.Properties.NullText = "Cargando lista de servidores...";
            this.lue_NetworkComputers.Properties.ShowFooter = false;
            this.lue_NetworkComputers.Properties.ShowHeader = false;
            this.lue_NetworkComputers.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.lue_NetworkComputers.Size = new System.Drawing.Size(278, 20);
            this.lue_NetworkComputers.TabIndex = 4;
            // 
            // memoEdit_WorkMode_Cliente
            // 
            this.memoEdit_WorkMode_Cliente.EditValue = resources.GetString("memoEdit_WorkMode_Cliente.EditValue");
            this.memoEdit_WorkMode_Cliente.Location = new System.Drawing.Point(6, 68);
            this.memoEdit_WorkMode_Cliente.Name = "memoEdit_WorkMode_Cliente";
            this.memoEdit_WorkMode_Cliente.Properties.Appearance.BackColor = System.Drawing.Color.MistyRose;
            this.memoEdit_WorkMode_Cliente.Properties.Appearance.ForeColor = System.Drawing.Color.DimGray;
            this.memoEdit_WorkMode_Cliente.Properties.Appearance.Options.UseBackColor = true;
            this.memoEdit_WorkMode_Cliente.Properties.Appearance.Options.UseForeColor = true;
            this.memoEdit_WorkMode_Cliente.Properties.ReadOnly = true;
            this.memoEdit_WorkMode_Cliente.Size = new System.Drawing.Size(378, 45);
            this.memoEdit_WorkMode_Cliente.TabIndex = 3;
            // 
            // chk_SetNetwork_WorkMode
            // 
            this.chk_SetNetwork_WorkMode.Location = new System.Drawing.Point(13, 16);
            this.chk_SetNetwork_WorkMode.Name = "chk_SetNetwork_WorkMode";
            this.chk_SetNetwork_WorkMode.Properties.Caption = "¿Utilizar Consultorio Virtual en modo para Red?";
            this.chk_SetNetwork_WorkMode.Size = new System.Drawing.Size(245, 19);
            this.chk_SetNetwork_WorkMode.TabIndex = 7;
            this.chk_SetNetwork_WorkMode.CheckedChanged += new System.EventHandler(this.ChkSetNetworkWorkModeCheckedChanged);
            // 
            // groupBox_NetworkMode
            // 
            this.groupBox_NetworkMode.Controls.Add(this.memoEdit_WorkMode);
            this.groupBox_NetworkMode.Controls.Add(this.labelControl2);
            this.groupBox_NetworkMode.Controls.Add(this.radioGroup_Workmode);
            this.groupBox_NetworkMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox_NetworkMode.Location = new System.Drawing.Point(15, 44);
            this.groupBox_NetworkMode.Name = "groupBox_NetworkMode";
            this.groupBox_NetworkMode.Size = new System.Drawing.Size(390, 117);
            this.groupBox_NetworkMode.TabIndex = 6;
            this.groupBox_NetworkMode.TabStop = false;
            this.groupBox_NetworkMode.Text = "Modo de Trabajo";
            this.groupBox_NetworkMode.Visible = false;
            // 
            // memoEdit_WorkMode
            // 
            this.memoEdit_WorkMode.Location = new System.Drawing.Point(6, 73);
            this.memoEdit_WorkMode.Name = "memoEdit_WorkMode";
            this.memoEdit_WorkMode.Properties.Appearance.BackColor = System.Drawing.Color.MistyRose;
            this.memoEdit_WorkMode.Properties.Appearance.ForeColor = System.Drawing.Color.DimGray;
            this.memoEdit_WorkMode.Properties.Appearance.Options.UseBackColor = true;
            this.memoEdit_WorkMode.Properties.Appearance.Options.UseForeColor = true;
            this.memoEdit_WorkMode.Properties.ReadOnly = true;
            this.memoEdit_WorkMode.Size = new System.Drawing.Size(378, 38);
            this.memoEdit_WorkMode.TabIndex = 2;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(6, 19);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(265, 13);
            this.labelControl2.TabIndex = 1;
            this.labelControl2.Text = "1. Seleccione el modo de trabajo de Consultorio Virtual.";
            // 
            // radioGroup_Workmode
            // 
            this.radioGroup_Workmode.Location = new System.Drawing.Point(6, 40);
            this.radioGroup_Workmode.Name = "radioGroup_Workmode";
            this.radioGroup_Workmode.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("Servidor", "Servidor"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("Cliente", "Cliente")});
            this.radioGroup_Workmode.Size = new System.Drawing.Size(378, 29);
            this.radioGroup_Workmode.TabIndex = 0;
            this.radioGroup_Workmode.SelectedIndexChanged += new System.EventHandler(this.RadioGroupWorkmodeSelectedIndexChanged);
            this.radioGroup_Workmode.Click += new System.EventHandler(this.RadioGroupWorkmodeClick);
            // 
            // dxErrorProvider
            // 
            this.dxErrorProvider.ContainerControl = this;
            // 
            // backgroundWorker_NetworkComputers
            // 
            this.backgroundWorker_NetworkComputers.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorkerNetworkComputersDoWork);
            this.backgroundWorker_NetworkComputers.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorkerNetworkComputersRunWorkerCompleted);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(11, 100);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(298, 13);
            this.labelControl1.TabIndex = 7;
            this.labelControl1.Text = "3. Comparta el directorio de Instalación de Consultorio Virtual.";
            // 
            // CtrlSoporteParaRed
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox_ThisComputer);
            this.Controls.Add(this.groupBox_NetworkComputer);
            this.Controls.Add(this.chk_SetNetwork_WorkMode);
            this.Controls.Add(this.groupBox_NetworkMode);
            this.Name = "CtrlSoporteParaRed";
            this.Size = new System.Drawing.Size(838, 444);
            this.groupBox_ThisComputer.ResumeLayout(false);
            this.groupBox_ThisComputer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txt_ComputerName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit__WorkMode_Servidor.Properties)).EndInit();
            this.groupBox_NetworkComputer.ResumeLayout(false);
            this.groupBox_NetworkComputer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit_RefreshNetworkComputers.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit_InstallationPathHelp.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit_InstallationPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lue_NetworkComputers.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit_WorkMode_Cliente.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chk_SetNetwork_WorkMode.Properties)).EndInit();
            this.groupBox_NetworkMode.ResumeLayout(false);
            this.groupBox_NetworkMode.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit_WorkMode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroup_Workmode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
