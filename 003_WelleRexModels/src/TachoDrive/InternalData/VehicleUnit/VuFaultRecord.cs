using System.Xml.Serialization;


namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    public class VuFaultRecord {
        
        private byte[] faultTypeField;
        
        private byte[] faultRecordPurposeField;
        
        private string faultBeginTimeField;
        
        private string faultEndTimeField;
        
        private FullCardNumber cardNumberDriverSlotBeginField;
        
        private FullCardNumber cardNumberCodriverSlotBeginField;
        
        private FullCardNumber cardNumberDriverSlotEndField;
        
        private FullCardNumber cardNumberCodriverSlotEndField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="hexBinary")]
        public byte[] faultType {
            get {
                return this.faultTypeField;
            }
            set {
                this.faultTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="hexBinary")]
        public byte[] faultRecordPurpose {
            get {
                return this.faultRecordPurposeField;
            }
            set {
                this.faultRecordPurposeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string faultBeginTime {
            get {
                return this.faultBeginTimeField;
            }
            set {
                this.faultBeginTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string faultEndTime {
            get {
                return this.faultEndTimeField;
            }
            set {
                this.faultEndTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FullCardNumber cardNumberDriverSlotBegin {
            get {
                return this.cardNumberDriverSlotBeginField;
            }
            set {
                this.cardNumberDriverSlotBeginField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FullCardNumber cardNumberCodriverSlotBegin {
            get {
                return this.cardNumberCodriverSlotBeginField;
            }
            set {
                this.cardNumberCodriverSlotBeginField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FullCardNumber cardNumberDriverSlotEnd {
            get {
                return this.cardNumberDriverSlotEndField;
            }
            set {
                this.cardNumberDriverSlotEndField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FullCardNumber cardNumberCodriverSlotEnd {
            get {
                return this.cardNumberCodriverSlotEndField;
            }
            set {
                this.cardNumberCodriverSlotEndField = value;
            }
        }
    }
}
