/*
 * Wraps a condition type code and renders it as text. Codes 1 to 3 have names, and every other
 * value, 0 included, reads as "RFU".
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class SpecificConditionType : DataClass
    {
        public const int size = 1;
        private short specificConditionType;

        public SpecificConditionType()
        {
            specificConditionType = 0;
        }

        /// <summary>
        /// Accepts any short without a range check, unlike the setter, which only takes a byte.
        /// </summary>
        public SpecificConditionType(short specificConditionType)
        {
            this.specificConditionType = specificConditionType;
        }

        public short getSpecificConditionType()
        {
            return specificConditionType;
        }

        public void setSpecificConditionType(byte specificConditionType)
        {
            this.specificConditionType = specificConditionType;
        }

        /// <summary>
        /// Compares the code against 0 to 3 in turn. For example, 3 gives "Ferry/Train crossing",
        /// while 4 or a negative value falls to the final else and gives "RFU".
        /// </summary>
        public string toString()
        {
            string result = "";

            if (specificConditionType == 0)
            {
                result = "RFU";
            }
            else if (specificConditionType == 1)
            {
                result = "Out of scope begin";
            }
            else if (specificConditionType == 2)
            {
                result = "Out of scope end";
            }
            else if (specificConditionType == 3)
            {
                result = "Ferry/Train crossing";
            }
            else
            {
                result = "RFU";
            }
            return result;
        }
    }
}
