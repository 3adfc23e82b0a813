/*
 * Holds a signature of size (128) bytes. The default constructor allocates zeros, and the byte
 * constructor reuses the setter, which runs input through ArrayCopy from offset 0.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class Signature : DataClass
    {
        public const int size = 128;
        private byte[] signature;

        public Signature()
        {
            signature = new byte[size];
        }

        public Signature(byte[] value)
        {
            setSignature(value);
        }
        public byte[] getSignature()
        {
            return signature;
        }

        public void setSignature(byte[] signature)
        {
            this.signature = ArrayCopy(signature, 0, size);
        }
    }
}
