/*
 * Applies encrypted SQL update scripts and version-specific data imports to the MiConsultorio
 * Firebird database, and keeps the version stored in TBL_CONFIG_CV in step with them.
 * ProcessUpdateNoInterface reads the stored version once. For each .cv4s file in the update folder
 * it takes a version number from the file name and ensures a stub procedure exists. It then runs
 * the pre-requirements, the decrypted script and the post-requirements, and moves the file into
 * the Processed subfolder. Methods that query the database directly open their own Security
 * connection and close it in a finally block, so no connection is shared between calls.
 * Post-requirements decrypt .cv4t data files found beside the scripts, import them through other
 * data providers, and move them to Processed as well.
 */
using CV4.Core;
using CV4.Core.Enums;
using CV4.Data.Classes;
using CV4.Data.Extensions;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Isql;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using CV4.Core.Entities;
using System.Linq;

namespace CV4.Data.DataProvider
{
    /// <summary>
    /// Holds no state besides DatabaseVersion, so ProcessUpdateNoInterface can create fresh
    /// instances per file without losing anything.
    /// </summary>
    public class UpdateSqlDataProvider
    {
        /// <summary>
        /// Relative to the local application path; the trailing slash lets file names be appended
        /// by plain concatenation.
        /// </summary>
        private const string UpdateLocation = "Updates/Sql/";
        private const string UpdateProcessedLocation = "Updates/Sql/Processed/";

        /// <summary>
        /// Last value read by GetDatabaseVersion, in the undotted integer form such as 4013;
        /// nothing else in this class assigns it.
        /// </summary>
        public int DatabaseVersion { get; set; }

        /// <summary>
        /// Recomputed on every read from a new Security instance, so each access asks Security for
        /// the application path again.
        /// </summary>
        public string UpdatePath
        {
            get
            {
                var security = new Security();
                var programPath = security.GetApplicationPath(Security.WorkMode.Local);
                return (programPath + UpdateLocation);
            }
        }

        public string UpdateProcessedPath
        {
            get
            {
                var security = new Security();
                var programPath = security.GetApplicationPath(Security.WorkMode.Local);
                return (programPath + UpdateProcessedLocation);
            }
        }

        public int GetDatabaseVersion()
        {
            this.DatabaseVersion = 0;

            var security = new Security();
            try
            {
                // Disconnect in the finally block runs even if Connect or the query throws, so the
                // connection is released on every path.
                security.Connect( Security.Database.MiConsultorio );
                FbConnection conn = security.Connection;

                using (FbCommand cmd = new FbCommand("SELECT FIRST 1 VALOR FROM TBL_CONFIG_CV WHERE CATEGORIAID = 1", conn))
                {
                    object scalar = cmd.ExecuteScalar();
                    if (scalar != null)
                    {
                        string version = Convert.ToString(cmd.ExecuteScalar());
                        // Removing the dots turns the stored form written by SetDatabaseVersion
                        // back into the integer that FileVersion produces, so both sides compare
                        // as plain numbers.
                        this.DatabaseVersion = version != string.Empty ? Convert.ToInt32(version.Replace(".", "")) : 4000;
                    }
                }
            }
            finally
            {
                security.Disconnect();
            }

            return this.DatabaseVersion;
        }

        public void SetDatabaseVersion(string dbVersion )
        {
            dbVersion = RewriteVersion(dbVersion);

            var security = new Security();
            security.Connect( Security.Database.MiConsultorio);
            FbConnection conn = security.Connection;

            try
            {
                using (FbCommand cmd = new FbCommand("UPDATE TBL_CONFIG_CV SET VALOR = @valor WHERE CATEGORIAID = 1;", conn))
                {
                    cmd.Parameters.AddWithValue("@valor", dbVersion);
                    // ExecuteScalar is used only to run the UPDATE; its return value is ignored,
                    // and if no row has CATEGORIAID 1 nothing is written.
                    cmd.ExecuteScalar();
                }
            }
            finally
            {
                security.Disconnect();
            }
        }

