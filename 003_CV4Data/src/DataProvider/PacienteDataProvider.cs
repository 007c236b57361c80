/*
 * Loads, updates, soft-deletes and creates patient rows in TBL_PACIENTE, and also serves search,
 * numbering and dropdown queries. Every method that returns Paciente entities maps rows through
 * Get(DataRow), which also fetches the patient's HistoriaBasica and incapacidades from their
 * singleton providers. Save rewrites every patient column with parameters and then saves the
 * history and each incapacidad. Remove only sets IsDeleted flags and delegates to Save, while Add
 * reserves an id from a generator, inserts a minimal row and loads the history. Most methods open
 * a Security connection to MiConsultorio and disconnect in a finally block.
 */
using System;
using System.Data;
using System.Collections.Generic;
using FirebirdSql.Data.FirebirdClient;

using CV4.Core.Entities;

using CV4.Data.DataSets;

namespace CV4.Data.DataProvider
{
	/// <summary>
	/// Summary description for PacienteDataProvider.
	/// </summary>
	public class PacienteDataProvider : BaseDataProvider<Paciente>
	{
      
		#region IDataProvider<PacienteList, PacienteFilter> Members

		//=====================================
		public override Paciente Get(DataRow row)
		{
            HistoriaBasica historiaBasica;
            List<Incapacidad> incapacidades;

            Paciente temp = new Paciente();

            // PACIENTEID is unboxed directly, so the column must hold a non-null Int32.
            temp.Id = (int)row["PACIENTEID"];
            // ToString turns DBNull into an empty string, so text properties are never null; only
            // the four name parts are trimmed.
            temp.ExpedienteNo = row["EXPEDIENTENO"].ToString();
            temp.Titulo = row["TITULO"].ToString();
            temp.Nombre = row["NOMBRE"].ToString().Trim();
            temp.SegundoNombre = row["SEGUNDONOMBRE"].ToString().Trim();
            temp.Apellido = row["APELLIDO"].ToString().Trim();
            temp.SegundoApellido = row["SEGUNDOAPELLIDO"].ToString().Trim();
            temp.Direccion = row["DIRECCION"].ToString();
            temp.Ciudad = row["CIUDAD"].ToString();
            temp.Estado = row["ESTADO"].ToString();
            temp.CodigoPostal = row["CODIGOPOSTAL"].ToString();
            temp.TelefonoCasa = row["TELEFONOCASA"].ToString();
            temp.TelefonoOficina = row["TELEFONOOFICINA"].ToString();
            temp.Email = row["EMAIL"].ToString();
            temp.NombrePadre = row["NOMBREPADRE"].ToString();
            temp.NombreMadre = row["NOMBREMADRE"].ToString();
            temp.NombrePareja = row["NOMBREPAREJA"].ToString();
            temp.EstadoCivil = row["ESTADOCIVIL"].ToString();
            temp.Procedencia = row["PROCEDENCIA"].ToString();
            temp.Ocupacion = row["OCUPACION"].ToString();
            temp.Escolaridad = row["ESCOLARIDAD"].ToString();
            temp.InfoAdicional = row["INFOADICIONAL"].ToString();
            temp.Genero = row["GENERO"].ToString();
            temp.LugarDeNacimiento = row["LUGARDENACIMIENTO"].ToString();
            temp.Edad = row["EDAD"].ToString();
            temp.SeguroSocial = row["SEGUROSOCIAL"].ToString();
            temp.Notas = row["NOTAS"].ToString();
            temp.Foto = row["FOTOARCHIVO"].ToString();
            
			// MEDICOID and CV3_PACIENTEID are optional, and each keeps the entity's default value
			// when the column is DBNull.
			if(!Convert.IsDBNull(row["MEDICOID"]))
                temp.MedicoId = (int)row["MEDICOID"];

            // A null or unconvertible birth date becomes the Functions.DefaultDate sentinel. Save
            // recognises that sentinel through IsDefaultDate and writes NULL back.
            try
            {
                temp.FechaDeNacimiento = System.Convert.ToDateTime(row["FECHADENACIMIENTO"]);
            }
            catch
            {
                temp.FechaDeNacimiento = System.DateTime.Parse(Functions.DefaultDate);
            }

            if (!Convert.IsDBNull(row["CV3_PACIENTEID"]))
            {
                temp.Cv3PacienteId = System.Convert.ToInt32(row["CV3_PACIENTEID"]);
            }

            try
            {
                temp.FechaDeCreacion = System.Convert.ToDateTime(row["FECHADECREACION"]);
            }
            catch
            {
                temp.FechaDeCreacion = System.DateTime.Parse(Functions.DefaultDate); ;
            }

            if (!Convert.IsDBNull(row["ISDELETED"]))
            {
                // The boxed value is unboxed as short and then widened, so the column must come
                // back as Int16; any other boxed type throws here.
                temp.IsDeleted = (int)(short)row["ISDELETED"];
            }

            //--------------------------            
            #region get historiaBasica

                historiaBasica = GenericSingleton<HistoriaBasicaDataProvider>.GetInstance().GetByPacienteId(temp.Id);

                // A missing history is replaced by an empty HistoriaBasica, so Save and Remove can
                // dereference it on any patient loaded here.
                if (historiaBasica != null)
                    temp.HistoriaBasica = historiaBasica;
                else
                {
                    temp.HistoriaBasica = new HistoriaBasica();
                }
            #endregion

            #region get incapacidades  

                incapacidades = GenericSingleton<IncapacidadDataProvider>.GetInstance().GetByPacienteId(temp.Id);

                // A null list is replaced by an empty one, so the foreach loops in Save and Remove
                // never see null for loaded patients.
                if (incapacidades != null)
                    temp.Incapacidades = incapacidades;
                else
                {
                    temp.Incapacidades = new List<Incapacidad>();
                }
           
			#endregion
			return temp;
		}//end void Get

