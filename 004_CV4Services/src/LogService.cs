using CV4.Core.Entities;
using CV4.Data.DataProvider;

namespace CV4.Services
{
    public class LogService
    {
        /// <summary>
        /// Writes an entry of the activity log for the user.
        /// </summary>
        public void Log(LogCategoria.CategoriaEnum categoria, int usuarioId, string texto)
        {
            new ConfiguracionDataProvider().Log(categoria, usuarioId, texto);
        }
    }
}
