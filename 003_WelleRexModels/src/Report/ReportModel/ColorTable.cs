/*
 * Color element with a Name attribute and PicField entries as Field children. CreateInstance keeps
 * the caller's list itself, so TableFields is null when null is passed, and later changes to that
 * list show here.
 */
namespace WelleRex.Models.Report.ReportModel
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [XmlRoot("Color", Namespace="")]
    [XmlInclude(typeof(PicField))]
    public class ColorTable
    {
        public static ColorTable CreateInstance(string name, List<PicField> fields)
        {
            return new ColorTable { Name = name, TableFields = fields };
        }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlElement("Field", typeof(PicField))]
        public List<PicField> TableFields { get; set; }
    }
}