        //=====================================
        public override Paciente Get(int id)
        {
            // Deleted patients are treated as not found. With no match, the returned Paciente has
            // Id 0, which Save then ignores.
            string sql = string.Format("SELECT FIRST 1 * FROM TBL_PACIENTE WHERE PACIENTEID = {0} AND ISDELETED = 0;", id);

            DataSet ds = this.GetDataSet(sql);

            Paciente temp = new Paciente();

            if(ds.Tables[0].Rows.Count > 0)
                temp = this.Get(ds.Tables[0].Rows[0]);

            return temp;

        }//end void Get

		//=========================
		public override IList<Paciente> Get()
		{
			// Besides the single query here, each row triggers the history and incapacidad lookups
			// inside Get(DataRow).
			DataSet ds = this.GetDataSet("SELECT * FROM TBL_PACIENTE WHERE ISDELETED = 0;");

			List<Paciente> temp = new List<Paciente>();

            #region get pacientes                        
            if (ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    Paciente paciente = this.Get(row);

                    temp.Add(paciente);
                }
            }//end get pacientes
            #endregion

			return temp;
		}//end void Get

		//========================================
		public override Paciente Save(Paciente paciente)
		{
            // Id 0 marks a patient that was never inserted, or an empty lookup result. Nothing is
            // written in that case, so new patients must go through Add first.
            if (paciente.Id == 0)
            {
                return paciente;
            }

            // Every listed column is overwritten, so any property left empty on the entity
            // replaces the stored value.
            string sql = @"UPDATE    TBL_PACIENTE 	  
                SET 	    EXPEDIENTENO = @ExpedienteNo,
                            TITULO = @Titulo,
                            NOMBRE = @Nombre,
                            SEGUNDONOMBRE = @SegundoNombre,
                            APELLIDO = @Apellido,
                            SEGUNDOAPELLIDO = @SegundoApellido,
                            DIRECCION = @Direccion,
                            CIUDAD = @Ciudad,
                            ESTADO = @Estado,
                            CODIGOPOSTAL = @CodigoPostal,
                            TELEFONOCASA = @TelefonoCasa,
                            TELEFONOOFICINA = @TelefonoOficina,
                            FECHADENACIMIENTO = @FechaDeNacimiento,
                            LUGARDENACIMIENTO = @LugarDeNacimiento,
                            EDAD = @Edad,
                            GENERO = @Genero,
                            EMAIL = @Email,
                            OCUPACION = @Ocupacion,
                            ESCOLARIDAD = @Escolaridad,
                            NOMBREPADRE = @NombrePadre,
                            NOMBREMADRE = @NombreMadre,
                            NOMBREPAREJA = @NombrePareja,
                            PROCEDENCIA = @Procedencia,
                            ESTADOCIVIL = @EstadoCivil,
                            INFOADICIONAL = @InfoAdicional,
                            NOTAS = @Notas,
                            FOTOARCHIVO = @FotoArchivo,
                            SEGUROSOCIAL = @SeguroSocial,
                            CV3_PACIENTEID = @Cv3PacienteId,
                            MEDICOID = @MedicoId,
                            ISDELETED = @IsDeleted
                WHERE       PACIENTEID = @PacienteId;";

            object birth;
            // The sentinel date is stored as NULL; any other date is bound as a yyyy-MM-dd string,
            // for example 1985-03-07.
            if (Functions.IsDefaultDate(paciente.FechaDeNacimiento))
            {
                birth = DBNull.Value;
            }
            else
            {
                birth = paciente.FechaDeNacimiento.ToString("yyyy-MM-dd");
            }
            
            // Each text field is passed through Functions.RemoveSpecialCharacters before binding,
            // the same cleaning that Add and GetByNoExpediente apply.
            string ExpedienteNoRS = Functions.RemoveSpecialCharacters(paciente.ExpedienteNo);
            string TituloRS = Functions.RemoveSpecialCharacters(paciente.Titulo);
            string NombreRS = Functions.RemoveSpecialCharacters(paciente.Nombre);
            string SegundoNombreRS = Functions.RemoveSpecialCharacters(paciente.SegundoNombre);
            string ApellidoRS = Functions.RemoveSpecialCharacters(paciente.Apellido);
            string SegundoApellidoRS = Functions.RemoveSpecialCharacters(paciente.SegundoApellido);
            string DireccionRS = Functions.RemoveSpecialCharacters(paciente.Direccion);
            string CiudadRS = Functions.RemoveSpecialCharacters(paciente.Ciudad);
            string EstadoRS = Functions.RemoveSpecialCharacters(paciente.Estado);
            string CodigoPostalRS = Functions.RemoveSpecialCharacters(paciente.CodigoPostal);
            string TelefonoCasaRS = Functions.RemoveSpecialCharacters(paciente.TelefonoCasa);
            string TelefonoOficinaRS = Functions.RemoveSpecialCharacters(paciente.TelefonoOficina);
            string LugarDeNacimientoRS = Functions.RemoveSpecialCharacters(paciente.LugarDeNacimiento);
            string EdadRS = Functions.RemoveSpecialCharacters(paciente.Edad);
            string GeneroRS = Functions.RemoveSpecialCharacters(paciente.Genero);
            string EmailRS = Functions.RemoveSpecialCharacters(paciente.Email);
            string OcupacionRS = Functions.RemoveSpecialCharacters(paciente.Ocupacion);
            string EscolaridadRS = Functions.RemoveSpecialCharacters(paciente.Escolaridad);
            string NombrePadreRS = Functions.RemoveSpecialCharacters(paciente.NombrePadre);
            string NombreMadreRS = Functions.RemoveSpecialCharacters(paciente.NombreMadre);
            string NombreParejaRS = Functions.RemoveSpecialCharacters(paciente.NombrePareja);
            string ProcedenciaRS = Functions.RemoveSpecialCharacters(paciente.Procedencia);
            string EstadoCivilRS = Functions.RemoveSpecialCharacters(paciente.EstadoCivil);
            string InfoAdicionalRS = Functions.RemoveSpecialCharacters(paciente.InfoAdicional);
            string NotasRs = Functions.RemoveSpecialCharacters(paciente.Notas);
            string FotoArchivoRS = Functions.RemoveSpecialCharacters(paciente.Foto);
            string SeguroSocialRS = Functions.RemoveSpecialCharacters(paciente.SeguroSocial);


            Security sg = new Security();

            sg.Connect(Security.Database.MiConsultorio);

            FbTransaction tx = sg.Connection.BeginTransaction();

            FbCommand sp = new FbCommand(sql, sg.Connection, tx);

            sp.CommandType = System.Data.CommandType.Text;

            sp.Parameters.AddWithValue("@ExpedienteNo", ExpedienteNoRS);
            sp.Parameters.AddWithValue("@Titulo", TituloRS);
            sp.Parameters.AddWithValue("@Nombre", NombreRS);
            sp.Parameters.AddWithValue("@SegundoNombre", SegundoNombreRS);
            sp.Parameters.AddWithValue("@Apellido", ApellidoRS);
            sp.Parameters.AddWithValue("@SegundoApellido", SegundoApellidoRS);
            sp.Parameters.AddWithValue("@Direccion", DireccionRS);
            sp.Parameters.AddWithValue("@Ciudad", CiudadRS);
            sp.Parameters.AddWithValue("@Estado", EstadoRS);
            sp.Parameters.AddWithValue("@CodigoPostal", CodigoPostalRS);
            sp.Parameters.AddWithValue("@TelefonoCasa", TelefonoCasaRS);
            sp.Parameters.AddWithValue("@TelefonoOficina", TelefonoOficinaRS);
            sp.Parameters.AddWithValue("@FechaDeNacimiento", birth);
            sp.Parameters.AddWithValue("@LugarDeNacimiento", LugarDeNacimientoRS);
            sp.Parameters.AddWithValue("@Edad", EdadRS);
            sp.Parameters.AddWithValue("@Genero", GeneroRS);
            sp.Parameters.AddWithValue("@Email", EmailRS);
            sp.Parameters.AddWithValue("@Ocupacion", OcupacionRS);
            sp.Parameters.AddWithValue("@Escolaridad", EscolaridadRS);
            sp.Parameters.AddWithValue("@NombrePadre", NombrePadreRS);
            sp.Parameters.AddWithValue("@NombreMadre", NombreMadreRS);
            sp.Parameters.AddWithValue("@NombrePareja", NombreParejaRS);
            sp.Parameters.AddWithValue("@Procedencia", ProcedenciaRS);
            sp.Parameters.AddWithValue("@EstadoCivil", EstadoCivilRS);
            sp.Parameters.AddWithValue("@InfoAdicional", InfoAdicionalRS);
            sp.Parameters.AddWithValue("@Notas", NotasRs);
            sp.Parameters.AddWithValue("@FotoArchivo", FotoArchivoRS);
            sp.Parameters.AddWithValue("@SeguroSocial", SeguroSocialRS);
            // The numeric fields are bound without conversion; IsDeleted is the flag that Remove
            // sets to 1.
            sp.Parameters.AddWithValue("@Cv3PacienteId", paciente.Cv3PacienteId);
            sp.Parameters.AddWithValue("@MedicoId", paciente.MedicoId);
            sp.Parameters.AddWithValue("@IsDeleted", paciente.IsDeleted);
            sp.Parameters.AddWithValue("@PacienteId", paciente.Id);
            
            try
            {
                //=====================
                sp.ExecuteNonQuery();

                // The patient update is committed before the child rows are saved. If saving the
                // history or an incapacidad throws, the committed patient row stays changed.
                tx.Commit();
                tx.Dispose();

                //=====================
                //save or update history
                HistoriaBasicaDataProvider historyProvider = GenericSingleton<HistoriaBasicaDataProvider>.GetInstance();

                // HistoriaBasica must be non-null here; Get(DataRow) guarantees this for loaded
                // patients, but Add may leave it null.
                historyProvider.Save(paciente.HistoriaBasica);

                //save or update incapacidades
                IncapacidadDataProvider incapacidadProvider = GenericSingleton<IncapacidadDataProvider>.GetInstance();

                // Incapacidades must be non-null; each one is saved through its own provider call.
                foreach (Incapacidad incapacidad in paciente.Incapacidades)
                {
                    incapacidadProvider.Save(incapacidad);
                }
            }
            finally
            {
                // The connection is released even when the update or a child save throws.
                sg.Disconnect();
            }
            
            return paciente;
		}//end void Save(PacienteItem item)

