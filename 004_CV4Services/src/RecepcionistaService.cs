/*
 * Adds receptionist lookup by user Id and the receptionist's doctor list to the save and remove
 * logic inherited from IRecepcionistaService, using a RecepcionistaDataProvider created with the
 * service.
 */
using System.Data;
using CV4.Core.Entities;
using CV4.Data.DataProvider;
using CV4.Services.Interfaces;

namespace CV4.Services
{
    public class RecepcionistaService: IRecepcionistaService
    {
        private readonly RecepcionistaDataProvider _recepcionistaDataProvider;


        public RecepcionistaService()
        {
            _recepcionistaDataProvider = new RecepcionistaDataProvider();
        }


        public Recepcionista GetByUsuarioId(int id)
        {
            return _recepcionistaDataProvider.GetByUsuarioId(id);
        }


        public DataSet GetMedicoLista(int recepcionistaId)
        {
            return _recepcionistaDataProvider.GetMedicoLista(recepcionistaId);
        }
    }
}
