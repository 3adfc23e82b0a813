using System.Xml.Serialization;


namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="VehicleUnit")]
    public class VuSoftwareIdentification {
        
        private string vuSoftwareVersionField;
        
        private VuSoftInstallationDate vuSoftInstallationDateField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string vuSoftwareVersion {
            get {
                return this.vuSoftwareVersionField;
            }
            set {
                this.vuSoftwareVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VuSoftInstallationDate vuSoftInstallationDate {
            get {
                return this.vuSoftInstallationDateField;
            }
            set {
                this.vuSoftInstallationDateField = value;
            }
        }
    }
}
