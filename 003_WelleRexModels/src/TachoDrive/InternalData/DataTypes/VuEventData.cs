/*
 * Decodes a vehicle unit's event records and writes each record as one row of the VuEventData
 * table. The input is a 1-byte count followed by that many 83-byte VuEventRecord entries, and the
 * byte-array constructor slices it into the record list. SaveToVuEventData walks that list and
 * flattens each record's times and its four card numbers into 31 positional parameters. It inserts
 * them on BaseModelData.Database's connection. Text values pass through FilterNullTerminator
 * first, so NUL characters never reach the database. The parameterless constructor and the
 * vuEventRecord property serve XML serialization.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;
using NLog;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// class for Tacho VU Event Data, only Fault Data is accessable by TachiFox ... see Appendix 2 < IVU-CompleteStructure > B.48 for details
    /// In structure only Events and Faults are supported !
    /// </summary>
    public class VuEventData : DataClass
    {
        private int _size;
        /// <summary>
        /// Decides how many 83-byte records follow the count byte.
        /// </summary>
        private short noOfVuEvents;                                       // 1 byte - unsigned char 
        /// <summary>
        /// The capacity of 20 only presizes the list; it grows to whatever count the first byte
        /// gives.
        /// </summary>
        private List<VuEventRecord> vuEventRecords = new List<VuEventRecord>(20);     // vuEventRecord[MAX_LENGTH -1]

        public VuEventData()
        {
        }

        /// <summary>
        /// constructs a VuEventData using the object received from the VU Decoder //
        /// </summary>
        /// <param name="value"></param>
        public VuEventData(byte[] value)
        {
            noOfVuEvents = ConvertIntoUnsigned1ByteInt(value[0]);
            // Example: a count of 2 gives _size = 1 + 2 * 83 = 167 bytes. Record j starts at 1 + j
            // * 83, so the slices are bytes 1..83 and 84..166. The input must hold at least _size
            // bytes.
            _size = 1 + (noOfVuEvents * 83);

            if (noOfVuEvents != 0)
            {
                for (int j = 0; j < noOfVuEvents; j++)
                {
                    byte[] evenFault = ArrayCopy(value, 1 + (j * 83), 83);
                    VuEventRecord vuEventRecord = new VuEventRecord(evenFault);
                    vuEventRecords.Add(vuEventRecord);
                }
            }
        }

        /// <summary>
        /// Saves the the VuEventData into the Events Faults table
        /// </summary>
        /// <param name="id_PRDT_Events_And_Faults"></param>
        /// <param name="id_VIN"></param>
        public int SaveToVuEventData(int id_PRDT_Events_And_Faults, int id_VIN)
        {
            string SqlCmd = string.Empty;

            int insertExecuted = -1;

            OleDatabase oledb = BaseModelData.Database;
            if (oledb == null)
            {
                logger.Warn("OleDB is null");
            }
            else if (!oledb.IsValid)
            {
                logger.Warn("OleDB is not valid.");
            }

            try
            {
                using (System.Data.OleDb.OleDbCommand command = new System.Data.OleDb.OleDbCommand())
                {
                    command.Connection = oledb.Connection;

                    // Each record produces one INSERT. A tolerated provider error skips only that
                    // record, while any other failure stops the loop and keeps earlier rows.
                    foreach (var entry in vuEventRecords)
                    {
                        string eventType = entry.eventType;
                        // Stored as lowercase hexadecimal without padding: a purpose of 26 becomes
                        // "1a", and 5 becomes "5".
                        string eventRecordPurpose = Convert.ToString(entry.eventRecordPurpose, 16);
                        DateTime eventBeginTime = entry.getEventBeginTime().GetTimeReal();
                        DateTime eventEndTime = entry.getEventEndTime().GetTimeReal();
                        // The same six values are read from each of the four card-number blocks:
                        // driver slot and codriver slot at event begin, then both again at event
                        // end. Their order matches the column groups in the INSERT.
                        UInt16 bDriverSB_CardType = entry.cardNumberDriverSlotBegin.cardType;
                        UInt16 bDriverSB_CardIssuingMemberState = entry.cardNumberDriverSlotBegin.cardIssuingMemberState;
                        string sDriverSB_cardNumberDriver = entry.cardNumberDriverSlotBegin.cardNumber.GetOwnerDriverIdentification();
                        // Each index is a single char. After ToString and FilterNullTerminator, a
                        // '\0' index is stored as an empty string and any other char as a
                        // one-character string.
                        char cDriverSB_cardNumberDriverConsecutiveIndex = entry.cardNumberDriverSlotBegin.cardNumber.getCardConsecutiveIndex().cardConsecutiveIndex;
                        char cDriverSB_cardNumberDriverReplacementIndex = entry.cardNumberDriverSlotBegin.cardNumber.getCardReplacementIndex().cardReplacementIndex;
                        char cDriverSB_cardNumberDriverRenewalIndex = entry.cardNumberDriverSlotBegin.cardNumber.getCardRenewalIndex().cardRenewalIndex;

                        UInt16 bCodriverSB_CardType = entry.cardNumberCodriverSlotBegin.cardType;
                        UInt16 bCodriverSB_CardIssuingMemberState = entry.cardNumberCodriverSlotBegin.cardIssuingMemberState;
                        string sCodriverSB_cardNumberDriver = entry.cardNumberCodriverSlotBegin.cardNumber.GetOwnerDriverIdentification();
                        char cCodriverSB_cardNumberDriverConsecutiveIndex = entry.cardNumberCodriverSlotBegin.cardNumber.getCardConsecutiveIndex().cardConsecutiveIndex;
                        char cCodriverSB_cardNumberDriverReplacementIndex = entry.cardNumberCodriverSlotBegin.cardNumber.getCardReplacementIndex().cardReplacementIndex;
                        char cCodriverSB_cardNumberDriverRenewalIndex = entry.cardNumberCodriverSlotBegin.cardNumber.getCardRenewalIndex().cardRenewalIndex;

                        UInt16 bDriverSE_CardType = entry.cardNumberDriverSlotEnd.cardType;
                        UInt16 bDriverSE_CardIssuingMemberState = entry.cardNumberDriverSlotEnd.cardIssuingMemberState;
                        string sDriverSE_cardNumberDriver = entry.cardNumberDriverSlotEnd.cardNumber.GetOwnerDriverIdentification();
                        char cDriverSE_cardNumberDriverConsecutiveIndex = entry.cardNumberDriverSlotEnd.cardNumber.getCardConsecutiveIndex().cardConsecutiveIndex;
                        char cDriverSE_cardNumberDriverReplacementIndex = entry.cardNumberDriverSlotEnd.cardNumber.getCardReplacementIndex().cardReplacementIndex;
                        char cDriverSE_cardNumberDriverRenewalIndex = entry.cardNumberDriverSlotEnd.cardNumber.getCardRenewalIndex().cardRenewalIndex;

                        UInt16 bCodriverSE_CardType = entry.cardNumberCodriverSlotEnd.cardType;
                        UInt16 bCodriverSE_CardIssuingMemberState = entry.cardNumberCodriverSlotEnd.cardIssuingMemberState;
                        string sCodriverSE_cardNumberDriver = entry.cardNumberCodriverSlotEnd.cardNumber.GetOwnerDriverIdentification();
                        char cCodriverSE_cardNumberDriverConsecutiveIndex = entry.cardNumberCodriverSlotEnd.cardNumber.getCardConsecutiveIndex().cardConsecutiveIndex;
                        char cCodriverSE_cardNumberDriverReplacementIndex = entry.cardNumberCodriverSlotEnd.cardNumber.getCardReplacementIndex().cardReplacementIndex;
                        char cCodriverSE_cardNumberDriverRenewallIndex = entry.cardNumberCodriverSlotEnd.cardNumber.getCardRenewalIndex().cardRenewalIndex;

                        short bSimilarEventsNumber = entry.similarEventsNumber;

                        // 31 columns against 31 placeholders: 2 ids, event type and purpose, two
                        // times, 4 card blocks of 6 values each, and the similar-events count (2 +
                        // 2 + 2 + 24 + 1).
                        SqlCmd = "INSERT INTO VuEventData ( IDPRDT_Events_And_Faults, ID_VIN, " +
                                "EventType," +
                                "EventRecordPurpose," +
                                "EventBeginTime," +
                                "EventEndTime," +
                                "DriverSlotBegin_CardType," +
                                "DriverSlotBegin_CardIssuingMemberState," +
                                "DriverSlotBegin_OwnerDriverIdentification," +
                                "DriverSlotBegin_CardConsecutiveIndex," +
                                "DriverSlotBegin_CardReplacementIndex," +
                                "DriverSlotBegin_CardRenewalIndex," +
                                "CodriverSlotBegin_CardType," +
                                "CodriverSlotBegin_CardIssuingMemberState," +
                                "CodriverSlotBegin_OwnerDriverIdentification," +
                                "CodriverSlotBegin_CardConsecutiveIndex," +
                                "CodriverSlotBegin_CardReplacementIndex," +
                                "CodriverSlotBegin_CardRenewalIndex," +
                                "DriverSlotEnd_CardType," +
                                "DriverSlotEnd_CardIssuingMemberState," +
                                "DriverSlotEnd_OwnerDriverIdentification," +
                                "DriverSlotEnd_CardConsecutiveIndex," +
                                "DriverSlotEnd_CardReplacementIndex," +
                                "DriverSlotEnd_CardRenewalIndex," +
                                "CodriverSlotEnd_CardType," +
                                "CodriverSlotEnd_CardIssuingMemberState," +
                                "CodriverSlotEnd_OwnerDriverIdentification," +
                                "CodriverSlotEnd_CardConsecutiveIndex," +
                                "CodriverSlotEnd_CardReplacementIndex," +
                                "CodriverSlotEnd_CardRenewalIndex," +
                                "SimilarEventsNumber" +
                                ") VALUES (" +
                                "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                                "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                                "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                                "?)";

                        command.CommandText = SqlCmd;
                        // OleDb binds ? placeholders by position, not by the @ names, so each
                        // parameter must stay in the column order above. Adding or moving a column
                        // means moving its parameter to the same place.
                        command.Parameters.Clear();
                        command.Parameters.AddWithValue("@IDPRDT_Events_And_Faults", id_PRDT_Events_And_Faults);
                        command.Parameters.AddWithValue("@ID_VIN", id_VIN);
                        command.Parameters.AddWithValue("@EventType", FilterNullTerminator(eventType));
                        command.Parameters.AddWithValue("@EventRecordPurpose", FilterNullTerminator(eventRecordPurpose));
                        command.Parameters.Add("@EventBeginTime", System.Data.OleDb.OleDbType.DBTimeStamp).Value = eventBeginTime;
                        command.Parameters.Add("@EventEndTime", System.Data.OleDb.OleDbType.DBTimeStamp).Value = eventEndTime;
                        // The UInt16 values are cast to int so AddWithValue infers a signed
                        // integer type from the value rather than an unsigned one.
                        command.Parameters.AddWithValue("@DriverSlotBegin_CardType", (int)bDriverSB_CardType);
                        command.Parameters.AddWithValue("@DriverSlotBegin_CardIssuingMemberState", (int)bDriverSB_CardIssuingMemberState);
                        command.Parameters.AddWithValue("@DriverSlotBegin_OwnerDriverIdentification", FilterNullTerminator(sDriverSB_cardNumberDriver));
                        command.Parameters.AddWithValue("@DriverSlotBegin_CardConsecutiveIndex", FilterNullTerminator(cDriverSB_cardNumberDriverConsecutiveIndex.ToString()));
                        command.Parameters.AddWithValue("@DriverSlotBegin_CardReplacementIndex", FilterNullTerminator(cDriverSB_cardNumberDriverReplacementIndex.ToString()));
                        command.Parameters.AddWithValue("@DriverSlotBegin_CardRenewalIndex", FilterNullTerminator(cDriverSB_cardNumberDriverRenewalIndex.ToString()));
                        command.Parameters.AddWithValue("@CodriverSlotBegin_CardType", (int)bCodriverSB_CardType);
                        command.Parameters.AddWithValue("@CodriverSlotBegin_CardIssuingMemberState", (int)bCodriverSB_CardIssuingMemberState);
                        command.Parameters.AddWithValue("@CodriverSlotBegin_OwnerDriverIdentification", FilterNullTerminator(sCodriverSB_cardNumberDriver));
                        command.Parameters.AddWithValue("@CodriverSlotBegin_CardConsecutiveIndex", FilterNullTerminator(cCodriverSB_cardNumberDriverConsecutiveIndex.ToString()));
                        command.Parameters.AddWithValue("@CodriverSlotBegin_CardReplacementIndex", FilterNullTerminator(cCodriverSB_cardNumberDriverReplacementIndex.ToString()));
                        command.Parameters.AddWithValue("@CodriverSlotBegin_CardRenewalIndex", FilterNullTerminator(cCodriverSB_cardNumberDriverRenewalIndex.ToString()));
                        command.Parameters.AddWithValue("@DriverSlotEnd_CardType", (int)bDriverSE_CardType);
                        command.Parameters.AddWithValue("@DriverSlotEnd_CardIssuingMemberState", (int)bDriverSE_CardIssuingMemberState);
                        command.Parameters.AddWithValue("@DriverSlotEnd_OwnerDriverIdentification", FilterNullTerminator(sDriverSE_cardNumberDriver));
                        command.Parameters.AddWithValue("@DriverSlotEnd_CardConsecutiveIndex", FilterNullTerminator(cDriverSE_cardNumberDriverConsecutiveIndex.ToString()));
                        command.Parameters.AddWithValue("@DriverSlotEnd_CardReplacementIndex", FilterNullTerminator(cDriverSE_cardNumberDriverReplacementIndex.ToString()));
                        command.Parameters.AddWithValue("@DriverSlotEnd_CardRenewalIndex", FilterNullTerminator(cDriverSE_cardNumberDriverRenewalIndex.ToString()));
                        command.Parameters.AddWithValue("@CodriverSlotEnd_CardType", (int)bCodriverSE_CardType);
                        command.Parameters.AddWithValue("@CodriverSlotEnd_CardIssuingMemberState", (int)bCodriverSE_CardIssuingMemberState);
                        command.Parameters.AddWithValue("@CodriverSlotEnd_OwnerDriverIdentification", FilterNullTerminator(sCodriverSE_cardNumberDriver));
                        command.Parameters.AddWithValue("@CodriverSlotEnd_CardConsecutiveIndex", FilterNullTerminator(cCodriverSE_cardNumberDriverConsecutiveIndex.ToString()));
                        command.Parameters.AddWithValue("@CodriverSlotEnd_CardReplacementIndex", FilterNullTerminator(cCodriverSE_cardNumberDriverReplacementIndex.ToString()));
                        command.Parameters.AddWithValue("@CodriverSlotEnd_CardRenewalIndex", FilterNullTerminator(cCodriverSE_cardNumberDriverRenewallIndex.ToString()));
                        command.Parameters.AddWithValue("@SimilarEventsNumber", bSimilarEventsNumber);

                        try
                        {
                            command.ExecuteNonQuery();
                        }
                        catch (System.Data.OleDb.OleDbException ex)
                        {
                            // Only this one provider error code is tolerated; it sets the return
                            // value to 0 and the loop goes on. Any other OleDb error is logged and
                            // rethrown as an Exception whose inner exception's message holds the
                            // code and text.
                            if (ex.ErrorCode != -2147467259)
                            {
                                logger.Error(ex);
                                throw new Exception("OleIO.Save", new Exception(ex.ErrorCode + " - " + ex.Message));
                            }

                            // insert is not executed, is already exists
                            logger.Warn(ex, "Insert into VuEventData not executed (" + ex.ErrorCode + ")");
                            insertExecuted = 0;
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex);
                            insertExecuted = 0;
                            throw;
                        }

                    } //foreach (VuEventRecord entry in vuEventRecords)
                }
            }
            finally
            {
            }

            // Returns -1 when no insert hit the tolerated error, including when there are no
            // records, and 0 when at least one did. Every other failure leaves by exception.
            return insertExecuted;
        }

        /// <summary>
        /// filter null terminator
        /// </summary>
        private static string FilterNullTerminator(string text)
        {
            // A null input becomes an empty string, and every NUL is removed wherever it occurs,
            // not only at the end: "AB\0\0" becomes "AB" and "\0" becomes "".
            return (text ?? string.Empty).Replace("\0", "");
        }

        #region XML Serialisation
        //-------------------------------------------------------------------------------------------------

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("vuEventRecord", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<VuEventRecord> vuEventRecord
        {
            // XmlElement on the list writes each record as a repeated vuEventRecord element with
            // no wrapper; the setter replaces the list the constructor built.
            get { return vuEventRecords; }
            set { vuEventRecords = value; }
        }
        #endregion
        #region private variables
        //=====================================================================================================================
        // private variables

        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();

        #endregion
    }
}
