using System.Collections.Generic;
using System.Data;
using CV4.Core.Entities;
using CV4.Core.Enums;
using static CV4.Data.DataProvider.DbHelper;

namespace CV4.Data.DataProvider
{
    /// <summary>
    /// The doctors (TBL_MEDICO) with their login user (TBL_USUARIO). The Id of a Medico is its
    /// user's id; Get(int) and the doctor's own rows are keyed by MEDICOID.
    /// </summary>
    public class MedicoDataProvider : BaseDataProvider<Medico>
    {
        private const string Select = @"SELECT M.*, U.NOMBREDEUSUARIO, U.CONTRASENA, U.STATUS, U.USUARIOTIPOID
                                        FROM TBL_MEDICO M INNER JOIN TBL_USUARIO U ON M.USUARIOID = U.USUARIOID ";

        public override Medico Get(DataRow row)
        {
            return new Medico
            {
                Id = (int)row["USUARIOID"],
                MedicoId = (int)row["MEDICOID"],
                ConsultorioId = ToInt(row["CONSULTORIOID"]),
                MedicoNo = row["MEDICONO"].ToString(),
                Nombre = row["NOMBRE"].ToString(),
                Apellido = row["APELLIDO"].ToString(),
                SegundoApellido = row["SEGUNDOAPELLIDO"].ToString(),
                NombreDeUsuario = row["NOMBREDEUSUARIO"].ToString(),
                Contrasena = row["CONTRASENA"].ToString(),
                Status = ToInt(row["STATUS"]),
                UsuarioTipo = (UsuarioTipo)ToInt(row["USUARIOTIPOID"]),
                FechaDeCreacion = ToDate(row["FECHADECREACION"]),
                IsDeleted = ToInt(row["ISDELETED"])
            };
        }

        /// <summary>
        /// The doctor with this MEDICOID, or an empty Medico (MedicoId 0).
        /// </summary>
        public override Medico Get(int id)
        {
            var table = Query(Select + "WHERE M.MEDICOID = @MedicoId AND M.ISDELETED = 0;", Parameter("@MedicoId", id));
            return table.Rows.Count > 0 ? Get(table.Rows[0]) : new Medico();
        }

        public override IList<Medico> Get()
        {
            return List(Select + "WHERE M.ISDELETED = 0 ORDER BY M.MEDICOID;");
        }

        /// <summary>
        /// The doctor whose login user has this id, or null.
        /// </summary>
        public Medico GetByUsuarioId(int usuarioId)
        {
            var table = Query(Select + "WHERE M.USUARIOID = @UsuarioId AND M.ISDELETED = 0;", Parameter("@UsuarioId", usuarioId));
            return table.Rows.Count > 0 ? Get(table.Rows[0]) : null;
        }

        /// <summary>
        /// The other doctors whose patients this doctor may see (TBL_PACIENTE_ACCESO of the
        /// doctor's user).
        /// </summary>
        public IList<Medico> GetMedicoAcceso(int medicoId)
        {
            return List(Select + "WHERE M.ISDELETED = 0 AND M.MEDICOID IN (" + Granted + ") ORDER BY M.NOMBRE, M.APELLIDO;", Parameter("@MedicoId", medicoId));
        }

        /// <summary>
        /// The other doctors whose patients this doctor may not see.
        /// </summary>
        public IList<Medico> GetMedicoNoAcceso(int medicoId)
        {
            return List(Select + "WHERE M.ISDELETED = 0 AND M.MEDICOID <> @MedicoId AND M.MEDICOID NOT IN (" + Granted + ") ORDER BY M.NOMBRE, M.APELLIDO;",
                Parameter("@MedicoId", medicoId));
        }

        /// <summary>
        /// Takes from this doctor every grant to see another doctor's patients.
        /// </summary>
        public void DeleteMedicoAccessAll(int medicoId)
        {
            Execute("DELETE FROM TBL_PACIENTE_ACCESO WHERE USUARIOID = (SELECT USUARIOID FROM TBL_MEDICO WHERE MEDICOID = @MedicoId);", Parameter("@MedicoId", medicoId));
        }

