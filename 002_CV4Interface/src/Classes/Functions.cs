/*
 * Helpers for an MDI WinForms host: they look up open child forms by name and caption, start a
 * separate configuration executable and then exit, and open URLs. Date checks pass through to the
 * data layer.
 */
using System.Windows.Forms;
using CV4.Data;
using CV4.Services;
using DevExpress.XtraEditors;

namespace CV4.Interface.Classes
{
    internal class Functions
    {
        /// <summary>
        /// A child matches only when both Name and Text are equal, so the same form type open under
        /// another caption does not count; no children gives false.
        /// </summary>
        public bool MdiIsOpen(XtraForm mdiParent, string mdiChild, string formCaption)
        {
            if (mdiParent.MdiChildren.Length == 0)
            {
                return false;
            }
            else
            {
                foreach (Form mdiFrm in mdiParent.MdiChildren)
                {
                    if (mdiFrm.Name == mdiChild && mdiFrm.Text == formCaption)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Uses the same match rule as MdiIsOpen and returns the position in MdiChildren of the
        /// first match, or -1 when none matches.
        /// </summary>
        public int MdiGetChildId(XtraForm mdiParent, string mdiChild, string formCaption)
        {
            for(int i = 0; i < mdiParent.MdiChildren.Length; i++)
            {
                if(mdiParent.MdiChildren[i].Name == mdiChild && mdiParent.MdiChildren[i].Text == formCaption)
                {
                    return i;
                }
            }
            return -1;
        }
        public void ConfigurationManagerOpen()
        {
            SecurityService srv = new SecurityService();
            string path = srv.GetApplicationPath(Security.WorkMode.Local) + "\\Configuracion.exe";
            // Every occurrence of the substring is swapped, so the path points at the manager's
            // folder instead of this application's.
            path = path.Replace("CV4.Interface", "CV4.Manager");
            System.Diagnostics.Process process = new System.Diagnostics.Process
            {
                StartInfo = {FileName = path}
            };
            process.Start();
            // The exit runs only after Start returns; if Start throws, the application stays open.
            Application.Exit();
        }
        // Devuelve un valor boleano que indica si la fecha es la predeterminada por visual (NO POR SQL SERVER)
        public static bool IsDefaultDate(System.DateTime date)
        {
            return CV4.Data.Functions.IsDefaultDate(date);
        }
        // Devuelve la fecha en formato visual predeterminada del sistema
        public static string DefaultDate
        {
            get
            {
                return "01/01/1900 12:00:00 AM";
            }
        }
        public static void GoToUrl(string url)
        {
            // Any exception from Process.Start is swallowed, so a bad URL fails silently.
            try
            {
                // Abre el URL requerido por el cliente
                System.Diagnostics.Process.Start(url);
            }
            catch
            {
                // Vacio
            }
        }
    }
}
