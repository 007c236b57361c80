using System.Data;

namespace CV4.Data.DataSets
{
    /// <summary>
    /// The agenda's tables: the appointments and the resources whose appointments they are.
    /// </summary>
    public class ds_agenda : DataSet
    {
        public ds_agenda()
        {
            DataSetName = "ds_agenda";
            dt_tbl_appointment = Tables.Add("dt_tbl_appointment");
            dt_tbl_resource = Tables.Add("dt_tbl_resource");
        }

        public DataTable dt_tbl_appointment { get; private set; }
        public DataTable dt_tbl_resource { get; private set; }
    }

    /// <summary>
    /// The patient search list.
    /// </summary>
    public class ds_paciente : DataSet
    {
        public ds_paciente()
        {
            DataSetName = "ds_paciente";
            dt_paciente_search = Tables.Add("dt_paciente_search");
        }

        public DataTable dt_paciente_search { get; private set; }
    }

    /// <summary>
    /// The reports' tables: the patient, and one table for each report's rows.
    /// </summary>
    public class ds_reporte : DataSet
    {
        public ds_reporte()
        {
            DataSetName = "ds_reporte";
            dt_paciente = Tables.Add("dt_paciente");
            dt_historia_basica = Tables.Add("dt_historia_basica");
            dt_consulta = Tables.Add("dt_consulta");
            dt_incapacidad = Tables.Add("dt_incapacidad");
            dt_estado_de_cuenta = Tables.Add("dt_estado_de_cuenta");
        }

        public DataTable dt_paciente { get; private set; }
        public DataTable dt_historia_basica { get; private set; }
        public DataTable dt_consulta { get; private set; }
        public DataTable dt_incapacidad { get; private set; }
        public DataTable dt_estado_de_cuenta { get; private set; }
    }
}
