/*
 * Legend element made of a Name and PdfInfoField entries as Field children, each left out when
 * empty. XmlStore writes it only when it is set.
 */
namespace WelleRex.Models.Report.ReportModel
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [XmlRoot("Legend", Namespace="")]
    [XmlInclude(typeof(PdfInfoField))]
    public class LegendTable
    {
        /// <summary>
        /// Keeps the caller's list instead of copying it.
        /// </summary>
        public static LegendTable CreateInstance(string name, List<PdfInfoField> fields)
        {
            return new LegendTable { Name = name, TableFields = fields };
        }

        public bool ShouldSerializeName()
        {
            return ((this.Name != null) && (this.Name != string.Empty));
        }

        /// <summary>
        /// A null or empty list writes no Field children. For example, a legend built with zero
        /// fields serializes as a bare Legend element, carrying only a Name if that is non-empty.
        /// </summary>
        public bool ShouldSerializeTableFields()
        {
            return ((this.TableFields != null) && (this.TableFields.Count > 0));
        }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlElement("Field", typeof(PdfInfoField))]
        public List<PdfInfoField> TableFields { get; set; }
    }
}
