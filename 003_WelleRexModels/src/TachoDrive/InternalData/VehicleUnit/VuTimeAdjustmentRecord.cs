using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    public class VuTimeAdjustmentRecord {
        
        private string oldTimeValueField;
        
        private string newTimeValueField;
        
        private Name workshopNameField;
        
        private Address workshopAddressField;
        
        private FullCardNumber workshopCardNumberField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string oldTimeValue {
            get {
                return this.oldTimeValueField;
            }
            set {
                this.oldTimeValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string newTimeValue {
            get {
                return this.newTimeValueField;
            }
            set {
                this.newTimeValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Name workshopName {
            get {
                return this.workshopNameField;
            }
            set {
                this.workshopNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Address workshopAddress {
            get {
                return this.workshopAddressField;
            }
            set {
                this.workshopAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FullCardNumber workshopCardNumber {
            get {
                return this.workshopCardNumberField;
            }
            set {
                this.workshopCardNumberField = value;
            }
        }
    }
}
