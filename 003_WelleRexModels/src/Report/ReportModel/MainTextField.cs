/*
 * One MainText entry: Name and Value text plus integer Size and LeftPos. Each number is written
 * only when it lies inside its allowed range.
 */
namespace WelleRex.Models.Report.ReportModel
{
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    [XmlRoot("Field", Namespace="")]
    public class MainTextField
    {
        public static MainTextField CreateInstance(string name, string value, int size, int leftPos)
        {
            return new MainTextField { Name = name, Value = value, Size = size, LeftPos = leftPos };
        }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Value { get; set; }

        [XmlAttribute]
        public int Size { get; set; }

        [XmlAttribute]
        public int LeftPos { get; set; }

        /// <summary>
        /// A Size of -1 is still written; only values below -1, such as -2, drop the attribute.
        /// </summary>
        public bool ShouldSerializeSize()
        {
            return (this.Size >= -1);
        }

        /// <summary>
        /// Any negative LeftPos is dropped, so -1 here omits the attribute, while a Size of -1
        /// keeps it.
        /// </summary>
        public bool ShouldSerializeLeftPos()
        {
            return (this.LeftPos >= 0);
        }
    }
}
