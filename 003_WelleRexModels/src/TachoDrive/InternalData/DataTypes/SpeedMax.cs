/*
 * A Speed subtype whose constructors simply forward to Speed.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class SpeedMax : Speed
    {
        public SpeedMax() : base()
        {
        }

        public SpeedMax(byte b) : base(b)
        {
        }
    }
}
