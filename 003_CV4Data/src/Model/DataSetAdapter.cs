/*
 * Bundles a DataSet and a Firebird data adapter into one object.
 */
using System.Data;
using FirebirdSql.Data.FirebirdClient;

namespace CV4.Data.Model {
    public class DataSetAdapter {
        public DataSet DataSet { get; set; }
        public FbDataAdapter Adapter { get; set; }
    }
}   
