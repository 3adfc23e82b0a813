/*
 * Models one exported row as seven cells, one per column, and a cell as its data type, text value
 * and style ID.
 */
using System;
using System.Xml.Serialization;

namespace WelleRex.Models.Export.ExportModel
{
    /// <summary>
    /// Serializable and the XML root name Item let a row be written on its own by XmlSerializer as
    /// an Item element.
    /// </summary>
    [Serializable]
    [XmlRootAttribute("Item")]
    public class ExportTableRow
    {
        /// <summary>
        /// Each argument goes to the property in the same position; null cells are stored as given.
        /// </summary>
        public static ExportTableRow CreateInstance(ExportTableRowCell date, ExportTableRowCell drive,
            ExportTableRowCell driveR, ExportTableRowCell standyBy, ExportTableRowCell standByR,
            ExportTableRowCell work, ExportTableRowCell workR)
        {
            return new ExportTableRow {
                Date = date, Drive = drive, DriveR = driveR,
                StandBy = standyBy, StandByR = standByR, Work = work, WorkR = workR };
        }

        public ExportTableRowCell Date { get; set; }
        public ExportTableRowCell Drive { get; set; }
        public ExportTableRowCell DriveR { get; set; }
        public ExportTableRowCell StandBy { get; set; }
        public ExportTableRowCell StandByR { get; set; }
        public ExportTableRowCell Work { get; set; }
        public ExportTableRowCell WorkR { get; set; }
    }

    /// <summary>
    /// Type and StyleID take the string constants declared on ExportTableHeader; Value is kept as
    /// text whatever the type.
    /// </summary>
    public class ExportTableRowCell
    {
        public string Type { get; set; }
        public string Value { get; set; }
        public string StyleID { get; set; }

    }
}
