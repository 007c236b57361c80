/*
 * A borderless window, centred and kept off the taskbar, that shows a fixed title and a status
 * line callers read and replace through StatusInfo.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace CV4.Interface
{
    /// <summary>
    /// The splash shown by Splasher while the program starts, with the current step.
    /// </summary>
    public class FrmSplashScreen : XtraForm
    {
        private LabelControl lbl_Titulo;
        private LabelControl lbl_Status;

        public FrmSplashScreen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both accessors go straight to the status label, which starts with no text.
        /// </summary>
        public string StatusInfo
        {
            get { return lbl_Status.Text; }
            set { lbl_Status.Text = value; }
        }

        private void InitializeComponent()
        {
            this.lbl_Titulo = new LabelControl();
            this.lbl_Status = new LabelControl();
            this.SuspendLayout();
            // 
            // lbl_Titulo
            // 
            this.lbl_Titulo.Font = new Font("Tahoma", 18F, FontStyle.Bold);
            this.lbl_Titulo.Location = new Point(20, 30);
            this.lbl_Titulo.Name = "lbl_Titulo";
            this.lbl_Titulo.Text = "Consultorio Virtual 4";
            // 
            // lbl_Status
            // 
            this.lbl_Status.Location = new Point(20, 120);
            this.lbl_Status.Name = "lbl_Status";
            // 
            // FrmSplashScreen
            // 
            this.ClientSize = new Size(400, 160);
            this.Controls.Add(this.lbl_Titulo);
            this.Controls.Add(this.lbl_Status);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FrmSplashScreen";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
