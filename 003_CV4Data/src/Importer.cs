/*
 * Holds one OLE DB connection to a password-protected Jet database file. Connect builds it from
 * the given path on the first call only, so later paths are ignored, and opens it when closed.
 * Disconnect needs a prior Connect because Conn starts null.
 */
using System.Data.OleDb;

namespace CV4.Data
{
    public class Importer
    {
        public OleDbConnection Conn { get; private set; }

        public void Connect(string dbPath)
        {
            if (Conn == null)
            {
                Conn = new OleDbConnection(
                    @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=""" + dbPath + @""";Jet OLEDB:Database Password=<JET_DATABASE_PASSWORD>;");
            }

            if (Conn.State == System.Data.ConnectionState.Closed)
            {
                Conn.Open();
            }
        }

        public void Disconnect()
        {
            if (Conn.State != System.Data.ConnectionState.Closed)
            {
                Conn.Close();
            }
        }
    }
}
