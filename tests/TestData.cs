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
                for (var i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
                return command.ExecuteScalar();
            }
            finally { security.Disconnect(); }
        }

        public static int Int(string sql, params object[] values)
        {
            return Convert.ToInt32(Sql(sql, values));
        }

        public static int User(int tipo = 2)
        {
            return (int)Sql("INSERT INTO TBL_USUARIO (NOMBREDEUSUARIO, USUARIOTIPOID) VALUES (@p0, @p1) RETURNING USUARIOID;", "u" + Guid.NewGuid().ToString("N").Substring(0, 20), tipo);
        }

        public static Medico Medico(int consultorioId = 1)
        {
            return new MedicoDataProvider().Add(new Medico { Id = User(1), ConsultorioId = consultorioId, Nombre = "Gregorio", Apellido = "Casa" });
        }

        /// <summary>A new consultorio number no other test uses.</summary>
        public static int Consultorio()
        {
            return 1000 + User();
        }

        public static Paciente Paciente(Medico medico, string expedienteNo = null, string nombre = "Ana")
        {
            var dp = new PacienteDataProvider();
            var paciente = dp.Add(new Paciente { MedicoId = medico.MedicoId, Nombre = nombre, Apellido = "Lopez" });
            if (expedienteNo == null) return paciente;
            paciente = dp.Get(paciente.Id);
            paciente.ExpedienteNo = expedienteNo;
            return dp.Save(paciente);
        }
    }
}
