/*
 * One graphic entry with Left and Right text, an integer Color and an optional ID.
 */
namespace WelleRex.Models.Report.ReportModel
{
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    [XmlRoot("GraphicField", Namespace="")]
    public class GraphicField
    {
        /// <summary>
        /// Marks the entry as having no ID by using -1, which ShouldSerializeID turns into an
        /// omitted ID attribute. For example, CreateInstance("a", "b", 3) writes only Left, Right
        /// and Color.
        /// </summary>
        public static GraphicField CreateInstance(string left, string right, int color)
        {
            return new GraphicField { ID = -1, Left = left, Right = right, Color = color };
        }

        public static GraphicField CreateInstance(int id, string left, string right, int color)
        {
            return new GraphicField { ID = id, Left = left, Right = right, Color = color };
        }

        [XmlAttribute]
        public int ID { get; set; }

        [XmlAttribute]
        public string Left { get; set; }

        [XmlAttribute]
        public string Right { get; set; }

        [XmlAttribute]
        public int Color { get; set; }

        /// <summary>
        /// Any negative ID is left out. When XML without the attribute is read back, ID keeps the
        /// int default of 0, not -1.
        /// </summary>
        public bool ShouldSerializeID()
        {
            return (this.ID >= 0);
        }
    }
}
