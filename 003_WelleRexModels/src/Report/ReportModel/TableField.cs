/*
 * Column definition with Name, Title and Width. CreateInstance converts the integer width to
 * double, and a width of 0 is dropped when serialized.
 */
namespace WelleRex.Models.Report.ReportModel
{
    using System.Xml.Serialization;

    [XmlRoot("Field", Namespace="")]
    public class TableField : BaseField
    {
        public static TableField CreateInstance(string name, string title, int width)
        {
            return new TableField { Name = name, Title = title, Width = width };
        }
    }
}
