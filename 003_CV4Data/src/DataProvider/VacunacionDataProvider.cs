/*
 * Lists the vaccines recorded for one visit, skipping deleted rows and sorting by their key, and
 * maps each row into a ConsultaVacuna.
 */
using System.Collections.Generic;
using System.Data;
using CV4.Core.Entities;
using static CV4.Data.DataProvider.DbHelper;

namespace CV4.Data.DataProvider
{
    /// <summary>
    /// The vaccines given in the visits (TBL_CONSULTA_VACUNA).
    /// </summary>
    public class VacunacionDataProvider
    {
        public IList<ConsultaVacuna> GetByConsultaId(int consultaId)
        {
            // A visit with no vaccines, or an unknown visit id, gives an empty list and never
            // null.
            var list = new List<ConsultaVacuna>();
            foreach (DataRow row in Query("SELECT * FROM TBL_CONSULTA_VACUNA WHERE CONSULTAID = @Id AND ISDELETED = 0 ORDER BY CONSULTAVACUNAID;", Parameter("@Id", consultaId)).Rows)
            {
                list.Add(new ConsultaVacuna
                {
                    Id = (int)row["CONSULTAVACUNAID"],
                    ConsultaId = (int)row["CONSULTAID"],
                    Vacuna = row["VACUNA"].ToString(),
                    Dosis = row["DOSIS"].ToString(),
                    FechaDeCreacion = ToDate(row["FECHADECREACION"]),
                    IsDeleted = ToInt(row["ISDELETED"])
                });
            }

            return list;
        }
    }
}
