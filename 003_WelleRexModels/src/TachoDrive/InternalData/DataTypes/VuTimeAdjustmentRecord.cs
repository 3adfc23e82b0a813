/*
 * Holds one 98-byte vehicle unit time adjustment record: the old and new time, the workshop name
 * and address, and the workshop card number. The byte constructor cuts the record at fixed offsets
 * and logs each part at the extended info level; the parameterless constructor creates empty
 * parts. The get and set methods hand out and replace the part objects themselves, and
 * VuTimeAdjustmentData reads them when it saves.
 */
using System;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    // Purpose: Vehicle Unit (VU) Vehicle Time Adjustment Record. Section: A.3.1.12


    // ============================================================================================
    // CLASS VuTimeAdjustmentRecord
    // --------------------------------------------------------------------------------------------

    public class VuTimeAdjustmentRecord : DataClass
    {
        /// <summary>
        /// 4 + 4 + 36 + 36 + 18 = 98 bytes; VuTimeAdjustmentData uses the literal 98 as its step
        /// between records, so both must change together.
        /// </summary>
        public const int size = 4 + 4 + 36 + 36 + 18; //98
        private TimeReal oldTimeValue;
        private TimeReal newTimeValue;
        private Name workshopName;
        private Address workshopAddress;
        private FullCardNumber workshopCardNumber;

        /// <summary>
        /// Created only by the byte constructor; null in instances from the parameterless
        /// constructor.
        /// </summary>
        private DebugLogger debugLogger;


        // ===============================================================================
        public VuTimeAdjustmentRecord()
        {
            // Each part starts as a new empty object, so a freshly built instance returns no null
            // part.
            oldTimeValue = new TimeReal();
            newTimeValue = new TimeReal();
            workshopName = new Name();
            workshopAddress = new Address();
            workshopCardNumber = new FullCardNumber();
        } // VuTimeAdjustmentRecord

        // -------------------------------------------------------------------------------

        public VuTimeAdjustmentRecord(byte[] value)
        {
            debugLogger = new DebugLogger();

            debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Old time value:");
            // Offsets are the running sum of the lengths: times at 0 and 4, name at 8, address at
            // 8 + 36 = 44, card number at 44 + 36 = 80, ending at 80 + 18 = 98.
            oldTimeValue = new TimeReal(ArrayCopy(value, 0, 4));

            debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] New time value:");
            newTimeValue = new TimeReal(ArrayCopy(value, 4, 4));

            workshopName = new Name(ArrayCopy(value, 8, 36));
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Workshop name: %s\n", workshopName.getNameString());

            workshopAddress = new Address(ArrayCopy(value, 44, 36));
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Workshop address: %s\n", workshopAddress.getAddressString());

            workshopCardNumber = new FullCardNumber(ArrayCopy(value, 80, 18));
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Type of card: %02x - %s\n", workshopCardNumber.getCardType().getEquipmentType(), workshopCardNumber.getCardType().toString());
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Card issuing member state: %s\n", workshopCardNumber.getCardIssuingMemberState().toString());
        } // VuTimeAdjustmentRecord

        // -------------------------------------------------------------------------------

        public TimeReal getOldTimeValue()
        {
            return oldTimeValue;
        } // getOldTimeValue

        // -------------------------------------------------------------------------------

        public void setOldTimeValue(TimeReal oldTimeValue)
        {
            this.oldTimeValue = oldTimeValue;
        } // setOldTimeValue

        // -------------------------------------------------------------------------------

        public TimeReal getNewTimeValue()
        {
            return newTimeValue;
        } // getNewTimeValue

        // -------------------------------------------------------------------------------

        public void setNewTimeValue(TimeReal newTimeValue)
        {
            this.newTimeValue = newTimeValue;
        } // setNewTimeValue

        // -------------------------------------------------------------------------------

        public Name getWorkshopName()
        {
            return workshopName;
        } // getWorkshopName

        // -------------------------------------------------------------------------------

        public void setWorkshopName(Name workshopName)
        {
            this.workshopName = workshopName;
        } // setWorkshopName

        // -------------------------------------------------------------------------------

        public Address getWorkshopAddress()
        {
            return workshopAddress;
        } // getWorkshopAddress

        // -------------------------------------------------------------------------------

        public void setWorkshopAddress(Address workshopAddress)
        {
            this.workshopAddress = workshopAddress;
        } // setWorkshopAddress

        // -------------------------------------------------------------------------------

        public FullCardNumber getWorkshopCardNumber()
        {
            return workshopCardNumber;
        } // getWorkshopCardNumber

        // -------------------------------------------------------------------------------

        public void setWorkshopCardNumber(FullCardNumber workshopCardNumber)
        {
            this.workshopCardNumber = workshopCardNumber;
        } // setWorkshopCardNumber
    } // VuTimeAdjustmentRecord
} // WelleRex.Models.TachoDrive.InternalData.DataTypes
