/*
 * Holds one ID/Value pair that is written as a Cell element with two attributes; ActionTable and
 * HeadTable each carry lists of these as their Cell children.
 */
namespace WelleRex.Models.Report.ReportModel
{
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    [XmlRoot("Cell", Namespace="")]
    public class ActionField
    {
        public static ActionField CreateInstance(string id, string value)
        {
            return new ActionField { ID = id, Value = value };
        }

        [XmlAttribute]
        public string ID { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }
}
