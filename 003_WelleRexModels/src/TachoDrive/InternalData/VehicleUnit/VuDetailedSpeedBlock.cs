using System.Xml.Serialization;


namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    public class VuDetailedSpeedBlock {
        
        private string speedBlockBeginDateField;
        
        private ushort[] speedsPerSecondField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string speedBlockBeginDate {
            get {
                return this.speedBlockBeginDateField;
            }
            set {
                this.speedBlockBeginDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("speedsPerSecond", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ushort[] speedsPerSecond {
            get {
                return this.speedsPerSecondField;
            }
            set {
                this.speedsPerSecondField = value;
            }
        }
    }
}
