/*
 * A Speed under its own name; both constructors forward to Speed.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class SpeedAuthorised : Speed
    {
        public SpeedAuthorised() : base()
        {
        }

        public SpeedAuthorised(byte b) : base(b)
        {
        }
    }
}
