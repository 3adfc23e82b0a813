using System.Xml.Serialization;


namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    public class VuOverSpeedingEventRecord {
        
        private byte[] eventTypeField;
        
        private byte[] eventRecordPurposeField;
        
        private string eventBeginTimeField;
        
        private string eventEndTimeField;
        
        private ushort maxSpeedValueField;
        
        private ushort averageSpeedValueField;
        
        private FullCardNumber cardNumberDriverSlotBeginField;
        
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
        public ushort maxSpeedValue {
            get {
                return this.maxSpeedValueField;
            }
            set {
                this.maxSpeedValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ushort averageSpeedValue {
            get {
                return this.averageSpeedValueField;
            }
            set {
                this.averageSpeedValueField = value;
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
