using System.Xml.Serialization;


namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    public class VuDetailedSpeedData {
        
        private VuDetailedSpeedBlock[] vuDetailedSpeedBlockField;
        
        [System.Xml.Serialization.XmlElementAttribute("vuDetailedSpeedBlock", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VuDetailedSpeedBlock[] vuDetailedSpeedBlock {
            get {
                return this.vuDetailedSpeedBlockField;
            }
            set {
                this.vuDetailedSpeedBlockField = value;
            }
        }
    }
}
