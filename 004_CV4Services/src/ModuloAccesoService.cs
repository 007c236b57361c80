/*
 * Clears all module access entries for a user and doctor pair by delegating to the data provider
 * instance from GenericSingleton.
 */
using CV4.Data.DataProvider;
using CV4.Services.Interfaces;

namespace CV4.Services
{
    public class ModuloAccesoService :IModuloAccesoService
    {
        public void RemoveAll(int usuarioId, int medicoId)
        {
            GenericSingleton<ModuloAccesoDataProvider>.GetInstance().RemoveAll(usuarioId, medicoId);
        }
    }



}
