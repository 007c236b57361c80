/*
 * Checks the agenda and resource data providers against a live Firebird database. Appointments and
 * resources are inserted through TestData.Sql or the providers, loaded back for a doctor or a
 * receptionist, and compared by id. A generator is read with GEN_ID(…, 0), which returns its
 * current value without advancing it, so a new row's id can be matched to the last value issued.
 * LoadAppointments returns an adapter that still holds its connection, so each test closes that
 * connection after reading or updating.
 */
using System;
using System.Data;
using System.Linq;
using CV4.Core.Entities;
using CV4.Data.DataProvider;
using CV4.Data.Model;
using Xunit;

namespace CV4.Tests
{
    public class AgendaTests
    {
        private readonly AgendaDataProvider _agenda = new AgendaDataProvider();
        private readonly ResourceDataProvider _resources = new ResourceDataProvider();

        /// <summary>
        /// Reads the generator's current value; an increment of 0 leaves it unchanged, so calling
        /// this uses up no id. The name is concatenated into the SQL, so it must be a bare
        /// generator identifier.
        /// </summary>
        private static int Gen(string generator)
        {
            return Convert.ToInt32(TestData.Sql("SELECT GEN_ID(" + generator + ", 0) FROM RDB$DATABASE;"));
        }

        /// <summary>
        /// Inserts an appointment owned by usuarioId and returns its generated id through
        /// RETURNING. A null pacienteId stores an appointment with no patient, as a1, b1 and r1
        /// below are.
        /// </summary>
        private static int Appointment(int usuarioId, int? pacienteId = null)
        {
            return (int)TestData.Sql("INSERT INTO TBL_APPOINTMENT (USUARIOID, PACIENTEID, SUBJECT) VALUES (@p0, @p1, 'cita') RETURNING APPOINTMENTID;", usuarioId, pacienteId);
        }

        /// <summary>The appointments' ids; the adapter's connection, held for updates, is closed.</summary>
        private static int[] Ids(DataSetAdapter data)
        {
            data.Adapter.SelectCommand.Connection.Close();
            return Ids(data.DataSet.Tables["dt_tbl_appointment"], "APPOINTMENTID");
        }

        private static int[] Ids(DataTable table, string column)
        {
            // Casts each row's column value to int; a DBNull or non-Int32 value makes the cast
            // throw.
            return table.Rows.Cast<DataRow>().Select(r => (int)r[column]).ToArray();
        }

        [Fact]
        public void LoadAppointments_AdapterInsertGetsGeneratedId()
        {
            var medico = TestData.Medico();
            // A doctor with no receptionist loads the doctor's own appointments; the adapter that
            // comes back is reused below to insert a row through its insert command.
            var data = _agenda.LoadAppointments(medico, null, 0);
            var table = data.DataSet.Tables["dt_tbl_appointment"];
            var row = table.NewRow();
            row["USUARIOID"] = medico.Id;
            row["SUBJECT"] = "Revision";
            row["STARTDATE"] = new DateTime(2025, 2, 3, 9, 0, 0);
            row["ENDDATE"] = new DateTime(2025, 2, 3, 9, 30, 0);
            table.Rows.Add(row);
            // Update runs the insert for the added row, and the row is expected to receive the
            // generated APPOINTMENTID back.
            data.Adapter.Update(data.DataSet, "dt_tbl_appointment");
            data.Adapter.SelectCommand.Connection.Close();

            // The id written back must equal the generator's current value, so the insert drew the
            // latest id, and the stored subject must match.
            Assert.Equal(Gen("TBL_APPOINTMENT_ID_GEN"), (int)row["APPOINTMENTID"]);
            Assert.Equal("Revision", TestData.Sql("SELECT SUBJECT FROM TBL_APPOINTMENT WHERE APPOINTMENTID = @p0;", row["APPOINTMENTID"]));
        }

        [Fact]
        public void LoadAppointments_DoctorOwnLivePatients_ReceptionistOwnAndGranted()
        {
            Medico a = TestData.Medico(), b = TestData.Medico();
            var recepcionista = new Recepcionista { Id = TestData.User() };
            // The receptionist is granted doctor b only; doctor a stays outside her access.
            new PacienteAccesoDataProvider().Add(new PacienteAcceso { UsuarioId = recepcionista.Id, MedicoId = b.MedicoId });
            var dp = new PacienteDataProvider();
            // gone is a patient of doctor a that is removed straight away, so a3 refers to a
            // removed patient.
            var gone = TestData.Paciente(a, "");
            dp.Remove(dp.Get(gone.Id));
            // a1 has no patient, a2 a live patient of a and a3 the removed one; only a1 and a2 are
            // expected in a's agenda.
            int a1 = Appointment(a.Id), a2 = Appointment(a.Id, TestData.Paciente(a).Id), a3 = Appointment(a.Id, gone.Id);
            int b1 = Appointment(b.Id), r1 = Appointment(recepcionista.Id);

            Assert.Equal(new[] { a1, a2 }, Ids(_agenda.LoadAppointments(a, null, 0)).OrderBy(i => i));
            // The receptionist sees b's appointment, through her grant, and her own; a's
            // appointments are left out. Ids are sorted because load order is not relied on.
            Assert.Equal(new[] { b1, r1 }, Ids(_agenda.LoadAppointments(null, recepcionista, 0)).OrderBy(i => i));
            // GetAppointments, with no filter, still returns the removed patient's appointment, so
            // only LoadAppointments leaves it out.
            Assert.Contains(a3, Ids(_agenda.GetAppointments().dt_tbl_appointment, "APPOINTMENTID"));
        }

