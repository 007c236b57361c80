using System.Collections.Generic;
using CV4.Core.Entities;
using CV4.Data.DataProvider;
using CV4.Services.Interfaces;

namespace CV4.Services
{
    /// <summary>
    /// The visits: Save adds a new one first (Id 0).
    /// </summary>
    public class ConsultaBasicaService : ServiceBase<Consulta, ConsultaDataProvider>
    {
        /// <summary>
        /// The patient's visits, the latest first.
        /// </summary>
        public IList<Consulta> GetByPacienteId(int pacienteId)
        {
            return DataProvider.GetByPacienteId(pacienteId);
        }
    }
}
