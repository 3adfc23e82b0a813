using System.Xml.Serialization;
using WelleRex.Models.Export.Office.Excel;
using WelleRex.Models.Export.Office.Spreadsheet;

namespace WelleRex.Models.Export.Office
{
    /// <summary>
    /// Root of a SpreadsheetML document: the document properties (office namespace), the window
    /// settings (excel namespace), the styles and the worksheets, in this order.
    /// </summary>
    [XmlRoot("Workbook", Namespace = "urn:schemas-microsoft-com:office:spreadsheet", IsNullable = false)]
    public class Workbook
    {
        [XmlElement("DocumentProperties", Namespace = "urn:schemas-microsoft-com:office:office")]
        public DocumentProperties DocumentProperties { get; set; }

        [XmlElement("ExcelWorkbook", Namespace = "urn:schemas-microsoft-com:office:excel")]
        public ExcelWorkbook ExcelWorkbook { get; set; }

        [XmlElement("Styles")]
        public Styles Styles { get; set; }

        /// <summary>
        /// One Worksheet element per entry, with no wrapper.
        /// </summary>
        [XmlElement("Worksheet", typeof(Worksheet))]
        public Worksheet[] Worksheets { get; set; }
    }
}
