/*
 * Reads and writes rows of TBL_CONFIG_CV and TBL_CONFIG_USUARIO by category, and appends rows to
 * TBL_LOG. The reads skip deleted rows and pick the lowest CONFIGID. The Id they return is what
 * Save needs in order to target a row.
 */
using CV4.Core.Entities;
using static CV4.Data.DataProvider.DbHelper;

namespace CV4.Data.DataProvider
{
    /// <summary>
    /// The program's settings (TBL_CONFIG_CV), one row per category, the users' settings
    /// (TBL_CONFIG_USUARIO), one row per user and category, and the activity log (TBL_LOG).
    /// A setting that is not there is null.
    /// </summary>
    public class ConfiguracionDataProvider
    {
        public ConfiguracionCv Get(ConfigCvCategoria categoria)
        {
            // When several live rows share a category, ORDER BY CONFIGID makes the one with the
            // lowest CONFIGID win.
            var table = Query("SELECT FIRST 1 * FROM TBL_CONFIG_CV WHERE CATEGORIAID = @Categoria AND ISDELETED = 0 ORDER BY CONFIGID;",
                Parameter("@Categoria", (int)categoria));
            if (table.Rows.Count == 0)
            {
                return null;
            }

            var row = table.Rows[0];
            return new ConfiguracionCv
            {
                Id = (int)row["CONFIGID"],
                Categoria = categoria,
                Valor = row["VALOR"].ToString(),
                FechaDeCreacion = ToDate(row["FECHADECREACION"])
            };
        }

        public void Add(ConfigCvCategoria categoria, string valor)
        {
            // There is no check for an existing row, so calling Add when a row already exists
            // leaves two rows, and Get keeps returning the one with the lower CONFIGID.
            Execute("INSERT INTO TBL_CONFIG_CV (CATEGORIAID, VALOR) VALUES (@Categoria, @Valor);", Parameter("@Categoria", (int)categoria), Parameter("@Valor", valor));
        }

        public void Save(ConfiguracionCv configuracion)
        {
            // Updates only VALOR, matched by CONFIGID. An entity not read through Get has an Id of
            // 0 and updates nothing unless some row has CONFIGID 0.
            Execute("UPDATE TBL_CONFIG_CV SET VALOR = @Valor WHERE CONFIGID = @Id;", Parameter("@Valor", configuracion.Valor), Parameter("@Id", configuracion.Id));
        }

        public ConfiguracionUsuario Get(int usuarioId, ConfigUsuarioCategoria categoria)
        {
            var table = Query("SELECT FIRST 1 * FROM TBL_CONFIG_USUARIO WHERE USUARIOID = @UsuarioId AND CATEGORIAID = @Categoria AND ISDELETED = 0 ORDER BY CONFIGID;",
                Parameter("@UsuarioId", usuarioId), Parameter("@Categoria", (int)categoria));
            if (table.Rows.Count == 0)
            {
                return null;
            }

            var row = table.Rows[0];
            // UsuarioId and Categoria are taken from the arguments rather than from the row, since
            // the query already matched on them.
            return new ConfiguracionUsuario
            {
                Id = (int)row["CONFIGID"],
                UsuarioId = usuarioId,
                Categoria = categoria,
                Valor = row["VALOR"].ToString(),
                FechaDeCreacion = ToDate(row["FECHADECREACION"])
            };
        }

        public void Log(LogCategoria.CategoriaEnum categoria, int usuarioId, string texto)
        {
            // Each call inserts a new row; nothing is updated or removed here.
            Execute("INSERT INTO TBL_LOG (CATEGORIAID, USUARIOID, TEXTO) VALUES (@Categoria, @UsuarioId, @Texto);",
                Parameter("@Categoria", (int)categoria), Parameter("@UsuarioId", usuarioId), Parameter("@Texto", texto));
        }
    }
}
