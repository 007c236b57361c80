/*
 * Manages patients and their photos: database lookups, the photo file kept under the application's
 * photo folder, the Foto field that names it, full names and the values for form drop-downs. Photo
 * handling is split into file and database halves, so SavePictureFile pairs with
 * SavePictureDatabase and RemovePictureFile pairs with RemovePictureDatabase. GetPictureFilePath
 * builds paths from the application path and Functions.ConstFotoFolder. GetPictureFullPath falls
 * back to a not-found image when the photo file is absent.
 */
using System.Data;
using System.IO;
using CV4.Core.Entities;
using CV4.Data;
using CV4.Data.DataProvider;
using CV4.Data.DataSets;
using CV4.Services.Interfaces;

namespace CV4.Services
{
    public class PacienteService : IPacienteService
    {
        private readonly PacienteDataProvider _pacienteDataProvider;
        
        public PacienteService()
        {
            _pacienteDataProvider = new PacienteDataProvider();
        }

        public void Remove(Paciente paciente)
        {
            // The photo file is deleted before the patient because its name is read from the
            // patient's record. The finally block still removes the patient if deleting the file
            // throws, and the exception then propagates.
            try
            {
                RemovePictureFile(paciente.Id);
            }
            finally
            {
                base.Remove(paciente);
            }
        }

        public override bool Cv3FotoExists(int pacienteId)
        {
            // Returns true only when the patient exists and has a non-empty Foto; the file itself
            // is not checked.
            var paciente = Get(pacienteId);
            if (paciente == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(paciente.Foto))
            {
                return false;
            }
            return true;
        }


        public override Paciente GetByCv3PacienteId(int cv3PacienteId)
        {
            return _pacienteDataProvider.GetByCv3PacienteId(cv3PacienteId);
        }


        public override Paciente GetByNoExpediente(string noExpediente)
        {
            return _pacienteDataProvider.GetByNoExpediente(noExpediente);
        }


        public override string GetPictureFileNameOnly(int pacienteId)
        {
            var paciente = Get(pacienteId);
            // The patient must exist, since Foto is read from it directly; an empty Foto yields an
            // empty string.
            if (!string.IsNullOrEmpty(paciente.Foto))
            {
                return paciente.Foto;
            }
           return string.Empty;

        }


        public override string GetPictureFullPath(int pacienteId)
        {
            // The path is resolved in order: first the patient's photo file, then the not-found
            // image in the photo folder, and finally an empty string when neither file exists.
            var path = GetPictureFilePath();
            var filename = GetPictureFileNameOnly(pacienteId);
            // When the patient has no photo, combining with an empty name yields the folder path
            // itself, which FileInfo does not report as an existing file, so the fallback is
            // taken.
            var pathFileName = Path.Combine(path, filename);

            var fileInfo = new FileInfo(pathFileName);
            if(fileInfo.Exists == false)
            {
                pathFileName = path + Functions.ConstFileNameFotoNotFound;
                var fileInfoNot = new FileInfo(pathFileName);
                if (fileInfoNot.Exists == false)
                {
                    pathFileName = string.Empty;
                }
            }
            return pathFileName;
        }


        public override string GetPictureFullPath(string pacienteFotoPath)
        {
            // Uses the same resolution as the Id overload, but starts from a stored file name; a
            // null or empty name returns an empty string without touching the disk.
            if(string.IsNullOrEmpty(pacienteFotoPath))
            {
                return string.Empty;
            }
            var path = GetPictureFilePath();
            var filename = pacienteFotoPath;
            var pathFileName = Path.Combine(path, filename);

            var fileInfo = new FileInfo(pathFileName);
            if (fileInfo.Exists == false)
            {
                pathFileName = path + Functions.ConstFileNameFotoNotFound;
                var fileInfoNot = new FileInfo(pathFileName);
                if (fileInfoNot.Exists == false)
                {
                    pathFileName = string.Empty;
                }
            }
            return pathFileName;
        }

        public override void RemovePictureFile(int pacienteId)
        {
            var currentFile = GetPictureFullPath(pacienteId);

            // An empty result means neither the photo nor the not-found image exists, so there is
            // nothing to delete.
            if (string.IsNullOrEmpty(currentFile))
            { 
                return;
            }


            // Skips any path containing "Foto_NotFound", so a fallback image named that way is not
            // deleted along with a patient.
            if (currentFile.IndexOf("Foto_NotFound") != -1)
            {
                return;
            }

            if(File.Exists(currentFile) == false)
            {
                return;
            }
            File.Delete(currentFile);
        }


