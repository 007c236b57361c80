/*
 * Declares the abstract service types that callers work against. Most derive from ServiceBase,
 * which pairs an entity with its data provider, so they inherit Get, Save, Remove and Add and
 * declare only abstract members of their own. IVacunaService, IVacunaListaService,
 * IVacunacionService, ISecurityService, IUpdateService, IModuloAccesoService and
 * ICvConfigurationManagerService do not derive from it, and several of those declare nothing.
 * IRespaldoService alone carries a concrete member.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using CV4.Core.Entities;
using CV4.Data.DataProvider;
using CV4.Data.DataSets;

namespace CV4.Services.Interfaces
{
    /// <summary>
    /// A concrete subclass must implement every abstract member below. The generic entity calls
    /// already work through PacienteDataProvider by way of ServiceBase.
    /// </summary>
    public abstract class IPacienteService : ServiceBase<Paciente, PacienteDataProvider>
    {
        public abstract bool Cv3FotoExists(int pacienteId);
        public abstract Paciente GetByCv3PacienteId(int cv3PacienteId);
        public abstract Paciente GetByNoExpediente(string noExpediente);
        public abstract string GetPictureFileNameOnly(int pacienteId);
        public abstract string GetPictureFullPath(int pacienteId);
        /// <summary>
        /// Second overload of the picture path, keyed by a path string rather than by patient id.
        /// </summary>
        public abstract string GetPictureFullPath(string pacienteFotoPath);
        public abstract void RemovePictureFile(int pacienteId);
        public abstract void RemovePictureDatabase(int pacienteId);
        public abstract void SavePictureFile(int pacienteId, string fileName, string sourceFile);
        public abstract void SavePictureDatabase(int pacienteId, string fileName);
        public abstract string GetPacienteFullName(int pacienteId);
        public abstract ds_paciente GetSearchList(int usuarioId);
        public abstract DataSet GetGeneroDropDown();
        public abstract DataSet GetTipoDeSangreDropDown();
        public abstract DataSet GetTabaquismoDropDown();
        public abstract DataSet GetAlcoholismoDropDown();
    }

    public abstract class ILedgerService : ServiceBase<Ledger, LedgerDataProvider>
    {
        public abstract IList<Ledger> GetByPacienteId(int pacienteId);
        public abstract IList<Ledger> GetByConsultaId(int consultaId);
        public abstract FormaDePago GetFormaDePago(int id);
        public abstract CargoConcepto GetCargoConcepto(int id);
        public abstract CargoCategoria GetCargoCategoria(int id);
    }

    public abstract class IReporteService : ServiceBase<Reporte, ReporteDataProvider>
    {
        public abstract ds_reporte ReportePacientes(int pacienteId);
        public abstract ds_reporte ReporteHistoriaClinica(int pacienteId);
        public abstract ds_reporte GetConsulta(int consultaId);
        public abstract ds_reporte ReporteIncapacidad(int pacienteId);
        public abstract ds_reporte ReporteEstadoDeCuenta(int pacienteId, DateTime startDate, DateTime endDate);
        public abstract IList<Reporte> GetByCategoriaId(int categoriaId);
    }

    /// <summary>
    /// Not a ServiceBase, so this type has no Get, Save, Remove or Add; the visit lookup is its
    /// only member.
    /// </summary>
    public abstract class IVacunaService
    {
        public abstract IList<ConsultaVacuna> GetByConsultaId(int consultaId);
    }

    public abstract class IVacunaListaService
    {
    }

    public abstract class IVacunacionService
    {
    }

    public abstract class IUsuarioService : ServiceBase<Usuario, UsuarioDataProvider>
    {
        public abstract bool UsuarioHasAccessToMedicosExpedientes(int usuarioId, int medicoId);
        public abstract void AddUsuarioAcceso(int usuarioId, int medicoId);
        public abstract bool DeleteUsuarioAcceso(int usuarioId, int medicoId);
    }

    public abstract class IMedicoService : ServiceBase<Medico, MedicoDataProvider>
    {
        public abstract bool AutoGenerateExpedienteNo(int medicoId);
        public abstract IList<Medico> GetMedicoAcceso(int medicoId);
        public abstract IList<Medico> GetMedicoNoAcceso(int medicoId);
        public abstract void DeleteMedicoAccessAll(int medicoId);
        public abstract DataSet GetRecepcionistaLista(int medicoId);
    }

    /// <summary>
    /// Backup and restore; the entity calls run on RespaldoDataProvider and the file work is left
    /// abstract.
    /// </summary>
    public abstract class IRespaldoService : ServiceBase<Respaldo, RespaldoDataProvider>
    {
        /// <summary>
        /// The folders under the installation path that a backup holds and a restore replaces.
        /// </summary>
        public string DirectoriesToBackUp
        {
            // This is one comma-separated string, not a list. The property is not virtual, so
            // every subclass returns these same two names.
            get { return "Fotos,Templates"; }
        }

        public abstract bool BackUpDatabase(string fileName);
        public abstract string GetBackUpName();
        public abstract string GetDefaultPath();
        public abstract void BackUpZipFile(string pathToSave, FileInfo directoryToZip, string extToIgnore);
        public abstract void RestoreZipFile(string zipPathAndFile, string targetDestination);
        public abstract void DeleteCurrentFilesForRestore();
        public abstract void CopyAllForRestore(DirectoryInfo source, DirectoryInfo target, bool overwrite, string searchPattern, bool copySubDirectories);
    }

    public abstract class ISecurityService
    {
    }

    public abstract class IUpdateService
    {
    }

    /// <summary>
    /// Adds nothing to ServiceBase, so a subclass gets the generic calls on
    /// PacienteAccesoDataProvider unchanged.
    /// </summary>
    public abstract class IPacienteAccesoService : ServiceBase<PacienteAcceso, PacienteAccesoDataProvider>
    {
    }

    public abstract class IModuloAccesoService
    {
    }

    /// <summary>
    /// Declares nothing, so a reference of this type exposes no Get; CvConfigurationManagerService
    /// adds its own.
    /// </summary>
    public abstract class ICvConfigurationManagerService
    {
    }
}
