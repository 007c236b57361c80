/*
 * Serves doctor data through one MedicoDataProvider created per service instance: lookups by user
 * Id, access lists between doctors, the receptionist list, patient counts, and a duplicate check
 * for the doctor number. AutoGenerateExpedienteNo instead reads the doctor's Expediente setting
 * from ConfigurationUsuarioService.
 */
using System.Collections.Generic;
using System.Data;
using CV4.Core.Entities;
using CV4.Data.DataProvider;
using CV4.Services.Interfaces;

namespace CV4.Services
{
    public class MedicoService: IMedicoService
    {
        private readonly MedicoDataProvider _medicoDataProvider;

        public MedicoService()
        {
            _medicoDataProvider = new MedicoDataProvider();
        }

        public Medico GetByUsuarioId(int id)
        {
            return _medicoDataProvider.GetByUsuarioId(id);
        }

        public override bool AutoGenerateExpedienteNo(int medicoId)
        {
            // Automatic numbering counts as on only when the doctor's Expediente setting exists
            // and its Valor is non-empty; a missing setting and an empty value both give false.
            var result = false;

            var service = new ConfigurationUsuarioService();

            var medico = Get(medicoId);
            // The setting is keyed by the loaded doctor's Id, not by the medicoId argument, and
            // the doctor must exist because its Id is read directly.
            var configuracion = service.Get(medico.Id, ConfigUsuarioCategoria.Expediente);

            if(configuracion == null)
            {
                return false; 
            }

            if (!string.IsNullOrEmpty(configuracion.Valor))
            {
                result = true;
            }
            return result;
        }

        public override IList<Medico> GetMedicoAcceso(int medicoId)
        {
            return _medicoDataProvider.GetMedicoAcceso(medicoId);
        }

        public override IList<Medico> GetMedicoNoAcceso(int medicoId)
        {
            return _medicoDataProvider.GetMedicoNoAcceso(medicoId);
        }

        public override void DeleteMedicoAccessAll(int medicoId)
        {
            _medicoDataProvider.DeleteMedicoAccessAll(medicoId);
        }

        public override DataSet GetRecepcionistaLista(int medicoId)
        {
            return _medicoDataProvider.GetRecepcionistaLista(medicoId);
        }

        public bool MedicoNoExists(string medicoNo,int currentMedicoId)
        {
            // Loads every doctor and casts the result to List<Medico>, so Get() must return that
            // concrete type or an InvalidCastException is thrown.
            var medicos = (List<Medico>) _medicoDataProvider.Get();

            // Returns true when some other doctor already uses medicoNo; the doctor whose MedicoId
            // equals currentMedicoId is skipped, so re-saving a doctor with its own number is not
            // reported. For example, doctors 1 and 2 both holding the number with currentMedicoId
            // 1 give true.
            return medicos.Exists(x => x.MedicoId != currentMedicoId && x.MedicoNo == medicoNo);
        }

        /// <summary>
        /// //Dada la Id del medico devuelve la cantidad de pacientes del mismo 
        /// </summary>
        public int GetnumeroDePacientes(int medicoId)
        {
            return _medicoDataProvider.GetnumeroDePacientes(medicoId);
        }


    }
}
