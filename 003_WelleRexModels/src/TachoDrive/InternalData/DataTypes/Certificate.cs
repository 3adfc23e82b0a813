using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <comment>7.5.1.1	<Certificate></comment>
    /// <Description>
    /// 7.5.1.1 <Certificate>
    /// • This data type is used to contain a EUR_DRVCRD_a045
    /// - either a public key certificate,
    /// - or a card certificate.
    /// - or a counter-signed sealed authority certificate, e.g.equipment manufacturers’ certificates (VU, Motion Sensor, etc.),
    /// (Note : In order to obtain a complete certificate chain, Member States have to propagate their certificate to all workshop cards and to
    /// all control cards. These cards will then be inserted in the VU which will contain a chain of certificates : The counter-signed
    /// Member State certificate, the counter-signed equipment manufacturer’s certificate, and the counter-signed workshop card cer-
    /// tificate.)
    /// EUR_DRVCRD_a046 : This data type shall be exactly 194 bytes long. The first 128 bytes are the recovery information, the last 64 bytes
    /// the signature. The recovery information shall be the most significant 128 bytes of the certificate and the signature
    /// represents the remaining 64 bytes. (see Annex B.8)
    /// </Description>
    public class Certificate : DataClass
    {
        /// <summary>
        /// The fixed certificate length. The setter always takes this many bytes from the start of
        /// the value.
        /// </summary>
        private static int _size = 194;
        
        private byte[] _certificate;

        public Certificate() : base()
        {
            this._certificate = new byte[_size];
        }

        public Certificate(byte[] certificate) : base()
        {
            // This goes through the CertificateValue setter, so it takes the same 194-byte
            // ArrayCopy as any later assignment.
            this.CertificateValue = certificate;
        }

        public byte[] CertificateValue
        {
            get
            {
                return this._certificate;
            }
            set
            {
                this._certificate = ArrayCopy(value, 0, 194);
            }
        }

        /// <summary>
        /// Part 0 gives all 194 bytes as hex. Part 1 gives the first 97 bytes (194 / 2) and part 2
        /// the 97 bytes from offset 97. Any other part gives the hex of an empty array.
        /// </summary>
        public string GetCertificateHex(int part)
        {
            byte[] cert;

            if (part == 0)
            {
                cert = new byte[_size];
                cert = ArrayCopy(this._certificate, 0, _size);
            }
            else if (part == 1)
            {
                cert = new byte[_size /2];
                cert = ArrayCopy(this._certificate, 0, _size / 2);
            }
            else if (part == 2)
            {
                cert = new byte[_size / 2];
                cert = ArrayCopy(this._certificate, _size / 2, _size / 2);
            }
            else
            {
                cert = new byte[0];
            }

            return cert.ToHexString();
        }
    
    }
}