        //====================================
        public override void Remove(Paciente paciente)
        {
            //------------------------
            paciente.IsDeleted = 1;
            // This is a soft delete: the patient, its history and each incapacidad are flagged in
            // memory, and Save persists the flags. A patient with Id 0 is returned by Save
            // unchanged, so nothing is written for it.
            paciente.HistoriaBasica.IsDeleted = 1;

            foreach (Incapacidad incapacidad in paciente.Incapacidades)
            {
                incapacidad.IsDeleted = 1;
            }

            // This depends on Save writing ISDELETED for the patient and on the child providers
            // persisting their own flags.
            this.Save(paciente);
        }//end void Remove(PacienteItem item)

		//========================================
        public override Paciente Add(Paciente paciente)
        {

            Security sg = new Security();
            
            sg.Connect(Security.Database.MiConsultorio);

            //get new id
            FbCommand sp_2 = new FbCommand("SELECT GEN_ID(TBL_PACIENTE_ID_GEN,1) AS ID FROM rdb$database; ", sg.Connection);
            // GEN_ID increments the TBL_PACIENTE_ID_GEN generator by 1 and returns the new value.
            // rdb$database has exactly one row, so one id is produced per call. Generator
            // increments are not transactional, so the id stays consumed even if the insert below
            // fails.
            sp_2.CommandType = System.Data.CommandType.Text;

            try
            {
                FbDataReader dr = sp_2.ExecuteReader();

                // If no row is read, nothing is inserted and the patient is returned with its Id
                // unchanged.
                if (dr.Read())
                {
                    //==========================================
                    int pacienteId = System.Convert.ToInt32(dr["ID"]);

                    // Only five columns are written; the remaining fields are left for a later
                    // Save.
                    string sql = @"INSERT INTO TBL_PACIENTE (PACIENTEID, MEDICOID, NOMBRE, APELLIDO, FECHADENACIMIENTO) 
                                        VALUES (@PacienteId, @MedicoId, @Nombre, @Apellido, @FechaDeNacimiento);";

                    string nombre = Functions.RemoveSpecialCharacters(paciente.Nombre);
                    string apellido = Functions.RemoveSpecialCharacters(paciente.Apellido);

                    FbTransaction tx = sg.Connection.BeginTransaction();

                    FbCommand sp = new FbCommand(sql, sg.Connection, tx);

                    sp.CommandType = System.Data.CommandType.Text;

                    sp.Parameters.AddWithValue("@PacienteId", pacienteId);
                    sp.Parameters.AddWithValue("@MedicoId", paciente.MedicoId);
                    sp.Parameters.AddWithValue("@Nombre", nombre);
                    sp.Parameters.AddWithValue("@Apellido", apellido);
                    // The birth date starts as the DefaultDate sentinel, formatted with the
                    // current culture's short date pattern.
                    sp.Parameters.AddWithValue("@FechaDeNacimiento", System.DateTime.Parse(Functions.DefaultDate).ToShortDateString());

                    //=====================
                    sp.ExecuteNonQuery();

                    tx.Commit();

                    tx.Dispose();

                    //=====================
                    paciente.Id = pacienteId;

                    //=====================
                    paciente.HistoriaBasica = GenericSingleton<HistoriaBasicaDataProvider>.GetInstance().GetByPacienteId(paciente.Id);
                    
                }
            }
            finally
            {
                sg.Disconnect();
            }

            // The history assigned above comes straight from GetByPacienteId. Unlike Get(DataRow),
            // no empty substitute is made, so it may be null.
            return paciente;
        }//end Add(PacienteItem item)

