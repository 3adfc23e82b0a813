using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{
    [XmlType(Namespace = "VehicleUnit")]
    [GeneratedCode("xsd", "2.0.50727.3038")]
    [Serializable()]
    [DesignerCategory("code")]
    
    public class Info
    {

        private string sourceField;

        private bool dataValidatedWithEURPKField;

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string source
        {
            get
            {
                return this.sourceField;
            }
            set
            {
                this.sourceField = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public bool dataValidatedWithEURPK
        {
            get
            {
                return this.dataValidatedWithEURPKField;
            }
            set
            {
                this.dataValidatedWithEURPKField = value;
            }
        }
    }
}
