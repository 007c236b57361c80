using CV4.Core.Entities;
using CV4.Data.DataProvider;

namespace CV4.Services
{
    /// <summary>
    /// Each user's own settings (TBL_CONFIG_USUARIO).
    /// </summary>
    public class ConfigurationUsuarioService
    {
        /// <summary>
        /// The user's setting of this category, or null when there is none.
        /// </summary>
        public ConfiguracionUsuario Get(int usuarioId, ConfigUsuarioCategoria categoria)
        {
            return new ConfiguracionDataProvider().Get(usuarioId, categoria);
        }
    }
}
