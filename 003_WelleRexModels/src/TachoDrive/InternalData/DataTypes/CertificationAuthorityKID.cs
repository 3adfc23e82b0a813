namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// Key identifier of a certification authority, 8 bytes: nation numeric 1, nation alpha 3,
    /// key serial number 1, additional info 2, CA identifier 1.
    /// </summary>
    public class CertificationAuthorityKID : DataClass
    {
        public const int size = 8;
        private byte[] certificationAuthorityKID;

        public CertificationAuthorityKID(byte[] value)
        {
            certificationAuthorityKID = ArrayCopy(value, 0, size);
        }
    }
}
