/*
 * Maps patient account movements in TBL_LEDGER, loading each one with its charge lines from
 * cargo_data_provider.Instance, and writes them back through DbHelper. Lookups by id or by values
 * return an empty Ledger rather than null, so callers test Id for 0. Save updates the movement and
 * then saves every charge line under the movement's id. Add inserts only the movement row, so its
 * lines are written by a later Save. Remove is a soft delete through Save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CV4.Core.Entities;
using FirebirdSql.Data.FirebirdClient;
using static CV4.Data.DataProvider.DbHelper;

namespace CV4.Data.DataProvider
{
    /// <summary>
    /// The patient's account movements (TBL_LEDGER) and the charge lines they carry
    /// (TBL_CARGO_LINEA.LEDGERID).
    /// </summary>
    public class LedgerDataProvider : BaseDataProvider<Ledger>
    {
        public override Ledger Get(DataRow row)
        {
            // LEDGERID is cast directly. DEBITO and CREDITO read NULL as 0, so every mapped
            // movement has both amounts set.
            var ledger = new Ledger
            {
                Id = (int)row["LEDGERID"],
                PacienteId = ToInt(row["PACIENTEID"]),
                ConsultaId = ToInt(row["CONSULTAID"]),
                ConceptoId = ToInt(row["CONCEPTOID"]),
                FormaPagoId = ToInt(row["FORMAPAGOID"]),
                Fecha = ToDate(row["FECHA"]),
                Debito = Convert.IsDBNull(row["DEBITO"]) ? 0 : Convert.ToDecimal(row["DEBITO"]),
                Credito = Convert.IsDBNull(row["CREDITO"]) ? 0 : Convert.ToDecimal(row["CREDITO"]),
                Observaciones = row["OBSERVACIONES"].ToString(),
                OldCargoId = ToInt(row["OLDCARGOID"]),
                FechaDeCreacion = ToDate(row["FECHADECREACION"]),
                IsDeleted = ToInt(row["ISDELETED"])
            };
            // Each mapped row makes one more call for its charge lines, so a List of n movements
            // makes n such calls.
            ledger.CargoLineas = cargo_data_provider.Instance.GetCargoLineas("LEDGERID", ledger.Id);
            return ledger;
        }

        /// <summary>
        /// The movement with this id, or an empty Ledger (Id 0).
        /// </summary>
        public override Ledger Get(int id)
        {
            // Unlike the list queries, this one does not filter on ISDELETED, so a soft-deleted
            // movement is still returned by id.
            return First("SELECT FIRST 1 * FROM TBL_LEDGER WHERE LEDGERID = @Id;", Parameter("@Id", id));
        }

        public override IList<Ledger> Get()
        {
            // Ordering by FECHA and then LEDGERID gives a stable order for movements on the same
            // date.
            return List("SELECT * FROM TBL_LEDGER WHERE ISDELETED = 0 ORDER BY FECHA, LEDGERID;");
        }

        public IList<Ledger> GetByPacienteId(int pacienteId)
        {
            return List("SELECT * FROM TBL_LEDGER WHERE PACIENTEID = @Id AND ISDELETED = 0 ORDER BY FECHA, LEDGERID;", Parameter("@Id", pacienteId));
        }

        public IList<Ledger> GetByConsultaId(int consultaId)
        {
            return List("SELECT * FROM TBL_LEDGER WHERE CONSULTAID = @Id AND ISDELETED = 0 ORDER BY FECHA, LEDGERID;", Parameter("@Id", consultaId));
        }

        /// <summary>
        /// The debit movement with these values, or an empty Ledger (Id 0).
        /// </summary>
        public Ledger Get(int conceptoId, int consultaId, decimal debito, DateTime fecha, int isDeleted, string observaciones, int pacienteId)
        {
            // IS NOT DISTINCT FROM lets NULL match NULL. A default fecha is sent as NULL by
            // FromDate and finds rows whose FECHA is NULL, and a null observaciones finds rows
            // whose OBSERVACIONES is NULL; plain = would match neither. Amounts are compared with
            // plain equality, and among equal rows the lowest LEDGERID wins.
            return First(@"SELECT FIRST 1 * FROM TBL_LEDGER WHERE CONCEPTOID = @ConceptoId AND CONSULTAID = @ConsultaId
                             AND DEBITO = @Importe AND FECHA IS NOT DISTINCT FROM @Fecha AND ISDELETED = @IsDeleted
                             AND OBSERVACIONES IS NOT DISTINCT FROM @Observaciones AND PACIENTEID = @PacienteId ORDER BY LEDGERID;",
                Parameter("@ConceptoId", conceptoId), Parameter("@ConsultaId", consultaId), Parameter("@Importe", debito),
                Parameter("@Fecha", FromDate(fecha)), Parameter("@IsDeleted", isDeleted),
                Parameter("@Observaciones", observaciones), Parameter("@PacienteId", pacienteId));
        }

        /// <summary>
        /// The payment (credit) movement with these values, or an empty Ledger (Id 0).
        /// </summary>
        public Ledger Get(int consultaId, decimal credito, DateTime fecha, int isDeleted, string observaciones, int pacienteId, int formaPagoId)
        {
            // Matches the same way as the debit lookup, but on CREDITO and FORMAPAGOID, and with
            // no CONCEPTOID condition.
            return First(@"SELECT FIRST 1 * FROM TBL_LEDGER WHERE CONSULTAID = @ConsultaId AND CREDITO = @Importe
                             AND FECHA IS NOT DISTINCT FROM @Fecha AND ISDELETED = @IsDeleted AND OBSERVACIONES IS NOT DISTINCT FROM @Observaciones
                             AND PACIENTEID = @PacienteId AND FORMAPAGOID = @FormaPagoId ORDER BY LEDGERID;",
                Parameter("@ConsultaId", consultaId), Parameter("@Importe", credito), Parameter("@Fecha", FromDate(fecha)),
                Parameter("@IsDeleted", isDeleted), Parameter("@Observaciones", observaciones),
                Parameter("@PacienteId", pacienteId), Parameter("@FormaPagoId", formaPagoId));
        }

        /// <summary>
        /// Writes the movement and its charge lines (a new line is added). A movement with Id 0
        /// has no row and is returned unchanged.
        /// </summary>
        public override Ledger Save(Ledger ledger)
        {
            // For a movement without an id, neither the movement nor its charge lines are written.
            if (ledger.Id == 0)
            {
                return ledger;
            }

            Execute(@"UPDATE TBL_LEDGER SET PACIENTEID = @PacienteId, CONSULTAID = @ConsultaId, CONCEPTOID = @ConceptoId,
                        FORMAPAGOID = @FormaPagoId, FECHA = @Fecha, DEBITO = @Debito, CREDITO = @Credito,
                        OBSERVACIONES = @Observaciones, OLDCARGOID = @OldCargoId, ISDELETED = @IsDeleted
                      WHERE LEDGERID = @Id;", Parameters(ledger));

            // Each line is stamped with this movement's id before it is saved, so any line in the
            // list ends up under this movement.
            foreach (var linea in ledger.CargoLineas)
            {
                linea.LedgerId = ledger.Id;
                cargo_data_provider.Instance.Save_CargoLinea(linea);
            }

            return ledger;
        }

        public override void Remove(Ledger ledger)
        {
            // Removing also re-saves the charge lines, since Save walks CargoLineas.
            ledger.IsDeleted = 1;
            Save(ledger);
        }

        public override Ledger Add(Ledger ledger)
        {
            // The new LEDGERID comes back through RETURNING. CargoLineas are not written here.
            ledger.Id = (int)Execute(@"INSERT INTO TBL_LEDGER (PACIENTEID, CONSULTAID, CONCEPTOID, FORMAPAGOID, FECHA, DEBITO, CREDITO, OBSERVACIONES, OLDCARGOID, ISDELETED)
                VALUES (@PacienteId, @ConsultaId, @ConceptoId, @FormaPagoId, @Fecha, @Debito, @Credito, @Observaciones, @OldCargoId, @IsDeleted)
                RETURNING LEDGERID;", Parameters(ledger));
            return ledger;
        }

        private Ledger First(string sql, params FbParameter[] parameters)
        {
            var table = Query(sql, parameters);
            // The empty Ledger has Id 0, which Save treats as having no row.
            return table.Rows.Count > 0 ? Get(table.Rows[0]) : new Ledger();
        }

        private static FbParameter[] Parameters(Ledger ledger)
        {
            // Zero ids such as a ConsultaId of 0 are written as 0, not NULL. Only Fecha's default
            // date becomes NULL.
            return new[]
            {
                Parameter("@PacienteId", ledger.PacienteId),
                Parameter("@ConsultaId", ledger.ConsultaId),
                Parameter("@ConceptoId", ledger.ConceptoId),
                Parameter("@FormaPagoId", ledger.FormaPagoId),
                Parameter("@Fecha", FromDate(ledger.Fecha)),
                Parameter("@Debito", ledger.Debito),
                Parameter("@Credito", ledger.Credito),
                Parameter("@Observaciones", ledger.Observaciones),
                Parameter("@OldCargoId", ledger.OldCargoId),
                Parameter("@IsDeleted", ledger.IsDeleted),
                Parameter("@Id", ledger.Id)
            };
        }
    }
}
