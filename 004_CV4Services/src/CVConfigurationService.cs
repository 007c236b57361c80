using CV4.Core.Entities;
using CV4.Data.DataProvider;

namespace CV4.Services
{
    /// <summary>
    /// The program's settings kept in the database (TBL_CONFIG_CV), one per category.
    /// </summary>
    public class CVConfigurationService
    {
        private readonly ConfiguracionDataProvider _configuracionDataProvider = new ConfiguracionDataProvider();

        /// <summary>
        /// The setting of this category, or null when there is none.
        /// </summary>
        public ConfiguracionCv Get(ConfigCvCategoria categoria)
        {
            return _configuracionDataProvider.Get(categoria);
        }

        /// <summary>
        /// Stores the value under the category, adding the setting when it doesn't exist yet,
        /// and returns the stored setting.
        /// </summary>
        public ConfiguracionCv GetOrSetIfDoesntExist(ConfigCvCategoria categoria, string valor)
        {
            var configuracion = Get(categoria);
            if (configuracion == null)
            {
                _configuracionDataProvider.Add(categoria, valor);
                return Get(categoria);
            }

            configuracion.Valor = valor;
            _configuracionDataProvider.Save(configuracion);
            return configuracion;
        }
    }
}
