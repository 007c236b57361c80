/*
 * Answers ledger queries by forwarding each call to the data provider instance returned by
 * GenericSingleton<T>.GetInstance(), with no logic of its own. Ledger entries are looked up by
 * patient or by consultation, and payment forms, charge concepts and charge categories are looked
 * up by their Id.
 */
using System.Collections.Generic;
using CV4.Core.Entities;
using CV4.Data.DataProvider;
using CV4.Services.Interfaces;

namespace CV4.Services
{
    public class LedgerService: ILedgerService
    {
        
        
        public override IList<Ledger> GetByPacienteId(int pacienteId)
        {
            return GenericSingleton<LedgerDataProvider>.GetInstance().GetByPacienteId(pacienteId);
        }


        public override IList<Ledger> GetByConsultaId(int consultaId)
        {
            return GenericSingleton<LedgerDataProvider>.GetInstance().GetByConsultaId(consultaId);
        }


        public override FormaDePago GetFormaDePago(int id)
        {
            return GenericSingleton<FormaDePagoDataProvider>.GetInstance().Get(id);
        }


        public override CargoConcepto GetCargoConcepto(int id)
        {
            return GenericSingleton < CargoConceptoDataProvider>.GetInstance().Get(id);
        }


        public override CargoCategoria GetCargoCategoria(int id)
        {
            return GenericSingleton<CargoCategoriaDataProvider>.GetInstance().Get(id);
        }
    }
}
