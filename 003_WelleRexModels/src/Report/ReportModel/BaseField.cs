/*
 * Shared attributes for PdfInfoField, SectionInfoField and TableField. The ShouldSerialize methods
 * follow the XmlSerializer naming pattern, so each attribute is left out when it carries no value.
 */
namespace WelleRex.Models.Report.ReportModel
{
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    public abstract class BaseField
    {
        [XmlAttribute]
        public string ID { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Title { get; set; }

        [XmlAttribute]
        public double Width { get; set; }

        /// <summary>
        /// ID and Name are written only when non-empty. Title is written even when empty, so a
        /// Title of "" still appears. Width is written only when above zero, so 0 or -5 is dropped.
        /// </summary>
        public bool ShouldSerializeID()
        {
            return ((this.ID != null) && (this.ID != string.Empty));
        }

        public bool ShouldSerializeName()
        {
            return ((this.Name != null) && (this.Name != string.Empty));
        }

        public bool ShouldSerializeTitle()
        {
            return (this.Title != null);
        }

        public bool ShouldSerializeWidth()
        {
            return (this.Width > 0.0);
        }
    }
}
