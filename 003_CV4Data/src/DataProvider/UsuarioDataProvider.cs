/*
 * Reads, writes and soft-deletes login users, and manages the per-doctor grants that decide whose
 * patient records a user may open. User reads skip rows flagged as deleted. Writes bind the same
 * six named values through one builder, storing the type enum as its integer. Grants are added and
 * removed through PacienteAccesoDataProvider, while the access check reads TBL_PACIENTE_ACCESO
 * directly and counts only undeleted grants.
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
    /// The login users (TBL_USUARIO) and the doctors whose patients each user may see
    /// (TBL_PACIENTE_ACCESO). A lookup that finds no user returns null.
    /// </summary>
    public class UsuarioDataProvider : BaseDataProvider<Usuario>
    {
        public override Usuario Get(DataRow row)
        {
            return new Usuario
            {
                Id = (int)row["USUARIOID"],
                NombreDeUsuario = row["NOMBREDEUSUARIO"].ToString(),
                Contrasena = row["CONTRASENA"].ToString(),
                Status = ToInt(row["STATUS"]),
                UsuarioTipo = (UsuarioTipo)ToInt(row["USUARIOTIPOID"]),
                FechaDeCreacion = ToDate(row["FECHADECREACION"]),
                IsDeleted = ToInt(row["ISDELETED"])
            };
        }

        public override Usuario Get(int id)
        {
            // FIRST 1 stops at one row even if the id repeats, and FirstOrDefault turns an empty
            // result into null.
            return List("SELECT FIRST 1 * FROM TBL_USUARIO WHERE USUARIOID = @Id AND ISDELETED = 0;", Parameter("@Id", id)).FirstOrDefault();
        }

        public override IList<Usuario> Get()
        {
            return List("SELECT * FROM TBL_USUARIO WHERE ISDELETED = 0 ORDER BY USUARIOID;");
        }

        public IList<Usuario> Get(UsuarioTipo usuarioTipo)
        {
            // The enum is passed as its integer, which is how Get(DataRow) reads USUARIOTIPOID
            // back. The result is sorted by username.
            return List("SELECT * FROM TBL_USUARIO WHERE USUARIOTIPOID = @Tipo AND ISDELETED = 0 ORDER BY NOMBREDEUSUARIO;", Parameter("@Tipo", (int)usuarioTipo));
        }

        /// <summary>
        /// The active user with this name and password (both compared exactly), or null.
        /// </summary>
        public Usuario Get(string nombreDeUsuario, string contrasena)
        {
            // Both values are compared as stored, so the caller must pass the password in the same
            // form it was saved in.
            return List("SELECT FIRST 1 * FROM TBL_USUARIO WHERE NOMBREDEUSUARIO = @Nombre AND CONTRASENA = @Contrasena AND ISDELETED = 0;",
                Parameter("@Nombre", nombreDeUsuario), Parameter("@Contrasena", contrasena)).FirstOrDefault();
        }

        /// <summary>
        /// Writes the user's row. A user with Id 0 has no row and is returned unchanged.
        /// </summary>
        public override Usuario Save(Usuario usuario)
        {
            if (usuario.Id == 0)
            {
                return usuario;
            }

            Execute(@"UPDATE TBL_USUARIO SET NOMBREDEUSUARIO = @Nombre, CONTRASENA = @Contrasena, STATUS = @Status,
                        USUARIOTIPOID = @Tipo, ISDELETED = @IsDeleted WHERE USUARIOID = @Id;", Parameters(usuario));
            return usuario;
        }

        public override void Remove(Usuario usuario)
        {
            usuario.IsDeleted = 1;
            // With Id 0 this only flags the object, because Save returns before its update.
            Save(usuario);
        }

        public override Usuario Add(Usuario usuario)
        {
            // The generated USUARIOID replaces Id on the passed object. The insert's SQL never
            // refers to the bound @Id.
            usuario.Id = (int)Execute(@"INSERT INTO TBL_USUARIO (NOMBREDEUSUARIO, CONTRASENA, STATUS, USUARIOTIPOID, ISDELETED)
                VALUES (@Nombre, @Contrasena, @Status, @Tipo, @IsDeleted) RETURNING USUARIOID;", Parameters(usuario));
            return usuario;
        }

        public bool UsuarioHasAccessToMedicosExpedientes(int usuarioId, int medicoId)
        {
            // Only whether a row exists matters. FIRST 1 stops after one row, so duplicate grants
            // still give true.
            return Query("SELECT FIRST 1 USUARIOID FROM TBL_PACIENTE_ACCESO WHERE USUARIOID = @UsuarioId AND MEDICOID = @MedicoId AND ISDELETED = 0;",
                Parameter("@UsuarioId", usuarioId), Parameter("@MedicoId", medicoId)).Rows.Count > 0;
        }

        public void AddUsuarioAcceso(int usuarioId, int medicoId)
        {
            // Adds the grant without first calling UsuarioHasAccessToMedicosExpedientes, unlike
            // DeleteUsuarioAcceso.
            new PacienteAccesoDataProvider().Add(new PacienteAcceso { UsuarioId = usuarioId, MedicoId = medicoId });
        }

        /// <summary>
        /// Removes the grant; false when there was none.
        /// </summary>
        public bool DeleteUsuarioAcceso(int usuarioId, int medicoId)
        {
            // The check has to run before Remove, because afterwards the grant could not be found.
            // Remove is called even when no grant existed.
            var existed = UsuarioHasAccessToMedicosExpedientes(usuarioId, medicoId);
            new PacienteAccesoDataProvider().Remove(new PacienteAcceso { UsuarioId = usuarioId, MedicoId = medicoId });
            return existed;
        }

        /// <summary>
        /// The user types (LK_USUARIO_TIPO): USUARIOTIPOID, DESCRIPCION.
        /// </summary>
        public DataSet GetUserTipoList()
        {
            return GetDataSet("SELECT USUARIOTIPOID, DESCRIPCION FROM LK_USUARIO_TIPO ORDER BY USUARIOTIPOID;");
        }

        private static FbParameter[] Parameters(Usuario usuario)
        {
            return new[]
            {
                Parameter("@Nombre", usuario.NombreDeUsuario),
                Parameter("@Contrasena", usuario.Contrasena),
                Parameter("@Status", usuario.Status),
                Parameter("@Tipo", (int)usuario.UsuarioTipo),
                Parameter("@IsDeleted", usuario.IsDeleted),
                Parameter("@Id", usuario.Id)
            };
        }
    }
}
