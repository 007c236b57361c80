/*
 * Tests PacienteDataProvider against the database: adding, saving and reading a patient with its
 * history and incapacidades, soft deletion, search lists filtered by access grants, numbering of
 * file numbers inside a consultorio, lookup dropdowns, and deletion through the background worker
 * class. Fixture doctors, patients and users come from TestData, and several results are checked
 * with direct SQL.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using CV4.Core.Entities;
using CV4.Data;
using CV4.Data.DataProvider;
using Xunit;

namespace CV4.Tests
{
    public class PacienteTests
    {
        private readonly PacienteDataProvider _dp = new PacienteDataProvider();

        [Fact]
        public void AddSaveGet_RoundTripsPatientHistoryAndIncapacidad()
        {
            var medico = TestData.Medico();
            var p = _dp.Add(new Paciente { MedicoId = medico.MedicoId, Nombre = "Luz", Apellido = "Mar" });
            // GEN_ID with a step of 0 reads the generator's current value without moving it, so
            // the id from Add must be the last one generated.
            Assert.Equal(Convert.ToInt32(TestData.Sql("SELECT GEN_ID(TBL_PACIENTE_ID_GEN, 0) FROM RDB$DATABASE;")), p.Id);
            // Add also creates the basic history row and links it to the new patient.
            Assert.True(p.HistoriaBasica.Id > 0);
            Assert.Equal(p.Id, p.HistoriaBasica.PacienteId);

            p = _dp.Get(p.Id);
            p.SegundoApellido = "Ruiz";
            // Quotes and "--" are removed when the patient is saved, so "O'Neil -- nota" is read
            // back as "ONeil  nota" with two spaces.
            p.InfoAdicional = "O'Neil -- nota";
            p.FechaDeNacimiento = new DateTime(1985, 3, 7);
            p.Cv3PacienteId = 40000;
            p.HistoriaBasica.TipoDeSangreId = 3;
            p.HistoriaBasica.Alergias = "Penicilina";
            p.Incapacidades.Add(new Incapacidad { PacienteId = p.Id, FechaInicio = new DateTime(2024, 5, 1), FechaFin = new DateTime(2024, 5, 3), Motivo = "Gripe" });
            // One Save call writes the patient, the history and the new incapacidad.
            _dp.Save(p);

            var got = _dp.Get(p.Id);
            Assert.Equal(new object[] { medico.MedicoId, "Luz", "Mar", "Ruiz", "ONeil  nota", new DateTime(1985, 3, 7), 40000 },
                new object[] { got.MedicoId, got.Nombre, got.Apellido, got.SegundoApellido, got.InfoAdicional, got.FechaDeNacimiento, got.Cv3PacienteId });
            Assert.Equal(3, got.HistoriaBasica.TipoDeSangreId);
            Assert.Equal("Penicilina", got.HistoriaBasica.Alergias);
            var incapacidad = Assert.Single(got.Incapacidades);
            Assert.Equal("Gripe", incapacidad.Motivo);
            Assert.Equal(new DateTime(2024, 5, 3), incapacidad.FechaFin);
        }

        [Fact]
        public void DefaultBirthDate_IsStoredAsNullAndReadBackAsDefault()
        {
            var p = _dp.Get(TestData.Paciente(TestData.Medico(), "").Id);
            // A default birth date is stored as NULL, and Get turns it back into the default date.
            Assert.IsType<DBNull>(TestData.Sql("SELECT FECHADENACIMIENTO FROM TBL_PACIENTE WHERE PACIENTEID = @p0;", p.Id));
            Assert.True(Functions.IsDefaultDate(p.FechaDeNacimiento));
        }

        [Fact]
        public void Remove_SoftDeletesPatientAndHistory()
        {
            var p = _dp.Get(TestData.Paciente(TestData.Medico(), "R-1").Id);
            _dp.Remove(p);

            // Get on a removed patient gives back an empty Paciente with Id 0, not null.
            Assert.Equal(0, _dp.Get(p.Id).Id);
            Assert.DoesNotContain(_dp.Get(), x => x.Id == p.Id);
            Assert.Equal(0, _dp.GetByNoExpediente("R-1").Id);
            // The row stays in the table with ISDELETED set to 1.
            Assert.Equal(1, Convert.ToInt32(TestData.Sql("SELECT ISDELETED FROM TBL_PACIENTE WHERE PACIENTEID = @p0;", p.Id)));
            Assert.Null(new HistoriaBasicaDataProvider().GetByPacienteId(p.Id));
        }

        [Fact]
        public void GetSearchList_OwnAndGrantedDoctorsPatientsOnly()
        {
            // Doctor a's Id is his user id, and MedicoId is his doctor id; grants connect a user
            // to a doctor.
            Medico a = TestData.Medico(), b = TestData.Medico(), c = TestData.Medico();
            Paciente pa = TestData.Paciente(a, ""), pb = TestData.Paciente(b, ""), pc = TestData.Paciente(c, ""), gone = TestData.Paciente(a, "");
            _dp.Remove(_dp.Get(gone.Id));
            var recepcionista = TestData.User();
            var acceso = new PacienteAccesoDataProvider();
            // User a may see doctor b's patients, and the receptionist may see only b's patients.
            // Patient c is never granted, and gone has been removed, so neither appears in any
            // result.
            acceso.Add(new PacienteAcceso { UsuarioId = a.Id, MedicoId = b.MedicoId });
            acceso.Add(new PacienteAcceso { UsuarioId = recepcionista, MedicoId = b.MedicoId });

            Assert.Equal(new[] { pa.Id, pb.Id }, SearchIds(a.Id));
            Assert.Equal(new[] { pb.Id }, SearchIds(recepcionista));
        }

        private int[] SearchIds(int usuarioId)
        {
            // The ids are sorted so the comparison does not depend on the query's row order.
            return _dp.GetSearchList(usuarioId).dt_paciente_search.Rows.Cast<DataRow>().Select(r => (int)r["PACIENTEID"]).OrderBy(i => i).ToArray();
        }

        [Fact]
        public void GetNextExpedienteNo_NumericMaxWithinConsultorio()
        {
            int consultorio = TestData.Consultorio();
            Medico d1 = TestData.Medico(consultorio), d2 = TestData.Medico(consultorio);
            // A doctor whose consultorio has no patients gets "CV-1".
            Assert.Equal("CV-1", _dp.GetNextExpedienteNo(d1.MedicoId));

            TestData.Paciente(d1, "CV-7");
            TestData.Paciente(d1, "CV-12");
            TestData.Paciente(d2, "CV-9");
            TestData.Paciente(d1, "A-500");
            TestData.Paciente(TestData.Medico(), "CV-99");
            _dp.Remove(_dp.Get(TestData.Paciente(d2, "CV-50").Id));

            // Only CV- numbers of live patients in this consultorio count, whichever of its
            // doctors asks. That leaves 7, 12 and 9: A-500 has another prefix, CV-99 is in another
            // consultorio, and CV-50 is deleted. So the next number is 12 + 1 = CV-13.
            Assert.Equal("CV-13", _dp.GetNextExpedienteNo(d2.MedicoId));
        }

        [Fact]
        public void GetPacientesWithOutExpedienteNo_NamedLiveUnnumberedOldestFirst()
        {
            var medico = TestData.Medico();
            var newer = TestData.Paciente(medico);
            var older = TestData.Paciente(medico, "");
            // Makes this patient's creation date older than the others, so the oldest-first order
            // can be checked.
            TestData.Sql("UPDATE TBL_PACIENTE SET FECHADECREACION = '2000-01-01' WHERE PACIENTEID = @p0;", older.Id);
            // A numbered patient, a patient with empty name fields, another doctor's patient and a
            // removed patient are all left out of the result.
            TestData.Paciente(medico, "N-1");
            TestData.Paciente(medico, "", "");
            TestData.Paciente(TestData.Medico());
            _dp.Remove(_dp.Get(TestData.Paciente(medico, "").Id));

            Assert.Equal(new[] { older.Id, newer.Id }, _dp.GetPacientesWithOutExpedienteNo(medico.MedicoId).Select(p => p.Id));
        }

        [Fact]
        public void GetByNoExpediente_MatchesCleanedNumber()
        {
            var p = TestData.Paciente(TestData.Medico(), "E-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Assert.Equal(p.Id, _dp.GetByNoExpediente(p.ExpedienteNo).Id);
            // A quote inserted into the number is removed before the lookup, so the patient still
            // matches.
            Assert.Equal(p.Id, _dp.GetByNoExpediente(p.ExpedienteNo.Insert(2, "'")).Id);
            Assert.Equal(0, _dp.GetByNoExpediente("E-none").Id);
        }

        [Fact]
        public void DropDowns_ComeFromTheLookupProcedures()
        {
            // Each lookup is checked for its row count and for the description of one id.
            AssertRow(_dp.GetTipoDeSangreDropDown(), 9, 3, "B+");
            AssertRow(_dp.GetTabaquismoDropDown(), 5, 4, "Fumador");
            AssertRow(_dp.GetAlcoholismoDropDown(), 5, 6, "No especificado");
        }

        private static void AssertRow(DataSet ds, int count, int id, string descripcion)
        {
            var rows = ds.Tables[0].Rows.Cast<DataRow>().ToList();
            Assert.Equal(count, rows.Count);
            Assert.Equal(descripcion, rows.Single(r => Convert.ToInt32(r["ID"]) == id)["DESCRIPCION"]);
        }

        [Fact]
        public void WorkerDelete_ClearsAndNotesFileNumberAndDeletes()
        {
            var medico = TestData.Medico(TestData.Consultorio());
            var p = _dp.Get(TestData.Paciente(medico, "CV-1").Id);
            p.InfoAdicional = "Alergico.";
            _dp.Save(p);

            Exception error = null;
            var done = new ManualResetEventSlim();
            // The worker class is given a BackgroundWorker that reports progress. Any exception in
            // DoWork is saved and asserted on this thread, and done is set in all cases so the
            // wait can end.
            var worker = new BackgroundWorker { WorkerReportsProgress = true };
            worker.DoWork += (s, e) =>
            {
                try { new PacienteDataProviderWorkerClass(new WorkInfo(p), worker).Delete(p.Id); }
                catch (Exception ex) { error = ex; }
                finally { done.Set(); }
            };
            worker.RunWorkerAsync();
            // Waits up to 30 seconds for the deletion to finish.
            Assert.True(done.Wait(30000));
            Assert.Null(error);

            Assert.Equal(0, _dp.Get(p.Id).Id);
            Assert.Equal("", TestData.Sql("SELECT EXPEDIENTENO FROM TBL_PACIENTE WHERE PACIENTEID = @p0;", p.Id));
            var info = (string)TestData.Sql("SELECT INFOADICIONAL FROM TBL_PACIENTE WHERE PACIENTEID = @p0;", p.Id);
            Assert.StartsWith("Alergico.", info);
            Assert.Contains("CV-1", info);
            Assert.Equal("CV-1", _dp.GetNextExpedienteNo(medico.MedicoId));
        }
    }
}
