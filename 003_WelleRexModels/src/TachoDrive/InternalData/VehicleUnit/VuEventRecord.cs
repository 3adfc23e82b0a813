using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    public class VuEventRecord {
        
        private byte[] eventTypeField;
        
        private byte[] eventRecordPurposeField;
        
        private string eventBeginTimeField;
        
        private string eventEndTimeField;
        
        private FullCardNumber cardNumberDriverSlotBeginField;
        
        private FullCardNumber cardNumberCodriverSlotBeginField;
        
        private FullCardNumber cardNumberDriverSlotEndField;
        
        private FullCardNumber cardNumberCodriverSlotEndField;
        
        private ushort similarEventsNumberField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="hexBinary")]
        public byte[] eventType {
            get {
                return this.eventTypeField;
            }
            set {
                this.eventTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="hexBinary")]
        public byte[] eventRecordPurpose {
            get {
                return this.eventRecordPurposeField;
            }
            set {
                this.eventRecordPurposeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string eventBeginTime {
            get {
                return this.eventBeginTimeField;
            }
            set {
                this.eventBeginTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string eventEndTime {
            get {
                return this.eventEndTimeField;
            }
            set {
                this.eventEndTimeField = value;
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

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ushort similarEventsNumber {
            get {
                return this.similarEventsNumberField;
            }
            set {
                this.similarEventsNumberField = value;
            }
        }
    }
}