        /// <summary>
        /// Encrypted .cv4s scripts are checked first and decide the result on their own; plain .sql
        /// files count only when no .cv4s file is present.
        /// </summary>
        public bool CheckForUpdate()
        {
            string searchPattern = string.Format("*.{0}", "cv4s");
            var files = this.GetFiles( searchPattern );
            var isValid = files.Length > 0;
            if (isValid) return true;

            searchPattern = string.Format("*.{0}", "sql");
            files = this.GetFiles( searchPattern );
            isValid = files.Length > 0;

            return isValid;
        }

        /// <summary>
        /// Searches only the top level of UpdatePath, so files already moved into the Processed
        /// subfolder are never returned again.
        /// </summary>
        public FileInfo[] GetFiles(string searchPattern)
        {
            DirectoryInfo di = new DirectoryInfo(this.UpdatePath);

            var files = di.GetFiles(searchPattern);
            return files;
        }

        /// <summary>
        /// Returns true only when decryption, parsing and execution all succeed. On any exception
        /// it returns false and deletes just the decrypted copy. The encrypted original then stays
        /// in the update folder and is picked up again on the next run.
        /// </summary>
        public bool PerformUpdate( FileInfo sqlFile )
        {
            bool performed = false;
            FileInfo sqlFileDecrypted = null;
            try
            {
                FileEncryption fileEncryption = new FileEncryption();
                sqlFileDecrypted = fileEncryption.DecryptFile(sqlFile);

                // The script is loaded from the decrypted copy; the encrypted file on disk is
                // never handed to the Firebird parser.
                FbScript script = FbScript.LoadFromFile(sqlFileDecrypted.FullName);
                script.Parse();

                var security = new Security();
                security.Connect( Security.Database.MiConsultorio );

                FbBatchExecution exec = new FbBatchExecution( security.Connection );
                exec.AppendSqlStatements(script);

                try
                {
                    // The true argument asks FbBatchExecution to commit as the batch runs; the
                    // connection is closed in the inner finally before the files are touched.
                    exec.Execute(true);
                }
                finally
                {
                    security.Disconnect();
                }

                // The file is moved only after a successful run, then the plaintext copy is
                // deleted so no readable script is left behind.
                this.MoveProcessedFile(sqlFile);
                sqlFileDecrypted.Delete();

                performed = true;
            }
            catch(Exception ex)
            {
                if (ex.Message.IndexOf("already exists") <= 0 || ex.Message.IndexOf("ya existe") <= 0)
                {
                    performed = false;
                }

                if (sqlFileDecrypted != null && sqlFileDecrypted.Exists)
                    sqlFileDecrypted.Delete();
            }

            return performed;
        }

        public void MoveProcessedFile(string file)
        {
            FileInfo fileInfo = new FileInfo(file);
            this.MoveProcessedFile(fileInfo);
        }

        /// <summary>
        /// Does nothing unless a file of the same name is still in UpdatePath. Copying with
        /// overwrite and then deleting replaces any earlier copy of that name already in Processed,
        /// whereas File.Move would throw on an existing target.
        /// </summary>
        public void MoveProcessedFile( FileInfo fileInfo )
        {
            if (!File.Exists(this.UpdatePath + fileInfo.Name)) return;

            fileInfo.CopyTo(this.UpdateProcessedPath + fileInfo.Name, overwrite: true);
            fileInfo.Delete();
        }

