/*
 * Reads, inserts and updates ideal-weight rows. Lookups go by height, gender and frame size, and
 * updates go by PESOIDEALID. Add and Save share one parameter builder, so both statements get the
 * same named values. The insert's SQL never refers to @Id and stores the generated key back on the
 * entity instead.
 */
using System;
using System.Data;
using CV4.Core.Entities;
using static CV4.Data.DataProvider.DbHelper;

namespace CV4.Data.DataProvider
{
    /// <summary>
    /// The ideal weight table (TBL_PESO_IDEAL): a weight range for each height, gender and frame size.
    /// </summary>
    public class PesoIdealDataProvider
    {
        /// <summary>
        /// The row for this height, gender and frame size, or an empty PesoIdeal (Id 0).
        /// </summary>
        public PesoIdeal Get(string altura, string genero, string talla)
        {
            // The height comes in as text and goes through Convert.ToDecimal with the current
            // culture. Text that does not parse throws before the query runs, and a null string
            // becomes 0. FIRST 1 keeps a single row when several match.
            var table = Query("SELECT FIRST 1 * FROM TBL_PESO_IDEAL WHERE ALTURA = @Altura AND GENERO = @Genero AND TALLA = @Talla;",
                Parameter("@Altura", Convert.ToDecimal(altura)), Parameter("@Genero", genero), Parameter("@Talla", talla));
            // No match gives a new PesoIdeal instead of null, so callers test Id == 0 rather than
            // null.
            if (table.Rows.Count == 0)
            {
                return new PesoIdeal();
            }

            DataRow row = table.Rows[0];
            return new PesoIdeal
            {
                Id = (int)row["PESOIDEALID"],
                Altura = Convert.ToDecimal(row["ALTURA"]),
                Genero = row["GENERO"].ToString(),
                Talla = row["TALLA"].ToString(),
                Minimo = Convert.ToDecimal(row["MINIMO"]),
                Maximo = Convert.ToDecimal(row["MAXIMO"]),
                FechaDeCreacion = ToDate(row["FECHADECREACION"]),
                IsDeleted = ToInt(row["ISDELETED"])
            };
        }

        public PesoIdeal Add(PesoIdeal pesoIdeal)
        {
            // The RETURNING value from Execute is cast to int and written onto the passed object,
            // which is the same object returned.
            pesoIdeal.Id = (int)Execute(@"INSERT INTO TBL_PESO_IDEAL (ALTURA, GENERO, TALLA, MINIMO, MAXIMO, FECHADECREACION, ISDELETED)
                VALUES (@Altura, @Genero, @Talla, @Minimo, @Maximo, @Fecha, @IsDeleted) RETURNING PESOIDEALID;", Parameters(pesoIdeal));
            return pesoIdeal;
        }

        public PesoIdeal Save(PesoIdeal pesoIdeal)
        {
            // Every column is overwritten, including the creation date and the deletion flag, so
            // the entity passed in must be fully loaded.
            Execute(@"UPDATE TBL_PESO_IDEAL SET ALTURA = @Altura, GENERO = @Genero, TALLA = @Talla, MINIMO = @Minimo,
                        MAXIMO = @Maximo, FECHADECREACION = @Fecha, ISDELETED = @IsDeleted WHERE PESOIDEALID = @Id;", Parameters(pesoIdeal));
            return pesoIdeal;
        }

        private static FirebirdSql.Data.FirebirdClient.FbParameter[] Parameters(PesoIdeal pesoIdeal)
        {
            return new[]
            {
                Parameter("@Altura", pesoIdeal.Altura), Parameter("@Genero", pesoIdeal.Genero), Parameter("@Talla", pesoIdeal.Talla),
                Parameter("@Minimo", pesoIdeal.Minimo), Parameter("@Maximo", pesoIdeal.Maximo),
                Parameter("@Fecha", FromDate(pesoIdeal.FechaDeCreacion)), Parameter("@IsDeleted", pesoIdeal.IsDeleted),
                Parameter("@Id", pesoIdeal.Id)
            };
        }
    }
}
