/*
 * Gives the TimeReal type a separate name for the vehicle unit manufacturing date, with both
 * constructors passing straight to TimeReal.
 */
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class VuManufacturingDate : TimeReal
    {
        public VuManufacturingDate()
        {
        }

        public VuManufacturingDate(byte[] value)
            : base(value)
        {
        }
    }
}
