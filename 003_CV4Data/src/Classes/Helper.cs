/*
 * Turns an XML string into a DataTable by loading it into a DataSet and returning the first table
 * it builds.
 */
using System.Data;
using System.IO;
using System.Xml;

namespace CV4.Data.Classes
{
    /// <summary>
    /// Holds shared conversion helpers as static methods, so callers use it without creating an
    /// instance.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Convierte un XML string a DataTable
        /// </summary>
        /// <param name="xmlData">XML string</param>
        /// <returns>DataTable</returns>
        public static DataTable ConvertXmlToDataTable(string xmlData) {
            StringReader stream = new StringReader(xmlData);
            DataSet dsData = new DataSet();
            // DTD processing is ignored and the resolver is null, so no external DTD or entity is
            // fetched while reading.
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            dsData.ReadXml(XmlReader.Create(stream, settings));
            // Only the first table is returned; XML that maps to several tables loses the others,
            // and XML that yields none makes this index fail.
            return dsData.Tables[0];
        }
    }
}
