using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{

    [XmlInclude(typeof(VuManufacturerName))]

    [GeneratedCode("xsd", "2.0.50727.3038")]
    [Serializable()]
    [DesignerCategory("code")]
    [XmlType(Namespace = "VehicleUnit")]
    public class Name
    {

        private ushort codePageField;

        private string nameField;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public ushort codePage
        {
            get
            {
                return this.codePageField;
            }
            set
            {
                this.codePageField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
    }
}
