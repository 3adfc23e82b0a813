/*
 * Holds a speed value as a short. The byte constructor converts through
 * ConvertIntoUnsigned1ByteInt, and the setter stores any short unchecked.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class Speed : DataClass
    {
        public const int size = 1;
        private short speed;

        public Speed()
        {
            speed = 0;
        }

        public Speed(byte b)
        {
            speed = ConvertIntoUnsigned1ByteInt(b);
        }
        public short getSpeed()
        {
            return speed;
        }
        public void setSpeed(short speed)
        {
            this.speed = speed;
        }
    }
}
