/*
 * Maps ids from the older backup lookup tables to the current ids. Each method opens its own
 * MiConsultorio connection through Security, runs a parameterized SELECT on the CV3_ column of a
 * lookup table, fills a DataSet and reads the first row. If nothing matches, the result is 0.
 */
using System.Data;
using FirebirdSql.Data.FirebirdClient;

namespace CV4.Data.Classes
{
    /// <summary>
    /// Allow to retrieve ids from tables asociated with backup tables
    /// </summary>
    public class LookUpDataProvider
    {

        /// <summary>
        /// Returns the TIPODESANGREID whose CV3_TIPODESANGREID equals the given id, or 0 when no
        /// row matches; unlike the other two lookups, a stored 0 is returned unchanged.
        /// </summary>
        public static int Cv3GetTipoDeSangreId(int cv3TipoDeSangreId) {
            int tipoDeSangreId = 0;
            string sqlStatement = string.Empty;

            sqlStatement += "SELECT    TIPODESANGREID ";
            sqlStatement += "FROM      LK_TIPODESANGRE ";
            sqlStatement += "WHERE     CV3_TIPODESANGREID = @Cv3Id";

            Security objSecurity = new Security();

            objSecurity.Connect(Security.Database.MiConsultorio);
            FbCommand objFbCommand = new FbCommand(sqlStatement, objSecurity.Connection);
            objFbCommand.CommandType = CommandType.Text;
            // The id is bound as a parameter rather than concatenated into the SQL text.
            objFbCommand.Parameters.AddWithValue("@Cv3Id", cv3TipoDeSangreId);

            DataSet dataSet = new DataSet();
            FbDataAdapter objFbDataAdapter = new FbDataAdapter(objFbCommand);

            // Fill puts the result into a table named "Table", the adapter's default name, which
            // the lines below look up by that name.
            objFbDataAdapter.Fill(dataSet);

            // Only the first matching row is read; any further rows are ignored.
            if (dataSet.Tables["Table"].Rows.Count > 0) {
                try {
                    tipoDeSangreId = System.Convert.ToInt32(dataSet.Tables["Table"].Rows[0]["TIPODESANGREID"]);

                } finally {
                    objSecurity.Disconnect();
                }
            }
            objSecurity.Disconnect();
            return tipoDeSangreId;
        }

        /// <summary>
        /// Returns the ALCOHOLISMOID mapped from the given CV3 id, or 0 when the CV3 id has no row.
        /// </summary>
        public static int Cv3GetAlcoholismoId(int cv3AlcoholismoId)
        {
            int alcoholismoId = 0;
            string sqlStatement = string.Empty;

            sqlStatement += "SELECT    ALCOHOLISMOID ";
            sqlStatement += "FROM      LK_ALCOHOLISMO ";
            sqlStatement += "WHERE     CV3_ALCOHOLISMOID = @Cv3Id";

            Security objSecurity = new Security();

            objSecurity.Connect(Security.Database.MiConsultorio);
            FbCommand objFbCommand = new FbCommand(sqlStatement, objSecurity.Connection);
            objFbCommand.CommandType = CommandType.Text;
            objFbCommand.Parameters.AddWithValue("@Cv3Id", cv3AlcoholismoId);

            DataSet dataSet = new DataSet();
            FbDataAdapter objFbDataAdapter = new FbDataAdapter(objFbCommand);

            objFbDataAdapter.Fill(dataSet);

            if (dataSet.Tables["Table"].Rows.Count > 0)
            {
                try
                {
                    // A row whose ALCOHOLISMOID is 0 becomes 6, but a missing row still returns 0,
                    // so callers can tell the two cases apart.
                    alcoholismoId = System.Convert.ToInt32(dataSet.Tables["Table"].Rows[0]["ALCOHOLISMOID"]);
                    //1= Si, abstemio
                    //2= Ocasional
                    //3= Frecuente
                    //4= Alcoholista
                    //6= No especificado
                    if (alcoholismoId ==0)
                        alcoholismoId= 6;
                }
                finally
                {
                    objSecurity.Disconnect();
                }
            }
            objSecurity.Disconnect();
            return alcoholismoId;
        }
        /// <summary>
        /// Returns the TABAQUISMOID mapped from the given CV3 id, or 0 when no row matches.
        /// </summary>
        public static int Cv3GetTabaquismoId(int cv3TabaquismoId)
        {
            int tabaquismoId = 0;
            string sqlStatement = string.Empty;

            sqlStatement += "SELECT    TABAQUISMOID ";
            sqlStatement += "FROM      LK_TABAQUISMO ";
            sqlStatement += "WHERE     CV3_TABAQUISMOID = @Cv3Id";

            Security objSecurity = new Security();

            objSecurity.Connect(Security.Database.MiConsultorio);
            FbCommand objFbCommand = new FbCommand(sqlStatement, objSecurity.Connection);
            objFbCommand.CommandType = CommandType.Text;
            objFbCommand.Parameters.AddWithValue("@Cv3Id", cv3TabaquismoId);

            DataSet dataSet = new DataSet();
            FbDataAdapter objFbDataAdapter = new FbDataAdapter(objFbCommand);

            objFbDataAdapter.Fill(dataSet);

            if (dataSet.Tables["Table"].Rows.Count > 0)
            {
                try
                {

                    // A row holding 0 becomes 5; as with the alcohol lookup, that replacement
                    // happens only when a row was found.
                    tabaquismoId = System.Convert.ToInt32(dataSet.Tables["Table"].Rows[0]["TABAQUISMOID"]);
                    //1= No Fumador
                    //2= Eventual
                    //3= Frecuente
                    //4= Fumador
                    //5= No especificado
                    if (tabaquismoId==0) 
                        tabaquismoId =5;
                    
                }
                finally
                {
                    objSecurity.Disconnect();
                }
            }
            objSecurity.Disconnect();
            return tabaquismoId;
        }


    }
}
