/*
 * Backs up and restores the application's data: a database backup file through
 * RespaldoDataProvider, a ZIP of application files through ZipUtility, and the restore steps of
 * closing connections, deleting the backed-up directories, unzipping and copying. Backup file
 * names come from GetBackUpName. BackUpZipFile stores a Respaldo record of the outcome whether or
 * not zipping succeeds.
 */
using System;
using System.IO;
using CV4.Core.Entities;
using CV4.Data.Classes;
using CV4.Data.DataProvider;
using CV4.Services.Interfaces;

namespace CV4.Services
{
    public class RespaldoService:IRespaldoService
    {

        /// <summary>
        /// Realiza un respaldo de la base de datos que se especifique en la ruta indicada.
        /// </summary>
        public override bool BackUpDatabase(string fileName)
        {
            bool result;


            // The Respaldo record starts as successful, with the next backup recommended seven
            // days later; a failure marks it unsuccessful and recommends today.
            var respaldo = new Core.Entities.Respaldo();

            respaldo.Exitoso = Respaldo.Result.Exitoso;
            respaldo.Archivo = fileName;
            respaldo.FechaRecomendada = DateTime.Today.AddDays(7);

            

            try
            {
                // fileName is used as a prefix: the dated backup name and the .GBK extension are
                // appended directly, so a folder argument must end with a separator.
                fileName = fileName + GetBackUpName() + ".GBK";
                GenericSingleton<RespaldoDataProvider>.GetInstance().BackUp(fileName);
                result = true;
            }
            catch
            {
                // Any exception from the backup is swallowed and reported only as a false return.
                result = false;
                respaldo.Exitoso = Respaldo.Result.NoExitoso;
                respaldo.FechaRecomendada = DateTime.Today;
            }
            return result;
        }


        public override string GetBackUpName() {
            var day = DateTime.Today.Day.ToString();
            var month = DateTime.Today.Month.ToString();
            var year =DateTime.Today.Year.ToString();
            // Only the day is padded to two digits and the month is appended as is, so day 5 and
            // month 3 give "05" then "3" before the year.
            day = day.Length == 1 ? "0" + day : day;

            var date = day + month + year;

            // The name carries no extension; callers append .GBK or .ZIP.
            var backUpName = "RESPALDO_CV4_" + date ;
            return backUpName;
        }


        public override string GetDefaultPath()
        {
            var security = new SecurityService();
            // The backup folder is the application path in Local work mode followed by
            // Security.RespaldoPath, joined by plain concatenation.
            return security.GetApplicationPath(Data.Security.WorkMode.Local) + Data.Security.RespaldoPath;            
        }

        public override void BackUpZipFile(string pathToSave, FileInfo directoryToZip, string extToIgnore)
        {
            var respaldo = new Core.Entities.Respaldo();

            var fileName = GetBackUpName() + ".ZIP";

            respaldo.Exitoso = Respaldo.Result.Exitoso;
            // The recorded Archivo is pathToSave plus the zip name joined directly, the same two
            // values passed to CreateZipFile.
            respaldo.Archivo = pathToSave + fileName;
            respaldo.FechaRecomendada = DateTime.Today.AddDays(7);



            try
            {


                var zu = new ZipUtility();
                zu.CreateZipFile(pathToSave, fileName, directoryToZip, extToIgnore);
            }
            catch
            {
                // On failure the record is marked unsuccessful with today as the recommended date,
                // and the original exception is rethrown.
                respaldo.Exitoso = Respaldo.Result.NoExitoso;
                respaldo.FechaRecomendada = DateTime.Today;
                throw;

            }
            finally
            {
                // The finally block saves the record after either outcome, so a failed zip is
                // still logged before the exception leaves.
                Save(respaldo);
            }



        }

        public override void RestoreZipFile(string zipPathAndFile, string targetDestination)
        {
            var security = new SecurityService();
            // All connections are closed before extraction begins.
            security.CloseAllConnections();
            var zu = new ZipUtility();
            zu.UnZipFiles(zipPathAndFile, targetDestination, string.Empty, false);

        }
     
        public override void DeleteCurrentFilesForRestore()
        {
            var security = new SecurityService();
            security.CloseAllConnections();

            //Delete the directories

            var directories = DirectoriesToBackUp;
            // DirectoriesToBackUp is a comma-separated list of directory names, each appended to
            // the local application path; names with no existing directory are skipped.
            var directoryArray = directories.Split(',');
            var directoryMaster = security.GetApplicationPath(Data.Security.WorkMode.Local);

            foreach (var current in directoryArray)
            {
                var directory = directoryMaster + current;
                if(Directory.Exists(directory))
                {
                    var dirInfo = new DirectoryInfo(directory);
                    // Each existing directory is deleted through SecurityService.DeleteDirectory
                    // with true as its flag.
                    SecurityService.DeleteDirectory(dirInfo, true);
                }
            }          
        }

        public override void CopyAllForRestore(DirectoryInfo source, DirectoryInfo target, bool overwrite, string searchPattern, bool copySubDirectories)
        {
            Data.Security.CopyAll(source, target,overwrite, searchPattern, copySubDirectories);
        }
    }
}