        [Fact]
        public void LoadResources_DoctorAndReceptionist()
        {
            Medico a = TestData.Medico(), b = TestData.Medico(), c = TestData.Medico();
            var recepcionista = new Recepcionista { Id = TestData.User() };
            new PacienteAccesoDataProvider().Add(new PacienteAcceso { UsuarioId = recepcionista.Id, MedicoId = b.MedicoId });
            int ra = _resources.Add(new Resource { UsuarioId = a.Id }).Id, rb = _resources.Add(new Resource { UsuarioId = b.Id }).Id;
            int rr = _resources.Add(new Resource { UsuarioId = recepcionista.Id }).Id;
            // Doctor c's resource is never granted to anyone and serves as the control for the
            // last assertion.
            _resources.Add(new Resource { UsuarioId = c.Id });

            // Without a receptionist, only the resource of the given user comes back.
            Assert.Equal(new[] { ra }, Ids(_agenda.LoadResources(null, a.Id).dt_tbl_resource, "UNIQUEID"));
            // For her own id the receptionist gets the granted doctor's resource followed by her
            // own. This comparison is unsorted, so the order counts.
            Assert.Equal(new[] { rb, rr }, Ids(_agenda.LoadResources(recepcionista, recepcionista.Id).dt_tbl_resource, "UNIQUEID"));
            // For a granted doctor's id, only that doctor's resource is returned; for c, who was
            // never granted, nothing is.
            Assert.Equal(new[] { rb }, Ids(_agenda.LoadResources(recepcionista, b.Id).dt_tbl_resource, "UNIQUEID"));
            Assert.Empty(_agenda.LoadResources(recepcionista, c.Id).dt_tbl_resource.Rows);
        }

        [Fact]
        public void Resource_AddSaveGetRemove()
        {
            var usuarioId = TestData.User();
            var resource = _resources.Add(new Resource { UsuarioId = usuarioId });
            Assert.Equal(Gen("TBL_RESOURCE_ID_GEN"), resource.Id);

            // The apostrophe is expected to be removed on save, as the comparison with "Dra.
            // OHara" below shows.
            resource.ResourceName = "Dra. O'Hara";
            resource.Color = 255;
            resource.Image = 2;
            resource.CustomerField1 = 1;
            _resources.Save(resource);
            var got = _resources.Get(resource.Id);
            // Image and CustomerField1 come back as bytes, so the expected values are boxed as
            // byte for the object comparison.
            Assert.Equal(new object[] { usuarioId, "Dra. OHara", 255, (byte)2, (byte)1 }, new object[] { got.UsuarioId, got.ResourceName, got.Color, got.Image, got.CustomerField1 });
            Assert.Equal(resource.Id, _resources.GetByUsuarioId(usuarioId).Id);

            _resources.Remove(resource);
            // After removal, Get returns an entity with Id 0 rather than null, while
            // GetByUsuarioId returns null.
            Assert.Equal(0, _resources.Get(resource.Id).Id);
            Assert.Null(_resources.GetByUsuarioId(usuarioId));
        }

        [Fact]
        public void UpdateGeneratorToLastResource_RestartsAtLastResource()
        {
            _resources.Add(new Resource { UsuarioId = TestData.User() });
            var last = _resources.Add(new Resource { UsuarioId = TestData.User() });
            // Restarting the sequence at 0 leaves the generator behind the ids already stored.
            TestData.Sql("ALTER SEQUENCE TBL_RESOURCE_ID_GEN RESTART WITH 0;");

            _resources.UpdateGeneratorToLastResource();

            // UpdateGeneratorToLastResource sets the generator to the highest resource id, so the
            // next Add receives last.Id + 1.
            Assert.Equal(last.Id, Gen("TBL_RESOURCE_ID_GEN"));
            Assert.Equal(last.Id + 1, _resources.Add(new Resource { UsuarioId = TestData.User() }).Id);
        }
    }
}
