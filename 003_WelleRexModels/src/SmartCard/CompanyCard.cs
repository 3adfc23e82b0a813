/*
 * Reads a tachograph-style company card through a smart-card terminal, can bundle the card's files
 * into a DDD archive with an import record, and decodes stored binary card dumps into user,
 * activity and vehicle objects. GetData stores the request in fields and calls Start, which probes
 * for a reader, attaches InsertedEvent and RemovedEvent, and polls runCompanyCard every 500 ms
 * while InsertedEvent runs ReadCard from the terminal callback. ReadCard reports back only through
 * readCardResp and runCompanyCard, and Start turns those into the returned CardRespType and the
 * found-card fields. ReadCard adds each card file to one byte list as a tagged block via
 * ConcatFileArray, and WriteBinFile writes that list out. RestoreBinaryFiles reduces paths to one
 * prefix per timestamp with FilterFilterPathWithTimeStamp, then passes the Cid, Did, Act and Vec
 * files through the Interpret methods.
 */
using Subsembly.SmartCard;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using NLog;
using WelleRex.Models.SQL;
using WelleRex.Models.TachoDrive.InternalData.DataTypes;
using WelleRex.Models.TachoDrive.InternalData;

namespace WelleRex.Models.SmartCard
{
    public class CompanyCard : DataClass
    {
        #region Member Variables

        public string DataPath { get; set; }

        /// <summary>
        /// Shared stop flag between Start's polling loop and the card callback: Start sets it
        /// before waiting, InsertedEvent clears it after ReadCard returns, ReadCard clears it on
        /// success and in its catch, and Start clears it itself on timeout.
        /// </summary>
        public bool runCompanyCard;

        /// <summary>
        /// Holds the filename passed to GetData. ReadCard only checks that its length is non-zero,
        /// combined with IsDDDRequest, so GetData must run before ReadCard or the length check
        /// meets a null.
        /// </summary>
        string filenameBin;

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Requested action, copied in by GetData. ReadCard returns at once for getCardReader,
        /// demands a database match for getCardData, and stops after the identification step for
        /// getCardInfo.
        /// </summary>
        CardAccessType myCardAccess;

        /// <summary>
        /// Output values copied back to GetData's ref parameters. Start only refreshes them on its
        /// validDriverCardFound path; otherwise they keep earlier values, which start as empty
        /// strings.
        /// </summary>
        string myFoundCardNumber;
        string myFoundCardCompanyName;
        string myFoundCardCompanyAddress;

        /// <summary>
        /// Card number the caller expects. An empty string makes any accepted card count as new in
        /// Start's comparison.
        /// </summary>
        string myExpectedCardNumber;
        /// <summary>
        /// Set by InsertedEvent before ReadCard so a repeated insert event does not start a second
        /// read. While it is true, Start's wait limit grows from 2 seconds to 30 seconds.
        /// </summary>
        bool cardIsReading;

        /// <summary>
        /// Result written by ReadCard and RestoreBinaryFiles and read by Start after the polling
        /// loop ends; it is the only way the callback's outcome reaches Start.
        /// </summary>
        CardRespType readCardResp;

        /// <summary>
        /// Exposes companyCardData. ReadCard writes the chip identification here when no database
        /// card matches, and Start reads the number, name and address from it.
        /// </summary>
        public DBCard CompanyCardDataStruct 
        {
            get
            {
                return companyCardData;
            }
            set
            {
                companyCardData = value;
            }
        }

        private DBCard companyCardData = null;

        /// <summary>
        /// Indexed directly by the raw registration-nation byte in InterpretVehiclesUsed. It holds
        /// 256 entries, so any byte value 0 to 255 lands on an entry, and the last three entries
        /// sit at indexes 253, 254 and 255.
        /// </summary>
        public string[] nationShortTbl = {"   ", "A", "AL", "AND", "ARM", "AZ", "B", "GB", "BIH", "BY", "CH",
                                          //  0    1    2    3      4      5     6     7     8      9     10
                                        		"CY", "CZ", "D", "DK", "E", "EST", "F", "FIN", "FL", "FR", "UK",
                                          //	11	12   13   14    15    16    17   18   19    20   21
                                        		"GE", "GR", "H", "HR", "I", "IRL", "IS", "KZ", "L", "LT", "LV",
                                          //	22	23   24   25    26   27    28   29    30   31    32
                                        		"M", "MC", "MD", "MK", "N", "NL", "P", "PL", "RO", "RSM", "RUS",
                                          //	33  34   35   36    37   38    39   40    41   42     43
                                        		"S", "SK", "SLO", "TM", "TR", "UA", "V", "YU", "UNK", "UNK", "UNK", //107
                                          //	44  45   46    47    48    49   50   51    52   53     54
                                        		"UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK",
                                          //	55     56     57     58     59     60     61    62     63     64   
                                        		"UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", //108                                          
                                          //	65    66     67     68     69     70     71    72     73     74    
                                        		"UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", //109
                                          //	75     76     77     78     79     80     81    82     83     84   
                                        		"UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", //110                                          
                                          //	85     86     87     88     89     90     91    92     93     94   
                                        		"UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", //111
                                          //	95     96     97     98     99     100    101   102    103    104   
                                        		"UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", //112
                                          //	105    106    107    108    109    110    111   112    113    114   
                                        		"UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", //113
                                          //	115    116    117    118    119    120    121   122    123    124   
                                        		"UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", //114
                                          //	125    126    127    128    129    130    131   132    133    134  
                                        		"UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", //115
                                          //	135    136    137    138    139    140    141   142    143    144   
                                        		"UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", //116
                                          //	145    146    147    148    149    150    151   152    153    154   
                                        		"UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK",  //117
                                          //	155    156    157    158    159    160    161   162    163    164   
                                        		"UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", //118
                                          //	165    166    167    168    169    170    171   172    173    174   
                                        		"UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", //119
                                          //	175    176    177    178    179    180    181   182    183    184   
                                        		"UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", //120
                                          //	185    186    187    188    189    190    191   192    193    194   
                                        		"UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", //21
                                          //	195    196    197    198    199    200    201   202    203    204   
                                        		"UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", //122
                                          //	205    206    207    208    209    210    211   212    213    214   
                                        		"UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", //123
                                          //	215    216    217    218    219    220    221   222    223    224   
                                        		"UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK", "UNK",
                                        		"EC", "EUR", "WLD"};
        /// <summary>
        /// Together with a non-empty filename, turns on collection of the ICC, IC and certificate
        /// files. The application identification, identification and activity blocks are appended
        /// in every case.
        /// </summary>
        public bool IsDDDRequest { get; set; }
        /// <summary>
        /// Used as a plain string prefix for the archive file name, with no separator inserted. It
        /// must therefore end with a directory separator if the file is to land inside that
        /// directory.
        /// </summary>
        public string DDDArchivPath { get; set; }

        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Starts the found and expected fields as empty strings, so GetData's ref outputs and
        /// Start's comparison with "" behave from the first call, and creates an empty DBCard for
        /// Start to read.
        /// </summary>
        public CompanyCard(string dataPath, bool debug)
        {
            DataPath = dataPath;

            myFoundCardNumber = "";
            myFoundCardCompanyName = "";
            myFoundCardCompanyAddress = "";

            myExpectedCardNumber = "";

            companyCardData = new DBCard();

            cardIsReading = false;
        }

