/*
 * MainText element with a Name attribute and MainTextField entries as repeated Field children;
 * XmlStore holds it in MainText. CreateInstance stores the caller's list itself, null included.
 */
namespace WelleRex.Models.Report.ReportModel
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [XmlRoot("MainText", Namespace="")]
    [XmlInclude(typeof(MainTextField))]
    public class MainTextTable
    {
        public static MainTextTable CreateInstance(string name, List<MainTextField> fields)
        {
            return new MainTextTable { Name = name, TableFields = fields };
        }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlElement("Field", typeof(MainTextField))]
        public List<MainTextField> TableFields { get; set; }
    }
}
