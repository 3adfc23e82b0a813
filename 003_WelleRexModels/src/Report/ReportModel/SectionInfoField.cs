/*
 * Section entry that adds Footer text, TitleSize and FooterSize to the BaseField attributes.
 */
namespace WelleRex.Models.Report.ReportModel
{
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    [XmlRoot("Field", Namespace="")]
    public class SectionInfoField : BaseField
    {
        public const int TITLE_SIZE = 14;
        public const int FOOTER_SIZE = 11;

        /// <summary>
        /// Leaves ID and Width unset, so BaseField omits them; Name and Title follow BaseField's
        /// rules.
        /// </summary>
        public static SectionInfoField CreateInstance(string name, string title, int titleSize, string footer, int footerSize)
        {
            return new SectionInfoField { Footer = footer, FooterSize = footerSize, TitleSize = titleSize, Name = name, Title = title };
        }

        [XmlAttribute]
        public string Footer { get; set; }

        [XmlAttribute]
        public int FooterSize { get; set; }

        [XmlAttribute]
        public int TitleSize { get; set; }

        public bool ShouldSerializeTitelSize()
        {
            return (this.TitleSize > 0);
        }

        /// <summary>
        /// A FooterSize of 0 or below drops the attribute. For example, CreateInstance("s", "T",
        /// 14, null, 0) writes no FooterSize.
        /// </summary>
        public bool ShouldSerializeFooterSize()
        {
            return (this.FooterSize > 0);
        }
    }
}
