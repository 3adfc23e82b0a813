/*
 * Parses a vehicle unit specific condition block: a two-byte record count followed by that many
 * 5-byte SpecificConditionRecord entries, collected into a list.
 */
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections.Generic;
using NLog;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{

    // Purpose: Vehicle Unit (VU) Specific Condition data.
    //Section: A.3.1.10


    // ============================================================================================
    // CLASS VuSpecificConditionData
    // --------------------------------------------------------------------------------------------

    public class VuSpecificConditionData : DataClass
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private int _size;

        private int noOfSpecificConditionRecords;
        /// <summary>
        /// Capacity 20 is only a starting size; the list grows for larger counts.
        /// </summary>
        private List<SpecificConditionRecord> specificConditionRecords = new List<SpecificConditionRecord>(20);



        public VuSpecificConditionData(byte[] value)
        {
            // Example: a count of 3 gives _size = 2 + 3 * 5 = 17, with records at offsets 2, 7 and
            // 12; a count of 0 leaves the list empty.
            noOfSpecificConditionRecords = ConvertIntoUnsigned2ByteInt(ArrayCopy(value, 0, 2));
            _size = 2 + noOfSpecificConditionRecords * 5; //SpecificConditionRecord size = 5
            if (noOfSpecificConditionRecords != 0)
            {
                for (int i = 0; i < noOfSpecificConditionRecords; i++)
                {

                    byte[] tmp = ArrayCopy(value, 2 + i * 5, 5);
                    SpecificConditionRecord specificConditionRec = new SpecificConditionRecord(tmp);
                    specificConditionRecords.Add(specificConditionRec);
                }
            }
        } // VuSpecificConditionData
    } // VuSpecificConditionData
} // WelleRex.Models.TachoDrive.InternalData.DataTypes
