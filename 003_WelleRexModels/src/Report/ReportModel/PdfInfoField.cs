/*
 * Name/Value pair used by PdfInfo and LegendTable. CreateInstance leaves ID, Title and Width
 * unset, so BaseField drops those attributes.
 */
namespace WelleRex.Models.Report.ReportModel
{
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    [XmlRoot("Field", Namespace="")]
    public class PdfInfoField : BaseField
    {
        public static PdfInfoField CreateInstance(string name, string value)
        {
            return new PdfInfoField { Name = name, Value = value };
        }

        [XmlAttribute]
        public string Value { get; set; }
    }
}
