/*
 * Holds one equipment type byte, widened by ConvertIntoUnsigned1ByteInt into a short, and turns it
 * into a text label on request. The parameterless constructor leaves 0, which the label method
 * reports as "reserved".
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// Type of tachograph equipment, one byte: 1 driver card, 2 workshop card, 3 control card,
    /// 4 company card, 5 manufacturing card, 6 vehicle unit, 7 motion sensor.
    /// </summary>
    public class EquipmentType : DataClass
    {
        public const int size = 1;
        private short equipmentType;

        public EquipmentType()
        {
            equipmentType = 0;
        }

        public EquipmentType(byte b)
        {
            equipmentType = ConvertIntoUnsigned1ByteInt(b);
        }

        public short getEquipmentType()
        {
            return equipmentType;
        }

        /// <summary>
        /// A plain method, not an override of object.ToString, so string formatting does not use
        /// it; callers must call it by name.
        /// </summary>
        public string toString()
        {
            switch (equipmentType)
            {
                case 0:
                    return "reserved";
                case 1:
                    return "driver card";
                case 2:
                    return "workshop card";
                case 3:
                    return "control card";
                case 4:
                    return "company card";
                case 5:
                    return "manufacturing card";
                case 6:
                    return "vehicle unit";
                case 7:
                    return "motion sensor";
                // Any code above 7, such as 8 or 200, ends here.
                default:
                    return "RFU";
            }
        }
    }
}
