/*
 * Gives the Address type a separate name for the vehicle unit manufacturer's address, with both
 * constructors passing straight to Address.
 */
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class VuManufacturerAddress : Address
    {
        public VuManufacturerAddress()
        {
        }

        public VuManufacturerAddress(byte[] value)
            : base(value)
        {
        }
    }
}
