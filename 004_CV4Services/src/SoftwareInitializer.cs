using System;
using CV4.Data;
using CV4.Data.DataProvider;

namespace CV4.Services
{
    /// <summary>
    /// The checks of the program's start, before the licence screen.
    /// </summary>
    public class SoftwareInitializer
    {
        /// <summary>
        /// Throws when the database can't be reached.
        /// </summary>
        public void TestDbConnectivity()
        {
            if (!new Security().TestConnection())
            {
                throw new ApplicationException("No se pudo establecer la conexión con la base de datos.");
            }
        }

        /// <summary>
        /// Throws when the stored licence key is a pirated one.
        /// </summary>
        public void CheckForPirateKeys()
        {
            using (var activacion = new ActivacionDataProvider())
            {
                activacion.Activacion.LicenseKey = new Security().GetLicenseKey() ?? string.Empty;
                if (activacion.IsPiratedKey())
                {
                    throw new ApplicationException("El número de licencia no es valido. Por favor contacte a uno de nuestros representantes.");
                }
            }
        }

        /// <summary>
        /// Replaces a demo key of an earlier version with the current one.
        /// </summary>
        public void UpdateDemoKey()
        {
            using (var activacion = new ActivacionDataProvider())
            {
                activacion.UpdateDemoKey();
            }
        }
    }
}
