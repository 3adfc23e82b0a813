/*
 * Parses a block of overspeeding event records from a vehicle unit and stores them in an OleDb
 * database. The byte constructor reads a count byte, then slices one fixed-size
 * VuOverSpeedingEventRecord per event from the bytes after it. SaveToVuOverSpeedingEventData takes
 * the parsed list and writes one INSERT per record through a single reused command, tagging each
 * row with the caller's event/fault id and VIN id. The list is also exposed for XML serialization
 * as repeated vuOverSpeedingEventRecord elements.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Xml.Serialization;
using NLog;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class VuOverSpeedingEventData : DataClass
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Number of bytes this block takes up in the input: 1 count byte plus 31 bytes per record.
        /// For example, 3 events give 1 + 3 * 31 = 94.
        /// </summary>
        private int _size;

        private short noOfOverSpeedingEvents;

        /// <summary>
        /// The 20 is only an initial capacity; the list grows if there are more records.
        /// </summary>
        private List<VuOverSpeedingEventRecord> vuOverSpeedingEventRecords = new List<VuOverSpeedingEventRecord>(20);

        public VuOverSpeedingEventData()
        {
        }

        /// <summary>
        /// Layout: byte 0 is the record count, followed by that many back-to-back records of
        /// VuOverSpeedingEventRecord.size bytes each, with no gap between them.
        /// </summary>
        public VuOverSpeedingEventData(byte[] value)
        {
            noOfOverSpeedingEvents = ConvertIntoUnsigned1ByteInt(value[0]);
            _size = 1 + (noOfOverSpeedingEvents * VuOverSpeedingEventRecord.size);
            if (noOfOverSpeedingEvents != 0)
            {
                for (int i = 0; i < noOfOverSpeedingEvents; i++)
                {
                    // Record i starts after the count byte. For example, i = 2 gives offset 1 + 2
                    // * 31 = 63 and takes bytes 63-93.
                    byte[] byteTemp = ArrayCopy(value, 1 + i * VuOverSpeedingEventRecord.size, VuOverSpeedingEventRecord.size);
                    VuOverSpeedingEventRecord record = new VuOverSpeedingEventRecord(byteTemp);
                    this.vuOverSpeedingEventRecords.Add(record);
                }
            }
        }

        /// <summary>
        /// Returns -1 when every insert succeeds, including when there are no records. It returns 0
        /// when at least one insert failed with the single ignored OleDb error code. Any other
        /// failure throws and stops the loop, and rows already inserted by earlier iterations are
        /// left in place.
        /// </summary>
        public int SaveToVuOverSpeedingEventData(int id_PRDT_Events_And_Faults, int id_VIN)
        {
            string strDbRequest = string.Empty;
            int returnCode = -1;

            // These checks only log a warning; neither one leaves the method, so execution still
            // reaches the try block.
            OleDatabase pOleDatabase = BaseModelData.Database;
            if (pOleDatabase == null)
            {
                logger.Warn("OleDB is null");
            }
            else if (!pOleDatabase.IsValid)
            {
                logger.Warn("OleDB is not valid.");
            }

            try
            {
                // Create the recordset
                using (OleDbCommand cmd = new OleDbCommand())
                {
                    // Connect the recordset to the command object and set the cursor location
                    cmd.Connection = pOleDatabase.Connection;
                    // Map every event to the current IDPRDT_Events_And_Faults
                    foreach (VuOverSpeedingEventRecord i in this.vuOverSpeedingEventRecords)
                    {
                        // Create the SQL-Insert Statement
                        string eventType = i.eventType;
                        // Formats the purpose byte as lowercase hex without padding. For example,
                        // 10 becomes "a" and 3 becomes "3".
                        string eventRecordPurpose = Convert.ToString(i.eventRecordPurpose, 16);
                        // The database gets DateTime values from GetTimeReal, while the XML
                        // properties use the TimeReal string form.
                        DateTime eventBeginTime = i.getEventBeginTime().GetTimeReal();
                        DateTime eventEndTime = i.getEventEndTime().GetTimeReal();
                        short maxSpeedValue = i.maxSpeedValue;
                        short averageSpeedValue = i.averageSpeedValue;
                        ushort _driverSlotBegin_cardType = i.cardNumberDriverSlotBegin.cardType;
                        ushort CardIssuingMemberState = i.cardNumberDriverSlotBegin.cardIssuingMemberState;
                        string OwnerDriverIdentification = i.cardNumberDriverSlotBegin.cardNumber.GetOwnerDriverIdentification();
                        char _CardConsecutiveIndex = i.cardNumberDriverSlotBegin.cardNumber.getCardConsecutiveIndex().cardConsecutiveIndex;

                        char _CardReplacementIndex = i.cardNumberDriverSlotBegin.cardNumber.getCardReplacementIndex().cardReplacementIndex;

                        char _CardRenewalIndex = i.cardNumberDriverSlotBegin.cardNumber.getCardRenewalIndex().cardRenewalIndex;
                        short similarEventsNumber = i.similarEventsNumber;

                        // OleDb binds the ? placeholders by position, not by the @names used
                        // below, so the AddWithValue calls must stay in the same order as these 15
                        // columns.
                        strDbRequest = "INSERT INTO VuOverSpeedingEventData ( " +

                            "IDPRDT_Events_And_Faults, " +
                            "ID_VIN, " +

                            "EventType, " +
                            "EventRecordPurpose, " +
                            "EventBeginTime, " +
                            "EventEndTime, " +
                            "MaxSpeedValue, " +
                            "AverageSpeedValue, " +
                            "DriverSlotBegin_CardType, " +
                            "DriverSlotBegin_CardIssuingMemberState, " +
                            "DriverSlotBegin_OwnerDriverIdentification, " +
                            "DriverSlotBegin_CardConsecutiveIndex, " +
                            "DriverSlotBegin_CardReplacementIndex, " +
                            "DriverSlotBegin_CardRenewalIndex, " +
                            "SimilarEventsNumber) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

                        // Assign the Source, ActiveConnection, and CommandType to the command object
                        cmd.CommandText = strDbRequest;

                        // The following is neccessary because of strange 0-char in some block
                        cmd.Parameters.Clear();
                        // Every value, numbers and dates included, is passed as text. The DateTime
                        // values use the current culture's ToString format, and the database
                        // converts them to the column types.
                        cmd.Parameters.AddWithValue("@IDPRDT_Events_And_Faults", StripNullChars(id_PRDT_Events_And_Faults.ToString()));
                        cmd.Parameters.AddWithValue("@ID_VIN", StripNullChars(id_VIN.ToString()));
                        cmd.Parameters.AddWithValue("@EventType", StripNullChars(eventType));
                        cmd.Parameters.AddWithValue("@EventRecordPurpose", StripNullChars(eventRecordPurpose));
                        cmd.Parameters.AddWithValue("@EventBeginTime", StripNullChars(eventBeginTime.ToString()));
                        cmd.Parameters.AddWithValue("@EventEndTime", StripNullChars(eventEndTime.ToString()));
                        cmd.Parameters.AddWithValue("@MaxSpeedValue", StripNullChars(maxSpeedValue.ToString()));
                        cmd.Parameters.AddWithValue("@AverageSpeedValue", StripNullChars(averageSpeedValue.ToString()));
                        cmd.Parameters.AddWithValue("@DriverSlotBegin_CardType", StripNullChars(_driverSlotBegin_cardType.ToString()));
                        cmd.Parameters.AddWithValue("@DriverSlotBegin_CardIssuingMemberState", StripNullChars(CardIssuingMemberState.ToString()));
                        cmd.Parameters.AddWithValue("@DriverSlotBegin_OwnerDriverIdentification", StripNullChars(OwnerDriverIdentification));
                        cmd.Parameters.AddWithValue("@DriverSlotBegin_CardConsecutiveIndex", StripNullChars(_CardConsecutiveIndex.ToString()));
                        cmd.Parameters.AddWithValue("@DriverSlotBegin_CardReplacementIndex", StripNullChars(_CardReplacementIndex.ToString()));
                        cmd.Parameters.AddWithValue("@DriverSlotBegin_CardRenewalIndex", StripNullChars(_CardRenewalIndex.ToString()));
                        cmd.Parameters.AddWithValue("@SimilarEventsNumber", StripNullChars(similarEventsNumber.ToString()));

                        try
                        {
                            // Execute the command
                            cmd.ExecuteNonQuery();

                        }
                        catch (OleDbException oleExc)
                        {
                            // Only this one error code is treated as non-fatal: it is logged as a
                            // warning, and the loop goes on to the next record.
                            if (oleExc.ErrorCode == -2147467259)
                            {
                                // ignore if this alert already exists in the database 
                                logger.Warn(oleExc, "Insert into VuOverSpeedingEventData not executed (" + oleExc.ErrorCode + ")");
                            }
                            else
                            {
                                logger.Error(oleExc);
                                // Any other OleDb error is rethrown as a new exception. Its inner
                                // exception carries only the error code and message, not the
                                // original OleDbException.
                                throw new Exception("OleIO.Save", new Exception(oleExc.ErrorCode + " - " + oleExc.Message));
                            }
                            returnCode = 0;
                        }
                        catch (Exception exc)
                        {
                            // `throw;` rethrows non-OleDb failures unchanged with their stack
                            // trace. The returnCode assignment before it never reaches the caller.
                            logger.Error(exc);
                            returnCode = 0;
                            throw;
                        }

                    }
                }
            }
            finally
            {
            }

            return returnCode;
        }

        /// <summary>
        /// Maps null to an empty string and removes every '\0', wherever it occurs. For example,
        /// "AB\0\0" becomes "AB".
        /// </summary>
        private static string StripNullChars(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            return value.Replace("\0", "");
        }

        /// <summary>
        /// The getter returns the live list, so changes to it from outside affect what
        /// SaveToVuOverSpeedingEventData inserts; the setter replaces that list.
        /// </summary>
        [XmlElement("vuOverSpeedingEventRecord", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<VuOverSpeedingEventRecord> vuEventRecord
        {
            get { return this.vuOverSpeedingEventRecords; }
            set { this.vuOverSpeedingEventRecords = value; }
        }
    }
}
