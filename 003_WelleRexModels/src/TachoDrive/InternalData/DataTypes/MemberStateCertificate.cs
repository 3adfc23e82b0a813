using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// Certificate of the member state, 194 bytes; parsing is done by the Certificate base class.
    /// </summary>
    [XmlRoot("MemberStateCertificate", Namespace = "")]
    public class MemberStateCertificate : Certificate
    {
        public MemberStateCertificate(byte[] certificate) : base(certificate)
        { }
    }
}
