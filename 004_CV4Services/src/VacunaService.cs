/*
 * Lists the vaccines recorded for a consultation by delegating to a VacunacionDataProvider created
 * with the service.
 */
using System.Collections.Generic;
using CV4.Core.Entities;
using CV4.Data.DataProvider;
using CV4.Services.Interfaces;

namespace CV4.Services
{
    public class VacunaService: IVacunaService
    {
        private readonly VacunacionDataProvider _vacunacionDataProvider;

        public VacunaService()
        {
            _vacunacionDataProvider = new VacunacionDataProvider();
        }


        public override IList<ConsultaVacuna> GetByConsultaId(int consultaId)
        {
            return _vacunacionDataProvider.GetByConsultaId(consultaId);
        }


    }
}
