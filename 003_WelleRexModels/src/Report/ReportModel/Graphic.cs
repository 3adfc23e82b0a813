/*
 * Graphic element holding ID, Name and Label attributes and a list of GraphicField entries written
 * as repeated Field children. XmlStore keeps these in GraphicTables. The list starts empty and
 * CreateInstance fills it.
 */
namespace WelleRex.Models.Report.ReportModel
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [XmlRoot("Graphic", Namespace="")]
    public class Graphic
    {
        private List<GraphicField> _fields = new List<GraphicField>();

        /// <summary>
        /// Copies the entries one by one into the graphic's own list, so the caller's list stays
        /// separate. Passing null leaves the list empty rather than null.
        /// </summary>
        public static Graphic CreateInstance(string id, string name, string label, List<GraphicField> fields)
        {
            Graphic graphic = new Graphic();
            graphic.ID = id;
            graphic.Name = name;
            graphic.Label = label;
            if (fields != null)
            {
                foreach (GraphicField field in fields)
                {
                    graphic.GraphicFields.Add(field);
                }
            }
            return graphic;
        }

        [XmlAttribute]
        public string ID { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Label { get; set; }

        [XmlElement("Field", typeof(GraphicField))]
        public virtual List<GraphicField> GraphicFields
        {
            get
            {
                return this._fields;
            }
            // Assigning the instance already held does nothing; any other value, null included,
            // replaces it.
            set
            {
                if (!object.ReferenceEquals(this._fields, value))
                {
                    this._fields = value;
                }
            }
        }
    }
}
