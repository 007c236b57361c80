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
}
