/*
 * Reads and updates each patient's basic-history row, using DbHelper's Query and Execute directly.
 * Lookup ids stored as NULL read back as 0, and 0 is written back as NULL, so the mapping
 * round-trips. DeleteDuplicates cuts a patient's rows down to the one with the lowest id.
 */
using System.Data;
using CV4.Core.Entities;
using static CV4.Data.DataProvider.DbHelper;

namespace CV4.Data.DataProvider
{
    /// <summary>
    /// The patient's basic history, one row per patient in TBL_HISTORIABASICA (created by the
    /// table's trigger when the patient is added).
    /// </summary>
    public class HistoriaBasicaDataProvider
    {
        private static HistoriaBasica Get(DataRow row)
        {
            // HISTORIABASICAID and PACIENTEID are cast directly and must be non-null. Text columns
            // that are NULL become empty strings.
            return new HistoriaBasica
            {
                Id = (int)row["HISTORIABASICAID"],
                PacienteId = (int)row["PACIENTEID"],
                TipoDeSangreId = ToInt(row["TIPODESANGREID"]),
                TabaquismoId = ToInt(row["TABAQUISMOID"]),
                AlcoholismoId = ToInt(row["ALCOHOLISMOID"]),
                Antecedentes = row["ANTECEDENTES"].ToString(),
                Exploracion = row["EXPLORACION"].ToString(),
                Interrogatorio = row["INTERROGATORIO"].ToString(),
                Alergias = row["ALERGIAS"].ToString(),
                FechaDeCreacion = ToDate(row["FECHADECREACION"]),
                IsDeleted = ToInt(row["ISDELETED"])
            };
        }

        /// <summary>
        /// The patient's first history, or null when it has none.
        /// </summary>
        public HistoriaBasica GetByPacienteId(int pacienteId)
        {
            // FIRST 1 with ORDER BY HISTORIABASICAID picks the lowest id among the patient's live
            // rows, which is the same order DeleteDuplicates keeps by.
            var table = Query("SELECT FIRST 1 * FROM TBL_HISTORIABASICA WHERE PACIENTEID = @PacienteId AND ISDELETED = 0 ORDER BY HISTORIABASICAID;",
                Parameter("@PacienteId", pacienteId));
            return table.Rows.Count > 0 ? Get(table.Rows[0]) : null;
        }

        /// <summary>
        /// A history with Id 0 has no row and is returned unchanged.
        /// </summary>
        public HistoriaBasica Save(HistoriaBasica historiaBasica)
        {
            // Null is accepted and handed back, so GetByPacienteId's result can be passed straight
            // in.
            if (historiaBasica == null || historiaBasica.Id == 0)
            {
                return historiaBasica;
            }

            // PACIENTEID is not in the SET list, so a save never moves a history to another
            // patient. An id of 0 for blood type, smoking or alcohol is written as NULL.
            Execute(@"UPDATE TBL_HISTORIABASICA SET TIPODESANGREID = @TipoDeSangreId, TABAQUISMOID = @TabaquismoId,
                        ALCOHOLISMOID = @AlcoholismoId, ANTECEDENTES = @Antecedentes, EXPLORACION = @Exploracion,
                        INTERROGATORIO = @Interrogatorio, ALERGIAS = @Alergias, ISDELETED = @IsDeleted
                      WHERE HISTORIABASICAID = @Id;",
                Parameter("@TipoDeSangreId", historiaBasica.TipoDeSangreId == 0 ? (object)null : historiaBasica.TipoDeSangreId),
                Parameter("@TabaquismoId", historiaBasica.TabaquismoId == 0 ? (object)null : historiaBasica.TabaquismoId),
                Parameter("@AlcoholismoId", historiaBasica.AlcoholismoId == 0 ? (object)null : historiaBasica.AlcoholismoId),
                Parameter("@Antecedentes", historiaBasica.Antecedentes),
                Parameter("@Exploracion", historiaBasica.Exploracion),
                Parameter("@Interrogatorio", historiaBasica.Interrogatorio),
                Parameter("@Alergias", historiaBasica.Alergias),
                Parameter("@IsDeleted", historiaBasica.IsDeleted),
                Parameter("@Id", historiaBasica.Id));

            return historiaBasica;
        }

        /// <summary>
        /// Keeps only the first history of each patient.
        /// </summary>
        public void DeleteDuplicates()
        {
            // The test ignores ISDELETED. For a patient with rows 4, 7 and 9, rows 7 and 9 are
            // removed and row 4 stays, even when row 4 is marked deleted.
            Execute(@"DELETE FROM TBL_HISTORIABASICA H WHERE EXISTS
                        (SELECT 1 FROM TBL_HISTORIABASICA O WHERE O.PACIENTEID = H.PACIENTEID AND O.HISTORIABASICAID < H.HISTORIABASICAID);");
        }
    }
}
