/*
 * Parses a vehicle unit time adjustment block and writes its records to the VuTimeAdjustmentData
 * table. The byte constructor reads a one-byte count and slices that many 98-byte
 * VuTimeAdjustmentRecord entries. The save method turns each record's old and new times, workshop
 * name and address, and workshop card number into one parameterized insert tagged with the given
 * event/fault and vehicle IDs. The list property shares the same records with XML serialization.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    // Purpose: Vehicle Unit (VU) Time Adjustment data.
    //Section: A.3.1.12


    // ============================================================================================
    // CLASS VuTimeAdjustmentData
    // --------------------------------------------------------------------------------------------

    public class VuTimeAdjustmentData : DataClass
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Bytes the block occupies: one count byte plus 98 per record.
        /// </summary>
        private int _size = 0;

        private short noOfVuTimeAdjRecords;
        /// <summary>
        /// Capacity 6 is only a starting size; the list grows for larger counts.
        /// </summary>
        private List<VuTimeAdjustmentRecord> vuTimeAdjustmentRecords = new List<VuTimeAdjustmentRecord>(6);

        // ===============================================================================
        public VuTimeAdjustmentData()
        {
        } // VuTimeAdjustmentData


        // -------------------------------------------------------------------------------

        public VuTimeAdjustmentData(byte[] value)
        {
            // Example: value[0] = 2 gives _size = 1 + 2 * 98 = 197, with records at offsets 1 and
            // 99.
            noOfVuTimeAdjRecords = ConvertIntoUnsigned1ByteInt(value[0]);
            _size = 1 + noOfVuTimeAdjRecords * 98; //The size of a VuTimeAdjustmentRecord is 98 bytes.
            if (noOfVuTimeAdjRecords != 0)
            {
                for (int i = 0; i < noOfVuTimeAdjRecords; i++)
                {
                    byte[] tmp = ArrayCopy(value, 1 + i * 98, 98);
                    VuTimeAdjustmentRecord vuTimeAdjRec = new VuTimeAdjustmentRecord(tmp);
                    vuTimeAdjustmentRecords.Add(vuTimeAdjRec);
                }
            }
        } // VuTimeAdjustmentData

        /// <summary>
        /// Inserts one row per record with no lookup beforehand; an existing row is recognised only
        /// from the error the insert raises.
        /// </summary>
        public int SaveToVuTimeAdjustmentData(int id_PRDT_Events_And_Faults, int id_VIN)
        {
            string sqlStr = string.Empty;
            int result = -1;

            var currentData = Database;
            if (currentData == null)
            {
                logger.Warn("OleDB is null");
            }
            else if (!currentData.IsValid)
            {
                logger.Warn("OleDB is not valid.");
            }

            try
            {
                // One command serves all records; CommandText and Parameters are reset for each
                // record.
                using (OleDbCommand sqlCmd = new OleDbCommand())
                {
                    sqlCmd.Connection = currentData.Connection;

                    foreach (VuTimeAdjustmentRecord vuTimeAdjustRecord in vuTimeAdjustmentRecords)
                    {
                        DateTime OldTimeValue = vuTimeAdjustRecord.getOldTimeValue().GetTimeReal();
                        DateTime NewTimeValue = vuTimeAdjustRecord.getNewTimeValue().GetTimeReal();
                        // The workshop card number gives the same card fields the place data
                        // stores: type, issuing state, owner identification and the three index
                        // chars.
                        ushort WorkshopName_codePage = vuTimeAdjustRecord.getWorkshopName().codePage;
                        string WorkshopName_name = vuTimeAdjustRecord.getWorkshopName().getNameString();
                        ushort WorkshopAdr_codePage = vuTimeAdjustRecord.getWorkshopAddress().codePage;
                        string WorkshopAdr_address = vuTimeAdjustRecord.getWorkshopAddress().getAddressString();
                        ushort CardType = vuTimeAdjustRecord.getWorkshopCardNumber().cardType;
                        ushort cardIssuingMemberState = vuTimeAdjustRecord.getWorkshopCardNumber().cardIssuingMemberState;
                        string ownerIdentification = vuTimeAdjustRecord.getWorkshopCardNumber().cardNumber.GetOwnerDriverIdentification();
                        char cardConsecutiveIndex = vuTimeAdjustRecord.getWorkshopCardNumber().cardNumber.getCardConsecutiveIndex().cardConsecutiveIndex;
                        char cardReplacementIndex = vuTimeAdjustRecord.getWorkshopCardNumber().cardNumber.getCardReplacementIndex().cardReplacementIndex;
                        char cardRenewalIndex = vuTimeAdjustRecord.getWorkshopCardNumber().cardNumber.getCardRenewalIndex().cardRenewalIndex;

                        sqlStr = "INSERT INTO VuTimeAdjustmentData (  " +
                                                            "IDPRDT_Events_And_Faults, " +
                                                            "ID_VIN, " +
                                                            "OldTimeValue, " +
                                                            "NewTimeValue, " +
                                                            "WorkshopName_codePage, " +
                                                            "WorkshopName_name, " +
                                                            "WorkshopAdr_codePage, " +
                                                            "WorkshopAdr_address, " +
                                                            "CardType, " +
                                                            "CardIssuingMemberState, " +
                                                            "OwnerIdentification, " +
                                                            "CardConsecutiveIndex, " +
                                                            "CardReplacementIndex, " +
                                                            "CardRenewalIndex" +
                                                            ") " +
                                                                "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                        sqlCmd.CommandText = sqlStr;
                        // Clearing is needed because the command is reused; otherwise each record
                        // would add another 14 parameters after the previous ones. Binding is
                        // positional, so the Add order must follow the column list above.
                        sqlCmd.Parameters.Clear();
                        sqlCmd.Parameters.Add("@IDPRDT_Events_And_Faults", OleDbType.BigInt).Value = id_PRDT_Events_And_Faults;
                        sqlCmd.Parameters.Add("@ID_VIN", OleDbType.BigInt).Value = id_VIN;
                        sqlCmd.Parameters.Add("@OldTimeValue", OleDbType.DBTimeStamp).Value = OldTimeValue;
                        sqlCmd.Parameters.Add("@NewTimeValue", OleDbType.DBTimeStamp).Value = NewTimeValue;
                        sqlCmd.Parameters.Add("@WorkshopName_codePage", OleDbType.UnsignedTinyInt).Value = WorkshopName_codePage;
                        // Null strings become empty and NUL characters are removed before storing;
                        // the same cleaning applies to the address and the card fields.
                        sqlCmd.Parameters.Add("@WorkshopName_name", OleDbType.VarChar).Value = (WorkshopName_name ?? string.Empty).Replace("\0", "");
                        sqlCmd.Parameters.Add("@WorkshopAdr_codePage", OleDbType.UnsignedTinyInt).Value = WorkshopAdr_codePage;
                        sqlCmd.Parameters.Add("@WorkshopAdr_address", OleDbType.VarChar).Value = (WorkshopAdr_address ?? string.Empty).Replace("\0", "");
                        sqlCmd.Parameters.Add("@CardType", OleDbType.UnsignedTinyInt).Value = CardType;
                        sqlCmd.Parameters.Add("@CardIssuingMemberState", OleDbType.UnsignedTinyInt).Value = cardIssuingMemberState;
                        sqlCmd.Parameters.Add("@OwnerIdentification", OleDbType.VarChar).Value = (ownerIdentification ?? string.Empty).Replace("\0", "");
                        sqlCmd.Parameters.Add("@CardConsecutiveIndex", OleDbType.VarChar).Value = cardConsecutiveIndex.ToString().Replace("\0", "");
                        sqlCmd.Parameters.Add("@CardReplacementIndex", OleDbType.VarChar).Value = cardReplacementIndex.ToString().Replace("\0", "");
                        sqlCmd.Parameters.Add("@CardRenewalIndex", OleDbType.VarChar).Value = cardRenewalIndex.ToString().Replace("\0", "");
                        try
                        {
                            sqlCmd.ExecuteNonQuery();
                        }
                        catch (OleDbException ex)
                        {
                            logger.Error(ex);
                            // This code is taken as an existing row, so the record is skipped and
                            // the loop goes on. Any other OleDbException is wrapped with its code
                            // and message and thrown, ending the loop with earlier rows already
                            // inserted.
                            if (ex.ErrorCode == -2147467259) // record already exists
                            {
                            }
                            else
                            {
                                logger.Error(ex);
                                throw new Exception("OleIO.Save", new Exception(ex.ErrorCode + " - " + ex.Message));
                            }
                            // After a skipped existing row, result is 0; if no such error occurs,
                            // the initial -1 is returned.
                            result = 0;
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex);
                            result = 0;
                            throw;
                        }
                    }
                }
            }
            finally
            {
            }

            return result;
        }

        /// <summary>
        /// XmlElement on a list writes each record as its own vuTimeAdjustmentRecord element with
        /// no wrapping element.
        /// </summary>
        [XmlElement("vuTimeAdjustmentRecord", Form = XmlSchemaForm.Unqualified)]
        public List<VuTimeAdjustmentRecord> vuTimeAdjustmentRecord
        {
            get
            {
                return vuTimeAdjustmentRecords;
            }
            set
            {
                vuTimeAdjustmentRecords = value;
            }
        }
    } // VuTimeAdjustmentData
} // WelleRex.Models.TachoDrive.InternalData.DataTypes
