/*
 * Inserts drugs and their catalogue and category placements, and looks up catalogues and
 * categories by name. Each insert takes the new key from RETURNING. The name lookups return an
 * object with Id 0 when nothing matches, and if that object is passed on to
 * MedicamentoListaDataProvider.Add, it is written with 0 as its key.
 */
using CV4.Core.Entities;
using static CV4.Data.DataProvider.DbHelper;

namespace CV4.Data.DataProvider
{
    /// <summary>
    /// The drugs of the vademecum (TBL_MEDICAMENTO).
    /// </summary>
    public class MedicamentoDataProvider
    {
        public Medicamento Add(Medicamento medicamento)
        {
            // ExecuteScalar returns the RETURNING value, which becomes the drug's Id. A null text
            // field is written as NULL.
            medicamento.Id = (int)Execute(@"INSERT INTO TBL_MEDICAMENTO (MEDICAMENTONOMBRE, PRESENTACION, NOMBRECOMERCIAL, DOSISRECOMENDADA, ISDELETED)
                VALUES (@Nombre, @Presentacion, @NombreComercial, @Dosis, @IsDeleted) RETURNING MEDICAMENTOID;",
                Parameter("@Nombre", medicamento.MedicamentoNombre), Parameter("@Presentacion", medicamento.Presentacion),
                Parameter("@NombreComercial", medicamento.NombreComercial), Parameter("@Dosis", medicamento.DosisRecomendada),
                Parameter("@IsDeleted", medicamento.IsDeleted));
            return medicamento;
        }
    }

    /// <summary>
    /// A drug's place under a catalogue and a category (TBL_MEDICAMENTO_LISTA).
    /// </summary>
    public class MedicamentoListaDataProvider
    {
        public MedicamentoLista Add(MedicamentoLista medicamentoLista)
        {
            // Catalogo, Categoria and Medicamento must all be set, because their Id is read. The
            // drug must already have been added so that its Id is not 0.
            medicamentoLista.Id = (int)Execute(@"INSERT INTO TBL_MEDICAMENTO_LISTA (CATALOGOID, CATEGORIAID, MEDICAMENTOID)
                VALUES (@CatalogoId, @CategoriaId, @MedicamentoId) RETURNING LISTAID;",
                Parameter("@CatalogoId", medicamentoLista.Catalogo.Id), Parameter("@CategoriaId", medicamentoLista.Categoria.Id),
                Parameter("@MedicamentoId", medicamentoLista.Medicamento.Id));
            return medicamentoLista;
        }
    }

    /// <summary>
    /// The drug catalogues (TBL_MEDICAMENTO_CATALOGO).
    /// </summary>
    public class MedicamentoCatalogoDataProvider
    {
        /// <summary>
        /// The catalogue with this name, or an empty one (Id 0).
        /// </summary>
        public MedicamentoCatalogo Get(string nombre)
        {
            // Only rows not marked deleted match. There is no ORDER BY, so when names repeat,
            // FIRST 1 takes whichever matching row the database returns first.
            var table = Query("SELECT FIRST 1 CATALOGOID, NOMBRE FROM TBL_MEDICAMENTO_CATALOGO WHERE NOMBRE = @Nombre AND ISDELETED = 0;",
                Parameter("@Nombre", nombre));
            return table.Rows.Count == 0 ? new MedicamentoCatalogo()
                : new MedicamentoCatalogo { Id = (int)table.Rows[0]["CATALOGOID"], Nombre = table.Rows[0]["NOMBRE"].ToString() };
        }
    }

    /// <summary>
    /// The drug categories (TBL_MEDICAMENTO_CATEGORIA).
    /// </summary>
    public class MedicamentoCategoriaDataProvider
    {
        /// <summary>
        /// The category with this name, or an empty one (Id 0).
        /// </summary>
        public MedicamentoCategoria Get(string nombre)
        {
            var table = Query("SELECT FIRST 1 CATEGORIAID, NOMBRE FROM TBL_MEDICAMENTO_CATEGORIA WHERE NOMBRE = @Nombre AND ISDELETED = 0;",
                Parameter("@Nombre", nombre));
            // Performs the same lookup as the catalogue search, on TBL_MEDICAMENTO_CATEGORIA.
            return table.Rows.Count == 0 ? new MedicamentoCategoria()
                : new MedicamentoCategoria { Id = (int)table.Rows[0]["CATEGORIAID"], Nombre = table.Rows[0]["NOMBRE"].ToString() };
        }
    }
}
