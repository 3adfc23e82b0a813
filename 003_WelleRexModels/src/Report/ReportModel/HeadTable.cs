/*
 * HeadTable element with an ID attribute, an optional Name and ActionField entries as repeated
 * Cell children. Inside XmlStore each one is written as HeadTableCol.
 */
namespace WelleRex.Models.Report.ReportModel
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [XmlRoot("HeadTable", Namespace="")]
    public class HeadTable
    {
        /// <summary>
        /// Stores the passed list itself, so a null list leaves Fields null and later changes to
        /// the list show here.
        /// </summary>
        public static HeadTable CreateInstance(string id, string name, List<ActionField> fields)
        {
            return new HeadTable { ID = id, Name = name, Fields = fields };
        }

        public bool ShouldSerializeName()
        {
            return ((this.Name != null) && (this.Name != string.Empty));
        }

        [XmlAttribute("ID")]
        public string ID { get; set; }

        [XmlElement("Cell", typeof(ActionField))]
        public List<ActionField> Fields { get; set; }

        [XmlAttribute("Name")]
        public string Name { get; set; }
    }
}
