/*
 * Maps visit rows of TBL_CONSULTA to Consulta objects and back. It builds on the base provider's
 * List helper and on DbHelper, which opens a connection for each statement. Reads skip
 * soft-deleted rows, and Remove does not delete a row but sets IsDeleted and goes through Save's
 * UPDATE. Add and Save share one parameter builder, so the column lists of the INSERT and the
 * UPDATE must stay in step with Parameters. Null dates read back as the default date and are
 * written back as NULL, so a round trip keeps NULL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CV4.Core.Entities;
using FirebirdSql.Data.FirebirdClient;
using static CV4.Data.DataProvider.DbHelper;

namespace CV4.Data.DataProvider
{
    /// <summary>
    /// The visits (TBL_CONSULTA).
    /// </summary>
    public class ConsultaDataProvider : BaseDataProvider<Consulta>
    {
        public override Consulta Get(DataRow row)
        {
            // CONSULTAID is cast directly and must be non-null. The other nullable columns go
            // through ToInt, ToDate and ToDecimal, which turn NULL into 0 or the default date. A
            // NULL MOTIVO becomes an empty string through DBNull's ToString.
            return new Consulta
            {
                Id = (int)row["CONSULTAID"],
                PacienteId = ToInt(row["PACIENTEID"]),
                MedicoId = ToInt(row["MEDICOID"]),
                FechaDeConsulta = ToDate(row["FECHADECONSULTA"]),
                Motivo = row["MOTIVO"].ToString(),
                Peso = ToDecimal(row["PESO"]),
                Talla = ToDecimal(row["TALLA"]),
                Temperatura = ToDecimal(row["TEMPERATURA"]),
                FrecuenciaCardiaca = ToInt(row["FRECUENCIACARDIACA"]),
                FrecuenciaRespiratoria = ToInt(row["FRECUENCIARESPIRATORIA"]),
                PresionSistolica = ToInt(row["PRESIONSISTOLICA"]),
                PresionDiastolica = ToInt(row["PRESIONDIASTOLICA"]),
                FechaDeCreacion = ToDate(row["FECHADECREACION"]),
                IsDeleted = ToInt(row["ISDELETED"])
            };
        }

        /// <summary>
        /// The visit with this id, or null.
        /// </summary>
        public override Consulta Get(int id)
        {
            // FirstOrDefault yields null when no row matches, and also when the row exists but has
            // ISDELETED = 1.
            return List("SELECT * FROM TBL_CONSULTA WHERE CONSULTAID = @Id AND ISDELETED = 0;", Parameter("@Id", id)).FirstOrDefault();
        }

        public override IList<Consulta> Get()
        {
            return List("SELECT * FROM TBL_CONSULTA WHERE ISDELETED = 0 ORDER BY CONSULTAID;");
        }

        /// <summary>
        /// The patient's visits, the latest first.
        /// </summary>
        public IList<Consulta> GetByPacienteId(int pacienteId)
        {
            // Visits on the same date fall back to id order, so of two visits on one day, the one
            // with the higher CONSULTAID comes first.
            return List("SELECT * FROM TBL_CONSULTA WHERE PACIENTEID = @Id AND ISDELETED = 0 ORDER BY FECHADECONSULTA DESC, CONSULTAID DESC;", Parameter("@Id", pacienteId));
        }

        /// <summary>
        /// Writes the visit. A visit with Id 0 has no row and is returned unchanged.
        /// </summary>
        public override Consulta Save(Consulta consulta)
        {
            // Only Add gives a visit its id, so an unsaved visit passed here writes nothing.
            if (consulta.Id == 0)
            {
                return consulta;
            }

            Execute(@"UPDATE TBL_CONSULTA SET PACIENTEID = @PacienteId, MEDICOID = @MedicoId, FECHADECONSULTA = @Fecha, MOTIVO = @Motivo,
                        PESO = @Peso, TALLA = @Talla, TEMPERATURA = @Temperatura, FRECUENCIACARDIACA = @FrecuenciaCardiaca,
                        FRECUENCIARESPIRATORIA = @FrecuenciaRespiratoria, PRESIONSISTOLICA = @PresionSistolica,
                        PRESIONDIASTOLICA = @PresionDiastolica, ISDELETED = @IsDeleted WHERE CONSULTAID = @Id;", Parameters(consulta));
            return consulta;
        }

        public override void Remove(Consulta consulta)
        {
            // With Id 0 the flag is set on the object, but Save writes nothing.
            consulta.IsDeleted = 1;
            Save(consulta);
        }

        public override Consulta Add(Consulta consulta)
        {
            // RETURNING makes ExecuteScalar hand back the new CONSULTAID, which is cast to int and
            // set on the same object that is returned.
            consulta.Id = (int)Execute(@"INSERT INTO TBL_CONSULTA (PACIENTEID, MEDICOID, FECHADECONSULTA, MOTIVO, PESO, TALLA, TEMPERATURA,
                    FRECUENCIACARDIACA, FRECUENCIARESPIRATORIA, PRESIONSISTOLICA, PRESIONDIASTOLICA, ISDELETED)
                VALUES (@PacienteId, @MedicoId, @Fecha, @Motivo, @Peso, @Talla, @Temperatura, @FrecuenciaCardiaca,
                    @FrecuenciaRespiratoria, @PresionSistolica, @PresionDiastolica, @IsDeleted) RETURNING CONSULTAID;", Parameters(consulta));
            return consulta;
        }

        private static decimal ToDecimal(object value)
        {
            // NULL reads as 0, so a missing weight and a weight of 0 look the same to callers.
            return Convert.IsDBNull(value) ? 0 : Convert.ToDecimal(value);
        }

        private static FbParameter[] Parameters(Consulta consulta)
        {
            // Fecha goes through FromDate, so the default date is stored as NULL. @Id is used only
            // by the WHERE clause of the UPDATE.
            return new[]
            {
                Parameter("@PacienteId", consulta.PacienteId),
                Parameter("@MedicoId", consulta.MedicoId),
                Parameter("@Fecha", FromDate(consulta.FechaDeConsulta)),
                Parameter("@Motivo", consulta.Motivo),
                Parameter("@Peso", consulta.Peso),
                Parameter("@Talla", consulta.Talla),
                Parameter("@Temperatura", consulta.Temperatura),
                Parameter("@FrecuenciaCardiaca", consulta.FrecuenciaCardiaca),
                Parameter("@FrecuenciaRespiratoria", consulta.FrecuenciaRespiratoria),
                Parameter("@PresionSistolica", consulta.PresionSistolica),
                Parameter("@PresionDiastolica", consulta.PresionDiastolica),
                Parameter("@IsDeleted", consulta.IsDeleted),
                Parameter("@Id", consulta.Id)
            };
        }
    }
}
