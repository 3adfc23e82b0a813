using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{

    [XmlInclude(typeof(VuManufacurerAddress))]

    [GeneratedCode("xsd", "2.0.50727.3038")]
    [Serializable()]
    [DesignerCategory("code")]
    [XmlType(Namespace = "VehicleUnit")]
    public class Address
    {

        private ushort codePageField;

        private string addressField;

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
        public string address
        {
            get
            {
                return this.addressField;
            }
            set
            {
                this.addressField = value;
            }
        }
    }
}
