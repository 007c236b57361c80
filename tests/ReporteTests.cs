/*
 * Tests ReporteService: the report datasets are filled from a fixture patient's history,
 * incapacidades, consulta and ledger rows, and reports are looked up by category after being saved
 * and removed.
 */
using System;
using System.Data;
using System.Linq;
using CV4.Core.Entities;
using CV4.Services;
using Xunit;

namespace CV4.Tests
{
    public class ReporteTests
    {
        private readonly ReporteService _service = new ReporteService();

        [Fact]
        public void Reports_FillTheirTablesFromThePatientsData()
        {
            var p = TestData.Paciente(TestData.Medico());
            TestData.Sql("UPDATE TBL_HISTORIABASICA SET ANTECEDENTES = 'Asma', TIPODESANGREID = 3, TABAQUISMOID = 1 WHERE PACIENTEID = @p0;", p.Id);
            TestData.Sql("INSERT INTO TBL_INCAPACIDAD (PACIENTEID, MOTIVO) VALUES (@p0, 'Gripe');", p.Id);
            // A deleted incapacidad must not appear; the incapacidad report is expected to have
            // exactly one row.
            TestData.Sql("INSERT INTO TBL_INCAPACIDAD (PACIENTEID, MOTIVO, ISDELETED) VALUES (@p0, 'Borrada', 1);", p.Id);
            var consulta = TestData.Int("INSERT INTO TBL_CONSULTA (PACIENTEID, MOTIVO) VALUES (@p0, 'Tos') RETURNING CONSULTAID;", p.Id);
            const string ledger = "INSERT INTO TBL_LEDGER (PACIENTEID, CONCEPTOID, FORMAPAGOID, FECHA, DEBITO) VALUES (@p0, 1, 2, @p1, @p2);";
            // A movement at 18:30 on June 30 must fall inside a range that ends on June 30 at
            // midnight, so the end date covers that whole day. The July 1 movement must fall
            // outside it.
            TestData.Sql(ledger, p.Id, new DateTime(2024, 6, 30, 18, 30, 0), 100m);
            TestData.Sql(ledger, p.Id, new DateTime(2024, 7, 1), 200m);

            Assert.Equal("Gregorio Casa", Single(_service.ReportePacientes(p.Id).dt_paciente)["MEDICO"]);
            var historia = _service.ReporteHistoriaClinica(p.Id);
            Assert.Equal(p.Id, Single(historia.dt_paciente)["PACIENTEID"]);
            var h = Single(historia.dt_historia_basica);
            // TIPODESANGREID 3 reads as "B+" and TABAQUISMOID 1 as "No fumador". ALCOHOLISMO was
            // never set, so it is DBNull.
            Assert.Equal(new object[] { "Asma", "B+", "No fumador", DBNull.Value }, new[] { h["ANTECEDENTES"], h["TIPODESANGRE"], h["TABAQUISMO"], h["ALCOHOLISMO"] });
            var visita = _service.GetConsulta(consulta);
            Assert.Equal("Tos", Single(visita.dt_consulta)["MOTIVO"]);
            Assert.Equal("Ana", Single(visita.dt_paciente)["NOMBRE"]);
            var incapacidad = _service.ReporteIncapacidad(p.Id);
            Assert.Equal("Gripe", Single(incapacidad.dt_incapacidad)["MOTIVO"]);
            Assert.Single(incapacidad.dt_paciente.Rows);
            // The range starts at 9:00 on June 1 and ends on June 30, so only the 100 debit is
            // expected.
            var cuenta = _service.ReporteEstadoDeCuenta(p.Id, new DateTime(2024, 6, 1, 9, 0, 0), new DateTime(2024, 6, 30));
            var l = Single(cuenta.dt_estado_de_cuenta);
            // CONCEPTOID 1 and FORMAPAGOID 2 come back as their list names.
            Assert.Equal(new object[] { 100m, "Consulta", "Tarjeta" }, new[] { l["DEBITO"], l["CONCEPTO"], l["FORMAPAGO"] });
            Assert.Single(cuenta.dt_paciente.Rows);
        }

        [Fact]
        public void GetByCategoriaId_ReturnsOnlyThatCategorysReports()
        {
            var categoria = new ReporteCategoria { Id = TestData.Int("INSERT INTO TBL_REPORTE_CATEGORIA (NOMBRE) VALUES ('Prueba') RETURNING CATEGORIAID;") };
            var a = _service.Save(new Reporte { Nombre = "A", Categoria = categoria });
            var b = _service.Save(new Reporte { Nombre = "B", Categoria = categoria });
            // A removed report is left out of its category and Get returns null for it.
            _service.Remove(a);

            Assert.Equal(new[] { "B" }, _service.GetByCategoriaId(categoria.Id).Select(x => x.Nombre));
            // Category 2 is expected to hold only the "Consulta" report.
            Assert.Equal(new[] { "Consulta" }, _service.GetByCategoriaId(2).Select(x => x.Nombre));
            Assert.Equal("Prueba", _service.Get(b.Id).Categoria.Nombre);
            Assert.Null(_service.Get(a.Id));
        }

        /// <summary>
        /// Fails the test unless the table has exactly one row, and returns that row.
        /// </summary>
        private static DataRow Single(DataTable table)
        {
            return Assert.Single(table.Rows.Cast<DataRow>());
        }
    }
}