        /// <summary>
        /// Despite the name, this returns true when the procedure was missing and an empty stub was
        /// created, and false when it already existed. The name lookup ignores case by upper-casing
        /// both sides.
        /// </summary>
        public bool ProcedureExist( string procedureName )
        {
            Security security = new Security();
            try
            {
                security.Connect(Security.Database.MiConsultorio);
                FbConnection conn = security.Connection;

                using (FbCommand cmd = new FbCommand("select rdb$procedure_name from RDB$PROCEDURES where (UPPER(RDB$PROCEDURE_NAME) = UPPER(@pn));", conn))
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@pn", procedureName);
                    object result = cmd.ExecuteScalar();

                    if (result == null)
                    {
                        // Creates a procedure with an empty body, so a later script can use ALTER
                        // PROCEDURE on it without first checking whether it exists.
                        var sql = "CREATE PROCEDURE " + procedureName + " AS BEGIN EXIT; END";
                        cmd.CommandText = sql;
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            finally
            {
                security.Disconnect();
            }
        }

        /// <summary>
        /// Each data file is imported only for its matching version and only if its encrypted .cv4t
        /// file is present. After a successful import the decrypted copy is deleted and the
        /// encrypted file is moved to Processed. The method always returns true; exceptions from
        /// the imports propagate to the caller.
        /// </summary>
        public bool ProcedureCreatePostRequirements(int version)
        {
            var encryption = new FileEncryption();

            var fileName = string.Format("Vademecum.{0}", "cv4t");
            var path = Path.Combine(UpdatePath, fileName);
            if( version == 4005 && File.Exists(path) )
            {
                var fileInfo = encryption.DecryptFile( path );

                // Both lookups expect existing catalog and category rows with these exact names;
                // their Ids tag every imported medication.
                var catalogo = GenericSingleton<MedicamentoCatalogoDataProvider>.GetInstance().Get("Nombre Comercial");
                var categoria = GenericSingleton<MedicamentoCategoriaDataProvider>.GetInstance().Get("Sin Categoria");
                // ImportVademecum receives only the file name and rebuilds the full path under
                // UpdatePath, so the decrypted file is looked up there.
                this.ImportVademecum(fileInfo.Name, catalogo.Id, categoria.Id);
                fileInfo.Delete();
                this.MoveProcessedFile(path);
            }

            fileName = string.Format("VademecumCombinados.{0}", "cv4t");
            path = Path.Combine(UpdatePath, fileName);
            if (version == 4005 && File.Exists(UpdatePath + fileName))
            {
                var fileInfo = encryption.DecryptFile(path);
                var catalogo = GenericSingleton<MedicamentoCatalogoDataProvider>.GetInstance().Get("Medicamentos Combinados");
                var categoria = GenericSingleton<MedicamentoCategoriaDataProvider>.GetInstance().Get("Sin Categoria");
                this.ImportVademecum(fileInfo.Name, catalogo.Id, categoria.Id);
                fileInfo.Delete();
                this.MoveProcessedFile(path);
            }

            fileName = string.Format("enfermedades_categoria.{0}", "cv4t");
            path = Path.Combine(UpdatePath, fileName);
            // The category file is imported before the diseases file, in the same version, so
            // disease rows can point to category ids that already exist.
            if (version == 4010 && File.Exists(UpdatePath + fileName))
            {
                var fileInfo = encryption.DecryptFile(path);
                this.ImportCie10Categories(fileInfo.Name);
                fileInfo.Delete();
                this.MoveProcessedFile(path);
            }

            fileName = string.Format("enfermedades.{0}", "cv4t");
            path = Path.Combine(UpdatePath, fileName);
            if (version == 4010 && File.Exists(UpdatePath + fileName))
            {
                var fileInfo = encryption.DecryptFile(path);
                this.ImportCie10Enfermedades(fileInfo.Name);
                fileInfo.Delete();
                this.MoveProcessedFile(path);
            }

            fileName = string.Format("enfermedades_fix_categoria.{0}", "cv4t");
            path = Path.Combine(UpdatePath, fileName);
            // Reuses the disease importer; rows for existing ids are saved again with the values
            // from this file.
            if (version == 4011 && File.Exists(UpdatePath + fileName))
            {
                var fileInfo = encryption.DecryptFile(path);
                this.ImportCie10Enfermedades(fileInfo.Name);
                fileInfo.Delete();
                this.MoveProcessedFile(path);
            }

            // Order matters here: the cargo-to-ledger migration creates the ledger rows that
            // FixCargoLineasWithoutLedger then searches for by field values.
            if (version == 4012)
            {
                this.ProcessUpdate4012ForPagos();
                FixCargoLineasWithoutLedger();
                UpdateGeneratorForResources();
            }

            fileName = string.Format("peso_ideal.{0}", "cv4t");
            path = Path.Combine(UpdatePath, fileName);
            // The concept and duplicate fixes run for version 4013 even when peso_ideal.cv4t is
            // absent; only the weight import depends on the file.
            if (version == 4013)
            {
                if (File.Exists(UpdatePath + fileName))
                {
                    var fileInfo = encryption.DecryptFile(path);
                    this.ImportPesoIdeal4013(fileInfo.Name);
                    fileInfo.Delete();
                    this.MoveProcessedFile(path);
                }

                this.AddAdditionalConceptoPagos();
                this.FixHistoriaBaicaDups();
            }

            return true;
        }

        private void FixHistoriaBaicaDups()
        {
            var provider = new HistoriaBasicaDataProvider();
            provider.DeleteDuplicates();
        }

        /// <summary>
        /// For each of six payment concepts, scans the Conceptos listing in lower case and adds the
        /// concept only when no row matches. The flag named toInsert is set when a match is found,
        /// so a true value means skip. The first three concepts accept both accented and unaccented
        /// spellings. The listing is read once, which works because the six names differ from each
        /// other.
        /// </summary>
        private void AddAdditionalConceptoPagos()
        {
            var dataProvider = new ListadoDataProvider();
            var dataSet = dataProvider.GetListado(Listado.Conceptos);
            bool toInsert = false;

            foreach (DataRow row in dataSet.Tables[0].Rows)
            {
                var desc = row["DESCRIPCION"].ToString().ToLower();
                if (desc == "inyeccion" || desc == "inyección")
                {
                    toInsert = true;
                    break;
                }
            }
            if (!toInsert)
            {
                dataProvider.Add(Listado.Conceptos, "Inyección");
            }

            toInsert = false;
            foreach (DataRow row in dataSet.Tables[0].Rows)
            {
                var desc = row["DESCRIPCION"].ToString().ToLower();
                if (desc == "curación" || desc == "curacion")
                {
                    toInsert = true;
                    break;
                }
            }
            if (!toInsert)
            {
                dataProvider.Add(Listado.Conceptos, "Curación");
            }

            toInsert = false;
            foreach (DataRow row in dataSet.Tables[0].Rows)
            {
                var desc = row["DESCRIPCION"].ToString().ToLower();
                if (desc == "cirugía" || desc == "cirugia")
                {
                    toInsert = true;
                    break;
                }
            }

            if (!toInsert)
            {
                dataProvider.Add(Listado.Conceptos, "Cirugía");
            }

            toInsert = false;
            foreach (DataRow row in dataSet.Tables[0].Rows)
            {
                var desc = row["DESCRIPCION"].ToString().ToLower();
                if (desc == "medicamento")
                {
                    toInsert = true;
                    break;
                }
            }

            if (!toInsert)
            {
                dataProvider.Add(Listado.Conceptos, "Medicamento");
            }

            toInsert = false;
            foreach (DataRow row in dataSet.Tables[0].Rows)
            {
                var desc = row["DESCRIPCION"].ToString().ToLower();
                if (desc == "hospital")
                {
                    toInsert = true;
                    break;
                }
            }

            if (!toInsert)
            {
                dataProvider.Add(Listado.Conceptos, "Hospital");
            }

            toInsert = false;
            foreach (DataRow row in dataSet.Tables[0].Rows)
            {
                var desc = row["DESCRIPCION"].ToString().ToLower();
                if (desc == "cirujano")
                {
                    toInsert = true;
                    break;
                }
            }

            if (!toInsert)
            {
                dataProvider.Add(Listado.Conceptos, "Cirujano");
            }
        }

        private static void UpdateGeneratorForResources()
        {
            var dataProvider = new ResourceDataProvider();
            dataProvider.UpdateGeneratorToLastResource();
        }

        private string RewriteVersion(IEnumerable<char> version)
        {
            string outString = string.Empty;
            foreach (char c in version)
                outString = outString + c + ".";

            outString = outString.Substring(0, 7);
            return outString;
        }

        /// <summary>
        /// Reads tab-separated lines whose first three fields are name, presentation and trade
        /// name. Each line creates one Medicamento and then one MedicamentoLista linking it to the
        /// given catalog and category. Lines with fewer than three fields throw, and rows already
        /// added stay in place.
        /// </summary>
        private void ImportVademecum(string fileName, int catalogoId, int medicamentoCatId)
        {
            try
            {
                if (File.Exists(this.UpdatePath + fileName))
                {
                    using (var sr = new StreamReader(this.UpdatePath + fileName))
                    {
                        var line = sr.ReadLine();
                        while (line != null)
                        {
                            var items = line.Split('\t');

                            var medicamento = new Medicamento
                                              {
                                                  MedicamentoNombre = items[0],
                                                  Presentacion = items[1],
                                                  NombreComercial =  items[2],
                                                  DosisRecomendada = null,
                                                  IsDeleted = 0
                                              };
                            // DosisRecomendada ends up as an empty string rather than null when
                            // the medication is stored.
                            medicamento.DosisRecomendada = string.Empty;
                            // The returned instance is used for its Id, which the list row below
                            // needs.
                            medicamento = GenericSingleton<MedicamentoDataProvider>.GetInstance().Add(medicamento);

                            // The nested initializers without "new" assign Id on the Catalogo,
                            // Categoria and Medicamento objects that MedicamentoLista already
                            // holds, so those properties must be non-null after construction.
                            var medicamentoLista = new MedicamentoLista
                                                   {
                                                       Catalogo =
                                                       {
                                                           Id = catalogoId
                                                       },
                                                        Categoria =
                                                        {
                                                            Id = medicamentoCatId
                                                        },
                                                       Medicamento =
                                                       {
                                                           Id = medicamento.Id
                                                       }
                                                   };
                            GenericSingleton<MedicamentoListaDataProvider>.GetInstance().Add(medicamentoLista);

                            line = sr.ReadLine();
                        }

                        sr.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // An error whose message contains this phrase, found after its first character,
                // ends the import quietly; any other error is rethrown with its original stack.
                if (ex.Message.IndexOf("ya ha sido importado") > 0) return;
                throw;
            }
        }

        /// <summary>
        /// Only versions 4002 and 4013 need a stub procedure before their script runs; every other
        /// version does nothing here.
        /// </summary>
        public void ProcedureCreateRequirements(int version)
        {
            switch (version)
            {
                case 4002:
                    this.ProcedureExist("RP_CARGO_ESTADO");
                    break;
                case 4013:
                    this.ProcedureExist("SP_LEDGER_UPD");
                    break;
            }
        }

        public void ResetUpdateFiles(string path)
        {
            // Both folders are built from the given base path rather than UpdatePath, so this can
            // reset an installation other than the running one.
            DirectoryInfo source = new DirectoryInfo(path + UpdateProcessedLocation);
            DirectoryInfo target = new DirectoryInfo(path + UpdateLocation);

            // Copies everything from Processed back into the update folder so the scripts can be
            // applied again.
            Security.CopyAll(source, target, true, "*.*", false);
        }

        // Runs the updates when no user has been logged into the system yet
        public void ProcessUpdateNoInterface()
        {
            // 1. Get database version
            int databaseVersion = this.GetDatabaseVersion();

            // 2. Get all sql update files
            FileInfo[] files = this.GetFiles(string.Format("*.{0}", "cv4s"));
            // databaseVersion is read once before the loop and never refreshed, so every file is
            // compared with the version found at start.
            foreach (var sqlFile in files)
            {
                // Taken from the file name before its first dot, for example 4013 for "4013.cv4s".
                int fileVersion = this.FileVersion(sqlFile.Name);

                // 3. Check if procedures exist, if not exist create them
                var ud = new UpdateSqlDataProvider();
                // Creates SP_UPDATE_<version> as an empty stub if missing, whether or not this
                // file's script will run.
                ud.ProcedureExist("SP_UPDATE_" + fileVersion);

                // 4. Perform update
                if (databaseVersion <= fileVersion)
                {
                    // Order is fixed: stub procedures first, then the script that may alter them,
                    // then the data imports that rely on the new schema.
                    ud.ProcedureCreateRequirements(fileVersion);
                    // The result of PerformUpdate is not checked, so the post-requirements and the
                    // version write below run even if the script failed.
                    ud.PerformUpdate(sqlFile);
                    ud.ProcedureCreatePostRequirements(fileVersion);
                }
                else
                {
                    // Files older than the stored version are filed away without running.
                    ud.MoveProcessedFile(sqlFile);
                }

                // Written for every file, run or skipped, so the stored value follows the last
                // file handled in the loop.
                ud.SetDatabaseVersion(Convert.ToString(fileVersion));
            }
        }

        /// <summary>
        /// Requires a dot in the name and a numeric prefix. A name without a dot makes Substring
        /// throw, and a non-numeric prefix makes Convert.ToInt32 throw a FormatException.
        /// </summary>
        public int FileVersion( string fileName )
        {
            var strVersion = fileName.Substring( 0, fileName.IndexOf(".") );
            var version = Convert.ToInt32(strVersion);
            return version;
        }

        /// <summary>
        /// Reads tab-separated lines of id, category name and parent id in the system's default
        /// ANSI code page. Lines with an empty id or name are skipped, but every line needs at
        /// least three fields.
        /// </summary>
        private void ImportCie10Categories(string fileName)
        {
            if (!File.Exists(UpdatePath + fileName)) return;
            using (var sr = new StreamReader(UpdatePath + fileName, System.Text.Encoding.Default))
            {
                var line = sr.ReadLine();
                while (line != null)
                {
                    var items = line.Split('\t');
                    var id = items[0];
                    var cat = items[1];
                    var parentId = items[2];

                    if (!string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(cat))
                    {
                        var provider = new CieCategoriaDataProvider();
                        var cie = provider.Get( id );
                        cie.Categoria = cat;
                        cie.ParentCategoriaId = parentId;
                        cie.IsDeleted = 0;
                        cie.FechaDeCreacion = DateTime.Today;

                        // An empty CategoriaId on the fetched object marks a new category, which
                        // is added with the file's id; otherwise the existing one is saved.
                        if (string.IsNullOrEmpty(cie.CategoriaId))
                        {
                            cie.CategoriaId = id;
                            provider.Add( cie );
                        }
                        else
                        {
                            provider.Save( cie );
                        }
                    }

                    line = sr.ReadLine();
                }

                sr.Close();
            }
        }

        /// <summary>
        /// Reads tab-separated lines of id, description, code and category id in the default ANSI
        /// code page. Each line needs four fields, and it is imported only when all four are
        /// non-empty.
        /// </summary>
        private void ImportCie10Enfermedades(string fileName)
        {
            if (!File.Exists(UpdatePath + fileName)) return;
            using (var sr = new StreamReader(UpdatePath + fileName, System.Text.Encoding.Default))
            {
                var line = sr.ReadLine();
                while (line != null)
                {
                    var items = line.Split('\t');
                    var id = items[0];
                    var cat = items[1];
                    var code = items[2];
                    var catId = items[3];

                    if (!string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(cat) && !string.IsNullOrEmpty(code) &&
                        !string.IsNullOrEmpty(catId))
                    {
                        var provider = new CieDataProvider();
                        var cie = provider.Get(id);
                        cie.Descripcion = cat;
                        cie.Codigo = code;
                        cie.CategoriaId = catId;
                        cie.IsDeleted = 0;
                        cie.FechaDeCreacion = DateTime.Today;

                        if (string.IsNullOrEmpty(cie.Descripcion))
                        {
                            cie.CieId = id;
                            provider.Add(cie);
                        }
                        else
                        {
                            cie.CieId = id;
                            cie.Descripcion = cat;
                            cie.Codigo = code;
                            cie.CategoriaId = catId;
                            cie.IsDeleted = 0;
                            cie.FechaDeCreacion = DateTime.Today;

                            provider.Save(cie);
                        }
                    }

                    line = sr.ReadLine();
                }

                sr.Close();
            }
        }

        /// <summary>
        /// First flags every cargo not yet marked for moving, then moves each flagged cargo into
        /// the ledger. The debit ledger row gets the sum of its lines; for example, lines of 100
        /// and 50 give a debit of 150. A paid cargo also gets a matching credit row with the
        /// payment date and form.
        /// </summary>
        private void ProcessUpdate4012ForPagos()
        {
            var s = new Security();
            s.ExecuteNonQuery("UPDATE TBL_CARGO SET NEEDSMOVE = 1, ISMOVED = 0 WHERE NEEDSMOVE IS NULL OR NEEDSMOVE = 0;");
            var cargos = cargo_data_provider.Instance.GetCargosToMove();

            foreach (var cargo in cargos)
            {
                try
                {
                    var total = 0.0M;
                    cargo.CargoLineas.ForEach(x => total += x.Total);

                    var ledger = new Ledger
                                 {
                                     ConceptoId = cargo.CargoTipoId,
                                     ConsultaId = cargo.ConsultaId,
                                     Debito = total,
                                     Fecha = cargo.FechaDeCargo,
                                     IsDeleted = cargo.IsDeleted,
                                     Observaciones = cargo.Observaciones,
                                     PacienteId = cargo.PacienteId,
                                     CargoLineas = new List<CargoLinea>(),
                                     OldCargoId = cargo.Id
                                 };

                    // A new Ledger is added first so it receives an Id, then saved; the lines
                    // below need that Id.
                    if (ledger.Id == 0)
                    {
                        ledger = GenericSingleton<LedgerDataProvider>.GetInstance().Add(ledger);
                    }
                    GenericSingleton<LedgerDataProvider>.GetInstance().Save(ledger);

                    if (cargo.Pagado == 1)
                    {
                        var ledgerPaid = new Ledger
                        {
                            ConsultaId = cargo.ConsultaId,
                            PacienteId = cargo.PacienteId,
                            Credito = total,
                            Fecha = cargo.FechaDeCobro,
                            FormaPagoId = cargo.FormaPagoId,
                            IsDeleted = cargo.IsDeleted,
                            Observaciones = cargo.Observaciones,
                            CargoLineas = new List<CargoLinea>(),
                            OldCargoId = cargo.Id
                        };
                        if (ledgerPaid.Id == 0)
                        {
                            ledgerPaid = GenericSingleton<LedgerDataProvider>.GetInstance().Add(ledgerPaid);
                        }
                        GenericSingleton<LedgerDataProvider>.GetInstance().Save(ledgerPaid);
                    }

                    // The cargo is saved as moved only at the end of the try block, so a cargo
                    // that fails partway keeps its earlier state.
                    cargo.IsMoved = 1;
                    foreach (var cl in cargo.CargoLineas)
                    {
                        cl.LedgerId = ledger.Id;
                        ledger.CargoLineas.Add(cl);
                    }

                    // Saved again so the attached cargo lines are stored with the debit ledger's
                    // Id.
                    GenericSingleton<LedgerDataProvider>.GetInstance().Save(ledger);

                    cargo_data_provider.Instance.Save_Cargo(cargo);
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// Reads comma-separated lines of height, gender, size, minimum and maximum. All five
        /// fields must be non-empty. The numbers are parsed with the current culture's decimal
        /// separator.
        /// </summary>
        private void ImportPesoIdeal4013(string fileName)
        {
            if (!File.Exists(UpdatePath + fileName)) return;
            using (var sr = new StreamReader(UpdatePath + fileName, System.Text.Encoding.Default))
            {
                var line = sr.ReadLine();
                while (line != null)
                {
                    var items = line.Split(',');
                    var altura = items[0];
                    var genero = items[1];
                    var talla = items[2];
                    var min = items[3];
                    var max = items[4];

                    if (!string.IsNullOrEmpty(altura) && !string.IsNullOrEmpty(genero) && !string.IsNullOrEmpty(talla) &&
                        !string.IsNullOrEmpty(min) && !string.IsNullOrEmpty(max))
                    {
                        var provider = new PesoIdealDataProvider();
                        var obj = provider.Get(altura, genero, talla);
                        obj.Altura = Convert.ToDecimal(altura);
                        obj.Genero = genero;
                        obj.Talla = talla;
                        obj.Minimo = Convert.ToDecimal(min);
                        obj.Maximo = Convert.ToDecimal(max);
                        obj.IsDeleted = 0;
                        obj.FechaDeCreacion = DateTime.Today;

                        // Id 0 from the lookup marks a new row to add; any other Id updates the
                        // existing row.
                        if (obj.Id == 0)
                        {
                            provider.Add( obj );
                        }
                        else
                        {
                            provider.Save( obj );
                        }
                    }

                    line = sr.ReadLine();
                }

                sr.Close();
            }
        }

        /// <summary>
        /// Deletes soft-deleted cargo lines first so they are never attached to a ledger. For each
        /// cargo still without a ledger, it finds the debit ledger by the same field values the
        /// migration copied and attaches the cargo's lines to it. It finds the paid ledger by
        /// payment fields, and both found rows get OldCargoId set.
        /// </summary>
        private static void FixCargoLineasWithoutLedger()
        {
            var s = new Security();
            s.ExecuteNonQuery("DELETE FROM TBL_CARGO_LINEA WHERE ISDELETED = 1;");

            var cargos = cargo_data_provider.Instance.GetCargosWithoutLedgerToFix();
            foreach (var cargo in cargos)
            {
                try
                {
                    var total = 0.0M;
                    cargo.CargoLineas.ForEach(x => total += x.Total);

                    var provider = new LedgerDataProvider();
                    var led = provider.Get(cargo.CargoTipoId, cargo.ConsultaId, total, cargo.FechaDeCargo,
                        cargo.IsDeleted, cargo.Observaciones, cargo.PacienteId);
                    // An Id of 0 means no ledger matched these values; the lines are then left
                    // unlinked.
                    if (led.Id > 0)
                    {
                        foreach (var cl in cargo.CargoLineas)
                        {
                            cl.LedgerId = led.Id;
                            led.CargoLineas.Add(cl);
                        }

                        led.OldCargoId = cargo.Id;
                        GenericSingleton<LedgerDataProvider>.GetInstance().Save(led);
                    }

                    var ledPaid = provider.Get(cargo.ConsultaId, total, cargo.FechaDeCobro,
                        cargo.IsDeleted, cargo.Observaciones, cargo.PacienteId, cargo.FormaPagoId);
                    if (ledPaid.Id > 0)
                    {
                        ledPaid.OldCargoId = cargo.Id;
                        GenericSingleton<LedgerDataProvider>.GetInstance().Save(ledPaid);
                    }
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// Encrypts every .sql and .txt file in the update folder and deletes the plain original,
        /// leaving only encrypted copies.
        /// </summary>
        public void EncryptUpdateFiles()
        {
            DirectoryInfo di = new DirectoryInfo(UpdatePath);
            IEnumerable<FileInfo> files = di.GetFilesByExtensions("sql", "txt");

            FileEncryption fe = new FileEncryption();
            foreach (var fi in files)
            {
                fe.EncryptFile(fi);
                fi.Delete();
            }
        }
    }
}
