/*
 * Deletes a patient on a BackgroundWorker thread. It first pauses four times for half a second,
 * reporting 50 percent each time. It then loads the patient by id, appends a recycling note,
 * clears the record number and removes the record.
 */
using System.Threading;
using CV4.Core.Entities;

namespace CV4.Data.DataProvider
{
    public class PacienteDataProviderWorkerClass
    {
        private readonly System.ComponentModel.BackgroundWorker _bgWorker;

        public PacienteDataProviderWorkerClass(WorkInfo info, System.ComponentModel.BackgroundWorker bw)
        {
            _bgWorker = bw;
        }

        public void Delete(int id)
        {
            Thread.Sleep(500);
            _bgWorker.ReportProgress(50);
            Thread.Sleep(500);
            _bgWorker.ReportProgress(50);
            Thread.Sleep(500);
            _bgWorker.ReportProgress(50);
            Thread.Sleep(500);
            _bgWorker.ReportProgress(50);

            var _dp = new PacienteDataProvider();
            Paciente _tmpPaciente = _dp.Get(id);
            
            var _info = _tmpPaciente.InfoAdicional;
            _info += $" El expediente fue eliminado. El No. de Expediente '{_tmpPaciente.ExpedienteNo}' sera reciclado.";

            _tmpPaciente.InfoAdicional = _info;
            // The note above has already captured the old ExpedienteNo, so it must be cleared only
            // afterwards.
            _tmpPaciente.ExpedienteNo = string.Empty;

            _dp.Remove(_tmpPaciente);
        }
    }

    /// <summary>
    /// Wraps a Paciente for passing to the worker's constructor.
    /// </summary>
    public class WorkInfo
    {
        public Paciente Paciente;

        public WorkInfo(Paciente p)
        {
            Paciente = p;
        }
    }
}
