using System.Xml.Serialization;
using System;
using System.CodeDom.Compiler;
using WelleRex.Models.ARV;
using WelleRex.Models.SmartCard;

namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{
    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(IncludeInSchema = false, Namespace = "VehicleUnit")]
    public enum ItemsChoiceType
    {
        [XmlEnumAttribute(":cardConsecutiveIndex")]
        cardConsecutiveIndex,
        [XmlEnumAttribute(":cardRenewalIndex")]
        cardRenewalIndex,
        [XmlEnumAttribute(":cardReplacementIndex")]
        cardReplacementIndex,
        [XmlEnumAttribute(":driverIdentification")]
        driverIdentification,
        [XmlEnumAttribute(":ownerIdentification")]
        ownerIdentification,
    }
}
