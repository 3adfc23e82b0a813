/*
 * Base for PdfInfo and Table: a Name attribute plus a list of BaseField entries written as
 * repeated Field children. The list starts empty so the derived CreateInstance methods can add to
 * it.
 */
namespace WelleRex.Models.Report.ReportModel
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    public abstract class BaseTable
    {
        private List<BaseField> _fields = new List<BaseField>();

        [XmlElement("Field", typeof(BaseField))]
        public List<BaseField> TableFields
        {
            get
            {
                return this._fields;
            }
            // The same instance is ignored; any other list, null included, replaces the one held.
            set
            {
                if (!object.ReferenceEquals(this._fields, value))
                {
                    this._fields = value;
                }
            }
        }

        [XmlAttribute("Name")]
        public string Name { get; set; }
    }
}
