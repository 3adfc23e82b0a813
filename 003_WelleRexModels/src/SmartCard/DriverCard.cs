/*
 * Reads a smart driver card through a card terminal and decodes its identification, daily activity
 * and vehicles-used files into driverCardData; it can also rebuild the same data from binary dump
 * files saved earlier. GetData stores the request in fields and calls Start. Start checks for a
 * reader, attaches InsertedEvent and sleeps in a polling loop. InsertedEvent runs ReadCard, which
 * sets readCardResp and clears runDriverCard so the loop ends. When a file name is given, ReadCard
 * also writes raw Cid, Did, Act and Vec dumps next to it, and in DDD mode it gathers tagged file
 * blocks into one archive file. RestoreBinaryFiles reads those dump sets back and runs the same
 * Interpret methods over them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using NLog;
using Subsembly.SmartCard;
using WelleRex.Models.SQL;
using WelleRex.Models.TachoDrive.InternalData;
using WelleRex.Models.TachoDrive.InternalData.DataTypes;

namespace WelleRex.Models.SmartCard
{
    /// <summary>
    /// Holds the state of one read: the request fields set by GetData, the flags shared between
    /// Start's polling loop and the insertion handler, and the decoded card data.
    /// </summary>
    public class DriverCard : DataClass
    {
        private static Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Keeps Start's polling loop running. Start sets it before polling; ReadCard on success or
        /// exception, InsertedEvent after a read, or the timeout in Start clears it.
        /// </summary>
        public bool runDriverCard;
        /// <summary>
        /// Output path of the current live read. Empty turns off the dumps and DDD mode. Otherwise
        /// its file-name part must begin with a yyyyMMddHHmmss stamp and the path must contain a
        /// dot, because ReadCard parses the stamp and cuts the name at the last dot.
        /// </summary>
        private string filenameBin;

        public string DataPath { get; set; }

        private DriverCardDataType driverCardData = null;

        public DriverCardDataType DriverCardDataStruct { get { return driverCardData; } set { driverCardData = value; } }

        /// <summary>
        /// Indexed directly by the raw nation byte of each vehicles-used record in
        /// InterpretVehiclesUsed, so a byte value past the last entry throws
        /// IndexOutOfRangeException there.
        /// </summary>
        public string[] nationShortTbl = new[] { "   ", "A", "AL", "AND", "ARM", "AZ", "B", "GB", "BIH", "BY", "CH", "CY", "CZ", "D", "DK", "E", "EST", "F", "FIN", "FL", "FR", "UK", "GE", "GR", "H", "HR", "I", "IRL", "IS", "KZ", "L", "LT", "LV", "M", "MC", "MD", "MK", "N", "NL", "P", "PL", "RO", "RSM", "RUS", "S", "SK", "SLO", "TM", "TR", "UA", "V", "YU", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "EC", "EUR", "WLD" };

        /// <summary>
        /// Filled by Start only after a valid driver card was read, then copied back by GetData
        /// into its ref parameters.
        /// </summary>
        private string myFoundCardNumber;
        private string myFoundCardName;
        private string myFoundCardFirstName;
        private bool myDebug;

        /// <summary>
        /// Card number the caller expects. Empty means any valid card is reported as new; otherwise
        /// Start compares it with the number read to choose between own card and wrong card.
        /// </summary>
        private string myExpectedCardNumber;
        private int myInstNo;
        /// <summary>
        /// Controls how far ReadCard goes: getCardReader returns before touching the card,
        /// getCardInfo stops after identification, and getCardData goes on to read activity and
        /// vehicles.
        /// </summary>
        private CardAccessType myCardAccess;

        /// <summary>
        /// Set by InsertedEvent when a read starts. It stops a second insertion from starting
        /// another read, and while it is false Start gives up after 2 seconds instead of 30.
        /// </summary>
        private bool cardIsReading = false;
        /// <summary>
        /// Result written by ReadCard or RestoreBinaryFiles and read by Start once polling ends.
        /// </summary>
        private CardRespType readCardResp;
        /// <summary>
        /// DDD mode is on only when this is set and filenameBin is not empty.
        /// </summary>
        public bool IsDDDRequest { get; set; }
        /// <summary>
        /// Joined directly in front of the DDD file name, so it must end with its own path
        /// separator.
        /// </summary>
        public string DDDArchivPath { get; set; }

        /// <summary>
        /// After construction driverInfo and driverActivity are non-null, so readers of
        /// DriverCardDataStruct find allocated members before any read.
        /// </summary>
        public DriverCard(string dataPath, bool debug)
        {
            this.DataPath = dataPath;
            this.myDebug = debug;

            this.myFoundCardNumber = "";
            this.myFoundCardName = "";
            this.myFoundCardFirstName = "";
            this.myExpectedCardNumber = "";
            myInstNo = 0;

            this.driverCardData = new DriverCardDataType();
            this.driverCardData.driverInfo = new User();
            this.driverCardData.driverActivity = new DriverActivityType();

            this.cardIsReading = false;
        }

        ~DriverCard()
        {
            this.driverCardData = null;
        }

        /// <summary>
        /// Entry point for a live read. It stores the request in fields for Start and ReadCard and
        /// runs Start synchronously, blocking while Start polls. It then overwrites cardNumber,
        /// cardName and cardVorname with the found values. A filename of "" skips all file output.
        /// installationsNr is only stored.
        /// </summary>
        public CardRespType GetData(ref string filename, CardAccessType cardAccess, ref string cardNumber, ref string cardName, ref string cardVorname, int installationsNr)
        {
            CardRespType respType = CardRespType.undefined;

            try
            {
                this.filenameBin = filename;
                this.myCardAccess = cardAccess;
                this.myExpectedCardNumber = cardNumber;
                this.myInstNo = installationsNr;

                respType = this.Start(cardAccess);

                cardNumber = this.myFoundCardNumber;
                cardName = this.myFoundCardName;
                cardVorname = this.myFoundCardFirstName;
            }
            catch (Exception)
            {
                throw;
            }

            return respType;
        }

        /// <summary>
        /// Runs from the insertion event. It acquires the card, selects the tachograph application
        /// and reads its files in a fixed order, decoding identification, activity and
        /// vehicles-used into driverCardData. Every early return keeps the last readCardResp that
        /// was set. After identification that value is validDriverCardFound, even if activity or
        /// vehicle decoding then stops. Exceptions set invalidIdData, clear runDriverCard and are
        /// rethrown to InsertedEvent.
        /// </summary>
        public void ReadCard(Subsembly.SmartCard.CardTerminalSlot aSlot)
        {
            DriverActivityType driverActivityData = new DriverActivityType();
            User driverInfo = new User();
            VehiclesUsed vehiclesUsed = new VehiclesUsed();
            string log = "";
            // Receives the application identification. Bytes 3 to 9 of it size the later reads.
            byte[] resualt = new byte[256];
            byte[] cmnd = new byte[256];
            byte[] efDriverActivity = new byte[20000];
            byte[] fileContent = null;
            byte[] fileSignature = new byte[128];

            // Only in DDD mode are the extra files read and added to dddFileContent; in plain file
            // mode only the four dumped files are appended there.
            bool isDDDRequest = (this.filenameBin.Length > 0) && this.IsDDDRequest;
            // Gets one tagged block per file, plus one per signature, in read order.
            // ConcatFileArray defines the block layout.
            List<byte> dddFileContent = new List<byte>();

            byte[] efVehicleUsed = new byte[10000];

            try
            {
                // A reader-only probe never reads the card, even if an insertion arrives.
                if (this.myCardAccess == CardAccessType.getCardReader)
                    return;

                CardActivationResult cardActivationResult;
                // Accepts T=0 or T=1 processor cards. A null handle means the inserted card could
                // not be activated as one of them. The using block releases the handle on every
                // return path.
                using (CardHandle cardHandle = aSlot.AcquireCard(CardTypes.T0 | CardTypes.T1, out cardActivationResult))
                {
                    if (cardHandle == null)
                    {
                        logger.Warn("Keine gültige Prozessorkarte");
                        this.readCardResp = CardRespType.unknownCardFound;
                        return;
                    }

                    cardHandle.Reset();

                    #region Probe file EF_ICC and EF_IC

                    // Every card file below is read through this wrapper on the acquired handle.
                    Tacho_1B tacho1B = new Tacho_1B(cardHandle);
                    bool success;
                    // EF_ICC and EF_IC are read before the tachograph application is selected and
                    // are stored without signatures. Their success flags are not checked; an empty
                    // result simply leaves the block out.
                    if (isDDDRequest)
                    {
                        // EF_ICC
                        success = tacho1B.GetIccIdentification(ref fileContent);
                        if (fileContent != null && fileContent.Length > 0)
                        {
                            ConcatFileArray(Tacho_1B.FILE_ID.EF_ICC, fileContent, ref dddFileContent);

                            fileContent = null;
                        }
                        // EF_IC
                        success = tacho1B.GetIcIdentification(ref fileContent);
                        if (fileContent != null && fileContent.Length > 0)
                        {
                            ConcatFileArray(Tacho_1B.FILE_ID.EF_IC, fileContent, ref dddFileContent);

                            fileContent = null;
                        }
                    }

                    #endregion

                    // A card without the tachograph application is reported as unknown before any
                    // data is read.
                    if (tacho1B.SelectDFTachograph() == false)
                    {
                        this.readCardResp = CardRespType.unknownCardFound;
                        return;
                    }

                    #region Card Application Identification

                    logger.Trace("Fahrerkarte gültig. Daten auslesen...");
                    // Takes the 14 characters after the last backslash and parses them as
                    // yyyyMMddHHmmss. A name that does not start that way makes ParseExact throw,
                    // and the read then ends with invalidIdData.
                    if (this.filenameBin.Length > 0)
                    {
                        IFormatProvider culture = new CultureInfo(CultureInfo.CurrentCulture.Name);
                        this.driverCardData.cardReadingDate = DateTime.ParseExact(this.filenameBin.Substring(this.filenameBin.LastIndexOf('\\') + 1, 14), "yyyyMMddHHmmss", culture);
                    }

                    // Application identification with its signature. In file mode it is appended
                    // and dumped before success is checked, so a failed read still leaves a Cid
                    // file.
                    success = tacho1B.GetCardAppIdentification(ref resualt, ref fileSignature);
                    String appAppFilename = "";
                    if (this.filenameBin.Length > 0)
                    {
                        ConcatFileArray(Tacho_1B.FILE_ID.EF_APP_IDENTIFICATION, resualt, fileSignature, ref dddFileContent);
                        fileContent = null;
                        fileSignature = null;

                        // The dump name is the path up to its last dot plus a suffix, for example
                        // base.bin becomes baseCid.bin. WriteBinFile opens with
                        // FileMode.CreateNew, so an existing dump of that name throws and fails
                        // the read.
                        appAppFilename = this.filenameBin.Substring(0, this.filenameBin.LastIndexOf("."));
                        appAppFilename += "Cid.bin";
                        WriteBinFile(appAppFilename, ref resualt);
                    }

                    if (success == false)
                    {
                        this.readCardResp = CardRespType.invalidIdData;
                        return;
                    }

                    // Big-endian sizes from the identification. Bytes 5-6 give the activity data
                    // size, plus 4 for the two 2-byte pointers InterpretActivityInfo reads first;
                    // for example 0x34 0x00 gives 52 * 256 + 0 + 4 = 13316. Bytes 7-8 give the
                    // vehicle record count used for the vehicles-used read.
                    int efDriverActivityLength = (resualt[5] * 256) + resualt[6] + 4;
                    int efVehicleUsedLength = (resualt[7] * 256) + resualt[8];
                    int noOfEvents = resualt[3];
                    int noOfFaults = resualt[4];
                    int extOfPlaces = resualt[9];

                    log += "Card Application Identification:\r\n";
                    // Hex dump: each byte becomes two upper-case digits and a space, for example
                    // 10 gives "0a " and then "0A ", and 255 gives "0ff ", then "ff ", then "FF ".
                    // An extra space follows every 8 bytes and a line break every 16.
                    for (int i = 0; i < resualt.Length; i++)
                    {
                        string s = "0" + Convert.ToString(resualt[i], 16) + " ";
                        log += s.Substring(s.Length - 3).ToUpper();
                        if ((i % 8) == 7)
                            log += " ";
                        if ((i % 16) == 15)
                            log += "\r\n";
                    }
                    log += "\r\n";
                    log += "\r\n";

                    #endregion

                    #region Card Identification

                    logger.Trace("Fahrerkarte gültig. Cardidentification auslesen.");

                    // EF_CARD_CERTIFICATE
                    success = tacho1B.GetCardCertificate(ref fileContent);
                    if (isDDDRequest && (fileContent != null) && (fileContent.Length > 0))
                    {
                        ConcatFileArray(Tacho_1B.FILE_ID.EF_CARD_CERTIFICATE, fileContent, ref dddFileContent);
                        fileContent = null;
                    }

                    // EF_CA_CERTIFICATE
                    success = tacho1B.GetCACertificate(ref fileContent);
                    if (isDDDRequest && (fileContent != null) && (fileContent.Length > 0))
                    {
                        ConcatFileArray(Tacho_1B.FILE_ID.EF_CA_CERTIFICATE, fileContent, ref dddFileContent);
                        fileContent = null;
                    }

                    fileSignature = new byte[128];
                    // The driver identification goes into cmnd. In file mode it is dumped as the
                    // Did file before success is checked, and it is then decoded by
                    // InterpretIdentificationInfo.
                    success = tacho1B.GetIdentification(ref cmnd, ref fileSignature);
                    if (this.filenameBin.Length > 0)
                    {
                        ConcatFileArray(Tacho_1B.FILE_ID.EF_IDENTIFICATION, cmnd, fileSignature, ref dddFileContent);
                        fileContent = null;
                        fileSignature = null;

                        appAppFilename = this.filenameBin.Substring(0, this.filenameBin.LastIndexOf("."));
                        appAppFilename += "Did.bin";
                        WriteBinFile(appAppFilename, ref cmnd);
                    }
                    if (success == false)
                    {
                        this.readCardResp = CardRespType.invalidIdData;
                        return;
                    }

                    logger.Trace("Konvertieren der Fahrer Identifikationen.");
                    if (this.InterpretIdentificationInfo(ref cmnd, ref driverInfo) == false)
                    {
                        this.readCardResp = CardRespType.invalidIdData;
                        return;
                    }

                    // From here the card counts as a valid driver card. Later early returns keep
                    // this response, which is the full result of a getCardInfo request.
                    this.readCardResp = CardRespType.validDriverCardFound;
                    this.driverCardData.driverInfo = driverInfo;

                    log += "Fahrer-Identifikation:\r\n";
                    for (int i = 0; i < cmnd.Length; i++)
                    {
                        string s = "0" + Convert.ToString(cmnd[i], 16) + " ";
                        log += s.Substring(s.Length - 3).ToUpper();
                        if ((i % 8) == 7)
                            log += " ";
                        if ((i % 16) == 15)
                            log += "\r\n";
                    }
                    log += "\r\n";
                    log += "\r\n";

                    #endregion

                    #region Driver Activity

                    logger.Trace("Fahrerkarte gültig. Daten der Fahreraktivitäten auslesen...");
                    // getCardInfo ends here and leaves validDriverCardFound for Start.
                    if (this.myCardAccess == CardAccessType.getCardInfo)
                        return;

                    if (isDDDRequest)
                    {
                        // EF_CARD_DOWNLOAD
                        fileSignature = new byte[128];
                        success = tacho1B.GetCardDownload(ref fileContent, ref fileSignature);
                        if ((fileContent != null) && (fileContent.Length > 0))
                        {
                            ConcatFileArray(Tacho_1B.FILE_ID.EF_CARD_DOWNLOAD, fileContent, fileSignature, ref dddFileContent);
                            fileContent = null;
                            fileSignature = null;
                        }

                        // EF_DRIVING_LICENCE_INFO
                        fileSignature = new byte[128];
                        success = tacho1B.GetDrivingLicenceInfo(ref fileContent, ref fileSignature);
                        if ((fileContent != null) && (fileContent.Length > 0))
                        {
                            ConcatFileArray(Tacho_1B.FILE_ID.EF_DRIVING_LICENCE_INFO, fileContent, fileSignature, ref dddFileContent);
                            fileContent = null;
                            fileSignature = null;
                        }

                        // EF_EVENTS_DATA
                        fileSignature = new byte[128];
                        // The read length is the event count from identification byte 3 times 24 *
                        // 6, for example 12 gives 1728 bytes. Faults below use byte 4 times 24 *
                        // 2.
                        success = tacho1B.GetEventsData(ref fileContent, noOfEvents * 24 * 6, ref fileSignature);
                        if ((fileContent != null) && (fileContent.Length > 0))
                        {
                            ConcatFileArray(Tacho_1B.FILE_ID.EF_EVENTS_DATA, fileContent, fileSignature, ref dddFileContent);
                            fileContent = null;
                            fileSignature = null;
                        }

                        // EF_FAULTS_DATA
                        fileSignature = new byte[128];
                        success = tacho1B.GetFaultsData(ref fileContent, noOfFaults * 24 * 2, ref fileSignature);
                        if ((fileContent != null) && (fileContent.Length > 0))
                        {
                            ConcatFileArray(Tacho_1B.FILE_ID.EF_FAULTS_DATA, fileContent, fileSignature, ref dddFileContent);
                            fileContent = null;
                            fileSignature = null;
                        }
                    }

                    fileSignature = new byte[128];
                    // Asks for efDriverActivityLength bytes. In file mode the buffer is appended
                    // and dumped as the Act file. A failed read or decode then returns without
                    // reaching dataOK.
                    success = tacho1B.GetDriverActivityData(ref efDriverActivity, efDriverActivityLength, ref fileSignature);
                    if (this.filenameBin.Length > 0)
                    {
                        ConcatFileArray(Tacho_1B.FILE_ID.EF_DRIVER_ACTIVITY_DATA, efDriverActivity, fileSignature, ref dddFileContent);
                        fileContent = null;
                        fileSignature = null;

                        appAppFilename = this.filenameBin.Substring(0, this.filenameBin.LastIndexOf("."));
                        appAppFilename += "Act.bin";
                        WriteBinFile(appAppFilename, ref efDriverActivity);
                    }
                    if (success == false)
                        return;

                    logger.Trace("Wandeln der Fahreraktivitäten.");

                    // The decoder rotates the buffer in place. The Act dump and the DDD block were
                    // taken before, so they keep card order, while the hex dump below shows the
                    // rotated bytes.
                    if (this.InterpretActivityInfo(ref efDriverActivity, ref driverActivityData) == false)
                        return;

                    log += "Fahrer-Aktivitäten:\r\n";
                    for (int i = 0; i < efDriverActivity.Length; i++)
                    {
                        string s = "0" + Convert.ToString(efDriverActivity[i], 16) + " ";
                        log += s.Substring(s.Length - 3).ToUpper();
                        if ((i % 8) == 7)
                            log += " ";
                        if ((i % 16) == 15)
                            log += "\r\n";
                    }
                    log += "\r\n";
                    log += "\r\n";

                    #endregion

                    #region Vehicles Used

                    logger.Trace("XML Datei wird erstellt.");

                    fileSignature = new byte[128];
                    // 31 bytes per vehicle record plus the 2-byte newest-record pointer, the same
                    // layout InterpretVehiclesUsed walks. For example 84 records ask for 84 * 31 +
                    // 2 = 2606 bytes.
                    var vehicleUsedLen = ((efVehicleUsedLength * 31) + 2);
                    success = tacho1B.GetCardVehiclesUsed(ref efVehicleUsed, vehicleUsedLen, ref fileSignature);
                    if (this.filenameBin.Length > 0)
                    {
                        ConcatFileArray(Tacho_1B.FILE_ID.EF_VEHICLE_USED, efVehicleUsed, fileSignature, ref dddFileContent);
                        fileContent = null;
                        fileSignature = null;

                        appAppFilename = this.filenameBin.Substring(0, this.filenameBin.LastIndexOf("."));
                        appAppFilename += "Vec.bin";
                        WriteBinFile(appAppFilename, ref efVehicleUsed);
                    }

                    if (this.InterpretVehiclesUsed(ref efVehicleUsed, ref vehiclesUsed) == false)
                        return;

                    if ((isDDDRequest))
                    {
                        // EF_PLACES
                        fileSignature = new byte[128];
                        // Places length is identification byte 9 times 10 plus 1, for example 112
                        // gives 1121 bytes.
                        success = tacho1B.GetPlaces(ref fileContent, (extOfPlaces * 10) + 1, ref fileSignature);
                        if ((fileContent != null) && (fileContent.Length > 0))
                        {
                            ConcatFileArray(Tacho_1B.FILE_ID.EF_PLACES, fileContent, fileSignature, ref dddFileContent);
                            fileContent = null;
                            fileSignature = null;
                        }

                        // EF_CURRENT_USAGE
                        fileSignature = new byte[128];
                        success = tacho1B.GetCurrentUsage(ref fileContent, ref fileSignature);
                        if ((fileContent != null) && (fileContent.Length > 0))
                        {
                            ConcatFileArray(Tacho_1B.FILE_ID.EF_CURRENT_USAGE, fileContent, fileSignature, ref dddFileContent);
                            fileContent = null;
                            fileSignature = null;
                        }

                        // EF_CONTROL_ACTIVITY_DATA
                        fileSignature = new byte[128];
                        success = tacho1B.GetControlActivityData(ref fileContent, ref fileSignature);
                        if ((fileContent != null) && (fileContent.Length > 0))
                        {
                            ConcatFileArray(Tacho_1B.FILE_ID.EF_CONTROL_ACTIVITY_DATA, fileContent, fileSignature, ref dddFileContent);
                            fileContent = null;
                            fileSignature = null;
                        }

                        // EF_SPECIFIC_CONDITIONS
                        fileSignature = new byte[128];
                        success = tacho1B.GetSpecificConditions(ref fileContent, ref fileSignature);
                        if ((fileContent != null) && (fileContent.Length > 0))
                        {
                            ConcatFileArray(Tacho_1B.FILE_ID.EF_SPECIFIC_CONDITIONS, fileContent, fileSignature, ref dddFileContent);
                            fileContent = null;
                            fileSignature = null;
                        }

                        // save DDD-File with card data

                        string dddFilename = this.DDDArchivPath + "C_{0}_{1}_{2}_{3}_{4}.DDD";
                        // The name is C_ followed by yyyyMMdd, HHmm, the first-name initial, the
                        // last name and the first 14 card-number characters, joined with
                        // underscores. Characters not allowed in file names become '_'. An empty
                        // first name makes Substring throw.
                        dddFilename = String.Format(dddFilename, DateTime.Now.Date.ToString("yyyyMMdd"), DateTime.Now.ToString("HHmm"), ToFileNamePart(driverInfo.FirstName.Substring(0, 1)), ToFileNamePart(driverInfo.LastName), ToFileNamePart(driverInfo.CardNumber.Substring(0, 14)));
                        // An empty collection skips the write and only logs a warning.
                        if ((dddFileContent != null) && (dddFileContent.Count > 0))
                        {
                            byte[] data = dddFileContent.ToArray();
                            try
                            {
                                WriteBinFile(dddFilename, ref data);
                                logger.Trace("DDD-Datei speichern erfolgreich in Datein {0}", dddFilename);
                            }
                            finally
                            {
                                data = null;
                            }
                        }
                        else
                            logger.Warn("DDD-Datei speichern nicht möglich, da 'dddDileContent' null oder leer' {0}", appAppFilename);
                    }

                    // Vehicles and activity are stored only after every step succeeded, so an
                    // early return leaves the previous values in driverCardData.
                    this.driverCardData.vehiclesUsed = vehiclesUsed;

                    #endregion

                    this.driverCardData.driverActivity = driverActivityData;
                    readCardResp = CardRespType.dataOK;

                    // Ends Start's polling loop.
                    runDriverCard = false;

                    // Writes the current time back to the card as Unix seconds in big-endian
                    // order. For example 0x01020304 is sent as 01 02 03 04 after the reversal on a
                    // little-endian machine.
                    if (Base.IsPro)
                    {
                        var dateTime = new DateTime(1970, 1, 1, 0, 0, 0);
                        uint unixTimestamp = (uint)(DateTime.Now - dateTime).TotalSeconds;

                        var bytes = BitConverter.GetBytes(unixTimestamp);
                        if (BitConverter.IsLittleEndian) Array.Reverse(bytes);

                        tacho1B.SetCardDownload(bytes);
                    }
                    tacho1B = null;
                } // END cardHandle
            } // END try
            catch (Exception ex)
            {
                logger.Error(ex);
                readCardResp = CardRespType.invalidIdData;
                runDriverCard = false;
                throw ex;
            }
            finally
            {
                efDriverActivity = null;
                cmnd = null;
                resualt = null;
                driverInfo = null;
                driverActivityData = null;

                if ((dddFileContent != null) && (dddFileContent.Count > 0))
                    dddFileContent.Clear();
                dddFileContent = null;
            }
        }

        /// <summary>
        /// Same as the two-argument form with filtering on, so the input may be full dump file
        /// paths.
        /// </summary>
        public System.Collections.Generic.List<object> RestoreBinaryFiles(string[] sFilenames)
        {
            return this.RestoreBinaryFiles(sFilenames, true);
        }

        /// <summary>
        /// Rebuilds card data from saved dump sets without a card. Each base name needs Cid, Did
        /// and Act files. For each complete set the result gets, in order: the driver User (only if
        /// identification decodes), the reading time from the 14-digit name stamp, a clone of the
        /// activity data, and the VehiclesUsed when a Vec file exists. A decode failure returns
        /// null, and so does an exception after it is logged.
        /// </summary>
        public System.Collections.Generic.List<object> RestoreBinaryFiles(string[] sFilenames, bool isFileFilter)
        {
            DriverActivityType driverActivityData = new DriverActivityType();
            User driverInfo = new User();
            VehiclesUsed vehiclesUsed = new VehiclesUsed();
            OleIO ole = new OleIO();
            IFormatProvider culture = null;

            System.Collections.Generic.List<object> back = new System.Collections.Generic.List<object>();

            String cidFilename = string.Empty;
            String fi2Filename;
            String efCardIdentFilename;
            // Indexes 0 to 3 below rely on this order.
            string[] sFilenameSuffix = { "Cid.bin", "Did.bin", "Act.bin", "Vec.bin" };

            int efDriverActivityLength;
            int efVehicleUsedLength;

            byte[] efCardActiv = new byte[256];
            byte[] efCardIdent = new byte[256];
            byte[] efDriverActivity = null;

            byte[] efVehicleUsed = null;

            try
            {
                // Filtering turns full dump paths into unique base names. Without it sFilenames
                // must already be base names, the part in front of Cid.bin.
                if (isFileFilter)
                    FilterFilterPathWithTimeStamp(ref sFilenames);

                foreach (string sFilename in sFilenames)
                {
                    // Sets missing any of Cid, Did or Act are skipped with a warning. The Vec file
                    // is optional.
                    if (File.Exists(sFilename + sFilenameSuffix[0].Trim()) && File.Exists(sFilename + sFilenameSuffix[1].Trim()) && File.Exists(sFilename + sFilenameSuffix[2].Trim()))
                    {
                        if (sFilename.Length > 0)
                        {
                            cidFilename = sFilename.Trim();
                            cidFilename += "Cid.bin";
                            // Only the first 256 bytes of the Cid file are loaded, which covers
                            // the header bytes used below.
                            ReadBinFile(cidFilename, ref efCardActiv);
                        }

                        // Same formulas as ReadCard, so the Act and Vec buffers get the sizes of
                        // the live read.
                        efDriverActivityLength = (efCardActiv[5] * 256) + efCardActiv[6] + 4;
                        efVehicleUsedLength = (efCardActiv[7] * 256) + efCardActiv[8];

                        if (sFilename.Length > 0)
                        {
                            fi2Filename = sFilename.Trim();
                            fi2Filename += "Did.bin";

                            ReadBinFile(fi2Filename, ref efCardIdent);

                            // New objects for each set, because each one is added to the result
                            // list.
                            driverInfo = new User();
                            driverActivityData = new DriverActivityType();
                            vehiclesUsed = new VehiclesUsed();
                            if (this.InterpretIdentificationInfo(ref efCardIdent, ref driverInfo) == false)
                            {
                                logger.Warn("Fehler beim Konvertieren der Fahrer Identifikation");
                                this.readCardResp = CardRespType.invalidIdData;
                            }
                            else
                            {
                                this.readCardResp = CardRespType.validDriverCardFound;
                                back.Add(driverInfo);
                            }
                        }

                        culture = new CultureInfo(CultureInfo.CurrentCulture.Name);
                        // The stamp is the 14 characters after the last slash or backslash, so
                        // base names must begin with yyyyMMddHHmmss.
                        back.Add(DateTime.ParseExact(sFilename.Substring(sFilename.LastIndexOfAny(new[] { '\\', '/' }) + 1, 14), "yyyyMMddHHmmss", culture));

                        if (sFilename.Length > 0)
                        {
                            efCardIdentFilename = sFilename.Trim();
                            efCardIdentFilename += "Act.bin";
                            // The buffer is sized from the Cid header. A shorter Act file leaves
                            // the rest zero, and a longer one is cut off.
                            efDriverActivity = new byte[efDriverActivityLength];
                            ReadBinFile(efCardIdentFilename, ref efDriverActivity);

                            logger.Trace("Wandeln der Fahreraktivitäten");

                            if (this.InterpretActivityInfo(ref efDriverActivity, ref driverActivityData) == false)
                            {
                                logger.Warn("Fehler bei Umwandlung der Fahreraktivitäten");
                                return null;
                            }

                            // The clone is kept because the working copy is disposed right after.
                            back.Add(driverActivityData.Clone());

                            if (driverActivityData != null)
                                driverActivityData.Dispose();

                            if (File.Exists(sFilename + sFilenameSuffix[3].Trim()))
                            {
                                var fileSize = ((efVehicleUsedLength * 31) + 2);
                                fi2Filename = sFilename.Trim();
                                fi2Filename += "Vec.bin";
                                efVehicleUsed = new byte[fileSize];
                                ReadBinFile(fi2Filename, ref efVehicleUsed);

                                logger.Trace("Interpretieren von Datein 'EF Vehicles_Used'...");
                                if (this.InterpretVehiclesUsed(ref efVehicleUsed, ref vehiclesUsed) == false)
                                {
                                    logger.Warn("Fehler beim Interpretieren von Datei 'EF Vehicles_Used'");
                                    return null;
                                }

                                back.Add(vehiclesUsed);
                            }
                        }
                    }
                    else
                        logger.Warn("{0} - 3er Block (Cid.bin, Did.bin und Act.bin) - war nicht komplett", sFilename);
                } // END foreach

                return back;
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                this.readCardResp = CardRespType.invalidIdData;
                runDriverCard = false;
            }
            finally
            {
                efDriverActivity = null;
                efCardIdent = null;
                efCardActiv = null;
                driverInfo = null;
                driverActivityData = null;
                ole = null;
                culture = null;
            }

            return null;
        }

        /// <summary>
        /// Decodes the identification bytes by fixed offsets: byte 0 issuing state, 1-16 card
        /// number, 18-52 authority, three 4-byte times at 53, 57 and 61, 66-100 last name, 102-136
        /// first name, 137-140 birth date, 141-142 language. Bytes 17, 65 and 101 are not read. It
        /// needs at least 143 bytes and returns true or throws.
        /// </summary>
        public bool InterpretIdentificationInfo(ref byte[] efIdentification, ref User driverInfo)
        {
            bool result = false;
            int j;
            string s = string.Empty;

            TimeReal tr = null;
            NationNumeric nationnum = null;

            try
            {
                driverInfo.CardIssuingMemberState = efIdentification[0];
                nationnum = new NationNumeric(efIdentification[0]);
                driverInfo.CardIssuingMemberStateName = nationnum.toString();

                s = string.Empty;
                // The card number keeps all 16 characters untrimmed; Start and the DDD file name
                // use it as read.
                for (j = 1; j <= 16; j++)
                    s += ((char)efIdentification[j]).ToString();
                driverInfo.CardNumber = s;

                s = string.Empty;
                // Each byte is cast straight to a char, so values above 127 become the matching
                // U+0080 to U+00FF characters.
                for (j = 18; j < 53; j++)
                    s += ((char)efIdentification[j]).ToString();
                driverInfo.CardIssuingAuthorityName = s.Trim();

                tr = new TimeReal(ArrayCopy(efIdentification, 53, 4));
                driverInfo.CardIssueDate = tr.GetTimeReal();

                tr = new TimeReal(ArrayCopy(efIdentification, 57, 4));
                driverInfo.CardValidityBegin = tr.GetTimeReal();

                tr = new TimeReal(ArrayCopy(efIdentification, 61, 4));
                driverInfo.CardExpiryDate = tr.GetTimeReal();

                s = string.Empty;
                for (j = 66; j < 101; j++)
                    s += ((char)efIdentification[j]).ToString();
                driverInfo.LastName = s.Trim();

                s = string.Empty;
                for (j = 102; j < 137; j++)
                    s += ((char)efIdentification[j]).ToString();
                driverInfo.FirstName = s.Trim();

                s = string.Empty;
                // Each birth-date byte holds two BCD digits, for example 0x42 gives 4 * 10 + 2 =
                // 42, padded to two digits. Reading bytes 140, 139, 137, 138 builds dd.MM.yyyy.
                j = 140; s += (((byte)((((efIdentification[j] >> 4) & 0x0f) * 10) + (byte)(efIdentification[j] & 0x0f)))).ToString().PadLeft(2, '0');
                s += ".";
                j = 139; s += (((byte)((((efIdentification[j] >> 4) & 0x0f) * 10) + (byte)(efIdentification[j] & 0x0f)))).ToString().PadLeft(2, '0');
                s += ".";
                j = 137; s += (((byte)((((efIdentification[j] >> 4) & 0x0f) * 10) + (byte)(efIdentification[j] & 0x0f)))).ToString().PadLeft(2, '0');
                j = 138; s += (((byte)((((efIdentification[j] >> 4) & 0x0f) * 10) + (byte)(efIdentification[j] & 0x0f)))).ToString().PadLeft(2, '0');
                driverInfo.DateOfBirth = s;

                s = string.Empty;
                // The two-character code is matched exactly; unknown codes come back as "??? ("
                // plus the code plus ")".
                for (int k = 141; k < 143; k++)
                    s += ((char)efIdentification[k]).ToString();
                driverInfo.Language = DriverCard.ISOCodeToSprache(s);

                result = true;
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Decodes the cyclic activity file. It resets 1001 daily records of 1441 events each,
        /// rotates the data area so the oldest day starts at offset 4, then walks records from
        /// index 1 until the record at the newest pointer is decoded. The input buffer is changed
        /// in place. It returns false if neither end condition is met within 1000 records.
        /// </summary>
        public bool InterpretActivityInfo(ref byte[] efDriverActivityInfo, ref DriverActivityType driverActivity)
        {
            bool result = false;
            int j, l, i2, k;

            uint h;
            DateTime activityDate = new DateTime(2007, 1, 1, 0, 0, 0);

            int noOfRecords;
            double ts;
            bool firstEvent;

            byte[] efDriverActivityCopy = new byte[efDriverActivityInfo.Length];

            try
            {
                driverActivity.pointerOldestDayRecord = 0;
                driverActivity.pointerNewestDayRecord = 0;
                driverActivity.usedDailyRecords = 0;

                // Indexes 0 to 1000 and 0 to 1440 are written, so dailyRecord needs at least 1001
                // entries and events at least 1441. Index 0 of each is only reset and never
                // filled.
                for (k = 0; k <= 1000; k++)
                {
                    driverActivity.dailyRecord[k] = new DailyRecordType();
                    driverActivity.dailyRecord[k].previousRecordLength = 0;
                    driverActivity.dailyRecord[k].currentRecordLength = 0;
                    driverActivity.dailyRecord[k].recordDate = new DateTime(1970, 1, 1, 0, 0, 0);
                    driverActivity.dailyRecord[k].dailyPresenceCounter = 0;
                    driverActivity.dailyRecord[k].dailyDistance = 0;
                    driverActivity.dailyRecord[k].usedChangeInfo = 0;

                    for (l = 0; l <= 1440; l++)
                    {
                        driverActivity.dailyRecord[k].events[l] = new EventType();
                        driverActivity.dailyRecord[k].events[l].kartenStatus = 0;
                        driverActivity.dailyRecord[k].events[l].steckplatz = 0;
                        driverActivity.dailyRecord[k].events[l].fahrerStatus = 0;
                        driverActivity.dailyRecord[k].events[l].taetigkeit = 0;
                        driverActivity.dailyRecord[k].events[l].zeit = "";
                    }
                }

                noOfRecords = 0;
                j = 0;

                // Both pointers are big-endian offsets into the data area that starts at byte 4.
                driverActivity.pointerOldestDayRecord = (efDriverActivityInfo[j] * 256) + efDriverActivityInfo[j + 1];
                j = j + 2;
                driverActivity.pointerNewestDayRecord = (efDriverActivityInfo[j] * 256) + efDriverActivityInfo[j + 1];

                int eDAIDataLenth = efDriverActivityInfo.Length;
                // Number of data-area bytes from the oldest record to the end of the area.
                int _pER2RDiff = efDriverActivityInfo.Length - driverActivity.pointerOldestDayRecord - 4;

                // Rotation: with a 100-byte data area and oldest = 60, data bytes 60-99 move to
                // the front and bytes 0-59 follow them.
                for (k = driverActivity.pointerOldestDayRecord + 4; k < eDAIDataLenth; k++)
                    efDriverActivityCopy[k - driverActivity.pointerOldestDayRecord] = efDriverActivityInfo[k];

                for (k = 4; k < (driverActivity.pointerOldestDayRecord + 4); k++)
                    efDriverActivityCopy[k + _pER2RDiff] = efDriverActivityInfo[k];

                for (k = 4; k < eDAIDataLenth; k++)
                    efDriverActivityInfo[k] = efDriverActivityCopy[k];

                // The newest pointer moves by the same rotation. In the example, newest 20 becomes
                // 20 + 40 = 60, and newest 80 would become 80 - 60 = 20.
                if (driverActivity.pointerOldestDayRecord <= driverActivity.pointerNewestDayRecord)
                {
                    driverActivity.pointerNewestDayRecord = driverActivity.pointerNewestDayRecord - driverActivity.pointerOldestDayRecord;
                    driverActivity.pointerOldestDayRecord = 0;
                }
                else
                {
                    driverActivity.pointerNewestDayRecord = driverActivity.pointerNewestDayRecord + _pER2RDiff;
                    driverActivity.pointerOldestDayRecord = 0;
                }

                firstEvent = false;
                // j starts at 2, so the first record's header is read from offset 4. Each record
                // is 12 header bytes plus 2 per change, which leaves j ready for the next record.
                for (k = 1; k <= 1000; k++)
                {
                    noOfRecords++;
                    j = j + 2;
                    driverActivity.dailyRecord[k].previousRecordLength = (efDriverActivityInfo[j] * 256) + efDriverActivityInfo[j + 1];
                    j = j + 2;
                    driverActivity.dailyRecord[k].currentRecordLength = (efDriverActivityInfo[j] * 256) + efDriverActivityInfo[j + 1];
                    // A zero-length first record with both pointers at 0 means the card holds no
                    // days.
                    if ((driverActivity.dailyRecord[k].currentRecordLength == 0) && (driverActivity.pointerNewestDayRecord == driverActivity.pointerOldestDayRecord))
                    {
                        driverActivity.usedDailyRecords = 0;
                        logger.Trace("Anzahl Tage auf der Karte: {0}", 0);
                        result = true;
                        break;
                    }

                    j = j + 2;
                    // Big-endian seconds added to the 1970 date set during the reset.
                    ts = (efDriverActivityInfo[j] * 16777216.0) + (efDriverActivityInfo[j + 1] * 65536.0) + (efDriverActivityInfo[j + 2] * 256.0) + efDriverActivityInfo[j + 3];
                    driverActivity.dailyRecord[k].recordDate = driverActivity.dailyRecord[k].recordDate.AddSeconds(ts);
                    j = j + 4;
                    // Four BCD digits, for example 0x12 0x34 gives 1234.
                    i2 = (((efDriverActivityInfo[j] >> 4) & 0x0f) * 1000) + ((efDriverActivityInfo[j] & 0x0f) * 100) + (((efDriverActivityInfo[j + 1] >> 4) & 0x0f) * 10) + (efDriverActivityInfo[j + 1] & 0x0f);
                    driverActivity.dailyRecord[k].dailyPresenceCounter = i2;
                    j = j + 2;
                    driverActivity.dailyRecord[k].dailyDistance = (efDriverActivityInfo[j] * 256) + efDriverActivityInfo[j + 1];

                    // For example a record length of 20 gives (20 - 12) / 2 = 4 changes, stored
                    // from events index 1.
                    driverActivity.dailyRecord[k].usedChangeInfo = (driverActivity.dailyRecord[k].currentRecordLength - 12) / 2;
                    for (l = 1; l <= driverActivity.dailyRecord[k].usedChangeInfo; l++)
                    {
                        j = j + 2;
                        // Bit 15, bit 14, bit 13 and bits 11-12 fill the status fields. The low 11
                        // bits are minutes after midnight; for example 0x0878 gives taetigkeit 1
                        // and 120 minutes.
                        h = ((efDriverActivityInfo[j] * 256u) + efDriverActivityInfo[j + 1]);

                        driverActivity.dailyRecord[k].events[l].steckplatz = Convert.ToByte(((h >> 15) & 0x1));
                        driverActivity.dailyRecord[k].events[l].fahrerStatus = Convert.ToByte(((h >> 14) & 0x1));
                        driverActivity.dailyRecord[k].events[l].kartenStatus = Convert.ToByte(((h >> 13) & 0x1));
                        driverActivity.dailyRecord[k].events[l].taetigkeit = Convert.ToByte(((h >> 11) & 0x3));

                        i2 = (int)(h & 0x7ff);

                        // Only the time of day is used; 120 minutes gives "02:00".
                        activityDate = new DateTime(2007, 1, 1, 0, 0, 0);
                        activityDate = activityDate.AddMinutes(i2);
                        driverActivity.dailyRecord[k].events[l].zeit = activityDate.ToString("HH:mm");

                        // dtFirstEvent comes from the first change of the first record that has
                        // any changes.
                        if (!firstEvent)
                        {
                            driverActivity.dtFirstEvent = new DateTime(driverActivity.dailyRecord[k].recordDate.Ticks);
                            driverActivity.dtFirstEvent = driverActivity.dtFirstEvent.AddHours(activityDate.Hour);
                            driverActivity.dtFirstEvent = driverActivity.dtFirstEvent.AddMinutes(activityDate.Minute);
                            firstEvent = true;
                        }
                    }

                    // Only the record that starts at the newest pointer leaves j past newest + 2.
                    // dtLastEvent then uses the last decoded change time, which is from an earlier
                    // record if this one has no changes.
                    if (j > (driverActivity.pointerNewestDayRecord + 2))
                    {
                        driverActivity.dtLastEvent = new DateTime(driverActivity.dailyRecord[k].recordDate.Ticks);
                        driverActivity.dtLastEvent = driverActivity.dtLastEvent.AddHours(activityDate.Hour);
                        driverActivity.dtLastEvent = driverActivity.dtLastEvent.AddMinutes(activityDate.Minute);

                        driverActivity.usedDailyRecords = noOfRecords;
                        logger.Trace("Anzahl Tage auf der Karte: {0}", noOfRecords);
                        result = true;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            efDriverActivityCopy = null;

            return result;
        }

        /// <summary>
        /// Decodes every 31-byte record after the 2-byte pointer, in stored order and without
        /// rotation. The record count comes from the buffer length, for example (2606 - 2) / 31 =
        /// 84, and leftover bytes are ignored. Records with both odometers zero are still added but
        /// not counted. vehicleCollection must already exist for Add.
        /// </summary>
        public bool InterpretVehiclesUsed(ref byte[] efCardVehiclesUsed, ref VehiclesUsed vehiclesUsed)
        {
            bool result = false;
            Vehicle vehicle = null;

            int j, k;
            DateTime systemtime = new DateTime(2007, 1, 1, 0, 0, 0);

            int noOfRecords;
            double ts;
            int vehRecUsedLen;

            try
            {
                vehiclesUsed.pointerNewestRecord = 0;
                vehiclesUsed.usedRecords = 0;
                if (vehiclesUsed.vehicleCollection != null)
                    vehiclesUsed.vehicleCollection.Clear();

                k = 0;
                vehRecUsedLen = (efCardVehiclesUsed.Length - 2) / 31;
                vehiclesUsed.pointerNewestRecord = (efCardVehiclesUsed[k] * 256) + efCardVehiclesUsed[k + 1];

                k = k + 2;
                for (j = 1; j <= vehRecUsedLen; j++)
                {
                    vehicle = new Vehicle();
                    // Odometers are 3-byte big-endian values.
                    vehicle.VuOdometerBegin = (efCardVehiclesUsed[k] * 65536) + (efCardVehiclesUsed[k + 1] * 256) + efCardVehiclesUsed[k + 2];
                    k = k + 3;
                    vehicle.VuOdometerEnd = (efCardVehiclesUsed[k] * 65536) + (efCardVehiclesUsed[k + 1] * 256) + efCardVehiclesUsed[k + 2];
                    k = k + 3;

                    if ((vehicle.VuOdometerBegin > 0) || (vehicle.VuOdometerEnd > 0))
                    {
                        vehiclesUsed.usedRecords++;
                        vehicle.VuIsUsed = true;
                    }

                    // Big-endian seconds added to the Vehicle's initial VuFirstUse value;
                    // VuLastUse below works the same way.
                    ts = (efCardVehiclesUsed[k] * 16777216.0) + (efCardVehiclesUsed[k + 1] * 65536.0) + (efCardVehiclesUsed[k + 2] * 256.0) + efCardVehiclesUsed[k + 3];
                    vehicle.VuFirstUse = vehicle.VuFirstUse.AddSeconds(ts);
                    k = k + 4;

                    ts = (efCardVehiclesUsed[k] * 16777216.0) + (efCardVehiclesUsed[k + 1] * 65536.0) + (efCardVehiclesUsed[k + 2] * 256.0) + efCardVehiclesUsed[k + 3];
                    vehicle.VuLastUse = vehicle.VuLastUse.AddSeconds(ts);
                    k = k + 4;

                    vehicle.VuRegistrationNationCode = efCardVehiclesUsed[k];
                    vehicle.VuRegistrationNationShort = nationShortTbl[efCardVehiclesUsed[k]];
                    k++;
                    vehicle.VuCodePage = efCardVehiclesUsed[k];
                    k++;

                    // 13 bytes are cast to chars. NUL characters become spaces and are not
                    // trimmed.
                    for (int i = 0; i < 13; i++)
                        vehicle.VuRegistrationNumber += Convert.ToString((char)(efCardVehiclesUsed[k + i]));

                    if ((vehicle.VuRegistrationNumber != null) && (vehicle.VuRegistrationNumber.Contains("\0")))
                        vehicle.VuRegistrationNumber = vehicle.VuRegistrationNumber.Replace("\0", " ");
                    k = k + 13;

                    // Four BCD digits, read the same way as the daily presence counter.
                    noOfRecords = (((efCardVehiclesUsed[k] >> 4) & 0x0f) * 1000) + ((efCardVehiclesUsed[k] & 0x0f) * 100) + (((efCardVehiclesUsed[k + 1] >> 4) & 0x0f) * 10) + (efCardVehiclesUsed[k + 1] & 0x0f);
                    vehicle.VuDataBlockCounter = noOfRecords;
                    k = k + 2;

                    vehiclesUsed.vehicleCollection.Add(vehicle);
                }

                result = true;

                logger.Trace("Anzahl belegte Records in 'EF Vehicles_Used':{0}.", vehiclesUsed.usedRecords);
            }
            catch (Exception)
            {
                throw;
            }

            return result;
        }

        /// <summary>
        /// Appends only the data block, with no signature block.
        /// </summary>
        private bool ConcatFileArray(Tacho_1B.FILE_ID fileID, byte[] fileData, ref List<byte> concatedFileBytes)
        {
            return ConcatFileArray(fileID, fileData, null, ref concatedFileBytes);
        }

        /// <summary>
        /// Each part becomes two big-endian file ID bytes, a type byte (0 for data, 1 for
        /// signature), a two-byte big-endian length, then the bytes. For example ID 0x1234 with 10
        /// data bytes gives 12 34 00 00 0A followed by the data. The signature block repeats the
        /// ID. Parts longer than 65535 bytes make Convert.ToUInt16 throw OverflowException.
        /// </summary>
        private static bool ConcatFileArray(Tacho_1B.FILE_ID fileID, byte[] fileData, byte[] fileDataSignature, ref List<byte> concatedFileBytes)
        {
            ushort searchAddr = System.Convert.ToUInt16(fileID);

            var header1 = (byte)(searchAddr >> 8);
            var header2 = (byte)(searchAddr & 0xff);

            concatedFileBytes.Add(header1);
            concatedFileBytes.Add(header2);
            concatedFileBytes.Add(0x00);

            var headerContentLength = System.Convert.ToUInt16(fileData.Length);
            var headerContentLength1 = (byte)(headerContentLength >> 8);
            var headerContentLength2 = (byte)(headerContentLength & 0xff);
            concatedFileBytes.Add(headerContentLength1);
            concatedFileBytes.Add(headerContentLength2);

            concatedFileBytes.AddRange(fileData);

            if ((fileDataSignature != null) && (fileDataSignature.Length > 0))
            {
                concatedFileBytes.Add(header1);
                concatedFileBytes.Add(header2);

                concatedFileBytes.Add(0x01);

                headerContentLength = System.Convert.ToUInt16(fileDataSignature.Length);
                headerContentLength1 = (byte)(headerContentLength >> 8);
                headerContentLength2 = (byte)(headerContentLength & 0xff);
                concatedFileBytes.Add(headerContentLength1);
                concatedFileBytes.Add(headerContentLength2);

                concatedFileBytes.AddRange(fileDataSignature);
            }
            return true;
        }

        #region Private Methoden

        /// <summary>
        /// getCardReader only checks for a reader. getCardInfo and getCardData attach the card
        /// events, start the manager and sleep in 500 ms steps until runDriverCard clears. The wait
        /// ends with noCardFound after 2 s if no read has started, or after 30 s in any case. A
        /// valid driver card is then classified against myExpectedCardNumber; other responses pass
        /// through.
        /// </summary>
        private CardRespType Start(CardAccessType cardAccess)
        {
            CardRespType a = CardRespType.undefined;

            try
            {
                switch (cardAccess)
                {
                    case CardAccessType.getCardReader:
                        TestCardReader(ref a);
                        break;
                    case CardAccessType.getCardInfo:
                    case CardAccessType.getCardData:
                        TestCardReader(ref a);
                        if (a == CardRespType.validCardReaderFound)
                        {
                            this.runDriverCard = true;
                            this.cardIsReading = false;
                            if (this.InitCardTerminal() == false)
                            {
                                a = CardRespType.terminalError;
                                break;
                            }

                            int n = 0;
                            while (this.runDriverCard)
                            {
                                System.Threading.Thread.Sleep(500);
                                n = n + 500;
                                if (((n >= 2000) && (this.cardIsReading == false)) || (n >= 30000))
                                {
                                    this.runDriverCard = false;
                                    this.readCardResp = CardRespType.noCardFound;
                                }
                            }
                            // For example an expected "" gives validNewDriverCardFound, and a
                            // different non-empty number gives wrongDriverCardFound.
                            if (this.readCardResp == CardRespType.validDriverCardFound)
                            {
                                if (this.myExpectedCardNumber == "")
                                    a = CardRespType.validNewDriverCardFound;
                                else if (this.myExpectedCardNumber == this.driverCardData.driverInfo.CardNumber)
                                    a = CardRespType.validOwnDriverCardFound;
                                else
                                    a = CardRespType.wrongDriverCardFound;

                                this.myFoundCardNumber = this.driverCardData.driverInfo.CardNumber;
                                this.myFoundCardName = this.driverCardData.driverInfo.LastName;
                                this.myFoundCardFirstName = this.driverCardData.driverInfo.FirstName;
                            }
                            else
                                a = this.readCardResp;
                        }
                        break;
                    default:
                        logger.Warn("Ungültiger cardAccess-Wert: {0}", cardAccess);
                        break;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw;
            }
            finally
            {
                // Delegates compare equal by target and method, so these new instances remove the
                // handlers added in InitCardTerminal.
                Subsembly.SmartCard.CardTerminalManager.Singleton.CardInsertedEvent -= new Subsembly.SmartCard.CardTerminalEventHandler(InsertedEvent);
                Subsembly.SmartCard.CardTerminalManager.Singleton.CardRemovedEvent -= new Subsembly.SmartCard.CardTerminalEventHandler(RemovedEvent);
                if (Subsembly.SmartCard.CardTerminalManager.Singleton.StartedUp == true)
                    Subsembly.SmartCard.CardTerminalManager.Singleton.Shutdown();
            }

            return a;
        }

        /// <summary>
        /// Starts the manager only to find a reader and turns cardReaderFound into
        /// validCardReaderFound. It shuts the manager down again in finally, so InitCardTerminal
        /// has to start it anew. With no reader, the result stays noCardReader and Start does not
        /// wait.
        /// </summary>
        private static bool TestCardReader(ref CardRespType cardResponse)
        {
            bool result;
            CardRespType cardResp = CardRespType.undefined;
            string name = "";

            try
            {
                result = StartupCardTerminalManager(ref cardResp, ref name);
                if (result == true)
                {
                    cardResponse = cardResp;
                    if (cardResp == CardRespType.cardReaderFound)
                        cardResponse = CardRespType.validCardReaderFound;
                }
                else
                    result = false;
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                result = false;
                throw;
            }
            finally
            {
                if (Subsembly.SmartCard.CardTerminalManager.Singleton.StartedUp == true)
                    Subsembly.SmartCard.CardTerminalManager.Singleton.Shutdown();
            }

            return result;
        }

        /// <summary>
        /// The handlers are attached before Startup, so insertion events raised while the manager
        /// starts reach InsertedEvent. The response and slot name it gets back are discarded.
        /// </summary>
        private bool InitCardTerminal()
        {
            CardRespType cardResp = CardRespType.undefined;
            string name = "";
            bool result;

            try
            {
                Subsembly.SmartCard.CardTerminalManager.Singleton.CardInsertedEvent += new Subsembly.SmartCard.CardTerminalEventHandler(InsertedEvent);
                Subsembly.SmartCard.CardTerminalManager.Singleton.CardRemovedEvent += new Subsembly.SmartCard.CardTerminalEventHandler(RemovedEvent);

                result = StartupCardTerminalManager(ref cardResp, ref name);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Empties the terminal registry, starts the manager and logs the reader count. Zero
        /// readers gives noCardReader. Otherwise the first slot name is assigned and every slot is
        /// logged. It returns true, or shuts down and rethrows.
        /// </summary>
        private static bool StartupCardTerminalManager(ref CardRespType cardResp, ref string assignedName)
        {
            bool result;

            try
            {
                bool flag2;
                do
                {
                    // A new enumerator is taken on each pass because Revoke changes the registry.
                    // The loop ends once the registry is empty.
                    IEnumerator enumerator = Subsembly.SmartCard.CardTerminalRegistry.Singleton.GetEnumerator();
                    if (enumerator.MoveNext())
                    {
                        flag2 = true;

                        CardTerminalConfig current = (CardTerminalConfig)enumerator.Current;
                        Subsembly.SmartCard.CardTerminalRegistry.Singleton.Revoke(current.AssignedName);
                    }
                    else
                    {
                        flag2 = false;
                    }
                }
                while (flag2);

                int num3 = Subsembly.SmartCard.CardTerminalManager.Singleton.Startup(true);
                logger.Trace("Anzahl Leser: {0}", num3);

                switch (num3)
                {
                    case 0:
                        cardResp = CardRespType.noCardReader;
                        assignedName = "";
                        break;
                    default:
                        cardResp = CardRespType.cardReaderFound;
                        string[] slotNames = Subsembly.SmartCard.CardTerminalManager.Singleton.GetSlotNames();
                        int index = 0;
                        bool flag = false;
                        // Only the first slot is marked as used. A non-zero count with no slot
                        // names gives noCardReader.
                        while (index < slotNames.Length)
                        {
                            string info = "(nicht verwendet)";
                            if (!flag)
                            {
                                assignedName = slotNames[index];
                                flag = true;
                                info = "(verwendet)";
                            }
                            logger.Trace("Leser: {0}; Info: {1}", slotNames[index], info);
                            index++;
                        }
                        if (flag)
                            cardResp = CardRespType.cardReaderFound;
                        else
                        {
                            cardResp = CardRespType.noCardReader;
                            assignedName = "";
                        }
                        break;
                }
                result = true;
            }
            catch (Exception)
            {
                Subsembly.SmartCard.CardTerminalManager.Singleton.Shutdown();
                result = false;
                throw;
            }

            return result;
        }
        #endregion

        #region Helper

        /// <summary>
        /// Turns dump file paths into one base name per time stamp. After sorting, the 14
        /// characters after the last separator are the stamp. The first path with each new stamp is
        /// kept with its last dot and the three characters in front of it removed, for example
        /// Dir\&lt;stamp&gt;Act.bin becomes Dir\&lt;stamp&gt;. Only equal stamps that end up next
        /// to each other after sorting are merged.
        /// </summary>
        public static void FilterFilterPathWithTimeStamp(ref string[] sFilenames)
        {
            ArrayList arrayList = new ArrayList();
            ArrayList arrayList2 = new ArrayList();

            string strTimeStamp = string.Empty;
            string strTimeStampTmp = string.Empty;

            try
            {
                arrayList2.AddRange(sFilenames);
                arrayList2.Sort();

                // The caller's array stays null until the filtered array is assigned, so an
                // exception leaves it null.
                sFilenames = null;
                for (int i = 0; i < arrayList2.Count; i++)
                {
                    strTimeStamp = arrayList2[i].ToString().Trim().Substring(arrayList2[i].ToString().Trim().LastIndexOfAny(new[] { '\\', '/' }) + 1, 14);
                    if (!strTimeStamp.Equals(strTimeStampTmp))
                    {
                        strTimeStampTmp = strTimeStamp;
                        arrayList.Add(arrayList2[i].ToString().Trim().Substring(0, arrayList2[i].ToString().Trim().LastIndexOf(".") - 3));
                    }
                }

                sFilenames = (string[])arrayList.ToArray(typeof(string));
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw ex;
            }
            finally
            {
                if (arrayList != null)
                {
                    arrayList.Clear();
                    arrayList = null;
                }
                if (arrayList2 != null)
                {
                    arrayList2.Clear();
                    arrayList2 = null;
                }
            }
        }
        #endregion

        #region Private Methoden

        private static string ISOCodeToSprache(string sprachCode)
        {
            string s = "";

            switch (sprachCode)
            {
                case "de":
                    s = "Deutsch";
                    break;
                case "fr":
                    s = "Francaise";
                    break;
                case "it":
                    s = "Italjano";
                    break;
                case "rm":
                    s = "Romanisch";
                    break;
                case "en":
                    s = "English";
                    break;
                default:
                    s = "??? (" + sprachCode + ")";
                    break;
            }

            return s;
        }

        /// <summary>
        /// Replaces each character not allowed in file names with '_' and keeps the length
        /// unchanged.
        /// </summary>
        private static string ToFileNamePart(string value)
        {
            char[] invalid = Path.GetInvalidFileNameChars();
            char[] chars = value.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (Array.IndexOf(invalid, chars[i]) >= 0)
                    chars[i] = '_';
            }
            return new string(chars);
        }

        /// <summary>
        /// FileMode.CreateNew throws IOException if the file exists. The bytes are written as they
        /// are. Returns true or throws.
        /// </summary>
        private static bool WriteBinFile(string outputFileName, ref byte[] data)
        {
            try
            {
                System.Text.Encoding ascii = System.Text.Encoding.ASCII;
                System.IO.FileStream fileStream = null;

                using (fileStream = new System.IO.FileStream(outputFileName, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.Write))
                {
                    System.IO.BinaryWriter binWriter = null;

                    using (binWriter = new System.IO.BinaryWriter(fileStream, ascii))
                    {
                        binWriter.Write(data, 0, data.Length);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return true;
        }

        /// <summary>
        /// Zeroes the buffer first, then reads at most data.Length bytes, so a shorter file leaves
        /// trailing zeros and a longer one is cut off. A missing file returns false with the buffer
        /// untouched.
        /// </summary>
        private static bool ReadBinFile(string inputFileName, ref byte[] data)
        {
            bool result = false;

            try
            {
                if (System.IO.File.Exists(inputFileName) == true)
                {
                    // file content init
                    for (int i = 0; i < data.Length; i++)
                        data[i] = 0;

                    System.IO.FileStream fileStream = null;

                    using (fileStream = new System.IO.FileStream(inputFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        System.IO.BinaryReader binReader = null;

                        using (binReader = new System.IO.BinaryReader(fileStream, System.Text.Encoding.ASCII))
                        {
                            binReader.Read(data, 0, data.Length);
                        }
                    }

                    result = true;
                }
                else
                    result = false;
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw;
            }

            return result;
        }
        #endregion

        #region Events

        /// <summary>
        /// Runs ReadCard for the inserted slot unless a read is already running, then clears
        /// runDriverCard so Start stops waiting. Exceptions are logged and not rethrown, so Start
        /// sees a failure only through readCardResp. cardIsReading stays true until Start resets
        /// it.
        /// </summary>
        public void InsertedEvent(object aSender, CardTerminalEventArgs aEventArgs)
        {
            try
            {
                if (this.cardIsReading == false)
                {
                    logger.Trace("Reading card...");
                    this.cardIsReading = true;

                    this.ReadCard(aEventArgs.Slot);
                    logger.Trace("Reading card done.");

                    this.runDriverCard = false;
                }
            }
            catch (CardTerminalException ex)
            {
                logger.Error(ex);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        /// <summary>
        /// Takes no action when a card is removed.
        /// </summary>
        public void RemovedEvent(object aSender, CardTerminalEventArgs aEventArgs)
        {
            try
            {
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw;
            }
        }
        #endregion
    }
}
