/*
 * Gives the Name type a separate name for the vehicle unit manufacturer's name, with both
 * constructors passing straight to Name.
 */
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class VuManufacturerName : Name
    {
        public VuManufacturerName()
        {
        }

        public VuManufacturerName(byte[] value)
            : base(value)
        {
        }
    }
}
