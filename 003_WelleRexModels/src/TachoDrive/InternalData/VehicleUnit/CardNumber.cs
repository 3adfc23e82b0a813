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
    public class CardNumber
    {
        private string[] itemsField;

        private ItemsChoiceType[] itemsElementNameField;

        [XmlElement("cardConsecutiveIndex", typeof(string), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("cardRenewalIndex", typeof(string), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("cardReplacementIndex", typeof(string), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("driverIdentification", typeof(string), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("ownerIdentification", typeof(string), Form = XmlSchemaForm.Unqualified)]
        [XmlChoiceIdentifier("ItemsElementName")]
        public string[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }

        [XmlElement("ItemsElementName")]
        [XmlIgnore()]
        public ItemsChoiceType[] ItemsElementName
        {
            get
            {
                return this.itemsElementNameField;
            }
            set
            {
                this.itemsElementNameField = value;
            }
        }
    }
}
