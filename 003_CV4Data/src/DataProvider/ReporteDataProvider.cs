/*
 * Maps report definitions with their category name and builds the ds_reporte sets that the printed
 * reports read. Every report method starts from Paciente, which makes a new dataset and fills
 * dt_paciente. It then merges one more query result into the table that report uses. The tables in
 * ds_reporte are created without columns, so Merge adds the query's columns and each table's
 * schema comes from its SQL. Remove sets the deletion flag and runs Save's update, and Add stores
 * the key that RETURNING hands back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CV4.Core.Entities;
using CV4.Data.DataSets;
using FirebirdSql.Data.FirebirdClient;
using static CV4.Data.DataProvider.DbHelper;

namespace CV4.Data.DataProvider
{
    /// <summary>
    /// The reports (TBL_REPORTE with their TBL_REPORTE_CATEGORIA) and the data each report prints.
    /// </summary>
    public class ReporteDataProvider : BaseDataProvider<Reporte>
    {
        /// <summary>
        /// The LEFT JOIN keeps a report whose category is missing. CATEGORIA is then null, which
        /// ToString in Get(DataRow) turns into an empty string.
        /// </summary>
        private const string Select = @"SELECT R.*, C.NOMBRE AS CATEGORIA FROM TBL_REPORTE R
                                        LEFT JOIN TBL_REPORTE_CATEGORIA C ON C.CATEGORIAID = R.CATEGORIAID ";

        public override Reporte Get(DataRow row)
        {
            return new Reporte
            {
                Id = (int)row["REPORTEID"],
                Nombre = row["NOMBRE"].ToString(),
                Categoria = new ReporteCategoria { Id = ToInt(row["CATEGORIAID"]), Nombre = row["CATEGORIA"].ToString() },
                FechaDeCreacion = ToDate(row["FECHADECREACION"]),
                IsDeleted = ToInt(row["ISDELETED"])
            };
        }

        /// <summary>
        /// The report with this id, or null.
        /// </summary>
        public override Reporte Get(int id)
        {
            return List(Select + "WHERE R.REPORTEID = @Id AND R.ISDELETED = 0;", Parameter("@Id", id)).FirstOrDefault();
        }

        public override IList<Reporte> Get()
        {
            // Ordered by category and then by id, so reports in the same category come out
            // together.
            return List(Select + "WHERE R.ISDELETED = 0 ORDER BY R.CATEGORIAID, R.REPORTEID;");
        }

        /// <summary>
        /// Writes the report. A report with Id 0 has no row and is returned unchanged.
        /// </summary>
        public override Reporte Save(Reporte reporte)
        {
            if (reporte.Id == 0)
            {
                return reporte;
            }

            Execute("UPDATE TBL_REPORTE SET CATEGORIAID = @CategoriaId, NOMBRE = @Nombre, ISDELETED = @IsDeleted WHERE REPORTEID = @Id;", Parameters(reporte));
            return reporte;
        }

        public override void Remove(Reporte reporte)
        {
            reporte.IsDeleted = 1;
            // With Id 0 this only flags the object, because Save returns before its update.
            Save(reporte);
        }

        public override Reporte Add(Reporte reporte)
        {
            reporte.Id = (int)Execute(@"INSERT INTO TBL_REPORTE (CATEGORIAID, NOMBRE, ISDELETED) VALUES (@CategoriaId, @Nombre, @IsDeleted)
                                        RETURNING REPORTEID;", Parameters(reporte));
            return reporte;
        }

        public ds_reporte ReportePacientes(int pacienteId)
        {
            // This report needs only the patient table, so Paciente's dataset is returned as is.
            return Paciente(pacienteId);
        }

        /// <summary>
        /// The patient and the basic history, with the names of its blood type, smoking and alcohol.
        /// </summary>
        public ds_reporte ReporteHistoriaClinica(int pacienteId)
        {
            var ds = Paciente(pacienteId);
            // The LEFT JOINs keep a history whose blood type, smoking or alcohol id has no match.
            // The matching name column is then null.
            ds.dt_historia_basica.Merge(Query(@"SELECT H.*, S.DESCRIPCION AS TIPODESANGRE, T.DESCRIPCION AS TABAQUISMO, A.DESCRIPCION AS ALCOHOLISMO
                FROM TBL_HISTORIABASICA H LEFT JOIN LK_TIPODESANGRE S ON S.TIPODESANGREID = H.TIPODESANGREID
                LEFT JOIN LK_TABAQUISMO T ON T.TABAQUISMOID = H.TABAQUISMOID LEFT JOIN LK_ALCOHOLISMO A ON A.ALCOHOLISMOID = H.ALCOHOLISMOID
                WHERE H.PACIENTEID = @Id AND H.ISDELETED = 0;", Parameter("@Id", pacienteId)));
            return ds;
        }

        /// <summary>
        /// The visit and its patient.
        /// </summary>
        public ds_reporte GetConsulta(int consultaId)
        {
            // A missing or deleted visit leaves consulta empty. Paciente is then queried with id
            // 0, and dt_consulta receives the empty result.
            var consulta = Query("SELECT * FROM TBL_CONSULTA WHERE CONSULTAID = @Id AND ISDELETED = 0;", Parameter("@Id", consultaId));
            var ds = Paciente(consulta.Rows.Count > 0 ? ToInt(consulta.Rows[0]["PACIENTEID"]) : 0);
            ds.dt_consulta.Merge(consulta);
            return ds;
        }

        public ds_reporte ReporteIncapacidad(int pacienteId)
        {
            var ds = Paciente(pacienteId);
            ds.dt_incapacidad.Merge(Query("SELECT * FROM TBL_INCAPACIDAD WHERE PACIENTEID = @Id AND ISDELETED = 0 ORDER BY FECHAINICIO, INCAPACIDADID;",
                Parameter("@Id", pacienteId)));
            return ds;
        }

        /// <summary>
        /// The patient's account movements from startDate to endDate, whole days, with the names
        /// of their concept (CONCEPTO) and payment form (FORMAPAGO).
        /// </summary>
        public ds_reporte ReporteEstadoDeCuenta(int pacienteId, DateTime startDate, DateTime endDate)
        {
            var ds = Paciente(pacienteId);
            // Start is cut to midnight, and the end is moved to midnight of the next day with a
            // strict less-than. An endDate at 15:30 on day D therefore becomes 00:00 on day D+1,
            // and every movement from day D is included.
            ds.dt_estado_de_cuenta.Merge(Query(@"SELECT L.*, C.DESCRIPCION AS CONCEPTO, F.DESCRIPCION AS FORMAPAGO FROM TBL_LEDGER L
                LEFT JOIN LK_CARGO_CONCEPTO C ON C.CONCEPTOID = L.CONCEPTOID LEFT JOIN LK_FORMA_PAGO F ON F.FORMAPAGOID = L.FORMAPAGOID
                WHERE L.PACIENTEID = @Id AND L.ISDELETED = 0 AND L.FECHA >= @Inicio AND L.FECHA < @Fin ORDER BY L.FECHA, L.LEDGERID;",
                Parameter("@Id", pacienteId), Parameter("@Inicio", startDate.Date), Parameter("@Fin", endDate.Date.AddDays(1))));
            return ds;
        }

        /// <summary>
        /// A new ds_reporte with the patient and the doctor's name (MEDICO) in dt_paciente.
        /// </summary>
        private static ds_reporte Paciente(int pacienteId)
        {
            var ds = new ds_reporte();
            // The LEFT JOIN keeps a patient with no doctor, whose MEDICO is then null. A deleted
            // or unknown patient leaves dt_paciente with no rows.
            ds.dt_paciente.Merge(Query(@"SELECT P.*, TRIM(M.NOMBRE || ' ' || M.APELLIDO || ' ' || COALESCE(M.SEGUNDOAPELLIDO, '')) AS MEDICO
                FROM TBL_PACIENTE P LEFT JOIN TBL_MEDICO M ON M.MEDICOID = P.MEDICOID WHERE P.PACIENTEID = @Id AND P.ISDELETED = 0;",
                Parameter("@Id", pacienteId)));
            return ds;
        }

        /// <summary>
        /// Categoria?.Id gives a null int? when Categoria is null, so Parameter receives null
        /// rather than 0.
        /// </summary>
        private static FbParameter[] Parameters(Reporte reporte)
        {
            return new[]
            {
                Parameter("@CategoriaId", reporte.Categoria?.Id),
                Parameter("@Nombre", reporte.Nombre),
                Parameter("@IsDeleted", reporte.IsDeleted),
                Parameter("@Id", reporte.Id)
            };
        }
    }
}
