/*
 * Checks that the 4012 post-update step copies old charges from TBL_CARGO and their lines into
 * TBL_LEDGER. Each test first inserts its own charges, lines and ledger rows through TestData,
 * then runs UpdateSqlDataProvider.ProcedureCreatePostRequirements(4012), then reads the tables
 * back with SQL counts. The first test runs the step twice on a paid charge and a pending charge
 * and expects each to be moved only once. The second test gives a charge that is already marked as
 * moved, and expects its lines to be linked to ledger rows that already exist instead of new ones.
 */
using System;
using CV4.Data;
using CV4.Data.DataProvider;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

namespace CV4.Tests
{
    public class LedgerMigrationTests
    {
        private static readonly DateTime Cargado = new DateTime(2020, 5, 4, 10, 0, 0);
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh random patient id;
        /// the rows it inserts stay apart from those of other tests in the same database.
        /// </summary>
        private readonly int _paciente = new Random().Next(100000, 900000);

        /// <summary>
        /// Inserts one charge with consulta 7, tipo 2 and forma de pago 3, plus one TBL_CARGO_LINEA
        /// row for each amount given, and returns the new CARGOID. A needsMove of 0 is written as
        /// NULL, not as 0.
        /// </summary>
        private int Cargo(int pagado, object cobro, int needsMove, int isMoved, params decimal[] lineas)
        {
            var id = TestData.Int(@"INSERT INTO TBL_CARGO (PACIENTEID, CONSULTAID, CARGO_TIPOID, FORMAPAGOID, FECHADECARGO, FECHADECOBRO,
                OBSERVACIONES, PAGADO, NEEDSMOVE, ISMOVED) VALUES (@p0, 7, 2, 3, @p1, @p2, 'obs', @p3, @p4, @p5) RETURNING CARGOID",
                _paciente, Cargado, cobro, pagado, needsMove == 0 ? null : (object)needsMove, isMoved);
            foreach (var total in lineas)
                TestData.Sql("INSERT INTO TBL_CARGO_LINEA (CARGOID, DESCRIPCION, TOTAL) VALUES (@p0, 'linea', @p1)", id, total);
            return id;
        }

        private static int Ledgers(int cargo) => TestData.Int("SELECT COUNT(*) FROM TBL_LEDGER WHERE OLDCARGOID = @p0", cargo);

        [Fact]
        public void Update4012_MovesChargesIntoTheLedgerOnce()
        {
            // A paid charge with lines of 100 and 50, so both its debit and its credit are
            // expected to be 150.
            var pagado = Cargo(1, Cargado.AddDays(1), 0, 0, 100m, 50m);
            TestData.Sql("INSERT INTO TBL_CARGO_LINEA (CARGOID, DESCRIPCION, TOTAL, ISDELETED) VALUES (@p0, 'borrada', 999, 1)", pagado);
            var pendiente = Cargo(0, null, 0, 0, 80m);

            var update = new UpdateSqlDataProvider();
            Assert.True(update.ProcedureCreatePostRequirements(4012));
            update.ProcedureCreatePostRequirements(4012);

            // The debit row takes its CONCEPTOID (2) from the charge's CARGO_TIPOID. The credit
            // row checked next takes FORMAPAGOID 3 and uses FECHADECOBRO as its date.
            var debito = TestData.Int("SELECT LEDGERID FROM TBL_LEDGER WHERE OLDCARGOID = @p0 AND DEBITO = 150 AND CONCEPTOID = 2 AND PACIENTEID = @p1",
                pagado, _paciente);
            Assert.Equal(1, TestData.Int("SELECT COUNT(*) FROM TBL_LEDGER WHERE OLDCARGOID = @p0 AND CREDITO = 150 AND FORMAPAGOID = 3 AND FECHA = @p1",
                pagado, Cargado.AddDays(1)));
            Assert.Equal(2, Ledgers(pagado));
            // Both live lines of the paid charge now point at its debit row.
            Assert.Equal(2, TestData.Int("SELECT COUNT(*) FROM TBL_CARGO_LINEA WHERE CARGOID = @p0 AND LEDGERID = @p1", pagado, debito));
            Assert.Equal(0, TestData.Int("SELECT COUNT(*) FROM TBL_CARGO_LINEA WHERE CARGOID = @p0 AND ISDELETED = 1", pagado));

            // An unpaid charge gets only a debit of 80 and a zero credit, so it has one ledger
            // row, not two.
            Assert.Equal(1, Ledgers(pendiente));
            Assert.Equal(1, TestData.Int("SELECT COUNT(*) FROM TBL_LEDGER WHERE OLDCARGOID = @p0 AND DEBITO = 80 AND CREDITO = 0", pendiente));
            Assert.Equal(2, TestData.Int("SELECT COUNT(*) FROM TBL_CARGO WHERE CARGOID IN (@p0, @p1) AND ISMOVED = 1", pagado, pendiente));
            // TestData.Sql returns DBNull.Value for a NULL column, so the pending charge's
            // collection date is still empty after the move.
            Assert.Equal(DBNull.Value, TestData.Sql("SELECT FECHADECOBRO FROM TBL_CARGO WHERE CARGOID = @p0", pendiente));
        }

        [Fact]
        public void Update4012_LinksLinesOfAMovedChargeToItsExistingLedgerEntries()
        {
            // NEEDSMOVE 1 and ISMOVED 1 mark this charge as already moved. The two ledger rows
            // inserted next stand for its earlier move and carry no OLDCARGOID yet.
            var cargo = Cargo(1, Cargado.AddDays(1), 1, 1, 100m, 50m);
            var debito = TestData.Int(@"INSERT INTO TBL_LEDGER (PACIENTEID, CONSULTAID, CONCEPTOID, FECHA, DEBITO, OBSERVACIONES)
                VALUES (@p0, 7, 2, @p1, 150, 'obs') RETURNING LEDGERID", _paciente, Cargado);
            var credito = TestData.Int(@"INSERT INTO TBL_LEDGER (PACIENTEID, CONSULTAID, FORMAPAGOID, FECHA, CREDITO, OBSERVACIONES)
                VALUES (@p0, 7, 3, @p1, 150, 'obs') RETURNING LEDGERID", _paciente, Cargado.AddDays(1));

            new UpdateSqlDataProvider().ProcedureCreatePostRequirements(4012);

            Assert.Equal(2, TestData.Int("SELECT COUNT(*) FROM TBL_CARGO_LINEA WHERE CARGOID = @p0 AND LEDGERID = @p1", cargo, debito));
            Assert.Equal(2, TestData.Int("SELECT COUNT(*) FROM TBL_LEDGER WHERE LEDGERID IN (@p0, @p1) AND OLDCARGOID = @p2", debito, credito, cargo));
            Assert.Equal(2, Ledgers(cargo));
        }
    }
}
