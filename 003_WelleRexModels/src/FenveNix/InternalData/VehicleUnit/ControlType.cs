namespace WelleRex.Models.FenveNix.InternalData.VehicleUnit {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ControlType {
        
        private byte[] valueField;
        
        private bool card_downloadingField;
        
        private bool vu_downloadingField;
        
        private bool printingField;
        
        private bool displayField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="hexBinary")]
        public byte[] value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool card_downloading {
            get {
                return this.card_downloadingField;
            }
            set {
                this.card_downloadingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool vu_downloading {
            get {
                return this.vu_downloadingField;
            }
            set {
                this.vu_downloadingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool printing {
            get {
                return this.printingField;
            }
            set {
                this.printingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool display {
            get {
                return this.displayField;
            }
            set {
                this.displayField = value;
            }
        }
    }
}
