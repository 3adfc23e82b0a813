/*
 * A TimeReal under its own name; each constructor hands its argument unchanged to the matching
 * TimeReal constructor.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class SensorPairingDate : TimeReal
    {
        public SensorPairingDate() : base()
        {
        }

        public SensorPairingDate(byte[] value) : base(value)
        {
        }

        public SensorPairingDate(long i) : base(i)
        {
        }
    }
}
