/*
 * Pic element with a Name attribute and PicField entries as Field children, the same shape as
 * ColorTable. CreateInstance keeps the caller's list itself, including null.
 */
namespace WelleRex.Models.Report.ReportModel
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [XmlRoot("Pic", Namespace="")]
    [XmlInclude(typeof(PicField))]
    public class PicTable
    {
        public static PicTable CreateInstance(string name, List<PicField> fields)
        {
            return new PicTable { Name = name, TableFields = fields };
        }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlElement("Field", typeof(PicField))]
        public List<PicField> TableFields { get; set; }
    }
}
