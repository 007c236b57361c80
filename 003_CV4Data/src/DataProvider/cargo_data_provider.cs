/*
 * Supports moving old charges into the ledger. It picks charges still to be moved, or charges with
 * lines that still lack a ledger movement, loads each with its lines, and writes charges and lines
 * back. A single lazily created instance is exposed through Instance. Each charge's lines are read
 * with one extra query per charge. Save_Cargo overwrites all its listed columns, so callers set
 * IsMoved on a loaded Cargo and save it, and line saves insert or update depending on Id.
 */
using System.Collections.Generic;
using System.Data;
using CV4.Core.Entities;
using static CV4.Data.DataProvider.DbHelper;

namespace CV4.Data.DataProvider
{
    /// <summary>
    /// The charges of the old accounts (TBL_CARGO) and their lines (TBL_CARGO_LINEA), read and
    /// marked by the move into the ledger.
    /// </summary>
    public class cargo_data_provider
    {
        private static cargo_data_provider _instance;

        public static cargo_data_provider Instance
        {
            // The ?? creates the instance only while _instance is null and keeps it, so later
            // reads get the same object.
            get { return _instance ?? (_instance = new cargo_data_provider()); }
        }

        /// <summary>
        /// The charges marked to move and not moved yet, with their lines.
        /// </summary>
        public List<Cargo> GetCargosToMove()
        {
            // A null ISMOVED counts as not moved, so a charge whose flag was never filled in is
            // still picked up.
            return GetCargos("SELECT * FROM TBL_CARGO WHERE NEEDSMOVE = 1 AND (ISMOVED = 0 OR ISMOVED IS NULL) ORDER BY CARGOID;");
        }

        /// <summary>
        /// The charges that still have a line without its ledger movement.
        /// </summary>
        public List<Cargo> GetCargosWithoutLedgerToFix()
        {
            // Only undeleted lines with a null LEDGERID count. The charge itself is not filtered
            // on its deleted or moved flags.
            return GetCargos(@"SELECT * FROM TBL_CARGO C WHERE EXISTS (SELECT 1 FROM TBL_CARGO_LINEA L
                                 WHERE L.CARGOID = C.CARGOID AND L.LEDGERID IS NULL AND L.ISDELETED = 0) ORDER BY C.CARGOID;");
        }

        public Cargo Save_Cargo(Cargo cargo)
        {
            // Every listed column is written, so fields left unloaded on the Cargo replace the
            // stored values. FECHADECREACION is not among them.
            Execute(@"UPDATE TBL_CARGO SET PACIENTEID = @PacienteId, CONSULTAID = @ConsultaId, CARGO_TIPOID = @CargoTipoId,
                        FORMAPAGOID = @FormaPagoId, FECHADECARGO = @FechaDeCargo, FECHADECOBRO = @FechaDeCobro,
                        OBSERVACIONES = @Observaciones, PAGADO = @Pagado, ISMOVED = @IsMoved, ISDELETED = @IsDeleted
                      WHERE CARGOID = @Id;",
                Parameter("@PacienteId", cargo.PacienteId), Parameter("@ConsultaId", cargo.ConsultaId),
                Parameter("@CargoTipoId", cargo.CargoTipoId), Parameter("@FormaPagoId", cargo.FormaPagoId),
                Parameter("@FechaDeCargo", FromDate(cargo.FechaDeCargo)), Parameter("@FechaDeCobro", FromDate(cargo.FechaDeCobro)),
                Parameter("@Observaciones", cargo.Observaciones), Parameter("@Pagado", cargo.Pagado),
                Parameter("@IsMoved", cargo.IsMoved), Parameter("@IsDeleted", cargo.IsDeleted), Parameter("@Id", cargo.Id));
            return cargo;
        }

        internal List<CargoLinea> GetCargoLineas(string column, int id)
        {
            var lineas = new List<CargoLinea>();
            // column is joined into the SQL text while id is bound. GetCargos passes CARGOID.
            foreach (DataRow row in Query("SELECT * FROM TBL_CARGO_LINEA WHERE ISDELETED = 0 AND " + column + " = @Id ORDER BY CARGOLINEAID;",
                         Parameter("@Id", id)).Rows)
            {
                lineas.Add(new CargoLinea
                {
                    Id = (int)row["CARGOLINEAID"],
                    CargoId = ToInt(row["CARGOID"]),
                    LedgerId = ToInt(row["LEDGERID"]),
                    Descripcion = row["DESCRIPCION"].ToString(),
                    Total = System.Convert.ToDecimal(row["TOTAL"]),
                    FechaDeCreacion = ToDate(row["FECHADECREACION"]),
                    IsDeleted = ToInt(row["ISDELETED"])
                });
            }

            return lineas;
        }

        /// <summary>
        /// Writes a charge line; a new one (Id 0) is added.
        /// </summary>
        internal void Save_CargoLinea(CargoLinea linea)
        {
            // A zero CargoId or LedgerId is sent as null, so a line with no ledger movement keeps
            // LEDGERID null and GetCargosWithoutLedgerToFix still finds it. The object cast gives
            // both branches of each conditional the same type.
            var parameters = new[]
            {
                Parameter("@CargoId", linea.CargoId == 0 ? (object)null : linea.CargoId),
                Parameter("@LedgerId", linea.LedgerId == 0 ? (object)null : linea.LedgerId),
                Parameter("@Descripcion", linea.Descripcion), Parameter("@Total", linea.Total),
                Parameter("@IsDeleted", linea.IsDeleted), Parameter("@Id", linea.Id)
            };
            // Id 0 means the line is not stored yet. The generated key is written back to
            // linea.Id, so saving the same object again updates it instead of inserting a second
            // row.
            if (linea.Id == 0)
            {
                linea.Id = (int)Execute(@"INSERT INTO TBL_CARGO_LINEA (CARGOID, LEDGERID, DESCRIPCION, TOTAL, ISDELETED)
                    VALUES (@CargoId, @LedgerId, @Descripcion, @Total, @IsDeleted) RETURNING CARGOLINEAID;", parameters);
            }
            else
            {
                Execute(@"UPDATE TBL_CARGO_LINEA SET CARGOID = @CargoId, LEDGERID = @LedgerId, DESCRIPCION = @Descripcion,
                    TOTAL = @Total, ISDELETED = @IsDeleted WHERE CARGOLINEAID = @Id;", parameters);
            }
        }

        private List<Cargo> GetCargos(string sql)
        {
            var cargos = new List<Cargo>();
            foreach (DataRow row in Query(sql).Rows)
            {
                var cargo = new Cargo
                {
                    Id = (int)row["CARGOID"],
                    PacienteId = ToInt(row["PACIENTEID"]),
                    ConsultaId = ToInt(row["CONSULTAID"]),
                    CargoTipoId = ToInt(row["CARGO_TIPOID"]),
                    FormaPagoId = ToInt(row["FORMAPAGOID"]),
                    FechaDeCargo = ToDate(row["FECHADECARGO"]),
                    FechaDeCobro = ToDate(row["FECHADECOBRO"]),
                    Observaciones = row["OBSERVACIONES"].ToString(),
                    Pagado = ToInt(row["PAGADO"]),
                    IsMoved = ToInt(row["ISMOVED"]),
                    FechaDeCreacion = ToDate(row["FECHADECREACION"]),
                    IsDeleted = ToInt(row["ISDELETED"])
                };
                // Each charge adds one query for its lines, so ten charges mean eleven queries in
                // all.
                cargo.CargoLineas = GetCargoLineas("CARGOID", cargo.Id);
                cargos.Add(cargo);
            }

            return cargos;
        }
    }
}
