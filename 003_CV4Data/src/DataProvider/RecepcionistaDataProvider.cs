/*
 * Reads receptionists joined to their login users but writes only the receptionist row. Username,
 * password, status and type are loaded here but never stored by this class. Every read uses one
 * shared SELECT prefix and adds its own WHERE with ISDELETED = 0, so a soft-deleted receptionist
 * is never found. Remove sets the flag and runs Save's update, and Add inserts and takes back the
 * generated key.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CV4.Core.Entities;
using CV4.Core.Enums;
using FirebirdSql.Data.FirebirdClient;
using static CV4.Data.DataProvider.DbHelper;

namespace CV4.Data.DataProvider
{
    /// <summary>
    /// The receptionists (TBL_RECEPCIONISTA) with their login user (TBL_USUARIO). The Id of a
    /// Recepcionista is its user's id; Get(int) and the receptionist's own row are keyed by
    /// RECEPCIONISTAID. A lookup that finds none returns null.
    /// </summary>
    public class RecepcionistaDataProvider : BaseDataProvider<Recepcionista>
    {
        /// <summary>
        /// Ends in a space so a WHERE clause can be appended directly. The inner join drops any
        /// receptionist whose USUARIOID has no matching user row.
        /// </summary>
        private const string Select = @"SELECT R.*, U.NOMBREDEUSUARIO, U.CONTRASENA, U.STATUS, U.USUARIOTIPOID
                                        FROM TBL_RECEPCIONISTA R INNER JOIN TBL_USUARIO U ON R.USUARIOID = U.USUARIOID ";

        public override Recepcionista Get(DataRow row)
        {
            // USUARIOTIPOID is cast straight to the UsuarioTipo enum. A number with no named
            // member still casts and is not checked here.
            return new Recepcionista
            {
                Id = (int)row["USUARIOID"],
                RecepcionistaId = (int)row["RECEPCIONISTAID"],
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

        public override Recepcionista Get(int id)
        {
            // FirstOrDefault gives null when the list is empty. When more than one row matches,
            // the first row returned is used.
            return List(Select + "WHERE R.RECEPCIONISTAID = @Id AND R.ISDELETED = 0;", Parameter("@Id", id)).FirstOrDefault();
        }

        public Recepcionista GetByUsuarioId(int usuarioId)
        {
            return List(Select + "WHERE R.USUARIOID = @Id AND R.ISDELETED = 0;", Parameter("@Id", usuarioId)).FirstOrDefault();
        }

        public override IList<Recepcionista> Get()
        {
            // Sorted by the receptionist's own key, not by name.
            return List(Select + "WHERE R.ISDELETED = 0 ORDER BY R.RECEPCIONISTAID;");
        }

        /// <summary>
        /// The doctors whose patients this receptionist may see (TBL_PACIENTE_ACCESO): MEDICOID,
        /// USUARIOID and MEDICO, the doctor's full name.
        /// </summary>
        public DataSet GetMedicoLista(int recepcionistaId)
        {
            // A grant counts only while its TBL_PACIENTE_ACCESO row and the doctor are both
            // undeleted. The name is built by joining with spaces: COALESCE turns a null second
            // surname into an empty string and TRIM drops the space left at the end. For example,
            // Ana, Ruiz and null give 'Ana Ruiz'.
            return GetDataSet(@"SELECT M.MEDICOID, M.USUARIOID, TRIM(M.NOMBRE || ' ' || M.APELLIDO || ' ' || COALESCE(M.SEGUNDOAPELLIDO, '')) AS MEDICO
                                FROM TBL_MEDICO M INNER JOIN TBL_PACIENTE_ACCESO A ON A.MEDICOID = M.MEDICOID AND A.ISDELETED = 0
                                INNER JOIN TBL_RECEPCIONISTA R ON R.USUARIOID = A.USUARIOID
                                WHERE R.RECEPCIONISTAID = @Id AND M.ISDELETED = 0 ORDER BY M.NOMBRE, M.APELLIDO;",
                new List<FbParameter> { Parameter("@Id", recepcionistaId) });
        }

        /// <summary>
        /// Writes the receptionist's own row; its user is saved through the users. A
        /// receptionist with RecepcionistaId 0 has no row and is returned unchanged.
        /// </summary>
        public override Recepcionista Save(Recepcionista recepcionista)
        {
            if (recepcionista.RecepcionistaId == 0)
            {
                return recepcionista;
            }

            Execute(@"UPDATE TBL_RECEPCIONISTA SET USUARIOID = @UsuarioId, NOMBRE = @Nombre, APELLIDO = @Apellido,
                        SEGUNDOAPELLIDO = @SegundoApellido, ISDELETED = @IsDeleted WHERE RECEPCIONISTAID = @RecepcionistaId;", Parameters(recepcionista));
            return recepcionista;
        }

        public override void Remove(Recepcionista recepcionista)
        {
            recepcionista.IsDeleted = 1;
            // Save is the only writer, so Remove with RecepcionistaId 0 sets IsDeleted on the
            // object but writes nothing.
            Save(recepcionista);
        }

        public override Recepcionista Add(Recepcionista recepcionista)
        {
            // The new key goes into RecepcionistaId, not Id. Id must already hold the user's id,
            // because it is bound as USUARIOID.
            recepcionista.RecepcionistaId = (int)Execute(@"INSERT INTO TBL_RECEPCIONISTA (USUARIOID, NOMBRE, APELLIDO, SEGUNDOAPELLIDO, ISDELETED)
                VALUES (@UsuarioId, @Nombre, @Apellido, @SegundoApellido, @IsDeleted) RETURNING RECEPCIONISTAID;", Parameters(recepcionista));
            return recepcionista;
        }

        private static FbParameter[] Parameters(Recepcionista recepcionista)
        {
            // Names go through Functions.RemoveSpecialCharacters for both insert and update. The
            // stored names can therefore differ from the object's properties, which are left as
            // given.
            return new[]
            {
                Parameter("@UsuarioId", recepcionista.Id),
                Parameter("@Nombre", Functions.RemoveSpecialCharacters(recepcionista.Nombre)),
                Parameter("@Apellido", Functions.RemoveSpecialCharacters(recepcionista.Apellido)),
                Parameter("@SegundoApellido", Functions.RemoveSpecialCharacters(recepcionista.SegundoApellido)),
                Parameter("@IsDeleted", recepcionista.IsDeleted),
                Parameter("@RecepcionistaId", recepcionista.RecepcionistaId)
            };
        }
    }
}
