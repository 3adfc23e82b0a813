using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{

    [GeneratedCode("xsd", "2.0.50727.3038")]
    [Serializable()]
    [DesignerCategory("code")]
    [XmlType(Namespace = "VehicleUnit")]
    public class FullCardNumber
    {

        private ushort cardTypeField;

        private ushort cardIssuingMemberStateField;

        private CardNumber cardNumberField;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public ushort cardType
        {
            get
            {
                return this.cardTypeField;
            }
            set
            {
                this.cardTypeField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public ushort cardIssuingMemberState
        {
            get
            {
                return this.cardIssuingMemberStateField;
            }
            set
            {
                this.cardIssuingMemberStateField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public CardNumber cardNumber
        {
            get
            {
                return this.cardNumberField;
            }
            set
            {
                this.cardNumberField = value;
            }
        }
    }
}
