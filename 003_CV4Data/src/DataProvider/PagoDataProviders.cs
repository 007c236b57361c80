/*
 * Reads one row by integer id from each of three lookup tables and maps it into its entity. Each
 * query renames its key and text columns to ID and DESCRIPCION, so all three mappings have the
 * same shape. The payment-form provider holds the shared helper that runs a one-parameter query
 * and returns its first row, and the concept and category providers call that helper too.
 */
using System.Data;
using CV4.Core.Entities;
using static CV4.Data.DataProvider.DbHelper;

namespace CV4.Data.DataProvider
{
    /// <summary>
    /// The payment lists that a ledger movement points to, read by id: LK_FORMA_PAGO,
    /// LK_CARGO_CONCEPTO and the categories (LK_PARAMETRO, as ListadoDataProvider keeps them).
    /// Each returns null when the id is not there.
    /// </summary>
    public class FormaDePagoDataProvider
    {
        public FormaDePago Get(int id)
        {
            var row = FirstRow("SELECT FORMAPAGOID AS ID, DESCRIPCION, ISDELETED FROM LK_FORMA_PAGO WHERE FORMAPAGOID = @Id;", id);
            return row == null ? null : new FormaDePago { Id = (int)row["ID"], Descripcion = row["DESCRIPCION"].ToString(), IsDeleted = ToInt(row["ISDELETED"]) };
        }

        internal static DataRow FirstRow(string sql, int id)
        {
            var table = Query(sql, Parameter("@Id", id));
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }
    }

    public class CargoConceptoDataProvider
    {
        public CargoConcepto Get(int id)
        {
            var row = FormaDePagoDataProvider.FirstRow("SELECT CONCEPTOID AS ID, DESCRIPCION, ISDELETED FROM LK_CARGO_CONCEPTO WHERE CONCEPTOID = @Id;", id);
            return row == null ? null : new CargoConcepto { Id = (int)row["ID"], Descripcion = row["DESCRIPCION"].ToString(), IsDeleted = ToInt(row["ISDELETED"]) };
        }
    }

    public class CargoCategoriaDataProvider
    {
        public CargoCategoria Get(int id)
        {
            var row = FormaDePagoDataProvider.FirstRow("SELECT PARAMETROID AS ID, PARAMETRO AS DESCRIPCION, ISDELETED FROM LK_PARAMETRO WHERE PARAMETROID = @Id;", id);
            return row == null ? null : new CargoCategoria { Id = (int)row["ID"], Descripcion = row["DESCRIPCION"].ToString(), IsDeleted = ToInt(row["ISDELETED"]) };
        }
    }
}
