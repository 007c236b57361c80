/*
 * Looks up the PacienteAcceso entry for a user and doctor pair through a
 * PacienteAccesoDataProvider created with the service.
 */
using CV4.Core.Entities;
using CV4.Data.DataProvider;
using CV4.Services.Interfaces;

namespace CV4.Services
{
    public class PacienteAccesoService : IPacienteAccesoService
    {
        private readonly PacienteAccesoDataProvider _pacienteAccesoDataProvider;

        public PacienteAccesoService()
        {
            _pacienteAccesoDataProvider = new PacienteAccesoDataProvider();
        }

        public PacienteAcceso Get(int usuarioId, int medicoId)
        {
            return _pacienteAccesoDataProvider.Get(usuarioId, medicoId);
        }
    }
}
