namespace CV4.Interface
{
    #region Using Directives

    using System.Windows.Forms;

    using Core.Entities;

    #endregion

    /// <summary>
    /// The FrmReportes Form
    /// </summary>
    public partial class FrmReportes : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FrmReportes" /> class.
        /// </summary>
        /// <param name="oUsuario">The o usuario.</param>
        /// <param name="medicoId">The medico id.</param>
        public FrmReportes(Usuario oUsuario, int medicoId)
        {
            this.InitializeComponent();
            // Clearing the parent look-and-feel before loading keeps this form from following skin
            // settings set elsewhere.
            this.LookAndFeel.ParentLookAndFeel = null;
            this.LoadForm(oUsuario, medicoId);
        }

        /// <summary>
        /// Loads the form.
        /// </summary>
        /// <param name="oUsuario">The o usuario.</param>
        /// <param name="medicoId">The medico id.</param>
        private void LoadForm(Usuario oUsuario, int medicoId)
        {
            // The user and doctor id go to the reports control unchanged; this form checks
            // neither.
            this.ctrl_Centro_De_Reportes1.LoadForm(oUsuario, medicoId);
        }
    }
}