        public override void RemovePictureDatabase(int pacienteId)
        {
            // A missing patient is ignored; otherwise Foto is cleared and the record saved,
            // leaving any file on disk untouched.
            var paciente = Get(pacienteId);
            if (paciente == null)
            {
                return;
            }

            paciente.Foto = string.Empty;

            Save(paciente);
        }


        public override void SavePictureFile(int pacienteId, string fileName, string sourceFile)
        {
                
            var path = GetPictureFilePath();
            var pathFileName = Path.Combine(path, fileName);


            // A missing source file returns silently; an existing destination with the same name
            // is overwritten, because Copy is called with overwrite true.
            var bol = File.Exists(sourceFile);
            if (bol == false)
            {
                return;
            }
            File.Copy(sourceFile, pathFileName, true);
        }


        public override void SavePictureDatabase(int pacienteId, string fileName)
        {
            // A missing patient is ignored; otherwise Foto is set to fileName and saved, with no
            // check that the file exists.
            var paciente = Get(pacienteId);
            if (paciente == null)
            {
                return;
            }

            paciente.Foto = fileName;

            Save(paciente);
        }


        public override string GetPacienteFullName(int pacienteId)
        {
            var paciente = Get(pacienteId);
            // Each part is trimmed and the three are joined by single spaces; the patient must
            // exist and all three name fields must be non-null.
            var fullName = string.Format("{0} {1} {2}", paciente.Nombre.Trim(), paciente.Apellido.Trim(), paciente.SegundoApellido.Trim());
            fullName = fullName.Trim();
            // An empty middle part leaves two adjacent spaces, which are collapsed here: parts
            // "A", "" and "C" give "A  C" and then "A C". An empty last part leaves a trailing
            // space, which the Trim above removes.
            fullName = fullName.Replace("  ", " ");
            return fullName;
        }


        public override ds_paciente GetSearchList(int usuarioId)
        {
            return _pacienteDataProvider.GetSearchList(usuarioId);

        }


        /// <summary>
        /// Static, so it can be called without a service instance; combines the application path
        /// from Security with Functions.ConstFotoFolder.
        /// </summary>
        public static string GetPictureFilePath()
        {
            var fotoFolder = Functions.ConstFotoFolder; 
            var security = new Security();
            var path = security.GetApplicationPath();

            return Path.Combine(path, fotoFolder);
        }
        
        #region Specific Methods

        public string GetNextExpedienteNo(int medicoId)
        {
            return _pacienteDataProvider.GetNextExpedienteNo(medicoId);
        }


        //DropDown de genero
        public override DataSet GetGeneroDropDown()
        {
            // Builds the gender list in memory rather than from the database: a table named TABLE
            // with GENEROID and GENERO columns and three rows. The first row is blank for no
            // selection, followed by F for Femenino and M for Masculino.
            var result = new DataSet();
            var table = new DataTable("TABLE");
            table.Columns.Add(new DataColumn("GENEROID", typeof (string)));
            table.Columns.Add(new DataColumn("GENERO", typeof (string)));

            // All three rows are added before any cell is set, because values are written by row
            // index.
            table.Rows.Add(table.NewRow());
            table.Rows.Add(table.NewRow());
            table.Rows.Add(table.NewRow());
            table.Rows[0][0] = "";
            table.Rows[1][0] = "F";
            table.Rows[2][0] = "M";
            table.Rows[0][1] = "";
            table.Rows[1][1] = "Femenino";
            table.Rows[2][1] = "Masculino";

            result.Tables.Add(table);

            return result;
        }

        //DropDown TipoDeSangre
        public override DataSet GetTipoDeSangreDropDown()
        {
            return _pacienteDataProvider.GetTipoDeSangreDropDown();
        }

        //DropDown de Tabaquismo
        public override DataSet GetTabaquismoDropDown()
        {
            return _pacienteDataProvider.GetTabaquismoDropDown();
        }


        //DropDown de Alcoholismo
        public override DataSet GetAlcoholismoDropDown()
        {
            return _pacienteDataProvider.GetAlcoholismoDropDown();
        }
        #endregion
    }
}
