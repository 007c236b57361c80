/*
 * Lists a patient's live sick leaves by start date and writes a single sick leave. Save chooses
 * INSERT or UPDATE by whether the Id is still 0, and the file works directly on DbHelper's Query
 * and Execute.
 */
using System.Collections.Generic;
using System.Data;
using CV4.Core.Entities;
using static CV4.Data.DataProvider.DbHelper;

namespace CV4.Data.DataProvider
{
    /// <summary>
    /// The patient's sick leaves (TBL_INCAPACIDAD).
    /// </summary>
    public class IncapacidadDataProvider
    {
        public List<Incapacidad> GetByPacienteId(int pacienteId)
        {
            var list = new List<Incapacidad>();
            // Rows come back with the earliest start date first. NULL dates map to the default
            // date through ToDate.
            foreach (DataRow row in Query("SELECT * FROM TBL_INCAPACIDAD WHERE PACIENTEID = @PacienteId AND ISDELETED = 0 ORDER BY FECHAINICIO;",
                         Parameter("@PacienteId", pacienteId)).Rows)
            {
                list.Add(new Incapacidad
                {
                    Id = (int)row["INCAPACIDADID"],
                    PacienteId = (int)row["PACIENTEID"],
                    FechaInicio = ToDate(row["FECHAINICIO"]),
                    FechaFin = ToDate(row["FECHAFIN"]),
                    Motivo = row["MOTIVO"].ToString(),
                    FechaDeCreacion = ToDate(row["FECHADECREACION"]),
                    IsDeleted = ToInt(row["ISDELETED"])
                });
            }

            return list;
        }

        /// <summary>
        /// A new sick leave (Id 0) is added; it is saved with its patient and has no other way in.
        /// </summary>
        public Incapacidad Save(Incapacidad incapacidad)
        {
            // One parameter set serves both statements. FromDate stores a default start or end
            // date as NULL.
            var parameters = new[]
            {
                Parameter("@PacienteId", incapacidad.PacienteId),
                Parameter("@FechaInicio", FromDate(incapacidad.FechaInicio)),
                Parameter("@FechaFin", FromDate(incapacidad.FechaFin)),
                Parameter("@Motivo", incapacidad.Motivo),
                Parameter("@IsDeleted", incapacidad.IsDeleted),
                Parameter("@Id", incapacidad.Id)
            };

            // Id 0 marks a sick leave not yet in the table. The RETURNING value becomes its Id, so
            // saving the same object again takes the UPDATE branch.
            if (incapacidad.Id == 0)
            {
                incapacidad.Id = (int)Execute(@"INSERT INTO TBL_INCAPACIDAD (PACIENTEID, FECHAINICIO, FECHAFIN, MOTIVO, ISDELETED)
                    VALUES (@PacienteId, @FechaInicio, @FechaFin, @Motivo, @IsDeleted) RETURNING INCAPACIDADID;", parameters);
            }
            else
            {
                Execute(@"UPDATE TBL_INCAPACIDAD SET PACIENTEID = @PacienteId, FECHAINICIO = @FechaInicio, FECHAFIN = @FechaFin,
                    MOTIVO = @Motivo, ISDELETED = @IsDeleted WHERE INCAPACIDADID = @Id;", parameters);
            }

            // The same instance is returned, with its Id filled in after an insert.
            return incapacidad;
        }
    }
}
