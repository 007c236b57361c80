/*
 * Runs the access-control and patient-access data providers against a live database seeded through
 * TestData, and checks the fixed CV3 lookup mappings. The facts rely on each TestData.User() and
 * TestData.Medico() call giving a new user or doctor with no rows of its own.
 */
using System;
using CV4.Core.Entities;
using CV4.Data.Classes;
using CV4.Data.DataProvider;
using Xunit;

namespace CV4.Tests
{
    public class AccesoTests
    {
        [Fact]
        public void CheckAccessControl_LiveRowForUserDoctorAndModule()
        {
            // other is a second doctor with no module rows, used to show that access is granted
            // per doctor.
            int usuarioId = TestData.User(), medicoId = TestData.Medico().MedicoId, other = TestData.Medico().MedicoId;
            const string insert = "INSERT INTO TBL_MODULO_ACCESO (USUARIOID, MEDICOID, MODULOID, ISDELETED) VALUES (@p0, @p1, @p2, @p3);";
            TestData.Sql(insert, usuarioId, medicoId, 7, 0);
            // The module 8 row is marked deleted, so it must grant nothing; module 9 has no row at
            // all.
            TestData.Sql(insert, usuarioId, medicoId, 8, 1);
            var access = new AccessControlDataProvider();

            Assert.True(access.CheckAccessControl(7, usuarioId, medicoId));
            Assert.False(access.CheckAccessControl(8, usuarioId, medicoId));
            Assert.False(access.CheckAccessControl(9, usuarioId, medicoId));
            Assert.False(access.CheckAccessControl(7, usuarioId, other));
            // A new user from another TestData.User() call has no rows, so access is keyed on the
            // user as well.
            Assert.False(access.CheckAccessControl(7, TestData.User(), medicoId));
        }

        [Fact]
        public void PacienteAcceso_AddGetRemove()
        {
            var dp = new PacienteAccesoDataProvider();
            int usuarioId = TestData.User(), medicoId = TestData.Medico().MedicoId;
            dp.Add(new PacienteAcceso { UsuarioId = usuarioId, MedicoId = medicoId });

            var got = dp.Get(usuarioId, medicoId);
            Assert.Equal(new[] { usuarioId, medicoId }, new[] { got.UsuarioId, got.MedicoId });
            Assert.Contains(dp.Get(), a => a.UsuarioId == usuarioId && a.MedicoId == medicoId);

            dp.Remove(got);
            // After Remove, the two-argument Get is expected to return an entity whose UsuarioId
            // is 0, not null.
            Assert.Equal(0, dp.Get(usuarioId, medicoId).UsuarioId);
            Assert.DoesNotContain(dp.Get(), a => a.UsuarioId == usuarioId);
            // With no rows left for the user, the one-argument Get is expected to throw
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => dp.Get(usuarioId));
        }

        [Fact]
        public void Cv3Lookups_MapCv3IdsToListIds()
        {
            // For each lookup, a known CV3 id maps to a list id, 0 maps to its own fixed id, and
            // the unknown id 77 gives 0.
            Assert.Equal(new[] { 3, 9, 0 }, new[] { LookUpDataProvider.Cv3GetTipoDeSangreId(3), LookUpDataProvider.Cv3GetTipoDeSangreId(0), LookUpDataProvider.Cv3GetTipoDeSangreId(77) });
            Assert.Equal(new[] { 4, 5, 0 }, new[] { LookUpDataProvider.Cv3GetTabaquismoId(4), LookUpDataProvider.Cv3GetTabaquismoId(0), LookUpDataProvider.Cv3GetTabaquismoId(77) });
            Assert.Equal(new[] { 2, 6, 0 }, new[] { LookUpDataProvider.Cv3GetAlcoholismoId(2), LookUpDataProvider.Cv3GetAlcoholismoId(0), LookUpDataProvider.Cv3GetAlcoholismoId(77) });
        }
    }
}