        //===========================
        public string GetNextExpedienteNo(int medicoId)
        {
            //========================

            int consultorioId = GenericSingleton<MedicoDataProvider>.GetInstance().Get(medicoId).ConsultorioId;

            // Takes the highest numeric suffix among non-deleted 'CV-' numbers of patients
            // belonging to any médico in the same consultorio as the given médico. For example,
            // CV-7 and CV-12 give 12, and the method returns CV-13. A suffix that is not an
            // integer makes the CAST fail in the database.
            string sql =
@"SELECT	MAX(CAST(REPLACE(EXPEDIENTENO,'CV-','') AS INTEGER)) AS EXP 
                        FROM	TBL_PACIENTE 
                        WHERE	(EXPEDIENTENO <> '' AND EXPEDIENTENO IS NOT NULL)
                                AND ISDELETED = 0 
                                AND MEDICOID IN 
                                ( 
                                    SELECT 	MEDICOID 
                                    FROM 	TBL_MEDICO 
                                    WHERE	CONSULTORIOID = {0}
                                )
                                AND EXPEDIENTENO LIKE 'CV-%';";
                       

            sql = string.Format(sql, consultorioId);

            Security sg = new Security();

            sg.Connect(Security.Database.MiConsultorio);

            FbCommand sp = new FbCommand(sql, sg.Connection);

            sp.CommandType = System.Data.CommandType.Text;
            
            DataSet ds = new DataSet();

            FbDataAdapter da = new FbDataAdapter(sp);

            da.Fill(ds);
            long expediente;
            // An aggregate query returns one row even when nothing matches, and in that case EXP
            // is DBNull.
            if (ds.Tables["Table"].Rows.Count > 0)
            {
                try
                {
                    long currentExpediente = 0;
                    // DBNull is not null, so this check passes; DBNull.ToString gives an empty
                    // string, TryParse fails, and the count restarts at 0, giving CV-1.
                    if (ds.Tables["Table"].Rows[0]["EXP"] != null)
                    {
                        long tmp;
                        currentExpediente = long.TryParse(ds.Tables["Table"].Rows[0]["EXP"].ToString(), out tmp) ? tmp : 0;
                    }

                    expediente = currentExpediente + 1;
                }
                finally
                {
                    sg.Disconnect();
                }
            }
            else
            {
                expediente = 1;
            }
            // The number is concatenated without padding, for example CV-1 or CV-13.
            return "CV-" + expediente;
            
        }

