/*
 * An ExtendedSerialNumber under its own name; both constructors forward directly to the base.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class SensorSerialNumber : ExtendedSerialNumber
    {
        public SensorSerialNumber() : base()
        {
        }

        public SensorSerialNumber(byte[] value) : base(value)
        {
        }
    }
}
