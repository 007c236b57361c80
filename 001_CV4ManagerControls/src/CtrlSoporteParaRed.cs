/*
 * Lets the user choose standalone, server or client operation, and stores that choice through
 * Security together with a server name and an install path. LoadControl turns the stored mode and
 * server name into the checkbox and radio state. The event handlers then show or hide the matching
 * group boxes. Network computer names are scanned on a BackgroundWorker and bound to the lookup
 * when the scan completes, and the list is cached for ClearValues. SaveControl writes the chosen
 * mode back and calls TestConnection, which may end the process or fall back to standalone mode.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using CV4.Data;
using CV4.Data.Classes;
using CV4.Manager.Classes;
using CV4.Manager.PopUps;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

#endregion

namespace CV4.Manager.Controls
{
    public partial class CtrlSoporteParaRed : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Upper-cased server name read in LoadControl, used to preselect the matching row once the
        /// background scan finishes.
        /// </summary>
        string _selectedServerName;
        /// <summary>
        /// Names from the last finished scan; until one completes, ClearValues rebuilds the
        /// dropdown from this empty list.
        /// </summary>
        ArrayList _serverNames = new ArrayList();

        #region *** Constructor ***

        public CtrlSoporteParaRed()
        {
            InitializeComponent();
        }

        #endregion

        #region *** Public methods ***

        /// <summary>
        /// Setting Checked raises ChkSetNetworkWorkModeCheckedChanged and setting SelectedIndex
        /// raises SelectWorkMode, so these assignments also drive which group boxes are visible.
        /// The scan only starts here, so the dropdown fills later. With resetForm, ClearValues then
        /// undoes the selection.
        /// </summary>
        public void LoadControl(bool resetForm)
        {
            // The designer places the server box to the right; it is moved onto roughly the client
            // box's spot, since only one of the two is shown at a time.
            groupBox_ThisComputer.Location = new System.Drawing.Point(14, 179);


            Security securityData = new Security();
            // Upper-casing lets the switch below and the row match in LoadNetworkComputersDropdown
            // ignore case.
            _selectedServerName = Security.GetServerName().ToUpper();
            Security.WorkMode workMode = securityData.GetWorkMode();
            switch (workMode)
            {
                case Security.WorkMode.Local:

                    // Under Local mode the server name tells server apart from standalone; any
                    // other name leaves the controls as they are.
                    switch (_selectedServerName)
                    {
                        case "LOCALHOST":
                            chk_SetNetwork_WorkMode.Checked = true;
                            radioGroup_Workmode.SelectedIndex = 0;
                            break;
                        case "LOCAL":
                            chk_SetNetwork_WorkMode.Checked = false;
                            break;
                    }
                    break;
                
                // Network mode is the client role, index 1, which also loads the installation path
                // through SelectWorkMode.
                case Security.WorkMode.Network:

                    chk_SetNetwork_WorkMode.Checked = true;
                    radioGroup_Workmode.SelectedIndex = 1;
                    break;
            }

            LoadNetworkComputersAsync();
            LoadComputerName();

            if (resetForm)
            {
                ClearValues();
            }
        }

        /// <summary>
        /// Returns false only when the client role is chosen with no server name. If the box is
        /// checked but no radio item is selected (index -1), nothing is written and true is
        /// returned.
        /// </summary>
        public bool SaveControl()
        {
            //Default return value
            bool result = true;

            Security securityData = new Security();
            if (chk_SetNetwork_WorkMode.Checked)
            {
                switch (radioGroup_Workmode.SelectedIndex)
                {
                    case 0:
                        securityData.SetWorkMode(Security.WorkMode.Local);
                        securityData.SetServerName("LOCALHOST");
                        // TestConnection's result is ignored here; on failure it either exits the
                        // process or rewrites standalone settings itself.
                        TestConnection(Security.WorkMode.Local);
                        break;
                    case 1:
                        // The blank first row of the lookup yields empty text, so choosing it
                        // counts as no server.
                        if (!string.IsNullOrEmpty(lue_NetworkComputers.Text.Trim()))
                        {
                            dxErrorProvider.ClearErrors();
                            securityData.SetWorkMode(Security.WorkMode.Network);
                            securityData.SetServerName(lue_NetworkComputers.Text.Trim());
                            // The path is stored as typed, without trimming.
                            securityData.SetInstallPath(memoEdit_InstallationPath.Text);
                            TestConnection(Security.WorkMode.Network);
                        }
                        else
                        {
                            dxErrorProvider.SetError(lue_NetworkComputers,"Seleccione el nombre del servidor al que desea conectarse.");
                            result = false;
                        }
                        break;
                }
            }
            else
            {
                securityData.SetWorkMode(Security.WorkMode.Local);
                securityData.SetServerName("LOCAL");
                TestConnection(Security.WorkMode.Local);
            }

            return result;
        }
        #endregion

        #region *** Private Methods ***

        /// <summary>
        /// An empty name is put first so the lookup always offers a blank choice. The row whose
        /// COMPUTERNAME matches the preselected name ignoring case gives its position as EditValue,
        /// looked up against ID. With no match, EditValue stays 0. Example: names PC1 and SRV with
        /// preselected "srv" give the list "", PC1, SRV and position 2 if rows keep that order.
        /// </summary>
        void LoadNetworkComputersDropdown(ArrayList computers, string preselectedComputerName)
        {
            try
            {
                //clean columns in lookup
                lue_NetworkComputers.Properties.Columns.Clear();


                List<string> listMachineNames = new List<string>();
                listMachineNames.Add(string.Empty);
                foreach (string computerName in computers)
                {
                    listMachineNames.Add(computerName);
                }

                Security security = new Security();
                DataSet dataSet = security.GetNetworkComputers(listMachineNames);


                int editValue = 0;
                int rowCounter = 0;
                foreach (DataRow dataRow in dataSet.Tables["Table"].Rows)
                {
                    if (preselectedComputerName.ToUpper() == dataRow["COMPUTERNAME"].ToString().ToUpper())
                    {
                        editValue = rowCounter;
                        break;
                    }
                    else
                    {
                        rowCounter++;
                    }
                }

                // With no rows the columns stay cleared and the previous data source is left
                // bound.
                if (dataSet.Tables["Table"].Rows.Count > 0)
                {
                    lue_NetworkComputers.Properties.DataSource = dataSet.Tables["TABLE"];
                    lue_NetworkComputers.Properties.ValueMember = "ID";
                    lue_NetworkComputers.Properties.DisplayMember = "COMPUTERNAME";
                    lue_NetworkComputers.Properties.Columns.Add(new LookUpColumnInfo("ID", 16, "ID"));
                    lue_NetworkComputers.Properties.Columns.Add(new LookUpColumnInfo("COMPUTERNAME", 100, "COMPUTERNAME"));
                    lue_NetworkComputers.Properties.Columns["ID"].Visible = false;

                    lue_NetworkComputers.EditValue = editValue;
                    lue_NetworkComputers.Properties.BestFit();
                    // Typing in the editor searches the COMPUTERNAME column.
                    lue_NetworkComputers.Properties.AutoSearchColumnIndex = 1;
                }
            }
            catch (Exception error)
            {
                // Any failure while listing or binding computers ends the process with exit code
                // 1.
                MessageBox.Show(string.Format("Un error se ha producido al intentar accesar la computadoras en su red local.\n\n{0}.",error.Message), "Mensaje de Informacion", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(1);
            }      
        }

        void LoadNetworkComputersAsync()
        {
            lue_NetworkComputers.Text = "Cargando lista de servidores...";
            // A refresh requested while a scan is running is dropped, not queued.
            if (!backgroundWorker_NetworkComputers.IsBusy)
            {
                backgroundWorker_NetworkComputers.RunWorkerAsync();
            }
        }

        /// <summary>
        /// If the machine name cannot be read, the box becomes editable so the user can type it.
        /// </summary>
        void LoadComputerName()
        {
            //Show the computer name this computer.
            try
            {
                txt_ComputerName.Properties.ReadOnly = true;
                txt_ComputerName.Text = Environment.MachineName;
            }
            catch (Exception error)
            {
                MessageBox.Show(string.Format("Un error se ha producido al intentar obtener el nombre de su computadora. Por favor escriba el nombre manualmente.\n\n{0}.", error.Message), "Mensaje de Informacion", MessageBoxButtons.OK, MessageBoxIcon.Error);
                txt_ComputerName.Focus();
                txt_ComputerName.Properties.ReadOnly = false;
            }
        }

        /// <summary>
        /// The configuration value wins; Security's stored path is only used when that value is
        /// null or empty. Any exception is replaced by a generic one, which SelectWorkMode does not
        /// catch.
        /// </summary>
        void LoadInstallationPath()
        {
            try
            {
                Security securityData = new Security();
                string installationPath = CvConfigurationManager.Get(Core.CvConfigurationKey.InstallationPath);
                if (string.IsNullOrEmpty(installationPath))
                {
                    installationPath = securityData.GetInstallPath();
                }
                memoEdit_InstallationPath.Text = installationPath;
            }
            catch
            {
                throw new Exception("El directorio de instalación no existe y no puedo ser cargado.");
            }
        }

        /// <summary>
        /// Index 0 is the server role and 1 the client role; -1, set by ClearValues, matches
        /// neither case and leaves visibility as it was. It is wired to both Click and
        /// SelectedIndexChanged, so one click that changes the selection runs it twice.
        /// </summary>
        void SelectWorkMode()
        {
            switch (radioGroup_Workmode.SelectedIndex)
            {
                case 0:
                    groupBox_NetworkComputer.Visible = false;
                    groupBox_ThisComputer.Visible = true;
                    memoEdit_InstallationPath.Visible = false;
                    memoEdit_InstallationPathHelp.Visible = false;
                    lbl_InstalledPath.Visible = false;
                    memoEdit_InstallationPath.Text = string.Empty;
                    memoEdit_WorkMode.Text = "Seleccione esta opción si desea que esta computadora tenga el papel de Servidor. Otras computadoras podrán conectarse a esta instalación de Consultorio Virtual.";
                    break;
                case 1:
                    groupBox_ThisComputer.Visible = false;
                    groupBox_NetworkComputer.Visible = true;
                    memoEdit_InstallationPath.Visible = true;
                    memoEdit_InstallationPathHelp.Visible = true;
                    lbl_InstalledPath.Visible = true;
                    LoadInstallationPath();
                    memoEdit_WorkMode.Text = "Seleccione esta opción si desea conectar esta computadora a un servidor. Para esto Consultorio Virtual deberá ser instalada previamente en el servidor.";
                    break;
            }
        }

        /// <summary>
        /// A failed local check always exits. A failed network check asks whether to fall back. Yes
        /// writes standalone settings, tests them again (exiting if they also fail), clears the
        /// form and calls SaveControl, which now saves standalone mode once more. The original
        /// failed result is still returned.
        /// </summary>
        bool TestConnection(Security.WorkMode workMode)
        {
            bool returnValue = Utility.IsDatabaseAvailable();

            if (!returnValue)
            {
                DialogResult dialogResult;
                switch (workMode)
                {
                    case Security.WorkMode.Local:
                        dialogResult = MessageBox.Show("Consultorio Virtual no se ha podido conectarse a su base de datos local. Por favor re-inicie el programa en Modo Seguro. El programa se cerrara a continuación.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Environment.Exit(1);
                        break;
                    case Security.WorkMode.Network:
                    default:
                        dialogResult = MessageBox.Show(string.Format("Consultorio Virtual no se ha podido conectarse a la base de datos localizada en: \"{0}\n\r. ¿Desea conectarse a su base de datos local?", Security.GetServerName()), "Error", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        break;
                }

                if (dialogResult == DialogResult.Yes)
                {
                    Security securityData = new Security();
                    securityData.SetWorkMode(Security.WorkMode.Local);
                    securityData.SetServerName("LOCAL");
                    TestConnection(Security.WorkMode.Local);
                    ClearValues();
                    SaveControl();
                }
                else
                {
                    MessageBox.Show("El programa se cerrara a continuación.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Environment.Exit(1);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// An empty preselection matches no computer name, so the first row is chosen. If the box
        /// was checked, unchecking it raises CheckedChanged, which calls ClearValues again and
        /// hides all group boxes.
        /// </summary>
        void ClearValues()
        {
            LoadNetworkComputersDropdown(_serverNames, string.Empty);
            memoEdit_InstallationPath.Text = string.Empty;
            radioGroup_Workmode.SelectedIndex = -1;
            chk_SetNetwork_WorkMode.Checked = false;
        }

        #endregion

        #region *** Events ***

        void RadioGroupWorkmodeClick(object sender, EventArgs e)
        {
            SelectWorkMode();
        }

        void BtnShareFolderClick(object sender, EventArgs e)
        {
            Security security = new Security();
            string serverPath = security.GetApplicationPath(Security.WorkMode.Local);
            // Trailing separators are removed before sharing, e.g. C:\App\ becomes C:\App.
            serverPath = serverPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            FrmEasyShare frmEasyShare = new FrmEasyShare(serverPath);
            frmEasyShare.ShowDialog();
        }

        void ChkSetNetworkWorkModeCheckedChanged(object sender, EventArgs e)
        {
            // Checking only reveals the mode box; the server or client box appears once a radio
            // option is chosen.
            if (chk_SetNetwork_WorkMode.Checked)
            {
                groupBox_NetworkMode.Visible = true;
            }
            else
            {
                ClearValues();
                groupBox_NetworkMode.Visible = false;
                groupBox_ThisComputer.Visible = false;
                groupBox_NetworkComputer.Visible = false;
            }
        }

        void RadioGroupWorkmodeSelectedIndexChanged(object sender, EventArgs e)
        {
            SelectWorkMode();
        }

        void PictureEditRefreshNetworkComputersClick(object sender, EventArgs e)
        {
            LoadNetworkComputersAsync();
        }

        /// <summary>
        /// Runs off the UI thread and touches no controls; the list is handed back through
        /// e.Result.
        /// </summary>
        void BackgroundWorkerNetworkComputersDoWork(object sender, DoWorkEventArgs e)
        {
            NetworkBrowser networkBrowser = new NetworkBrowser();
            e.Result = networkBrowser.GetNetworkComputers();
        }
        /// <summary>
        /// Raised on the thread that started the worker, so the lookup can be updated directly.
        /// After a failed scan the lookup is retried synchronously on this thread, and an exception
        /// from that retry leaves this handler. The cache is updated only after the dropdown is
        /// loaded.
        /// </summary>
        void BackgroundWorkerNetworkComputersRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ArrayList serverNames;

            if (e.Error == null)
            {
                serverNames = e.Result as ArrayList;
                LoadNetworkComputersDropdown(serverNames, _selectedServerName);
            }
            else
            {
                NetworkBrowser networkBrowser = new NetworkBrowser();
                serverNames = networkBrowser.GetNetworkComputers();
                LoadNetworkComputersDropdown(serverNames, _selectedServerName);
            }
            _serverNames = serverNames;
        }
        #endregion
    }
}
