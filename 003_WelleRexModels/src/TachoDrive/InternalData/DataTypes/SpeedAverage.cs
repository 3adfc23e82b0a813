/*
 * Names a Speed subtype; both constructors pass straight through to Speed.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class SpeedAverage : Speed
    {
        public SpeedAverage() : base()
        {
        }

        public SpeedAverage(byte b) : base(b)
        {
        }
    }
}
