/*
 * Decodes one 129-byte card insertion and withdrawal record from a VU into typed parts and exposes
 * each part through get/set method pairs. The byte constructor slices the input at fixed offsets
 * and writes extended debug output as it goes. The parameterless constructor fills every part with
 * an empty object instead. IsValid then checks the withdrawal odometer and the withdrawal time
 * against constants built from all-0xFF bytes, so both of those parts must be non-null when it is
 * called.
 */
using System.Xml.Schema;
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    // Seite 380 des Gerateansteuerungshandbuch beschreibt die Daten
    /**
     * This class is a container class for all card insertion and removal data
     * saved in a VU.
     **/
    public class VuCardIWRecord : DataClass
    {
        // Der Konstruktor der Klasse erzeugt ein erstellt alle Unterklassen
        // Members
        private HolderName cardHolderName;
        /// <summary>
        /// Card number of the inserted card, read by the byte constructor from the 18 bytes at
        /// offsets 72 to 89.
        /// </summary>
        private FullCardNumber fullCardNumber;
        private TimeReal cardExpiryDate;
        private TimeReal cardInsertionTime;
        private OdometerShort vehicleOdometerValueAtInsertion;
        private CardSlotNumber cardSlotNumber;
        private TimeReal cardWithdrawalTime;
        private OdometerShort vehicleOdometerValueAtWithdrawal;
        /// <summary>
        /// Filled from the 19 bytes at offsets 109 to 127, which leaves byte 128 as the last byte
        /// of the record.
        /// </summary>
        private PreviousVehicleInfo previousVehicleInfo;
        // class size
        public static int size = 129;
        // constants
        public static readonly OdometerShort maxOdometerValue = new OdometerShort(
                new byte[] {(byte) 0xFF, (byte) 0xFF, (byte) 0xFF});
        /// <summary>
        /// IsValid compares cardWithdrawalTime against this value. Like maxOdometerValue above, it
        /// is built only from 0xFF bytes: four here and three there, matching the widths read for
        /// those fields.
        /// </summary>
        public static readonly TimeReal maxCardWithdrawalTime = new TimeReal(
                new byte[] {(byte) 0xFF, (byte) 0xFF, (byte) 0xFF, (byte) 0xFF});

        /// <summary>
        /// Filled from the single byte at offset 128, the last of the 129 bytes given by size.
        /// </summary>
        private ManualInputFlag manualInputFlag;

        /**
         * This member is needed to create debug output
         * 
         * @field
         **/
        private DebugLogger debugLogger;

        // Konstruktor
        public VuCardIWRecord()
        {
            // Every part gets an empty object, so the getters and IsValid do not meet null on a
            // record that was never parsed. debugLogger is not created here, so this constructor
            // writes no debug output.
            cardHolderName = new HolderName();
            fullCardNumber = new FullCardNumber();
            cardExpiryDate = new TimeReal();
            cardInsertionTime = new TimeReal();
            vehicleOdometerValueAtInsertion = new OdometerShort();
            cardSlotNumber = new CardSlotNumber();
            cardWithdrawalTime = new TimeReal();
            vehicleOdometerValueAtWithdrawal = new OdometerShort();
            previousVehicleInfo = new PreviousVehicleInfo();
            manualInputFlag = new ManualInputFlag();
        }

        /**
         * Always initialize a VuCardIWRecord with the constructor that uses the value field.
         * If this is done the VuCardIWRecordData does not have to care about an initialization.
         * Each time the VuCardIWRecord is initialized with a value, the design of the VuCardIWRecord
         * is performed.
         * 
         * @param value
         **/
        public VuCardIWRecord(byte[] value)
        {
            // debug output
            debugLogger = new DebugLogger();
            // The offsets add up to the 129-byte size: name 0-71, card number 72-89, expiry 90-93,
            // insertion time 94-97, insertion odometer 98-100, slot 101, withdrawal time 102-105,
            // withdrawal odometer 106-108, previous vehicle info 109-127 and manual input flag
            // 128. Every field is read at a fixed position, so a buffer that starts at the wrong
            // byte misreads all of them.
            debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] "
                    + "------------------------------------------------------------");

            // 1. wnName => CardHolderName
            cardHolderName = new HolderName(ArrayCopy(value, 0, 72));
            debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] "
                    + "Holder name:");
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED,
                    "  [INFO_EXT] " + "Prenames: "
                            +
                            "%s\n", cardHolderName.getHolderFirstNames());
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED,
                    "  [INFO_EXT] " + "Surname: "
                            +
                            "%s\n", cardHolderName.getHolderSurname());
            // 2. wkCardSign => CardNumber
            fullCardNumber = new FullCardNumber(ArrayCopy(value, 72, 18));
            debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] "
                    + "Card information:");
            // Card type and issuing member state are read from the decoded FullCardNumber, so they
            // can only be logged after the 18 card-number bytes have been parsed.
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED,
                    "  [INFO_EXT] " + "Card type: "
                            +
                            "%s\n", fullCardNumber.getCardType().toString());

            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED,
                    "  [INFO_EXT] " + "Card issuing member state: "
                            +
                            "%s\n",
                            fullCardNumber.getCardIssuingMemberState().toString());

            // 3. tExpiryDate => CardExpiryDate
            debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] "
                    + "Card expiry date:");
            // The expiry date, the insertion time and the withdrawal time each take 4 bytes. Only
            // a header line is logged for them here, not the decoded time.
            cardExpiryDate = new TimeReal(ArrayCopy(value, 90, 4));
            // 4. IWtCardInsertTime => CardInsertionTime
            debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] "
                    + "Card insertion time:");
            cardInsertionTime = new TimeReal(ArrayCopy(value, 94, 4));
            // 5. uiOdometerValueAtInsertion
            vehicleOdometerValueAtInsertion = new OdometerShort(ArrayCopy(value, 98, 3));
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED,
                    " [INFO_EXT] " + "Vehicle odometer value at insertion: "
                            +
                            "%d\n",
                            vehicleOdometerValueAtInsertion.getOdometerShort());

            // 6. ucCardSlotNumber
            cardSlotNumber = new CardSlotNumber(value[101]);
            // The slot is a single byte taken straight from value[101] rather than copied through
            // ArrayCopy.
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED,
                    " [INFO_EXT] " + "Card slot: " +
                            "%s\n", cardSlotNumber.toString());

            // 7. tCardWithdrawalTime
            debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] "
                    + "Card withdrawal time:");
            // Withdrawal time sits at offsets 102-105. IsValid rejects the record when this value
            // is not below maxCardWithdrawalTime.
            cardWithdrawalTime = new TimeReal(ArrayCopy(value, 102, 4));
            // 8. uiOdomerValueAtWithdrawal
            vehicleOdometerValueAtWithdrawal = new OdometerShort(ArrayCopy(value, 106, 3));
            // The withdrawal odometer sits at 106-108 and has the same 3-byte width as the
            // insertion odometer and as maxOdometerValue.
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED,
                    " [INFO_EXT] " + "Vehicle odometer value at withdrawal: "
                            +
                            "%d\n",
                            vehicleOdometerValueAtWithdrawal.getOdometerShort());

            // 9. PreviousVehicleInfo
            debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] "
                    + "Previous vehicle info:");
            previousVehicleInfo = new PreviousVehicleInfo(ArrayCopy(value, 109, 19));

            // 10. ManualInputFlag
            manualInputFlag = new ManualInputFlag(value[128]);
            // value[128] is read directly, so any array shorter than 129 bytes throws
            // IndexOutOfRangeException by this step at the latest.
            debugLogger
            .Printf(
                    DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED,
                    " [INFO_EXT] "
                            + "Manually entered driver activities at card insertion: "
                            +
                            "%s\n",
                            manualInputFlag.getManualInputFlag());
        }

        //Getters & Setters
        public int ID_VIN{ get; set; }

        /// <summary>
        /// The get/set pairs hand out and replace the stored objects themselves, with no checks.
        /// Whatever a setter is given is what later getters return.
        /// </summary>
        public HolderName getHolderName()
        {

            return cardHolderName;
        }

        public void setHolderName(HolderName cardHolderName)
        {
            this.cardHolderName = cardHolderName;
        }

        public FullCardNumber getFullCardNumber()
        {
            return fullCardNumber;
        }

        public void setFullCardNumber(FullCardNumber fullCardNumber)
        {
            this.fullCardNumber = fullCardNumber;
        }

        public TimeReal getCardExpiryDate()
        {
            return cardExpiryDate;
        }

        public void setCardExpiryDate(TimeReal cardExpiryDate)
        {
            this.cardExpiryDate = cardExpiryDate;
        }

        public TimeReal getCardInsertionTime()
        {
            return cardInsertionTime;
        }

        public void setCardInsertionTime(TimeReal cardInsertionTime)
        {
            this.cardInsertionTime = cardInsertionTime;
        }

        public OdometerShort getVehicleOdometerValueAtInsertion()
        {
            return vehicleOdometerValueAtInsertion;
        }

        public void setVehicleOdometerValueAtInsertion(OdometerShort vehicleOdometerValueAtInsertion)
        {
            this.vehicleOdometerValueAtInsertion = vehicleOdometerValueAtInsertion;
        }

        public CardSlotNumber getCardSlotNumber()
        {
            return cardSlotNumber;
        }

        public void setCardSlotNumber(CardSlotNumber cardSlotNumber)
        {
            this.cardSlotNumber = cardSlotNumber;
        }

        public TimeReal getCardWithdrawalTime()
        {
            return cardWithdrawalTime;
        }

        public void setCardWithdrawalTime(TimeReal cardWithdrawalTime)
        {
            this.cardWithdrawalTime = cardWithdrawalTime;
        }

        public OdometerShort getVehicleOdometerValueAtWithdrawal()
        {
            return vehicleOdometerValueAtWithdrawal;
        }

        /// <summary>
        /// Setting null here makes a later IsValid call throw NullReferenceException, because
        /// IsValid calls getOdometerShort on this object.
        /// </summary>
        public void setVehicleOdometerValueAtWithdrawal(OdometerShort vehicleOdometerValueAtWithdrawal)
        {
            this.vehicleOdometerValueAtWithdrawal = vehicleOdometerValueAtWithdrawal;
        }

        public PreviousVehicleInfo getPreviousVehicleInfo()
        {
            return previousVehicleInfo;
        }

        public void setPreviousVehicleInfo(PreviousVehicleInfo previousVehicleInfo)
        {
            this.previousVehicleInfo = previousVehicleInfo;
        }

        public ManualInputFlag getManualInputFlag()
        {
            return manualInputFlag;
        }

        public void setManualInputFlag(ManualInputFlag manualInputFlag)
        {
            this.manualInputFlag = manualInputFlag;
        }

        /// <summary>
        /// Returns true only when both withdrawal values are strictly below their all-0xFF
        /// constants. A record whose withdrawal odometer or withdrawal time equals its constant
        /// counts as invalid. Insertion values, slot and flag are not checked.
        /// </summary>
        public bool IsValid()
        {
            return ((vehicleOdometerValueAtWithdrawal.getOdometerShort() 
                        < maxOdometerValue.getOdometerShort())
                    && (cardWithdrawalTime.GetTimeReal() 
                        < maxCardWithdrawalTime.GetTimeReal()));
        }

    }
}
