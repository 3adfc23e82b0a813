/*
 * SectionInfo element: a Name attribute plus SectionInfoField entries written as repeated Field
 * children. Both constructors start with an empty list. The parameterless constructor is the one
 * XmlSerializer uses when reading.
 */
namespace WelleRex.Models.Report.ReportModel
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [XmlRoot("SectionInfo", Namespace="")]
    public class SectionInfo
    {
        private List<SectionInfoField> _sectionInfoFields;

        public SectionInfo()
        {
            this._sectionInfoFields = new List<SectionInfoField>();
        }

        public SectionInfo(string sectionInfoName)
        {
            this._sectionInfoFields = new List<SectionInfoField>();
            this.Name = sectionInfoName;
        }

        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlElement("Field", typeof(SectionInfoField))]
        public List<SectionInfoField> SectionInfoFields
        {
            get
            {
                return this._sectionInfoFields;
            }
            // Assigning the list already held does nothing; any other list, null included,
            // replaces it.
            set
            {
                if (!object.ReferenceEquals(this._sectionInfoFields, value))
                {
                    this._sectionInfoFields = value;
                }
            }
        }
    }
}
