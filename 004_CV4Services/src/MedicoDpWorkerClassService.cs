/*
 * Gives expediente numbers to a doctor's patients that have none, working on behalf of a
 * background worker whose info object supplies the doctor. The constructor stores the worker and
 * the doctor, and AssignExpedienteNo does the numbering through PacienteDataProvider.
 */
using System;
using System.ComponentModel;
using CV4.Core.Entities;
using CV4.Data.DataProvider;

namespace CV4.Services
{
	public class MedicoDpWorkerClassService
    {

        private readonly BackgroundWorker _bgWorker;

        private Medico _medico;


        public MedicoDpWorkerClassService(WorkInfoMedico info, BackgroundWorker bw)
        {
            _bgWorker = bw;
            
        	_medico = info.Medico;
        }       
        
        public bool AssignExpedienteNo(int medicoId)
        {
            PacienteDataProvider pacienteDataProvider = new PacienteDataProvider();

            var pacienteList = pacienteDataProvider.GetPacientesWithOutExpedienteNo(medicoId);

            // With nothing to number, the method returns true at once.
            if (pacienteList.Count == 0)
            {
                return true;
            }


            foreach (var current in pacienteList)
            {
                // The empty check is repeated for each patient, so a listed patient that already
                // holds a number is left unchanged.
                if (string.IsNullOrEmpty(current.ExpedienteNo))
                {
                    var id = Convert.ToInt32(current.Id);
                    // A new number is requested inside the loop for each patient, after the
                    // previous patient has been saved with its number.
                    var expNo = pacienteDataProvider.GetNextExpedienteNo(medicoId);

                    // The patient is reloaded by Id, and that fresh copy is the one saved.
                    var paciente = pacienteDataProvider.Get(id);

                    paciente.ExpedienteNo = expNo;

                    pacienteDataProvider.Save(paciente);
                }
            }
            
            // Every path that reaches here returns true; provider failures are not caught and
            // leave as exceptions.
            return true;
        }


	}
}
