/*
 * Service-level tests, each on fresh TestData fixtures. They cover patient pictures, search lists
 * and file numbers; doctor, receptionist and user access grants; module access control; the
 * ledger, consultas, vaccines and the log; the agenda setting; licence and connectivity checks at
 * start-up; and vital-sign validation. Tests that change shared settings put them back in a
 * finally block.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using CV4.Core;
using CV4.Core.Entities;
using CV4.Core.Enums;
using CV4.Data;
using CV4.Services;
using CV4.Services.Validation;
using CV4.Services.Validation.Interfaces;
using CV4.Services.Validation.Validators;
using Xunit;
using AccessControlModulesEnum = CV4.Core.Enums.AccessControlModule.AccessControlModulesEnum;

namespace CV4.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void PacienteService_PictureIsSavedFoundAndRemovedOnDiskAndInTheDatabase()
        {
            var service = new PacienteService();
            var paciente = TestData.Paciente(TestData.Medico());
            // The pictures folder is created first because SavePictureFile copies the source file
            // into it.
            var folder = PacienteService.GetPictureFilePath();
            Directory.CreateDirectory(folder);
            var source = Path.GetTempFileName();
            var fileName = "p" + paciente.Id + ".jpg";

            service.SavePictureFile(paciente.Id, fileName, source);
            service.SavePictureDatabase(paciente.Id, fileName);
            // Cv3FotoExists becomes true once the file name is stored for the patient.
            Assert.True(service.Cv3FotoExists(paciente.Id));
            Assert.Equal(fileName, service.GetPictureFileNameOnly(paciente.Id));
            Assert.True(File.Exists(service.GetPictureFullPath(paciente.Id)));

            // Removing the patient also deletes its picture file.
            service.Remove(service.Get(paciente.Id));
            Assert.False(File.Exists(Path.Combine(folder, fileName)));
            Assert.Equal(0, service.Get(paciente.Id).Id);
            // Creates a 1x1 placeholder if it is not there; GetPictureFullPath returns it for a
            // file name that does not exist.
            if (!File.Exists(folder + "Foto_NotFound.jpg")) new Bitmap(1, 1).Save(folder + "Foto_NotFound.jpg", ImageFormat.Jpeg);
            Assert.Equal(folder + "Foto_NotFound.jpg", service.GetPictureFullPath("missing.jpg"));

            var other = TestData.Paciente(TestData.Medico());
            service.SavePictureDatabase(other.Id, "gone.jpg");
            // RemovePictureDatabase clears only the stored name. The file "gone.jpg" was never
            // written.
            service.RemovePictureDatabase(other.Id);
            Assert.False(service.Cv3FotoExists(other.Id));
            File.Delete(source);
        }

        [Fact]
        public void PacienteService_NameSearchListDropdownsAndNextFileNumber()
        {
            var service = new PacienteService();
            var medico = TestData.Medico(TestData.Consultorio());
            var paciente = TestData.Paciente(medico, "CV-4");

            Assert.Equal("Ana Lopez", service.GetPacienteFullName(paciente.Id));
            Assert.Equal(new[] { paciente.Id }, service.GetSearchList(medico.Id).dt_paciente_search.Rows.Cast<DataRow>().Select(r => (int)r["PACIENTEID"]));
            // The gender list has a blank entry, then F and M.
            Assert.Equal(new[] { "", "F", "M" }, service.GetGeneroDropDown().Tables[0].Rows.Cast<DataRow>().Select(r => r["GENEROID"]));
            Assert.NotEmpty(service.GetTipoDeSangreDropDown().Tables[0].Rows);
            // The only number in the consultorio is CV-4, so the next one is CV-5.
            Assert.Equal("CV-5", service.GetNextExpedienteNo(medico.MedicoId));
        }

        [Fact]
        public void AssignExpedienteNo_NumbersTheDoctorsPatientsThatHaveNone()
        {
            var medico = TestData.Medico(TestData.Consultorio());
            TestData.Paciente(medico, "CV-3");
            // Patient a has an empty number and b has the default; both are numbered after the
            // existing CV-3.
            int a = TestData.Paciente(medico, "").Id, b = TestData.Paciente(medico).Id;
            // The worker class needs a BackgroundWorker, but AssignExpedienteNo is called directly
            // on this thread.
            var worker = new MedicoDpWorkerClassService(new WorkInfoMedico { Medico = medico }, new BackgroundWorker());

            Assert.True(worker.AssignExpedienteNo(medico.MedicoId));
            var service = new PacienteService();
            // The numbers are sorted because the order in which a and b are numbered is not
            // checked.
            Assert.Equal(new[] { "CV-4", "CV-5" }, new[] { a, b }.Select(id => service.Get(id).ExpedienteNo).OrderBy(n => n));
        }

        [Fact]
        public void MedicoService_ByUserFileNumberSettingAccessListsAndCounts()
        {
            var service = new MedicoService();
            Medico a = TestData.Medico(), b = TestData.Medico();
            TestData.Paciente(a);
            a.MedicoNo = "M-" + a.MedicoId;
            service.Save(a);

            Assert.Equal(a.MedicoId, service.GetByUsuarioId(a.Id).MedicoId);
            // Automatic numbering is off until the doctor's user has an Expediente setting with
            // value '1'.
            Assert.False(service.AutoGenerateExpedienteNo(a.MedicoId));
            TestData.Sql("INSERT INTO TBL_CONFIG_USUARIO (USUARIOID, CATEGORIAID, VALOR) VALUES (@p0, @p1, '1');", a.Id, (int)ConfigUsuarioCategoria.Expediente);
            Assert.True(service.AutoGenerateExpedienteNo(a.MedicoId));

            // Gives doctor a's user access to doctor b's files.
            new UsuarioService().AddUsuarioAcceso(a.Id, b.MedicoId);
            Assert.Equal(new[] { b.MedicoId }, service.GetMedicoAcceso(a.MedicoId).Select(m => m.MedicoId));
            // The no-access list leaves out both the doctor who was granted and the doctor
            // himself.
            Assert.DoesNotContain(service.GetMedicoNoAcceso(a.MedicoId), m => m.MedicoId == b.MedicoId || m.MedicoId == a.MedicoId);
            service.DeleteMedicoAccessAll(a.MedicoId);
            Assert.Empty(service.GetMedicoAcceso(a.MedicoId));
            // After all grants are deleted, doctor b is back in the no-access list.
            Assert.Contains(service.GetMedicoNoAcceso(a.MedicoId), m => m.MedicoId == b.MedicoId);

            // MedicoNoExists is true when a doctor other than the given id already has the number,
            // and false when the only holder is that same doctor.
            Assert.True(service.MedicoNoExists(a.MedicoNo, b.MedicoId));
            Assert.False(service.MedicoNoExists(a.MedicoNo, a.MedicoId));
            Assert.Equal(1, service.GetnumeroDePacientes(a.MedicoId));
        }

        [Fact]
        public void RecepcionistaService_SavesTheUserFirstThenTheReceptionist_AndRemovesBoth()
        {
            var service = new RecepcionistaService();
            var usuarios = new UsuarioService();
            var medico = TestData.Medico();
            var nombre = "r" + Guid.NewGuid().ToString("N").Substring(0, 12);
            // Save creates the user first and then the receptionist, so both Id and
            // RecepcionistaId are filled.
            var recepcionista = service.Save(new Recepcionista { Nombre = "Rosa", Apellido = "Diaz", NombreDeUsuario = nombre, Contrasena = "uno", UsuarioTipo = UsuarioTipo.Recepcionista });

            Assert.True(recepcionista.Id > 0 && recepcionista.RecepcionistaId > 0);
            Assert.Equal(recepcionista.Id, usuarios.Get(nombre, "uno").Id);
            recepcionista.Contrasena = "dos";
            recepcionista.Apellido = "Paz";
            service.Save(recepcionista);
            // The new password replaces the old one, so the old one no longer logs in.
            Assert.Null(usuarios.Get(nombre, "uno"));
            Assert.Equal(UsuarioTipo.Recepcionista, usuarios.Get(nombre, "dos").UsuarioTipo);
            Assert.Equal("Paz", service.GetByUsuarioId(recepcionista.Id).Apellido);

            usuarios.AddUsuarioAcceso(recepcionista.Id, medico.MedicoId);
            // The grant appears from both sides: the receptionist's doctors and the doctor's
            // receptionists.
            Assert.Equal(new[] { medico.MedicoId }, service.GetMedicoLista(recepcionista.RecepcionistaId).Tables[0].Rows.Cast<DataRow>().Select(r => (int)r["MEDICOID"]));
            Assert.Equal(new[] { recepcionista.RecepcionistaId }, new MedicoService().GetRecepcionistaLista(medico.MedicoId).Tables[0].Rows.Cast<DataRow>().Select(r => (int)r["RECEPCIONISTAID"]));

            service.Remove(recepcionista);
            Assert.Null(service.GetByUsuarioId(recepcionista.Id));
            // Remove deletes both the receptionist and the user.
            Assert.Null(usuarios.Get(recepcionista.Id));
        }

        [Fact]
        public void UsuarioService_UserTypesAndAccessGrants()
        {
            var usuarios = new UsuarioService();
            int usuarioId = TestData.User(), medicoId = TestData.Medico().MedicoId;

            Assert.Contains(usuarios.Get(UsuarioTipo.Recepcionista), u => u.Id == usuarioId);
            Assert.DoesNotContain(usuarios.Get(UsuarioTipo.Medico), u => u.Id == usuarioId);
            // Two user types are listed.
            Assert.Equal(2, usuarios.GetUserTipoList().Tables[0].Rows.Count);

            Assert.False(usuarios.UsuarioHasAccessToMedicosExpedientes(usuarioId, medicoId));
            usuarios.AddUsuarioAcceso(usuarioId, medicoId);
            Assert.True(usuarios.UsuarioHasAccessToMedicosExpedientes(usuarioId, medicoId));
            Assert.Equal(medicoId, new PacienteAccesoService().Get(usuarioId, medicoId).MedicoId);
            Assert.True(usuarios.DeleteUsuarioAcceso(usuarioId, medicoId));
            // A second delete returns false because there is no grant left to remove.
            Assert.False(usuarios.DeleteUsuarioAcceso(usuarioId, medicoId));
            Assert.False(usuarios.UsuarioHasAccessToMedicosExpedientes(usuarioId, medicoId));
        }

        [Fact]
        public void AccessControl_ModuleGrantIsCheckedAndRemoved()
        {
            int usuarioId = TestData.User(), medicoId = TestData.Medico().MedicoId;
            // The module grant is inserted directly, then checked through the service.
            TestData.Sql("INSERT INTO TBL_MODULO_ACCESO (USUARIOID, MEDICOID, MODULOID) VALUES (@p0, @p1, @p2);", usuarioId, medicoId, (int)AccessControlModulesEnum.DeletePaciente);
            var access = new AccessControlService();

            Assert.True(access.CheckAccessControl(AccessControlModulesEnum.DeletePaciente, usuarioId, medicoId));
            // Only the module that was granted passes the check.
            Assert.False(access.CheckAccessControl(AccessControlModulesEnum.ExpedienteAlergiasEdit, usuarioId, medicoId));
            new ModuloAccesoService().RemoveAll(usuarioId, medicoId);
            Assert.False(access.CheckAccessControl(AccessControlModulesEnum.DeletePaciente, usuarioId, medicoId));
        }

        [Fact]
        public void LedgerService_MovementsOfAPatientAndAVisitAndTheirListNames()
        {
            var service = new LedgerService();
            var pacienteId = TestData.Paciente(TestData.Medico()).Id;
            // A debit tied to consulta 7, followed by a payment of the same amount with no
            // consulta.
            var ledger = service.Save(new Ledger { PacienteId = pacienteId, ConsultaId = 7, ConceptoId = 1, Debito = 300, Fecha = DateTime.Today });
            service.Save(new Ledger { PacienteId = pacienteId, FormaPagoId = 1, Credito = 300, Fecha = DateTime.Today });
            var categoriaId = TestData.Int("INSERT INTO LK_PARAMETRO (PARAMETRO) VALUES ('Estudios') RETURNING PARAMETROID;");

            Assert.Equal(2, service.GetByPacienteId(pacienteId).Count);
            Assert.Contains(service.GetByConsultaId(7), l => l.Id == ledger.Id);
            Assert.Equal("Efectivo", service.GetFormaDePago(1).Descripcion);
            Assert.Equal("Consulta", service.GetCargoConcepto(1).Descripcion);
            Assert.Equal("Estudios", service.GetCargoCategoria(categoriaId).Descripcion);
            // An unknown id gives null.
            Assert.Null(service.GetFormaDePago(-1));
        }

        [Fact]
        public void ConsultaVacunasLogAndAgendaSetting()
        {
            var paciente = TestData.Paciente(TestData.Medico());
            var consultas = new ConsultaBasicaService();
            var first = consultas.Save(new Consulta { PacienteId = paciente.Id, MedicoId = paciente.MedicoId, FechaDeConsulta = DateTime.Today.AddDays(-1), Motivo = "Tos" });
            var second = consultas.Save(new Consulta { PacienteId = paciente.Id, MedicoId = paciente.MedicoId, FechaDeConsulta = DateTime.Today, Temperatura = 38.5m });
            // Consultas come newest first.
            Assert.Equal(new[] { second.Id, first.Id }, consultas.GetByPacienteId(paciente.Id).Select(c => c.Id));
            Assert.Equal(38.5m, consultas.Get(second.Id).Temperatura);

            const string vacuna = "INSERT INTO TBL_CONSULTA_VACUNA (CONSULTAID, VACUNA, ISDELETED) VALUES (@p0, @p1, @p2);";
            TestData.Sql(vacuna, first.Id, "BCG", 0);
            TestData.Sql(vacuna, first.Id, "Hepatitis B", 1);
            // The deleted vaccine is left out.
            Assert.Equal(new[] { "BCG" }, new VacunaService().GetByConsultaId(first.Id).Select(v => v.Vacuna));

            var usuarioId = TestData.User();
            new LogService().Log(LogCategoria.CategoriaEnum.Login, usuarioId, string.Empty);
            // Login is expected to be stored as CATEGORIAID 1.
            Assert.Equal(1, TestData.Int("SELECT COUNT(*) FROM TBL_LOG WHERE USUARIOID = @p0 AND CATEGORIAID = 1;", usuarioId));

            var configuracion = new CVConfigurationService();
            try
            {
                Assert.Null(configuracion.Get(ConfigCvCategoria.Agenda));
                // The second call replaces the value and does not add a row, so "Pacific" is kept
                // and only one row exists.
                configuracion.GetOrSetIfDoesntExist(ConfigCvCategoria.Agenda, "Mexico");
                configuracion.GetOrSetIfDoesntExist(ConfigCvCategoria.Agenda, "Pacific");
                Assert.Equal("Pacific", configuracion.Get(ConfigCvCategoria.Agenda).Valor);
                Assert.Equal(1, TestData.Int("SELECT COUNT(*) FROM TBL_CONFIG_CV WHERE CATEGORIAID = 2;"));
            }
            finally
            {
                // Removes the agenda setting so the null check at the start holds on the next run.
                TestData.Sql("DELETE FROM TBL_CONFIG_CV WHERE CATEGORIAID = 2;");
            }
        }

        [Fact]
        public void SoftwareInitializer_DatabaseCheckAndPiratedKey()
        {
            var initializer = new SoftwareInitializer();
            var security = new SecurityService();
            // The default local set-up must connect without throwing.
            initializer.TestDbConnectivity();
            try
            {
                security.SetLicenseKey("<PIRATED-ACTIVATION-KEY-4>");
                // A pirated key makes the start-up check throw ApplicationException.
                Assert.Throws<ApplicationException>(() => initializer.CheckForPirateKeys());
                security.SetLicenseKey("EAH70-40Z00-G14KG-58G42-1K4MSV5RQ");
                initializer.CheckForPirateKeys();
                // UpdateDemoKey replaces this older demo key with the current one.
                initializer.UpdateDemoKey();
                Assert.Equal(CV4.Data.DataProvider.ActivacionDataProvider.DemoKey, security.GetLicenseKey());

                security.SetWorkMode(Security.WorkMode.Network);
                security.SetServerName("localhost");
                new Security().SetInstallPath(@"C:\CV4");
                // With network mode, server localhost and install path C:\CV4, no connection can
                // be made, so TestDbConnectivity throws.
                Assert.False(security.CanConnectToDatabase());
                Assert.Throws<ApplicationException>(() => initializer.TestDbConnectivity());
            }
            finally
            {
                // Puts the licence, work mode, server and install path back to their local
                // defaults.
                security.SetLicenseKey(string.Empty);
                security.SetWorkMode(Security.WorkMode.Local);
                security.SetServerName(string.Empty);
                new Security().SetInstallPath(string.Empty);
            }
        }

        [Fact]
        public void ValidationService_EachVitalSignInRangePassesAndOutOfRangeIsFlagged()
        {
            var paciente = TestData.Paciente(TestData.Medico());
            TestData.Sql("UPDATE TBL_PACIENTE SET GENERO = 'F' WHERE PACIENTEID = @p0;", paciente.Id);
            // Gives a 1.62 woman of medium build an ideal weight of 50 to 60.
            TestData.Sql("INSERT INTO TBL_PESO_IDEAL (ALTURA, GENERO, TALLA, MINIMO, MAXIMO) VALUES (1.62, 'F', 'Mediana', 50, 60);");
            var service = new ValidationService();
            // Turns a validation result into "ok" or its message, so several cases can be compared
            // in one assertion.
            Func<IControlToValidate, string> check = control =>
            {
                var result = service.Validate(control, paciente.Id);
                return result.IsValid ? "ok" : result.Message;
            };

            // A validator with no values set passes.
            Assert.Equal("ok", check(new PresionArterialValidator()));
            Assert.Equal("ok", check(new PresionArterialValidator { PresionSistolica = 150, PresionDiastolica = 85 }));
            Assert.Equal("Posible hipertesión", check(new PresionArterialValidator { PresionSistolica = 150, PresionDiastolica = 95 }));
            Assert.Equal("Posible hipotensión", check(new PresionArterialValidator { PresionSistolica = 85, PresionDiastolica = 55 }));
            Assert.Equal(new[] { "ok", "Posible fiebre", "Posible hipotermia" },
                new[] { 36.5m, 38.2m, 34m }.Select(t => check(new TemperaturaValidator { Temperatura = t })));
            Assert.Equal(new[] { "ok", "Posible taquicardia", "Posible bradicardia" },
                new[] { 72, 120, 40 }.Select(f => check(new FrecuenciaCardiacaValidator { FrecuenciaCardiaca = f })));
            Assert.Equal(new[] { "ok", "Posible taquipnea", "Posible bradipnea" },
                new[] { 16, 30, 8 }.Select(f => check(new FrecuenciaRespiratoriaValidator { FrecuenciaRespiratoria = f })));
            // 70 is above the 60 maximum and 45 is below the 50 minimum, while a weight of 0 is
            // not checked and passes.
            Assert.Equal(new[] { "ok", "Peso por encima del ideal", "Peso por debajo del ideal", "ok" },
                new[] { 55m, 70m, 45m, 0m }.Select(p => check(new PesoValidator { Peso = p, Talla = 1.62m })));
            // There is no ideal-weight row for a height of 2.5, so even 150 passes.
            Assert.Equal("ok", check(new PesoValidator { Peso = 150, Talla = 2.5m }));
        }
    }
}
