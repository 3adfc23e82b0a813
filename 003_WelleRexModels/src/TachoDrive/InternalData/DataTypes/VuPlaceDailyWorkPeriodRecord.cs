/*
 * Holds one 28-byte place record from a vehicle unit: an 18-byte full card number followed by a
 * 10-byte place record. The byte constructor slices those two parts and logs the card type and
 * issuing member state at the extended info level. The parameterless constructor creates empty
 * parts, as used for records rebuilt from the database. The get/set methods and the XML properties
 * read and write the same two fields.
 */
using System.Xml.Serialization;
using System.Xml.Schema;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{

    // Purpose: Vehicle Unit (VU) Place daily work period record.
    // Section: A.3.1.3


    // ============================================================================================
    // CLASS VuPlaceDailyWorkPeriodRecord
    // --------------------------------------------------------------------------------------------

    public class VuPlaceDailyWorkPeriodRecord : DataClass
    {
        //VU_PLACE_RECORD_LENGTH
        public static int size = 28;
        /// <summary>
        /// Shared by the fullCardNumber property and the get/set methods, so XML deserialization
        /// replaces the same object the save code reads.
        /// </summary>
        private FullCardNumber _fullCardNumber;
        private PlaceRecord _placeRecord;
        /// <summary>
        /// Created only by the byte constructor; it stays null in instances from the parameterless
        /// constructor.
        /// </summary>
        private DebugLogger _debugLogger;

        // ===============================================================================
        public VuPlaceDailyWorkPeriodRecord()
        {
            _fullCardNumber = new FullCardNumber();
            _placeRecord = new PlaceRecord();
        } // VuPlaceDailyWorkPeriodRecord


        // -------------------------------------------------------------------------------

        public VuPlaceDailyWorkPeriodRecord(byte[] value)
        {
            _debugLogger = new DebugLogger();

            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] ------------------------------------------------------------");
            // Bytes 0 to 17 form the card number and bytes 18 to 27 the place record; 18 + 10
            // equals size, which VuPlaceDailyWorkPeriodData uses as the step between records.
            _fullCardNumber = new FullCardNumber(ArrayCopy(value, 0, 18));
            _debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Type of card: %02x - %s\n", _fullCardNumber.getCardType().getEquipmentType(), _fullCardNumber.getCardType().toString());
            _debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Card issuing member state: %s\n", _fullCardNumber.getCardIssuingMemberState().toString());

            _placeRecord = new PlaceRecord(ArrayCopy(value, 18, 10));
        } // VuPlaceDailyWorkPeriodRecord

        // -------------------------------------------------------------------------------

        public FullCardNumber getFullCardNumber()
        {
            return _fullCardNumber;
        } // getFullCardNumber


        // -------------------------------------------------------------------------------

        public void setFullCardNumber(FullCardNumber fullCardNumber)
        {
            _fullCardNumber = fullCardNumber;
        } // setFullCardNumber

        // -------------------------------------------------------------------------------

        public PlaceRecord getPlaceRecord()
        {
            return _placeRecord;
        } // getPlaceRecord


        // -------------------------------------------------------------------------------

        public void setPlaceRecord(PlaceRecord placeRecord)
        {
            _placeRecord = placeRecord;
        } // setPlaceRecord

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public FullCardNumber fullCardNumber
        {
            get
            {
                return _fullCardNumber;
            }
            set
            {
                _fullCardNumber = value;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public PlaceRecord placeRecord
        {
            get
            {
                return _placeRecord;
            }
            set
            {
                _placeRecord = value;
            }
        }
    } // VuPlaceDailyWorkPeriodRecord
} // WelleRex.Models.TachoDrive.InternalData.DataTypes