        /// <summary>
        /// The receptionists who may see this doctor's patients: RECEPCIONISTAID, USUARIOID,
        /// NOMBREDEUSUARIO and RECEPCIONISTA, the full name.
        /// </summary>
        public DataSet GetRecepcionistaLista(int medicoId)
        {
            return GetDataSet(@"SELECT R.RECEPCIONISTAID, R.USUARIOID, U.NOMBREDEUSUARIO,
                                       TRIM(R.NOMBRE || ' ' || R.APELLIDO || ' ' || COALESCE(R.SEGUNDOAPELLIDO, '')) AS RECEPCIONISTA
                                FROM TBL_RECEPCIONISTA R INNER JOIN TBL_USUARIO U ON U.USUARIOID = R.USUARIOID
                                INNER JOIN TBL_PACIENTE_ACCESO A ON A.USUARIOID = R.USUARIOID AND A.ISDELETED = 0
                                WHERE A.MEDICOID = @MedicoId AND R.ISDELETED = 0 ORDER BY R.NOMBRE, R.APELLIDO;",
                new List<FirebirdSql.Data.FirebirdClient.FbParameter> { Parameter("@MedicoId", medicoId) });
        }

        /// <summary>
        /// The number of the doctor's patients (not deleted).
        /// </summary>
        public int GetnumeroDePacientes(int medicoId)
        {
            return ToInt(Execute("SELECT COUNT(*) FROM TBL_PACIENTE WHERE MEDICOID = @MedicoId AND ISDELETED = 0;", Parameter("@MedicoId", medicoId)));
        }

        private const string Granted = @"SELECT A.MEDICOID FROM TBL_PACIENTE_ACCESO A INNER JOIN TBL_MEDICO D ON D.USUARIOID = A.USUARIOID
                                         WHERE D.MEDICOID = @MedicoId AND A.ISDELETED = 0";

        /// <summary>
        /// Writes the doctor's own row; its user is saved through the users. A doctor with
        /// MedicoId 0 has no row and is returned unchanged.
        /// </summary>
        public override Medico Save(Medico medico)
        {
            if (medico.MedicoId == 0)
            {
                return medico;
            }

            Execute(@"UPDATE TBL_MEDICO SET USUARIOID = @UsuarioId, CONSULTORIOID = @ConsultorioId, MEDICONO = @MedicoNo,
                        NOMBRE = @Nombre, APELLIDO = @Apellido, SEGUNDOAPELLIDO = @SegundoApellido, ISDELETED = @IsDeleted
                      WHERE MEDICOID = @MedicoId;", Parameters(medico));
            return medico;
        }

        public override void Remove(Medico medico)
        {
            medico.IsDeleted = 1;
            Save(medico);
        }

        public override Medico Add(Medico medico)
        {
            medico.MedicoId = (int)Execute(@"INSERT INTO TBL_MEDICO (USUARIOID, CONSULTORIOID, MEDICONO, NOMBRE, APELLIDO, SEGUNDOAPELLIDO, ISDELETED)
                VALUES (@UsuarioId, @ConsultorioId, @MedicoNo, @Nombre, @Apellido, @SegundoApellido, @IsDeleted) RETURNING MEDICOID;", Parameters(medico));
            return medico;
        }

        private static FirebirdSql.Data.FirebirdClient.FbParameter[] Parameters(Medico medico)
        {
            return new[]
            {
                Parameter("@UsuarioId", medico.Id),
                Parameter("@ConsultorioId", medico.ConsultorioId),
                Parameter("@MedicoNo", Functions.RemoveSpecialCharacters(medico.MedicoNo)),
                Parameter("@Nombre", Functions.RemoveSpecialCharacters(medico.Nombre)),
                Parameter("@Apellido", Functions.RemoveSpecialCharacters(medico.Apellido)),
                Parameter("@SegundoApellido", Functions.RemoveSpecialCharacters(medico.SegundoApellido)),
                Parameter("@IsDeleted", medico.IsDeleted),
                Parameter("@MedicoId", medico.MedicoId)
            };
        }
    }
}
