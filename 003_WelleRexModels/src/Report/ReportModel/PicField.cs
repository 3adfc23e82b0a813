/*
 * Placed picture entry with Name and Value text plus integer LeftPos, BottomPos, Width and Height.
 * Unlike the BaseField types it has no ShouldSerialize methods, so each integer attribute is
 * written even when it is zero or negative.
 */
namespace WelleRex.Models.Report.ReportModel
{
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    [XmlRoot("Field", Namespace="")]
    public class PicField
    {
        public static PicField CreateInstance(string name, string value, int leftPos, int bottomPos, int width, int height)
        {
            return new PicField { Name = name, Value = value, LeftPos = leftPos, BottomPos = bottomPos, Width = width, Height = height };
        }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Value { get; set; }

        [XmlAttribute]
        public int LeftPos { get; set; }

        [XmlAttribute]
        public int BottomPos { get; set; }

        [XmlAttribute]
        public int Width { get; set; }

        [XmlAttribute]
        public int Height { get; set; }
    }
}
