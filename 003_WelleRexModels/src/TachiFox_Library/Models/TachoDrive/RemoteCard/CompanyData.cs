using System;
using System.Xml.Serialization;

namespace TachiFox_Library.Models.TachoDrive.RemoteCard
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CompanyDataIC
    {

        private CompanyDataICIcSerialNumber[] icSerialNumberField;

        private CompanyDataICIcManufacturingReferences[] icManufacturingReferencesField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("IcSerialNumber", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CompanyDataICIcSerialNumber[] IcSerialNumber
        {
            get
            {
                return this.icSerialNumberField;
            }
            set
            {
                this.icSerialNumberField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("IcManufacturingReferences", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CompanyDataICIcManufacturingReferences[] IcManufacturingReferences
        {
            get
            {
                return this.icManufacturingReferencesField;
            }
            set
            {
                this.icManufacturingReferencesField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CompanyDataICC
    {

        private CompanyDataICCClockStop[] clockStopField;

        private CompanyDataICCCardExtendedSerialNumber[] cardExtendedSerialNumberField;

        private CompanyDataICCCardApprovalNumber[] cardApprovalNumberField;

        private CompanyDataICCCardPersonaliserId[] cardPersonaliserIdField;

        private CompanyDataICCEmbedderIcAssemblerId[] embedderIcAssemblerIdField;

        private CompanyDataICCIcIdentifier[] icIdentifierField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ClockStop", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CompanyDataICCClockStop[] ClockStop
        {
            get
            {
                return this.clockStopField;
            }
            set
            {
                this.clockStopField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CardExtendedSerialNumber", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        public CompanyDataICCCardExtendedSerialNumber[] CardExtendedSerialNumber
        {
            get
            {
                return this.cardExtendedSerialNumberField;
            }
            set
            {
                this.cardExtendedSerialNumberField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CardApprovalNumber", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CompanyDataICCCardApprovalNumber[] CardApprovalNumber
        {
            get
            {
                return this.cardApprovalNumberField;
            }
            set
            {
                this.cardApprovalNumberField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CardPersonaliserId", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CompanyDataICCCardPersonaliserId[] CardPersonaliserId
        {
            get
            {
                return this.cardPersonaliserIdField;
            }
            set
            {
                this.cardPersonaliserIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("EmbedderIcAssemblerId", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CompanyDataICCEmbedderIcAssemblerId[] EmbedderIcAssemblerId
        {
            get
            {
                return this.embedderIcAssemblerIdField;
            }
            set
            {
                this.embedderIcAssemblerIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("IcIdentifier", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public CompanyDataICCIcIdentifier[] IcIdentifier
        {
            get
            {
                return this.icIdentifierField;
            }
            set
            {
                this.icIdentifierField = value;
            }
        }
    }
}