        //======================================
        public IList<Paciente> GetPacientesWithOutExpedienteNo(int medicoId)
        {
            string sql;

            // Selects the médico's non-deleted patients that have a name but no record number,
            // oldest first. A caller numbering them in order therefore follows creation order.
            sql = "SELECT  * ";
            sql += "FROM TBL_PACIENTE ";
            sql += "WHERE (EXPEDIENTENO = '' OR EXPEDIENTENO IS NULL) ";
            sql += "AND MEDICOID = " + medicoId + " ";
            sql += "AND ISDELETED = 0 ";
            sql += "AND (NOMBRE <> '' AND NOMBRE IS NOT NULL) ";
            sql += "ORDER BY FECHADECREACION ASC; ";

            //gets
            DataSet ds = GetDataSet(sql);

            List<Paciente> temp = new List<Paciente>();

            #region get pacientes                        
            if (ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    Paciente paciente = Get(row);

                    temp.Add(paciente);
                }
            }//end get pacientes
            #endregion

            return temp;

        }//end void GetPacientesWithOutExpedienteNo

        //========================================
        public ds_paciente GetSearchList(int usuarioId)
        {
            string sql;
            Security sg = new Security();

            // The nested REPLACE collapses runs of spaces. Each space becomes '<>', every '><'
            // between neighbours is dropped, and the remaining '<>' turn back into spaces: 'Ana
            // Ruiz' becomes 'Ana<><>Ruiz', then 'Ana<>Ruiz', then 'Ana Ruiz'. Because || with a
            // NULL operand yields NULL, the whole name is NULL if any part is NULL. The user sees
            // patients of the first médico linked to that user, plus those of any médico granted
            // to the user in TBL_PACIENTE_ACCESO; the joined médico must not be deleted.
            sql = string.Format(@"SELECT     TBL_PACIENTE.PACIENTEID 	    
                                            ,TBL_PACIENTE.MEDICOID         
                                            ,TBL_PACIENTE.EXPEDIENTENO     	
                                            ,TBL_PACIENTE.TITULO 	    
                                            ,TBL_PACIENTE.NOMBRE     	
                                            ,TBL_PACIENTE.SEGUNDONOMBRE 	    
                                            ,TBL_PACIENTE.APELLIDO     	
                                            ,TBL_PACIENTE.SEGUNDOAPELLIDO 	    
                                            ,REPLACE(REPLACE(REPLACE(TBL_PACIENTE.NOMBRE || ' ' || TBL_PACIENTE.APELLIDO || ' ' || TBL_PACIENTE.SEGUNDOAPELLIDO,' ','<>'),'><',''),'<>',' ') AS NOMBREAPELLIDOS     	
                                            ,TBL_PACIENTE.TELEFONOCASA 	    
                                            ,TBL_PACIENTE.TELEFONOOFICINA     	
                                            ,TBL_PACIENTE.EMAIL 	    
                                            ,TBL_PACIENTE.STATUS 	    
                                            ,TBL_PACIENTE.FOTOARCHIVO     	
                                            ,TBL_PACIENTE.FECHADECREACION 	    
                                            ,TBL_PACIENTE.ISDELETED         
                                            ,REPLACE(REPLACE(REPLACE(TBL_MEDICO.NOMBRE || ' ' || TBL_MEDICO.APELLIDO || ' ' || TBL_MEDICO.SEGUNDOAPELLIDO,' ','<>'),'><',''),'<>',' ') AS MEDICO   
                                FROM 		TBL_PACIENTE   				
                                                INNER JOIN TBL_MEDICO
                                                    ON TBL_PACIENTE.MEDICOID = TBL_MEDICO.MEDICOID                     
                                                    AND TBL_MEDICO.ISDELETED = 0   
                                WHERE       TBL_PACIENTE.ISDELETED = 0   		
                                            AND (TBL_PACIENTE.MEDICOID = (SELECT FIRST 1 MEDICOID FROM TBL_MEDICO WHERE USUARIOID = {0})  		
                                            OR TBL_PACIENTE.MEDICOID IN (SELECT MEDICOID FROM TBL_PACIENTE_ACCESO WHERE USUARIOID = {0}))",usuarioId);

            ds_paciente dsPacientes = new ds_paciente();
            try
            {
                sg.Connect(Security.Database.MiConsultorio);
                FbCommand sp = new FbCommand(sql, sg.Connection);
                sp.CommandType = CommandType.Text;
                FbDataAdapter da = new FbDataAdapter(sp);
                // Rows are loaded into the typed dt_paciente_search table, so the selected column
                // names must match that table's schema.
                da.Fill(dsPacientes, dsPacientes.dt_paciente_search.TableName);   
            }
            finally
            {
                sg.Disconnect();
            }

                     
            return dsPacientes;
        }

        public Paciente GetByNoExpediente(string noExpediente)
        {
            string sql;

            sql = "SELECT FIRST 1 * ";
            sql += "FROM TBL_PACIENTE ";
            sql += "WHERE EXPEDIENTENO = @ExpedienteNo ";
            sql += " AND ISDELETED = 0; ";

            // The search value is cleaned the same way Save cleans EXPEDIENTENO before storing it,
            // so a raw input can still match a stored cleaned value.
            noExpediente = Functions.RemoveSpecialCharacters(noExpediente);

            //gets
            DataSet ds = new DataSet();
            Security sg = new Security();
            try
            {
                sg.Connect(Security.Database.MiConsultorio);
                FbCommand sp = new FbCommand(sql, sg.Connection);
                sp.CommandType = CommandType.Text;
                sp.Parameters.AddWithValue("@ExpedienteNo", noExpediente);
                FbDataAdapter da = new FbDataAdapter(sp);
                da.Fill(ds);
            }
            finally
            {
                sg.Disconnect();
            }

            Paciente paciente = new Paciente();

            // Deleted patients are excluded; with no match, an empty Paciente with Id 0 is
            // returned.
            if (ds.Tables[0].Rows.Count > 0)
            {
                paciente = Get(ds.Tables[0].Rows[0]);
            }

            return paciente;
        }

        public Paciente GetByCv3PacienteId(int cv3PacienteId)
        {
            string sql;

            sql = "SELECT FIRST 1 * ";
            sql += "FROM TBL_PACIENTE ";
            // There is no ISDELETED filter, so a deleted patient can still be found by its CV3 id.
            sql += "WHERE CV3_PACIENTEID = {0}; ";

            sql = string.Format(sql, cv3PacienteId);

            //gets
            DataSet ds = GetDataSet(sql);

            Paciente paciente = new Paciente();

            if (ds.Tables[0].Rows.Count > 0)
            {
                paciente = Get(ds.Tables[0].Rows[0]);
            }

            return paciente;
        }

        public DataSet GetTipoDeSangreDropDown()
        {
            Security sg = new Security();

            //------------------
            sg.Connect(Security.Database.MiConsultorio);

            //------------------
            FbCommand sp = new FbCommand("SP_LK_TIPODESANGRE", sg.Connection);
            // The SP_LK_TIPODESANGRE procedure's result set is returned as a raw DataSet for
            // binding to a dropdown; no mapping is applied.
            sp.CommandType = System.Data.CommandType.StoredProcedure;

            DataSet ds = new DataSet();

            try
            {
                //---------------
                FbDataAdapter da = new FbDataAdapter(sp);
                da.Fill(ds);
            }
            finally
            {
                //close connection
                sg.Disconnect();
            }

            return ds;
        }//end method GetTipoDeSangreDropDown

        public DataSet GetTabaquismoDropDown()
        {
            Security sg = new Security();
            sg.Connect(Security.Database.MiConsultorio);

            FbCommand sp = new FbCommand("SP_LK_TABAQUISMO", sg.Connection);
            // Follows the same pattern as the blood-type dropdown, but uses SP_LK_TABAQUISMO.
            sp.CommandType = System.Data.CommandType.StoredProcedure;
            DataSet ds = new DataSet();
            try
            {
                FbDataAdapter da = new FbDataAdapter(sp);
                da.Fill(ds);
            }
            finally
            {
                sg.Disconnect();
            }

            return ds;
        }

        public DataSet GetAlcoholismoDropDown()
        {
            Security sg = new Security();
            sg.Connect(Security.Database.MiConsultorio);

            FbCommand sp = new FbCommand("SP_LK_ALCOHOLISMO", sg.Connection);
            // Follows the same pattern as the blood-type dropdown, but uses SP_LK_ALCOHOLISMO.
            sp.CommandType = System.Data.CommandType.StoredProcedure;
            DataSet ds = new DataSet();
            try
            {
                FbDataAdapter da = new FbDataAdapter(sp);
                da.Fill(ds);
            }
            finally
            {
                sg.Disconnect();
            }
            
            return ds;
        }
		#endregion

	}//end class PacienteDataProvider
}//end namespace CV4.Data.DataProvider