        ~CompanyCard()
        {
            companyCardData = null;

            companyCardData = null;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Entry point for a card request. The fields set here are what Start and the card callback
        /// read, so they have to be assigned before Start. The found number, name and address are
        /// copied back into the ref parameters only when Start returns without throwing.
        /// </summary>
        public CardRespType GetData(ref string filename, CardAccessType cardAccess, ref string cardNumber, ref string cardCompanyName, ref string cardCompanyAddress)
        {
            bool dddSource = false;
            CardRespType respType = CardRespType.undefined;

            // Contains is an ordinal, case-sensitive check, so "x.DDD" selects DDD mode but
            // "x.ddd" does not. In DDD mode Start does not touch a reader.
            if (filename.Contains(".DDD"))
            {
                dddSource = true;
            }

            try
            {
                filenameBin = filename;

                myCardAccess = cardAccess;

                myExpectedCardNumber = cardNumber;

                // Start blocks until the card callback finishes or the wait times out, so when
                // this returns the myFound fields hold whatever Start copied in.
                respType = Start(cardAccess, dddSource);

                cardNumber = myFoundCardNumber;
                cardCompanyName = myFoundCardCompanyName;
                cardCompanyAddress = myFoundCardCompanyAddress;
            }
            catch (Exception)
            {
                // Rethrows the original exception without adding anything, keeping its stack
                // trace.
                throw;
            }

            return respType;
        }
        /// <summary>
        /// Runs from InsertedEvent for the slot where a card appeared. It reads the card's
        /// elementary files in a fixed order, checks the card against the database for getCardData,
        /// and builds a list of tagged blocks. For a full read it writes that list as a DDD file
        /// and records the import. Results leave only through readCardResp and runCompanyCard,
        /// because the return type is void.
        /// </summary>
        public void ReadCard(CardTerminalSlot aSlot)
        {
            string driverCardNumber = "", ICChipIdentification = "";

            DBCard dbCard = new DBCard();

            byte[] sectionBuffer = new byte[256];
            // Target for the company activity file. The requested length grows with the record
            // count, and 20000 bytes holds up to 434 records (434 * 46 + 2 = 19966).
            byte[] completeBuffer = new byte[20000];

            byte[] fileContent = null;
            // Receives the signature of the application identification file, which ConcatFileArray
            // appends as a second block right after the data.
            byte[] fileID = new byte[128];

            // Decides whether the ICC, IC and certificate files go into the archive. The other
            // blocks are added regardless of this value.
            bool requestWithDDDFile = (filenameBin.Length > 0 && IsDDDRequest);

            // Collects every block appended by ConcatFileArray in read order; the whole list
            // becomes the DDD file body.
            List<byte> concatedFiles = new List<byte>();

            CardDBManager cardDBManager = new CardDBManager();

            try
            {
                // For a reader-only request no card is touched, and readCardResp keeps its earlier
                // value.
                if (myCardAccess == CardAccessType.getCardReader)
                {
                    return;
                }

                // Asks for a processor card speaking either the T0 or the T1 protocol. A null
                // handle means no such card answered, which is reported as unknownCardFound.
                using (CardHandle aCard = aSlot.AcquireCard(CardTypes.T0 | CardTypes.T1, out CardActivationResult aResult))
                {
                    if (aCard == null)
                    {
                        logger.Warn("Keine gültige Prozessorkarte");

                        readCardResp = CardRespType.unknownCardFound;

                        return;
                    }

                    aCard.Reset();

                    var TCard = new Tacho_1B(aCard);

                    TCard.GetIccIdentification(ref fileContent);

                    // The buffer is cleared only after it has been appended, so an unused ICC
                    // buffer is still in place when the next read fills the same ref variable.
                    if (((fileContent != null) && (fileContent.Length > 0)) && requestWithDDDFile)
                    {
                        ConcatFileArray(Tacho_1B.FILE_ID.EF_ICC, fileContent, ref concatedFiles);

                        fileContent = null;
                    }

                    TCard.GetIcIdentification(ref fileContent);

                    // BytesToString turns each byte into one char with the same code, so this
                    // string is an exact byte-for-byte key for the database lookup below.
                    ICChipIdentification = BytesToString(fileContent);

                    if (((fileContent != null) && (fileContent.Length > 0)) && requestWithDDDFile)
                    {
                        ConcatFileArray(Tacho_1B.FILE_ID.EF_IC, fileContent, ref concatedFiles);

                        fileContent = null;
                    }


                    // For a data request the card must already exist in the database, matched by
                    // chip identification. Otherwise the chip ID is left in CompanyCardDataStruct
                    // for the caller and the read ends with NoDBCardFound.
                    if (myCardAccess == CardAccessType.getCardData)
                    {
                        var cards = cardDBManager.LoadCards();

                        dbCard = cards.FirstOrDefault(x => x.CardChipIC.Equals(ICChipIdentification));

                        if (dbCard == null)
                        {
                            CompanyCardDataStruct.CardChipIC = ICChipIdentification;

                            readCardResp = CardRespType.NoDBCardFound;

                            return;
                        }
                    }

                    // The tachograph application has to be selected before any of the following
                    // files can be read; if selection fails the card is reported as
                    // unknownCardFound.
                    if (TCard.SelectDFTachograph() == false)
                    {
                        readCardResp = CardRespType.unknownCardFound;

                        return;
                    }

                    logger.Trace("Unternehmenskarte gültig. Daten auslesen...");

                    bool showMessage = TCard.GetEnterpriseCardAppIdentification(ref sectionBuffer, ref fileID);

                    // The call's own return value is replaced. Validity is decided only by the
                    // first byte of the buffer being 0x04.
                    showMessage = (sectionBuffer[0] == 0x04);

                    // Appended with fileID as its signature block, whether or not archive
                    // collection is on.
                    ConcatFileArray(Tacho_1B.FILE_ID.EF_APP_IDENTIFICATION, sectionBuffer, fileID, ref concatedFiles);

                    fileContent = null;
                    fileID = null;

                    if (!showMessage)
                    {
                        readCardResp = CardRespType.invalidIdData;

                        return;
                    }

                    // Record count as a big-endian 16-bit value from bytes 3 and 4. For example,
                    // 0x01 and 0x2C give 1 * 256 + 44 = 300, which later sizes the activity read
                    // as 300 * 46 + 2 = 13802 bytes.
                    int numberOfRecords = sectionBuffer[3] * 256 + sectionBuffer[4];

                    logger.Trace("Unternehmenskarte gültig. Cardidentification auslesen.");

                    // The certificate calls overwrite showMessage without it being checked. Only a
                    // non-empty buffer with collection on is appended.
                    showMessage = TCard.GetCardCertificate(ref fileContent);

                    if ((fileContent != null) && (fileContent.Length > 0) && requestWithDDDFile)
                    {
                        ConcatFileArray(Tacho_1B.FILE_ID.EF_CARD_CERTIFICATE, fileContent, ref concatedFiles);

                        fileContent = null;
                    }

                    showMessage = TCard.GetCACertificate(ref fileContent);

                    if ((fileContent != null) && (fileContent.Length > 0) && requestWithDDDFile)
                    {
                        ConcatFileArray(Tacho_1B.FILE_ID.EF_CA_CERTIFICATE, fileContent, ref concatedFiles);

                        fileContent = null;
                    }

                    fileID = new byte[128];

                    var identificationByteList = new List<byte>();

                    // The identification content is rebuilt from the database record rather than
                    // read from the card, and only for getCardData. For getCardInfo the list stays
                    // empty, so the identification block is appended with length 0.
                    if (myCardAccess == CardAccessType.getCardData)
                    {
                        // Layout: nation as a 4-byte big-endian int, card number, a 0x01 byte, the
                        // authority name, three 4-byte timestamps, a 0x01 byte, company name, a
                        // 0x01 byte, address, language. "{0,35}" left-pads shorter text with
                        // spaces to 35 characters but does not cut longer text.
                        identificationByteList.AddRange(IntToBytes(dbCard.CardIssuingMemberState.GetValueOrDefault()));
                        identificationByteList.AddRange(StringToBytes(dbCard.CardNumber));
                        identificationByteList.AddRange(new byte[] { 0x01 });
                        identificationByteList.AddRange(StringToBytes(string.Format("{0,35}", dbCard.CardIssuingAuthorityName)));
                        // Null dates fall back to DateTime.MinValue before conversion to seconds
                        // since 1970.
                        identificationByteList.AddRange(IntToBytes((int)DateTimeToUnixTimestamp(dbCard.CardIssueDate ?? DateTime.MinValue)));
                        identificationByteList.AddRange(IntToBytes((int)DateTimeToUnixTimestamp(dbCard.CardValidityBegin ?? DateTime.MinValue)));
                        identificationByteList.AddRange(IntToBytes((int)DateTimeToUnixTimestamp(dbCard.CardExpiryDate ?? DateTime.MinValue)));
                        identificationByteList.AddRange(new byte[] { 0x01 });
                        identificationByteList.AddRange(StringToBytes(string.Format("{0,35}", dbCard.CompanyName)));
                        identificationByteList.AddRange(new byte[] { 0x01 });
                        identificationByteList.AddRange(StringToBytes(string.Format("{0,35}", dbCard.CompanyAddress)));
                        identificationByteList.AddRange(StringToBytes(dbCard.CardHolderPreferredLanguage));
                    }

                    var identificationBytes = identificationByteList.ToArray();

                    var identificationSignature = new byte[128];

                    // The signature is read from the card into a 128-byte buffer and paired with
                    // the identification bytes built above. The success of this read decides
                    // whether the card counts as valid.
                    showMessage = TCard.GetEnterpriseCardIdentificationSignature(ref identificationSignature);

                    ConcatFileArray(Tacho_1B.FILE_ID.EF_IDENTIFICATION, identificationBytes, identificationSignature, ref concatedFiles);

                    fileContent = null;
                    fileID = null;

                    if (!showMessage)
                    {
                        readCardResp = CardRespType.invalidIdData;

                        return;
                    }

                    // Set before the activity read, so getCardInfo ends here with
                    // ValidCompanyCardFound. A data request that later fails at the activity step
                    // also keeps this value.
                    readCardResp = CardRespType.ValidCompanyCardFound;

                    if (myCardAccess == CardAccessType.getCardInfo)
                    {
                        return;
                    }

                    logger.Trace("Unternehmenskarte gültig. Daten der Unternehmeraktivitäten auslesen...");

                    fileID = new byte[128];

                    // The requested length is a 2-byte header plus 46 bytes per record, the same
                    // layout InterpretCompanyActivityData walks.
                    showMessage = TCard.GetCompanyActivityData(ref completeBuffer, numberOfRecords * 46 + 2, ref fileID);

                    // The block length written is completeBuffer.Length, whatever length the ref
                    // call leaves behind, not the requested length.
                    ConcatFileArray(Tacho_1B.FILE_ID.EF_Company_Activity_Data, completeBuffer, fileID, ref concatedFiles);

                    fileContent = null;
                    fileID = null;

                    // If the activity read fails, nothing is written, readCardResp stays
                    // ValidCompanyCardFound, and InsertedEvent ends the wait.
                    if (!showMessage)
                    {
                        return;
                    }

                    // Gives a name of the form C_yyyyMMdd_HHmm_Company_CC_CardNumber.DDD, with
                    // spaces in the company name turned into underscores and the card number
                    // trimmed. dbCard here is the database match found earlier for getCardData.
                    var dddFileName = DDDArchivPath + @"C_{0}_{1}_{2}_{3}_{4}.DDD";
                    var barFullName = string.Format(dddFileName, DateTime.Now.Date.ToString("yyyyMMdd"), DateTime.Now.ToString("HHmm"), dbCard.CompanyName.Replace(' ', '_'), "CC", dbCard.CardNumber.Trim());

                    if ((concatedFiles != null) && (concatedFiles.Count > 0))
                    {
                        var content = concatedFiles.ToArray();

                        try
                        {
                            // WriteBinFile uses FileMode.CreateNew, so a second read of the same
                            // card within the same minute makes the same name and throws. That
                            // exception is logged, rethrown, and turned into invalidIdData by the
                            // outer catch.
                            WriteBinFile(barFullName, ref content);

                            // Only the bare file name is stored, taken as the last segment after
                            // splitting on the platform's directory separator.
                            var cardImport = new CardImport()
                            {
                                CardNumber = dbCard.CardNumber,

                                TimeStamp = DateTime.Now,

                                NumberOfRecords = numberOfRecords,

                                FileName = barFullName.Split(Path.DirectorySeparatorChar).Last()
                            };

                            cardDBManager.SaveCardImport(cardImport);

                            logger.Trace("DDD-Datei speichern erfolgreich in Datei {0}", barFullName);
                        }

                        catch (Exception ex)
                        {
                            logger.Error(ex);

                            throw;
                        }

                        finally
                        {
                            content = null;
                        }
                    }
                    else
                    {
                        logger.Warn("DDD-Datei speichern nicht möglich, da 'dddDileContent' null oder leer' {0}", barFullName);
                    }

                    // Marks a complete read and clears the run flag so Start's polling loop ends
                    // on its next 500 ms check.
                    readCardResp = CardRespType.dataOK;

                    runCompanyCard = false;

                    TCard = null;
                }
            }
            catch (Exception ex)
            {
                // Any failure inside the read is logged, reported as invalidIdData, and ends
                // Start's wait before being rethrown. InsertedEvent catches and logs it, so it
                // never reaches the terminal manager.
                logger.Error(ex);

                readCardResp = CardRespType.invalidIdData;

                runCompanyCard = false;

                throw ex;
            }
            finally
            {
                completeBuffer = null;
                sectionBuffer = null;

                if ((concatedFiles != null) && (concatedFiles.Count > 0))
                {
                    concatedFiles.Clear();
                }

                concatedFiles = null;
            }
        }
        /// <summary>
        /// Encodes the text as UTF-8 and then converts it to ISO-8859-1, giving one byte per
        /// character. For example, "Müller" becomes 6 bytes with ü as 0xFC. Characters outside
        /// Latin-1 are replaced by the encoding's default fallback, and a null input throws.
        /// </summary>
        public static byte[] StringToBytes(string input)
        {
            Encoding isoLatin1 = Encoding.GetEncoding("ISO-8859-1");

            Encoding utf8 = Encoding.UTF8;

            byte[] utfBytes = utf8.GetBytes(input);

            return Encoding.Convert(utf8, isoLatin1, utfBytes);
        }
        /// <summary>
        /// Maps each byte to the char with the same code (0 to 255), which is a Latin-1 reading. An
        /// empty array gives "", and a null array throws when Length is read.
        /// </summary>
        public static string BytesToString(byte[] input)
        {
            string output = "";

            for (int i = 0; i < input.Length; i++)
            {
                output += ((char)input[i]).ToString();
            }

            return output;
        }
        /// <summary>
        /// Produces the 4 bytes in big-endian order whatever the platform's byte order. For
        /// example, 300 becomes 00 00 01 2C.
        /// </summary>
        public static byte[] IntToBytes(int number)
        {
            byte[] bytes = BitConverter.GetBytes(number);

            if (BitConverter.IsLittleEndian) Array.Reverse(bytes);

            return bytes;
        }
        /// <summary>
        /// Subtracts midnight of 1 January 1970 and ignores DateTimeKind, so a local time is not
        /// converted to UTC first. One day after the epoch gives 86400.
        /// </summary>
        public static double DateTimeToUnixTimestamp(DateTime dateTime)
        {
            return (dateTime - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        /// <summary>
        /// Same as the two-argument overload with filtering on, so raw file paths are first reduced
        /// to timestamp prefixes.
        /// </summary>
        public List<object> RestoreBinaryFiles(string[] sFilenames)
        {
            return RestoreBinaryFiles(sFilenames, true);
        }

        /// <summary>
        /// Each prefix names one dump: a Cid, Did and Act file, plus an optional Vec file. The
        /// result is a flat list whose order callers rely on: User if identification decoded, then
        /// the DateTime from the prefix, the activity clone and the optional VehiclesUsed, repeated
        /// per prefix. Returns null on any decode failure or exception, discarding entries already
        /// gathered.
        /// </summary>
        public List<object> RestoreBinaryFiles(string[] sFilenames, bool isFileFilter)
        {
            CompanyActivityType actInfo = new CompanyActivityType();
            User dInfo = new User();
            VehiclesUsed vUsed = new VehiclesUsed();

            OleIO oleIO = new OleIO();
            IFormatProvider culture = null;

            List<object> driverInfoList = new List<object>();
            string sFilename = string.Empty;
            int efActivryStructurslen;
            byte[] efCardIdentification = new byte[256];
            byte[] efDriverIdentification = new byte[256];
            byte[] efDriverActivityInfo = null;
            int efCardVehiclesUsedLen;
            byte[] efCardVehiclesUsed = null;
            // Suffixes checked for existence. The first three must all be present for a prefix to
            // be processed; the fourth is optional.
            string[] fixFilesName = { "CID.BIN", "DID.BIN", "ACT.BIN", "VEC.BIN" };

            try
            {
                if (isFileFilter)
                {
                    FilterFilterPathWithTimeStamp(ref sFilenames);
                }

                foreach (string s in sFilenames)
                {
                    dInfo = new User();
                    vUsed = new VehiclesUsed();
                    actInfo = new CompanyActivityType();

                    if (File.Exists(s + fixFilesName[0].Trim()) && File.Exists(s + fixFilesName[1].Trim()) && File.Exists(s + fixFilesName[2].Trim()))
                    {
                        //Datei auslesen
                        if (s.Length > 0)
                        {
                            sFilename = s.Trim() + "Cid.bin";
                            ReadBinFile(sFilename, ref efCardIdentification);
                        }

                        // Lengths come from the Cid dump. Bytes 5 and 6 plus 4 give the activity
                        // buffer size, so 0x35 and 0x1C give 13596 + 4 = 13600. Bytes 7 and 8 give
                        // the number of vehicle records.
                        efActivryStructurslen = efCardIdentification[5] * 256 + efCardIdentification[6] + 4;
                        efCardVehiclesUsedLen = efCardIdentification[7] * 256 + efCardIdentification[8];

                        //interpretieren von Identification

                        if (s.Length > 0)
                        {
                            sFilename = s.Trim() + "Did.bin";
                            ReadBinFile(sFilename, ref efDriverIdentification);

                            // InterpretIdentificationInfo either returns true or throws, so in
                            // practice a bad Did file ends up in the outer catch.
                            if (!InterpretIdentificationInfo(ref efDriverIdentification, ref dInfo))
                            {
                                logger.Warn("Fehler beim Konvertieren der Fahrer Identifikation");

                                readCardResp = CardRespType.invalidIdData;
                            }
                            else
                            {
                                readCardResp = CardRespType.validDriverCardFound;

                                driverInfoList.Add((User)dInfo);
                            }
                        }

                        //interpretieren von Aktivity

                        culture = new CultureInfo(CultureInfo.CurrentCulture.Name);

                        // The 14 characters after the last backslash must match yyyyMMddHHmmss.
                        // Otherwise ParseExact throws FormatException, and the outer catch turns
                        // that into a null result.
                        driverInfoList.Add(DateTime.ParseExact(s.Substring(s.LastIndexOf('\\') + 1, 14), "yyyyMMddHHmmss", culture));

                        if (s.Length > 0)
                        {
                            sFilename = s.Trim() + "Act.bin";
                            // The buffer is sized from the Cid header; ReadBinFile fills at most
                            // this many bytes and leaves zeros after a short file.
                            efDriverActivityInfo = new byte[efActivryStructurslen];
                            ReadBinFile(sFilename, ref efDriverActivityInfo);

                            logger.Trace("Wandeln der Fahreraktivitäten");

                            if (!InterpretActivityInfo(ref efDriverActivityInfo, ref actInfo))
                            {
                                logger.Warn("Fehler bei Umwandlung der Fahreraktivitäten");

                                return null;
                            }
                            else
                            {
                                // A clone is stored because the working object is disposed
                                // straight afterwards.
                                driverInfoList.Add((CompanyActivityType)actInfo.Clone());

                                if (actInfo != null)
                                {
                                    actInfo.Dispose();
                                }
                            }

                            if (File.Exists(s + fixFilesName[3].Trim()))
                            {
                                // Two pointer bytes plus 31 bytes per record; for example, 84
                                // records give 84 * 31 + 2 = 2606 bytes.
                                var fileLength = efCardVehiclesUsedLen * 31 + 2;

                                //interpretieren von Vehicles Used

                                sFilename = s.Trim() + "Vec.bin";

                                efCardVehiclesUsed = new byte[fileLength];

                                ReadBinFile(sFilename, ref efCardVehiclesUsed);

                                logger.Trace("Interpretieren von Datein 'EF Vehicles_Used'...");

                                if (!InterpretVehiclesUsed(ref efCardVehiclesUsed, ref vUsed))
                                {
                                    logger.Warn("Fehler beim Interpretieren von Datei 'EF Vehicles_Used'");

                                    return null;
                                }

                                driverInfoList.Add((VehiclesUsed)vUsed);
                            }
                        }
                    }

                    else
                    {
                        // Prefixes missing any of the three required files are skipped with a
                        // warning rather than failing the whole batch.
                        logger.Warn("{0} - 3er Block (Cid.bin, Did.bin und Act.bin) - war nicht komplett", s);
                    }
                }

                return driverInfoList;
            }
            catch (Exception ex)
            {
                // An exception from any prefix stops processing, sets invalidIdData, clears the
                // run flag and falls through to return null.
                logger.Error(ex);

                readCardResp = CardRespType.invalidIdData;

                runCompanyCard = false;
            }
            finally
            {
                efCardVehiclesUsed = null;
                efDriverActivityInfo = null;
                efDriverIdentification = null;
                efCardIdentification = null;

                dInfo = null;
                actInfo = null;

                oleIO = null;

                culture = null;
            }

            return null;
        }
        /// <summary>
        /// Decodes an identification dump at fixed offsets: byte 0 nation, 1 to 16 card number, 18
        /// to 52 authority, 53 to 64 three 4-byte times, 66 to 100 last name, 102 to 136 first
        /// name, 137 to 140 BCD birth date, 141 and 142 language. Bytes 17, 65 and 101 are skipped.
        /// The buffer must hold at least 143 bytes.
        /// </summary>
        public bool InterpretIdentificationInfo(ref byte[] efIdentification, ref User driverInfo)
        {
            bool ret = false;
            int pt;
            string s = string.Empty;
            TimeReal dt = null;
            NationNumeric nn = null;

            try
            {
                driverInfo.CardIssuingMemberState = efIdentification[0];

                nn = new NationNumeric(efIdentification[0]);

                driverInfo.CardIssuingMemberStateName = nn.toString();

                s = string.Empty;

                for (pt = 1; pt <= 16; pt++)
                {
                    s = s + ((char)efIdentification[pt]).ToString();
                }

                driverInfo.CardNumber = s;

                s = string.Empty;

                for (pt = 18; pt < 53; pt++)
                {
                    s = s + ((char)efIdentification[pt]).ToString();
                }

                driverInfo.CardIssuingAuthorityName = s.Trim();

                dt = new TimeReal(DataClass.ArrayCopy(efIdentification, 53, 4));

                driverInfo.CardIssueDate = dt.GetTimeReal();

                dt = new TimeReal(DataClass.ArrayCopy(efIdentification, 57, 4));

                driverInfo.CardValidityBegin = dt.GetTimeReal();

                dt = new TimeReal(DataClass.ArrayCopy(efIdentification, 61, 4));

                driverInfo.CardExpiryDate = dt.GetTimeReal();

                s = string.Empty;

                for (pt = 66; pt < 101; pt++)
                {
                    s = s + ((char)efIdentification[pt]).ToString();
                }

                driverInfo.LastName = s.Trim();

                s = string.Empty;

                for (pt = 102; pt < 137; pt++)
                {
                    s = s + ((char)efIdentification[pt]).ToString();
                }

                driverInfo.FirstName = s.Trim();

                pt = 140;
                s = string.Empty;
                // Each byte is read as two BCD digits: high nibble times 10 plus low nibble. For
                // example, 0x15 gives 1 * 10 + 5 = 15, padded to two digits. Bytes are used in the
                // order 140, 139, 137, 138, with dots after the first two pairs.
                s = s + Convert.ToString((byte)((efIdentification[pt] >> 4 & 0xf) * 10) + (byte)(efIdentification[pt] & 0xf)).PadLeft(2, '0');
                s = s + ".";

                pt = 139;
                s = s + Convert.ToString((byte)((efIdentification[pt] >> 4 & 0xf) * 10) + (byte)(efIdentification[pt] & 0xf)).PadLeft(2, '0');
                s = s + ".";

                pt = 137;
                s = s + Convert.ToString((byte)((efIdentification[pt] >> 4 & 0xf) * 10) + (byte)(efIdentification[pt] & 0xf)).PadLeft(2, '0');

                pt = 138;
                s = s + Convert.ToString((byte)((efIdentification[pt] >> 4 & 0xf) * 10) + (byte)(efIdentification[pt] & 0xf)).PadLeft(2, '0');

                driverInfo.DateOfBirth = s;

                s = string.Empty;

                for (pt = 141; pt < 143; pt++)
                {
                    s = s + ((char)efIdentification[pt]).ToString();
                }

                // The two characters are matched case-sensitively by ISOCodeToSprache; unknown
                // codes come back as "??? (xx)".
                driverInfo.Language = ISOCodeToSprache(s);

                ret = true;
            }
            catch (Exception ex)
            {
                logger.Error(ex);

                throw;
            }

            return ret;
        }
        /// <summary>
        /// Rebuilds the activity file's cyclic buffer in place and walks its day records. It first
        /// rotates the data so the oldest day starts right after the 4-byte header, then parses
        /// each day's header and 2-byte change entries. It fills dailyRecord from index 1, sets
        /// first and last event times, and sets usedDailyRecords. The caller's array is changed,
        /// since it is rearranged directly.
        /// </summary>
        public bool InterpretActivityInfo(ref byte[] efDriverActivityInfo, ref CompanyActivityType driverActivity)
        {
            bool ret = false;
            int daynum, evenum, daych, evch;
            DateTime dati = new DateTime(2007, 1, 1, 0, 0, 0);
            int tm;
            double tmi;
            bool bFirstEvent;
            int bIndex;
            int iBufferToMoveLength;

            byte[] tmpStorage = new byte[efDriverActivityInfo.Length];

            try
            {
                driverActivity.pointerOldestDayRecord = 0;

                driverActivity.pointerNewestDayRecord = 0;

                driverActivity.usedDailyRecords = 0;

                // Resets day slots 0 to 1000 and event slots 0 to 1440, so the object's arrays
                // must have at least 1001 and 1441 entries. Parsing below fills from index 1 only.
                for (daynum = 0; daynum <= 1000; daynum++)
                {
                    driverActivity.dailyRecord[daynum] = new DailyRecordType();

                    driverActivity.dailyRecord[daynum].previousRecordLength = 0;

                    driverActivity.dailyRecord[daynum].currentRecordLength = 0;

                    driverActivity.dailyRecord[daynum].recordDate = new DateTime(1970, 1, 1, 0, 0, 0);

                    driverActivity.dailyRecord[daynum].dailyPresenceCounter = 0;

                    driverActivity.dailyRecord[daynum].dailyDistance = 0;

                    driverActivity.dailyRecord[daynum].usedChangeInfo = 0;

                    for (evenum = 0; evenum <= 1440; evenum++)
                    {
                        driverActivity.dailyRecord[daynum].events[evenum] = new EventType();

                        driverActivity.dailyRecord[daynum].events[evenum].kartenStatus = 0;

                        driverActivity.dailyRecord[daynum].events[evenum].steckplatz = 0;

                        driverActivity.dailyRecord[daynum].events[evenum].fahrerStatus = 0;

                        driverActivity.dailyRecord[daynum].events[evenum].taetigkeit = 0;

                        driverActivity.dailyRecord[daynum].events[evenum].zeit = "";
                    }
                }

                daych = 0;

                bIndex = 0;

                // Pointers to the oldest and newest day records are big-endian 16-bit offsets
                // measured from the end of the 4-byte header.
                driverActivity.pointerOldestDayRecord = efDriverActivityInfo[bIndex] * 0x100 + efDriverActivityInfo[bIndex + 1];

                bIndex += 2;

                driverActivity.pointerNewestDayRecord = efDriverActivityInfo[bIndex] * 256 + efDriverActivityInfo[bIndex + 1];

                var databuffLength = efDriverActivityInfo.Length;

                iBufferToMoveLength = efDriverActivityInfo.Length - driverActivity.pointerOldestDayRecord - 4; //Die 4 Byte ist der Sektor-kopf die Reserviert wird.

                //Bisherige Sektorkopf anpassen

                for (var i = driverActivity.pointerOldestDayRecord + 4; i < databuffLength; i++)
                {
                    tmpStorage[i - driverActivity.pointerOldestDayRecord] = efDriverActivityInfo[i];
                }

                //Sektor-Ende anpassen

                for (var i = 4; i < driverActivity.pointerOldestDayRecord + 4; i++)
                {
                    tmpStorage[i + iBufferToMoveLength] = efDriverActivityInfo[i];
                }

                // Copying starts at 4, so the original header bytes stay in place while the data
                // area is replaced by the rotated order.
                for (var i = 4; i < databuffLength; i++)
                {
                    efDriverActivityInfo[i] = tmpStorage[i];
                }

                // Both pointers are shifted to the rotated layout. With oldest = 30 and a move
                // length of 70, a newest of 50 becomes 20, and a newest of 10, which had wrapped,
                // becomes 80.
                if (driverActivity.pointerOldestDayRecord <= driverActivity.pointerNewestDayRecord)
                {
                    driverActivity.pointerNewestDayRecord = driverActivity.pointerNewestDayRecord - driverActivity.pointerOldestDayRecord;

                    driverActivity.pointerOldestDayRecord = 0;
                }
                else
                {
                    driverActivity.pointerNewestDayRecord = driverActivity.pointerNewestDayRecord + iBufferToMoveLength;

                    driverActivity.pointerOldestDayRecord = 0;
                }

                bFirstEvent = false;

                // bIndex starts at 2 and each day adds 2 before reading, so the first record
                // header begins at offset 4. The fields are: previous length, current length,
                // 4-byte time, BCD presence counter and distance, 12 bytes in all.
                for (daynum = 1; daynum <= 1000; daynum++)
                {
                    daych++;

                    bIndex += 2;

                    driverActivity.dailyRecord[daynum].previousRecordLength = efDriverActivityInfo[bIndex] * 0x100 + efDriverActivityInfo[bIndex + 1];

                    bIndex += 2;

                    driverActivity.dailyRecord[daynum].currentRecordLength = efDriverActivityInfo[bIndex] * 0x100 + efDriverActivityInfo[bIndex + 1];

                    // A zero current length together with equal pointers means an empty card: zero
                    // days are recorded and the loop ends with success.
                    if (driverActivity.dailyRecord[daynum].currentRecordLength == 0)
                    {
                        if (driverActivity.pointerNewestDayRecord == driverActivity.pointerOldestDayRecord)
                        {
                            driverActivity.usedDailyRecords = 0;

                            logger.Trace("Anzahl Tage auf der Karte: {0}", 0);

                            ret = true;

                            break;
                        }
                    }

                    bIndex += 2;

                    // The 4-byte big-endian seconds value is added to the 1970 start date that the
                    // reset loop stored in recordDate.
                    tmi = efDriverActivityInfo[bIndex] * 16777216.0 + efDriverActivityInfo[bIndex + 1] * 65536.0 + efDriverActivityInfo[bIndex + 2] * 256.0 + efDriverActivityInfo[bIndex + 3];

                    driverActivity.dailyRecord[daynum].recordDate = driverActivity.dailyRecord[daynum].recordDate.AddSeconds(tmi);

                    bIndex += 4;

                    // Four BCD digits from two bytes; for example, 0x12 and 0x34 give 1234.
                    tm = (efDriverActivityInfo[bIndex] >> 4 & 0xf) * 1000 + (efDriverActivityInfo[bIndex] & 0xf) * 100 + (efDriverActivityInfo[bIndex + 1] >> 4 & 0xf) * 10 + (efDriverActivityInfo[bIndex + 1] & 0xf);

                    driverActivity.dailyRecord[daynum].dailyPresenceCounter = tm;

                    bIndex += 2;

                    driverActivity.dailyRecord[daynum].dailyDistance = efDriverActivityInfo[bIndex] * 0x100 + efDriverActivityInfo[bIndex + 1]; ;

                    // The part of the record after its 12-byte header holds 2-byte change entries,
                    // so a 20-byte record has (20 - 12) / 2 = 4 events.
                    driverActivity.dailyRecord[daynum].usedChangeInfo = (driverActivity.dailyRecord[daynum].currentRecordLength - 12) / 2;

                    for (evenum = 1; evenum <= driverActivity.dailyRecord[daynum].usedChangeInfo; evenum++)
                    {
                        bIndex += 2;

                        var dt = efDriverActivityInfo[bIndex] * 0x100 + efDriverActivityInfo[bIndex + 1];

                        // Bit 15 is the slot, bit 14 the driver status, bit 13 the card status,
                        // bits 11 and 12 the activity, and the low 11 bits minutes after midnight.
                        // For example, 0x1A5A gives activity 3 and 602 minutes, shown as 10:02.
                        driverActivity.dailyRecord[daynum].events[evenum].steckplatz = Convert.ToByte(((dt >> 15) & 0x1));

                        driverActivity.dailyRecord[daynum].events[evenum].fahrerStatus = Convert.ToByte(((dt >> 14) & 0x1));

                        driverActivity.dailyRecord[daynum].events[evenum].kartenStatus = Convert.ToByte((dt >> 13) & 0x1);

                        driverActivity.dailyRecord[daynum].events[evenum].taetigkeit = Convert.ToByte(((dt >> 11) & 0x3));

                        dt = dt & 0x7ff;

                        dati = new DateTime(2007, 1, 1, 0, 0, 0);

                        dati = dati.AddMinutes(dt);

                        driverActivity.dailyRecord[daynum].events[evenum].zeit = dati.ToString("HH:mm");

                        // Only the first event parsed sets dtFirstEvent: that day's record date
                        // plus the event's hour and minute.
                        if (!bFirstEvent)
                        {
                            driverActivity.dtFirstEvent = new DateTime(driverActivity.dailyRecord[daynum].recordDate.Ticks);

                            driverActivity.dtFirstEvent = driverActivity.dtFirstEvent.AddHours(dati.Hour);

                            driverActivity.dtFirstEvent = driverActivity.dtFirstEvent.AddMinutes(dati.Minute);

                            bFirstEvent = true;
                        }
                    }

                    // Parsing stops once bIndex, the absolute offset of the last field read,
                    // passes the rotated newest pointer plus 2. The days counted so far become
                    // usedDailyRecords, and the last event's time becomes dtLastEvent. If neither
                    // stop condition is met within 1000 days, the method returns false.
                    if (bIndex > driverActivity.pointerNewestDayRecord + 2)
                    {
                        driverActivity.dtLastEvent = new DateTime(driverActivity.dailyRecord[daynum].recordDate.Ticks);

                        driverActivity.dtLastEvent = driverActivity.dtLastEvent.AddHours(dati.Hour);

                        driverActivity.dtLastEvent = driverActivity.dtLastEvent.AddMinutes(dati.Minute);


                        driverActivity.usedDailyRecords = daych;
                        logger.Trace("Anzahl Tage auf der Karte: {0}", daych);


                        ret = true;

                        break;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            tmpStorage = null;

            return ret;
        }
        /// <summary>
        /// Walks the company activity file as a 2-byte header followed by 46-byte records starting
        /// at offset 2, splitting each record into local fields. Byte 0 is the operation type,
        /// bytes 1 to 4 a big-endian time, byte 5 the slot, byte 6 the action, and bytes 7 to 22 a
        /// card number. It always returns true when no exception occurs.
        /// </summary>
        public bool InterpretCompanyActivityData(ref byte[] efData)
        {
            int structSize = efData[0] * 0x100 + efData[1];

            const int recLen = 46;

            for (int i = 0; i < (efData.Length / recLen); i++)
            {
                int offSet = (i * recLen) + 2;

                byte[] record = new byte[recLen];

                Array.Copy(efData, offSet, record, 0, recLen);

                byte operationType = record[0];

                int timeReal = record[1] * 0x1000000 + record[2] * 0x10000 + record[3] * 0x100 + record[4];

                byte cardSlotNumber = record[5];

                byte cardAction = record[6];

                byte[] cardNumberOwner = new byte[16];

                Array.Copy(record, 7, cardNumberOwner, 0, 16);

                byte cardReplacementIndex = record[24];

                byte[] noOfNotesCoNotesCo = new byte[14];

                Array.Copy(record, 23, noOfNotesCoNotesCo, 0, 14);

                string noOfNotes = Encoding.ASCII.GetString(noOfNotesCoNotesCo);
            }

            return true;
        }
        /// <summary>
        /// Parses the vehicles file as a 2-byte newest-record pointer followed by 31-byte records.
        /// Each record is a 3-byte start odometer, a 3-byte end odometer, two 4-byte times, a
        /// nation byte, a code page byte, a 13-byte registration and a 2-byte BCD counter. The
        /// record count is (length - 2) / 31, so 2606 bytes give 84 records.
        /// </summary>
        public bool InterpretVehiclesUsed(ref byte[] efCardVehiclesUsed, ref VehiclesUsed vehiclesUsed)
        {
            bool ret = false;
            int recNum, i;
            DateTime dt = new DateTime(2007, 1, 1, 0, 0, 0);
            int tm;
            double tmi;
            int tmplen;
            Vehicle v = null;

            try
            {
                vehiclesUsed.pointerNewestRecord = 0;

                vehiclesUsed.usedRecords = 0;

                // Earlier contents are cleared so repeated calls on the same VehiclesUsed do not
                // add to old vehicles.
                if (vehiclesUsed.vehicleCollection != null)
                {
                    vehiclesUsed.vehicleCollection.Clear();
                }

                i = 0;

                tmplen = (efCardVehiclesUsed.Length - 2) / 31;

                vehiclesUsed.pointerNewestRecord = efCardVehiclesUsed[i] * 256 + efCardVehiclesUsed[i + 1];

                i += 2;

                for (recNum = 1; recNum <= tmplen; recNum++)
                {
                    v = new Vehicle();

                    v.VuOdometerBegin = efCardVehiclesUsed[i] * 0x10000 + efCardVehiclesUsed[i + 1] * 0x100 + efCardVehiclesUsed[i + 2];

                    i += 3;

                    v.VuOdometerEnd = efCardVehiclesUsed[i] * 0x10000 + efCardVehiclesUsed[i + 1] * 0x100 + efCardVehiclesUsed[i + 2];

                    i += 3;

                    if (!((v.VuOdometerBegin < 0) && (v.VuOdometerEnd < 0)))
                    {
                        vehiclesUsed.usedRecords++;

                        v.VuIsUsed = true;
                    }

                    tmi = efCardVehiclesUsed[i] * 16777216.0 + efCardVehiclesUsed[i + 1] * 65536.0 + efCardVehiclesUsed[i + 2] * 256.0 + efCardVehiclesUsed[i + 3];

                    // The seconds are added to whatever VuFirstUse holds in a new Vehicle, and the
                    // same holds for VuLastUse below.
                    v.VuFirstUse = v.VuFirstUse.AddSeconds(tmi);

                    i += 4;

                    tmi = (efCardVehiclesUsed[i] * 16777216.0 + efCardVehiclesUsed[i + 1] * 65536.0 + efCardVehiclesUsed[i + 2] * 256.0 + efCardVehiclesUsed[i + 3]);

                    v.VuLastUse = v.VuLastUse.AddSeconds(tmi);

                    i += 4;

                    v.VuRegistrationNationCode = efCardVehiclesUsed[i];

                    // Any byte value is a valid index, because the table has 256 entries.
                    v.VuRegistrationNationShort = nationShortTbl[efCardVehiclesUsed[i]];

                    i += 1;

                    v.VuCodePage = efCardVehiclesUsed[i];

                    i += 1;

                    for (int j = 0; j < 13; j++)
                    {
                        v.VuRegistrationNumber = v.VuRegistrationNumber + Convert.ToString((char)efCardVehiclesUsed[i + j]);
                    }

                    // NUL padding in the 13-byte registration is shown as spaces, so the string
                    // keeps its length of 13.
                    if ((v.VuRegistrationNumber != null) && v.VuRegistrationNumber.Contains('\0'))
                    {
                        v.VuRegistrationNumber = v.VuRegistrationNumber.Replace('\0', ' ');
                    }
                    i += 13;

                    tm = (efCardVehiclesUsed[i] >> 4 & 0xf) * 1000 + (efCardVehiclesUsed[i] & 0xf) * 100 + (efCardVehiclesUsed[i + 1] >> 4 & 0xf) * 10 + (efCardVehiclesUsed[i + 1] & 0xf);

                    v.VuDataBlockCounter = tm;

                    i += 2;

                    vehiclesUsed.vehicleCollection.Add(v);
                }

                logger.Trace("Anzahl belegte Records in 'EF Vehicles_Used':{0}.", vehiclesUsed.usedRecords);

                ret = true;
            }
            catch (Exception)
            {
                throw;
            }

            return ret;
        }

        #endregion

        #region Private Methods - Test/Init

        /// <summary>
        /// Kartenleser auslesen
        /// </summary>
        /// <param name="cardAccess">Aktion = { getCardData, getCardInfo, getCardReader }</param>
        /// <param name="requestFromDDDFile">true = vom DDD-Datei holen</param>
        private CardRespType Start(CardAccessType cardAccess, bool requestFromDDDFile)
        {
            // Returns undefined for access values outside the switch, after logging a warning.
            CardRespType cardResp = CardRespType.undefined;

            try
            {
                switch (cardAccess)
                {
                    case CardAccessType.getCardReader:

                        // Nur Kartenleser ermitteln.

                        TestCardReader(ref cardResp);

                        break;

                    case CardAccessType.getCardData:
                    case CardAccessType.getCardInfo:

                        if (requestFromDDDFile == false)
                        {
                            // In DDD mode no reader is probed and a reader is treated as found, so
                            // the code below can go on without hardware.
                            TestCardReader(ref cardResp);
                        }
                        else cardResp = CardRespType.validCardReaderFound; // DDD-Datei einlesen, kein Kartenleser

                        if (cardResp == CardRespType.validCardReaderFound)
                        {
                            if (requestFromDDDFile == false)
                            {
                                // Startet CallBack InsertedEvent()

                                cardIsReading = false;

                                runCompanyCard = true;

                                // TestCardReader shut the manager down in its finally block, so
                                // this call starts it again with the event handlers attached.
                                if (InitCardTerminal() == false)
                                {
                                    cardResp = CardRespType.terminalError;

                                    break;
                                }

                                int count = 0;

                                // Waits in 500 ms steps. The wait ends after 2000 ms if no read
                                // has started, or after 30000 ms in any case. A card inserted at
                                // 1.5 s sets cardIsReading and stretches the wait until ReadCard
                                // finishes or 30 s pass.
                                while (runCompanyCard)  // Wird auf 'false' in CallBack InsertedEvent() gesetzt
                                {
                                    Thread.Sleep(500);

                                    count = count + 500;

                                    // Wenn im CallBack InsertedEvent() bereits gelesen wird, WW verlängern
                                    if ((count >= 2000 && cardIsReading == false) || count >= 30000)
                                    {
                                        runCompanyCard = false;

                                        readCardResp = CardRespType.noCardFound;
                                    }
                                }
                            }
                            else readCardResp = CardRespType.validDriverCardFound; // DDD-Datei einlesen, kein Kartenleser

                            // The expected number is compared with the number held in
                            // companyCardData: an empty expectation means new, a match means own,
                            // and anything else means wrong. Any other read result is passed
                            // through unchanged.
                            if (readCardResp == CardRespType.validDriverCardFound)
                            {
                                if (myExpectedCardNumber == "")
                                {
                                    cardResp = CardRespType.validNewDriverCardFound;
                                }

                                else if (myExpectedCardNumber == companyCardData.CardNumber)
                                {
                                    cardResp = CardRespType.validOwnDriverCardFound;
                                }

                                else cardResp = CardRespType.wrongDriverCardFound;

                                myFoundCardNumber = companyCardData.CardNumber;
                                myFoundCardCompanyName = companyCardData.CompanyName;
                                myFoundCardCompanyAddress = companyCardData.CompanyAddress;
                            }
                            else cardResp = readCardResp;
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
                // Removing a freshly created delegate works because delegate equality compares
                // target and method. This undoes InitCardTerminal's subscription on every path,
                // including exceptions.
                CardTerminalManager.Singleton.CardInsertedEvent -= new CardTerminalEventHandler(InsertedEvent);

                CardTerminalManager.Singleton.CardRemovedEvent -= new CardTerminalEventHandler(RemovedEvent);

                if (CardTerminalManager.Singleton.StartedUp)
                {
                    CardTerminalManager.Singleton.Shutdown();
                }
            }

            return cardResp;
        }
        /// <summary>
        /// Starts the terminal manager only to count readers, maps cardReaderFound to
        /// validCardReaderFound for Start, and shuts the manager down again in every case.
        /// cardResponse is left unchanged if startup reports false.
        /// </summary>
        private static bool TestCardReader(ref CardRespType cardResponse)
        {
            bool bRet;

            CardRespType cardResp = CardRespType.undefined;

            string assignedName = "";

            try
            {
                if (StartupCardTerminalManager(ref cardResp, ref assignedName) == true)
                {
                    cardResponse = cardResp;

                    if (cardResp == CardRespType.cardReaderFound)
                    {
                        cardResponse = CardRespType.validCardReaderFound;
                    }

                    bRet = true;
                }
                else bRet = false;
            }
            catch (Exception ex)
            {
                logger.Error(ex);

                bRet = false;

                throw;
            }
            finally
            {
                if (CardTerminalManager.Singleton.StartedUp)
                {
                    CardTerminalManager.Singleton.Shutdown();
                }
            }

            return bRet;
        }
        /// <summary>
        /// Handlers are attached before Startup, so events raised once the manager runs reach
        /// InsertedEvent. Each call adds another subscription, which Start's finally block removes.
        /// </summary>
        private bool InitCardTerminal()
        {
            CardRespType cardResp = CardRespType.undefined;

            string assignedName = "";

            bool bRet;

            try
            {
                // Ruft 'CallBack (Delegat) CardInsertedEvent()' auf

                CardTerminalManager.Singleton.CardInsertedEvent += new CardTerminalEventHandler(InsertedEvent);

                CardTerminalManager.Singleton.CardRemovedEvent += new CardTerminalEventHandler(RemovedEvent);

                bRet = StartupCardTerminalManager(ref cardResp, ref assignedName);
            }
            catch (Exception ex)
            {
                logger.Error(ex);

                throw;
            }

            return bRet;
        }
        /// <summary>
        /// Clears every registered terminal configuration, starts the manager, and picks the first
        /// slot name as the one in use. It returns true with cardResp set to either noCardReader or
        /// cardReaderFound; on any exception it shuts the manager down and rethrows.
        /// </summary>
        private static bool StartupCardTerminalManager(ref CardRespType cardResp, ref string assignedName)
        {
            bool bRet;

            try
            {
                bool hasConfigRec;

                IEnumerator aIter;

                do
                // Erstens: zuerst alle bisherigen Registrierungen löschen...
                {
                    // A new enumerator is fetched after each Revoke, because the registry changes
                    // during the loop. Revoking stops only when the registry reports no first
                    // entry.
                    aIter = CardTerminalRegistry.Singleton.GetEnumerator();

                    if (aIter.MoveNext())
                    {
                        hasConfigRec = true;

                        var aConfig = (CardTerminalConfig)aIter.Current;

                        CardTerminalRegistry.Singleton.Revoke(aConfig.AssignedName);
                    }

                    else hasConfigRec = false;
                } while (hasConfigRec);

                // Zweitens: jetzt die Kartenleser auswerten...

                int numReaderDetected = CardTerminalManager.Singleton.Startup(true);

                logger.Trace("Anzahl Leser: {0}", numReaderDetected);

                switch (numReaderDetected)
                {
                    // Startup returns the number of readers detected; zero means there is nothing
                    // to pick.
                    case 0: // Keine Kartenleser gefunden...
                        cardResp = CardRespType.noCardReader;

                        assignedName = "";

                        break;

                    default:

                        // Mindestens ein Kartenleser gefunden...
                        cardResp = CardRespType.cardReaderFound;

                        string[] slotNames = CardTerminalManager.Singleton.GetSlotNames();

                        int i = 0;

                        hasConfigRec = false;

                        // Only the first slot is marked in use, and the rest are just logged. If
                        // the slot list is empty despite readers being counted, the result falls
                        // back to noCardReader.
                        while (i < slotNames.Length)
                        {
                            string isInUse = "(nicht verwendet)";

                            if (!hasConfigRec)
                            {
                                assignedName = slotNames[i];

                                hasConfigRec = true;

                                isInUse = "(verwendet)";
                            }

                            logger.Trace("Leser: {0}; Info: {1}", slotNames[i], isInUse);

                            i++;
                        }

                        if (hasConfigRec)
                        {
                            cardResp = CardRespType.cardReaderFound;
                        }

                        else
                        {
                            cardResp = CardRespType.noCardReader;

                            assignedName = "";
                        }

                        break;
                }

                bRet = true;
            }
            catch (Exception)
            {
                CardTerminalManager.Singleton.Shutdown();

                bRet = false;

                throw;
            }

            return bRet;
        }
        /// <summary>
        /// Turns a list of dump file paths into one prefix per 14-character timestamp. Paths are
        /// sorted so equal stamps sit next to each other, and the first path of each stamp is cut
        /// before the extension and the 3 characters ahead of it. For example,
        /// "&lt;dir&gt;\&lt;stamp&gt;Cid.bin" becomes "&lt;dir&gt;\&lt;stamp&gt;", and the stamp's
        /// Did and Act files are skipped as duplicates. Because the ref array is set to null first,
        /// the caller's array stays null if an exception is rethrown.
        /// </summary>
        public static void FilterFilterPathWithTimeStamp(ref string[] sFilenames)
        {
            ArrayList al = new ArrayList();
            ArrayList analyzer = new ArrayList();
            string tmp = string.Empty;
            string tmp2 = string.Empty;

            try
            {
                analyzer.AddRange(sFilenames);

                analyzer.Sort();

                sFilenames = null;

                for (var i = 0; i < analyzer.Count; i++)
                {
                    // A name shorter than 14 characters after the last backslash makes Substring
                    // throw; the error is logged and rethrown.
                    tmp = analyzer[i].ToString().Trim().Substring((analyzer[i].ToString().Trim()).LastIndexOf('\\') + 1, 14);

                    if (!tmp.Equals(tmp2))
                    {
                        tmp2 = tmp;
                        al.Add((string)(analyzer[i].ToString().Trim()).Substring(0, (analyzer[i].ToString().Trim()).LastIndexOf(".") - 3));
                    }
                }

                sFilenames = (string[])al.ToArray(typeof(string));
            }
            catch (Exception ex)
            {
                logger.Error(ex);

                throw ex;
            }
            finally
            {
                if (al != null)
                {
                    al.Clear();
                    al = null;
                }

                if (analyzer != null)
                {
                    analyzer.Clear();
                    analyzer = null;
                }
            }
        }
        /// <summary>
        /// Maps a two-letter code to a display name, case-sensitively. Anything else, including an
        /// empty string, becomes "??? (" + code + ")".
        /// </summary>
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
        /// Writes the bytes exactly as given; the ASCII encoding has no effect on byte-array
        /// writes. FileMode.CreateNew throws if the file exists, so an existing archive is never
        /// overwritten. Returns true or throws.
        /// </summary>
        private static bool WriteBinFile(string outputFileName, ref byte[] data)
        {
            try
            {
                Encoding enc = Encoding.ASCII;

                using (FileStream outputStream = new FileStream(outputFileName, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.Write))
                {
                    using (BinaryWriter writer = new BinaryWriter(outputStream, enc))
                    {
                        writer.Write(data, 0, data.Length);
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
        /// Returns false and leaves the buffer untouched when the file is missing. Otherwise it
        /// zeroes the buffer and reads at most data.Length bytes, so a longer file is cut to the
        /// buffer size and a shorter one leaves zeros at the end.
        /// </summary>
        private static bool ReadBinFile(string inputFileName, ref byte[] data)
        {
            bool bRet = false;

            try
            {
                if (File.Exists(inputFileName))
                {
                    // Buffer immer vor dem Auslesen löschen

                    for (int i = 0; i < data.Length; i++)
                    {
                        data[i] = 0;
                    }

                    FileStream inputStream = null;

                    using (inputStream = new FileStream(inputFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        using (BinaryReader reader = new BinaryReader(inputStream, Encoding.ASCII))
                        {
                            reader.Read(data, 0, data.Length);
                        }
                    }

                    bRet = true;
                }
                else bRet = false;
            }
            catch (Exception ex)
            {
                logger.Error(ex);

                throw;
            }

            return bRet;
        }

        #endregion

        #region Public event

        /// <summary>
        /// Card-inserted callback attached by InitCardTerminal. The cardIsReading guard lets only
        /// the first insert per Start run ReadCard. Exceptions are logged and swallowed here, so
        /// they never travel back into the terminal manager; ReadCard's own catch has already
        /// cleared runCompanyCard for failures.
        /// </summary>
        public void InsertedEvent(object aSender, CardTerminalEventArgs aEventArgs)
        {
            try
            {
                if (!cardIsReading)
                {
                    logger.Trace("Reading card...");

                    cardIsReading = true;

                    ReadCard(aEventArgs.Slot);

                    logger.Trace("Reading card done.");

                    // Also ends the wait when ReadCard returned early without clearing the flag,
                    // for example with NoDBCardFound or for getCardInfo.
                    runCompanyCard = false;
                }
            }
            catch (CardTerminalException ax)
            {
                logger.Error(ax);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }
        /// <summary>
        /// Attached and detached together with InsertedEvent; a card removal takes no action.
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

        #region Private Methods


        /// <summary>
        /// Schluesselfeld mit Daten belegen (kombiniertes Schluesselfeld)
        /// </summary>
        private bool ConcatFileArray(Tacho_1B.FILE_ID fileID, byte[] fileData, ref List<byte> concatedFileBytes)
        {
            // Passes no signature, so only the data block is appended.
            return ConcatFileArray(fileID, fileData, null, ref concatedFileBytes);
        }


        /// <summary>
        /// Schlüsselfeld mit Daten belegen (kombiniertes Schlüsselfeld)
        /// </summary>
        private static bool ConcatFileArray(Tacho_1B.FILE_ID fileID, byte[] fileData, byte[] fileDataSignature, ref List<byte> concatedFileBytes)
        {
            // Block layout: a big-endian 16-bit file ID, a type byte (0 for data), a big-endian
            // 16-bit length, then the bytes. A non-empty signature follows as a second block with
            // the same ID and type 1. For example, 300 data bytes give a length of 0x01 0x2C, and
            // a 20000-byte buffer gives 0x4E 0x20. Convert.ToUInt16 throws OverflowException for
            // lengths above 65535.
            var input = Convert.ToUInt16(fileID);

            var fileIDHi = (byte)(input >> 8);

            var fileIDLow = (byte)(input & 0xFF);

            concatedFileBytes.Add(fileIDHi);

            concatedFileBytes.Add(fileIDLow);

            concatedFileBytes.Add((byte)0);//FILE_DATA_TYP

            var fileLenInput = Convert.ToUInt16(fileData.Length);

            byte fileLenHi = (byte)(fileLenInput >> 8);

            byte fileLenLow = (byte)(fileLenInput & 0xFF);

            concatedFileBytes.Add(fileLenHi);

            concatedFileBytes.Add(fileLenLow);

            concatedFileBytes.AddRange(fileData);

            if ((fileDataSignature != null) && (fileDataSignature.Length != 0))
            {
                concatedFileBytes.Add(fileIDHi);

                concatedFileBytes.Add(fileIDLow);

                concatedFileBytes.Add((byte)1);// SIGNATURE_TYP

                fileLenInput = Convert.ToUInt16(fileDataSignature.Length);

                fileLenHi = (byte)(fileLenInput >> 8);

                fileLenLow = (byte)(fileLenInput & 0xFF);

                concatedFileBytes.Add(fileLenHi);

                concatedFileBytes.Add(fileLenLow);

                concatedFileBytes.AddRange(fileDataSignature);
            }

            return true;
        }

        #endregion
    }
}
