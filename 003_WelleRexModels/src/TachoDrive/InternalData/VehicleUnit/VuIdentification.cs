using System.Xml.Serialization;


namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    public class VuIdentification {
        
        private VuManufacturerName vuManufacturerNameField;
        
        private VuManufacurerAddress vuManufacturerAddressField;
        
        private string vuPartNumberField;
        
        private VuSerialNumber vuSerialNumberField;
        
        private VuSoftwareIdentification vuSoftwareIdentificationField;
        
        private VuManufacturingDate vuManufacturingDateField;
        
        private VuApprovalNumber vuApprovalNumberField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VuManufacturerName vuManufacturerName {
            get {
                return this.vuManufacturerNameField;
            }
            set {
                this.vuManufacturerNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VuManufacurerAddress vuManufacturerAddress {
            get {
                return this.vuManufacturerAddressField;
            }
            set {
                this.vuManufacturerAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string vuPartNumber {
            get {
                return this.vuPartNumberField;
            }
            set {
                this.vuPartNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VuSerialNumber vuSerialNumber {
            get {
                return this.vuSerialNumberField;
            }
            set {
                this.vuSerialNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VuSoftwareIdentification vuSoftwareIdentification {
            get {
                return this.vuSoftwareIdentificationField;
            }
            set {
                this.vuSoftwareIdentificationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VuManufacturingDate vuManufacturingDate {
            get {
                return this.vuManufacturingDateField;
            }
            set {
                this.vuManufacturingDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VuApprovalNumber vuApprovalNumber {
            get {
                return this.vuApprovalNumberField;
            }
            set {
                this.vuApprovalNumberField = value;
            }
        }
    }
}
