/*
 * Gives VU certificates their own type and XML root name, passing both construction paths straight
 * to Certificate.
 */
using System.Xml.Serialization;
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    // page 86
    /**
     * This class contains Vu certificate data.
     **/
    [XmlRoot("VuCertificate", Namespace = "")]
    public class VuCertificate : Certificate
    {
        public VuCertificate() : base()
        { }

        public VuCertificate(byte[] certificate) : base(certificate)
        { }
    }
}
