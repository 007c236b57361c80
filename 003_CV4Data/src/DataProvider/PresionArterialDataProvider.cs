using CV4.Core.Entities;
using static CV4.Data.DataProvider.DbHelper;

namespace CV4.Data.DataProvider
{
    /// <summary>
    /// The blood pressure limits (TBL_PRESION_ARTERIAL).
    /// </summary>
    public class PresionArterialDataProvider
    {
        /// <summary>
        /// The limit of this level, or null when it is not stored.
        /// </summary>
        public PresionArterial Get(string nivel)
        {
            var table = Query("SELECT NIVEL, SISTOLICA, DIASTOLICA FROM TBL_PRESION_ARTERIAL WHERE NIVEL = @Nivel;", Parameter("@Nivel", nivel));
            if (table.Rows.Count == 0)
            {
                return null;
            }

            var row = table.Rows[0];
            return new PresionArterial { Nivel = nivel, Sistolica = ToInt(row["SISTOLICA"]), Diastolica = ToInt(row["DIASTOLICA"]) };
        }
    }
}
