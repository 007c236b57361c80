/*
 * Reads and writes CIE-10 diseases and their categories through DbHelper's static Query, Execute
 * and Parameter helpers. Each provider has Get by text id, Add (an INSERT) and Save (an UPDATE
 * keyed by that id). In each provider, Add and Save share one private Parameters method, so the
 * names in their SQL must match the names it binds. Get returns an empty object rather than null
 * when nothing matches, and Add and Save return the same instance they were given.
 */
using System.Data;
using CV4.Core.Entities;
using static CV4.Data.DataProvider.DbHelper;

namespace CV4.Data.DataProvider
{
    /// <summary>
    /// The CIE-10 diseases (TBL_CIE), keyed by their text id.
    /// </summary>
    public class CieDataProvider
    {
        /// <summary>
        /// The disease with this id, or an empty Cie (no Descripcion) when there is none.
        /// </summary>
        public Cie Get(string cieId)
        {
            // FIRST 1 is Firebird's row limit. There is no ISDELETED filter, so a row marked as
            // deleted is still returned.
            var table = Query("SELECT FIRST 1 * FROM TBL_CIE WHERE CIEID = @CieId;", Parameter("@CieId", cieId));
            if (table.Rows.Count == 0)
            {
                // The empty Cie has a null CieId and Descripcion and an Id of 0, which callers can
                // test to detect that nothing matched.
                return new Cie();
            }

            DataRow row = table.Rows[0];
            return new Cie
            {
                CieId = row["CIEID"].ToString(),
                Descripcion = row["DESCRIPCION"].ToString(),
                Codigo = row["CODIGO"].ToString(),
                CategoriaId = row["CATEGORIAID"].ToString(),
                FechaDeCreacion = ToDate(row["FECHADECREACION"]),
                IsDeleted = ToInt(row["ISDELETED"])
            };
        }

        public Cie Add(Cie cie)
        {
            // Every column is written from the entity, so the creation date is the entity's own
            // FechaDeCreacion as converted by FromDate.
            Execute(@"INSERT INTO TBL_CIE (CIEID, DESCRIPCION, CODIGO, CATEGORIAID, FECHADECREACION, ISDELETED)
                      VALUES (@CieId, @Descripcion, @Codigo, @CategoriaId, @Fecha, @IsDeleted);", Parameters(cie));
            return cie;
        }

        public Cie Save(Cie cie)
        {
            // The WHERE clause uses CieId, so changing CieId on an entity makes the update hit a
            // different row, or none. The entity is returned either way.
            Execute(@"UPDATE TBL_CIE SET DESCRIPCION = @Descripcion, CODIGO = @Codigo, CATEGORIAID = @CategoriaId,
                        FECHADECREACION = @Fecha, ISDELETED = @IsDeleted WHERE CIEID = @CieId;", Parameters(cie));
            return cie;
        }

        private static FirebirdSql.Data.FirebirdClient.FbParameter[] Parameters(Cie cie)
        {
            // The same six parameters serve both the INSERT and the UPDATE, and they are matched
            // to the SQL by name.
            return new[]
            {
                Parameter("@CieId", cie.CieId), Parameter("@Descripcion", cie.Descripcion), Parameter("@Codigo", cie.Codigo),
                Parameter("@CategoriaId", cie.CategoriaId), Parameter("@Fecha", FromDate(cie.FechaDeCreacion)),
                Parameter("@IsDeleted", cie.IsDeleted)
            };
        }
    }

    /// <summary>
    /// The CIE-10 categories (TBL_CIE_CATEGORIA), keyed by their text id.
    /// </summary>
    public class CieCategoriaDataProvider
    {
        /// <summary>
        /// The category with this id, or an empty CieCategoria (no CategoriaId) when there is none.
        /// </summary>
        public CieCategoria Get(string categoriaId)
        {
            // This follows the same pattern as Cie.Get: it takes the first match, applies no
            // deletion filter, and returns an empty CieCategoria when nothing matches.
            var table = Query("SELECT FIRST 1 * FROM TBL_CIE_CATEGORIA WHERE CATEGORIAID = @CategoriaId;", Parameter("@CategoriaId", categoriaId));
            if (table.Rows.Count == 0)
            {
                return new CieCategoria();
            }

            DataRow row = table.Rows[0];
            return new CieCategoria
            {
                CategoriaId = row["CATEGORIAID"].ToString(),
                Categoria = row["CATEGORIA"].ToString(),
                ParentCategoriaId = row["PARENTCATEGORIAID"].ToString(),
                FechaDeCreacion = ToDate(row["FECHADECREACION"]),
                IsDeleted = ToInt(row["ISDELETED"])
            };
        }

        public CieCategoria Add(CieCategoria categoria)
        {
            Execute(@"INSERT INTO TBL_CIE_CATEGORIA (CATEGORIAID, CATEGORIA, PARENTCATEGORIAID, FECHADECREACION, ISDELETED)
                      VALUES (@CategoriaId, @Categoria, @ParentId, @Fecha, @IsDeleted);", Parameters(categoria));
            return categoria;
        }

        public CieCategoria Save(CieCategoria categoria)
        {
            // The update is keyed by CategoriaId, and ParentCategoriaId is rewritten too, so Save
            // can move a category under another parent.
            Execute(@"UPDATE TBL_CIE_CATEGORIA SET CATEGORIA = @Categoria, PARENTCATEGORIAID = @ParentId,
                        FECHADECREACION = @Fecha, ISDELETED = @IsDeleted WHERE CATEGORIAID = @CategoriaId;", Parameters(categoria));
            return categoria;
        }

        private static FirebirdSql.Data.FirebirdClient.FbParameter[] Parameters(CieCategoria categoria)
        {
            return new[]
            {
                Parameter("@CategoriaId", categoria.CategoriaId), Parameter("@Categoria", categoria.Categoria),
                Parameter("@ParentId", categoria.ParentCategoriaId), Parameter("@Fecha", FromDate(categoria.FechaDeCreacion)),
                Parameter("@IsDeleted", categoria.IsDeleted)
            };
        }
    }
}
