/*
 * Builds the database rows that the tests need by writing straight to the MiConsultorio Firebird
 * database. Sql is the base helper: each call opens its own Security connection, binds the values
 * to @p0, @p1 and so on by position, returns the first column of the first row, and disconnects
 * even when the command fails. User, Login and Recepcionista build on it with raw SQL. Medico and
 * Paciente save through the program's data providers instead, so those rows go through the same
 * code the program uses.
 */
using System;
using CV4.Core.Entities;
using CV4.Data;
using CV4.Data.DataProvider;
using FirebirdSql.Data.FirebirdClient;

namespace CV4.Tests
{
    /// <summary>Rows the tests make for themselves: parameterized SQL (@p0, @p1...), users, doctors, patients.</summary>
    internal static class TestData
    {
        public static object Sql(string sql, params object[] values)
        {
            var security = new Security();
            try
            {
                security.Connect(Security.Database.MiConsultorio);
                var command = new FbCommand(sql, security.Connection);
                // A null value is bound as DBNull.Value so that it reaches the database as SQL
                // NULL; for example, ("…@p0, @p1", 5, null) binds @p0=5 and @p1=NULL.
                for (var i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
                // For INSERT … RETURNING, the scalar result is the new row's key.
                return command.ExecuteScalar();
            }
            finally { security.Disconnect(); }
        }

        public static int Int(string sql, params object[] values)
        {
            // Convert accepts any numeric scalar, such as a COUNT(*) result, that is not boxed as
            // an int.
            return Convert.ToInt32(Sql(sql, values));
        }

        public static int User(int tipo = 2)
        {
            // The name is "u" plus the first 20 hex digits of a new GUID, 21 characters in all, so
            // repeated runs never clash on user names; tipo 2 is used for receptionists and 1 for
            // doctors.
            return (int)Sql("INSERT INTO TBL_USUARIO (NOMBREDEUSUARIO, USUARIOTIPOID) VALUES (@p0, @p1) RETURNING USUARIOID;", "u" + Guid.NewGuid().ToString("N").Substring(0, 20), tipo);
        }

        /// <summary>A user who can log in with the password "clave".</summary>
        public static string Login(int usuarioId)
        {
            Sql("UPDATE TBL_USUARIO SET CONTRASENA = 'clave' WHERE USUARIOID = @p0;", usuarioId);
            return (string)Sql("SELECT NOMBREDEUSUARIO FROM TBL_USUARIO WHERE USUARIOID = @p0;", usuarioId);
        }

        /// <summary>A receptionist who may see these doctors' patients, with access to these modules.</summary>
        public static Recepcionista Recepcionista(int[] medicoIds, params int[] modulos)
        {
            // One patient-access row is added per doctor, plus one module row per doctor and
            // module pair, so 2 doctors and 3 modules give 2 + 6 rows; an empty doctor list grants
            // nothing.
            var usuarioId = User(2);
            Sql("INSERT INTO TBL_RECEPCIONISTA (USUARIOID, NOMBRE, APELLIDO) VALUES (@p0, 'Rosa', 'Paz');", usuarioId);
            foreach (var medicoId in medicoIds)
            {
                Sql("INSERT INTO TBL_PACIENTE_ACCESO (USUARIOID, MEDICOID) VALUES (@p0, @p1);", usuarioId, medicoId);
                foreach (var modulo in modulos)
                    Sql("INSERT INTO TBL_MODULO_ACCESO (USUARIOID, MEDICOID, MODULOID, ISDELETED) VALUES (@p0, @p1, @p2, 0);", usuarioId, medicoId, modulo);
            }
            return new RecepcionistaDataProvider().GetByUsuarioId(usuarioId);
        }

        public static Medico Medico(int consultorioId = 1)
        {
            // The doctor's Id is a freshly inserted user of type 1.
            return new MedicoDataProvider().Add(new Medico { Id = User(1), ConsultorioId = consultorioId, Nombre = "Gregorio", Apellido = "Casa" });
        }

        /// <summary>A new consultorio number no other test uses.</summary>
        public static int Consultorio()
        {
            // User ids are never reused, so 1000 plus a new id gives a consultorio number that no
            // other test has.
            return 1000 + User();
        }

        public static Paciente Paciente(Medico medico, string expedienteNo = null, string nombre = "Ana")
        {
            var dp = new PacienteDataProvider();
            var paciente = dp.Add(new Paciente { MedicoId = medico.MedicoId, Nombre = nombre, Apellido = "Lopez" });
            // The expediente number is set with a second load-and-save after Add, and only when
            // one is given.
            if (expedienteNo == null) return paciente;
            paciente = dp.Get(paciente.Id);
            paciente.ExpedienteNo = expedienteNo;
            return dp.Save(paciente);
        }
    }
}
