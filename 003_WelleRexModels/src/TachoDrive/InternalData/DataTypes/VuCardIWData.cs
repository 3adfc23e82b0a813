/*
 * Parses a block of bytes into a list of card insertion and withdrawal records, writes those
 * records into the VuCardIWData table through OleDb, and reads rows of that table back as partly
 * filled VuCardIWRecord objects. The byte constructor reads a 2-byte count and then cuts that many
 * fixed-size slices, one per record. For each record, the save method runs a parameterised
 * existence check and then an insert, so a record already stored with identical values is skipped.
 * The static readers share the connection from BaseModelData.Database and build WHERE and GROUP BY
 * text from their arguments. They fill a DataTable, map each row to a record, and close the
 * connection in a finally block only when the caller asks for it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Data.OleDb;
using System.Xml.Schema;
using NLog;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// VUCard IW data
    /// </summary>
    public class VuCardIWData : DataClass
    {
        /// <summary>
        /// Number of bytes the byte constructor accounts for: the 2-byte count plus one
        /// VuCardIWRecord.size slice per record, so 3 records give 2 + 3 × VuCardIWRecord.size. It
        /// stays 0 when the parameterless constructor is used.
        /// </summary>
        private int _size;

        /// <summary>
        /// Number of card insertion and withdrawal records stored in this DownloadPart.
        /// </summary>
        int noOfIWRecords;

        /// <summary>
        /// Card insertion and withdrawal records.
        /// </summary>
        List<VuCardIWRecord> vuCardIWRecords = new List<VuCardIWRecord>(20);

        #region Methods

        /// <summary>
        /// Class constructor.
        /// </summary>
        public VuCardIWData() : base()
        { }

        /// <summary>
        /// Initializes a new instance of the VuCardIWData class 
        /// </summary>
        /// <param name="value">Array of bytes representing the card insertion and withdrawal records.</param>
        public VuCardIWData(byte[] value) : base()
        {
            // The first two bytes hold the record count, read as an unsigned 16-bit value, so the
            // count lies between 0 and 65535. Every offset computed below depends on it.
            noOfIWRecords = ConvertIntoUnsigned2ByteInt(ArrayCopy(value, 0, 2));

            // Worked example: a count of 4 gives 2 + 4 × VuCardIWRecord.size bytes, which is
            // exactly the range of the input that the slices below cover.
            _size = 2 + (noOfIWRecords * VuCardIWRecord.size);

            // With a count of 0 the list stays empty and _size is 2, covering just the count
            // bytes.
            if (noOfIWRecords != 0)
            {

                // Records are read in ascending order, so the list keeps the order they have in
                // the byte block.
                for (int i = 0; i < noOfIWRecords; i++)
                {
                    // Record i starts right after the count, at offset 2 + i ×
                    // VuCardIWRecord.size. Record 0 starts at byte 2 and record 1 at 2 +
                    // VuCardIWRecord.size.
                    byte[] itemArray = ArrayCopy(value, 2 + (i * VuCardIWRecord.size), VuCardIWRecord.size);
                    // Each slice is handed to the VuCardIWRecord byte constructor, which does the
                    // parsing of the individual fields.
                    VuCardIWRecord vuFaultRecord = new VuCardIWRecord(itemArray);

                    // The field list starts empty, so after construction it holds exactly
                    // noOfIWRecords entries.
                    vuCardIWRecords.Add(vuFaultRecord);

                }
            }
        }

        

        /// <summary>
        /// Save data to VuCardIWData
        /// </summary>
        /// <param name="id_IDPRDT_Activities">Unique ID of package.</param>
        /// <param name="id_VIN">Unique ID of vehicle.</param>
        /// <returns>OK==0; else error code</returns>
        public int SaveToVuCardIWData(int id_IDPRDT_Activities, int id_VIN)
        {
            // Holds the insert text, which is assigned again for every record that passes the
            // existence check.
            string sqlStatement = string.Empty;
            // Starts at -1. It becomes 0 once the command is created below, and goes back to -1
            // when an insert fails with the error code that is only logged.
            int result = -1;

            // The shared database object from BaseModelData supplies the connection for both the
            // check commands and the insert command.
            OleDatabase db = BaseModelData.Database;
            if (db == null)
            {
                logger.Warn("OleDB is null");
            }
            else if (!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
            }

            try
            {

                // One insert command serves every record: its text and parameters are reset per
                // record below, and it is disposed when the loop ends.
                using (OleDbCommand cmd = new OleDbCommand())
                {
                    cmd.Connection = db.Connection;
                    // With this value the method returns 0 when every record is either inserted or
                    // skipped as already present, including the case of an empty record list.
                    result = 0;

                    // OleDb binds ? placeholders by position, not by name, so the parameters added
                    // to the check command must follow this column order exactly. That order is
                    // ID_VIN first, then IDPRDT_Activities, then the 21 record fields, 23 in all.
                    // The insert below lists IDPRDT_Activities before ID_VIN, so its parameter
                    // order differs from this one.
                    string checkExistancesStatement = @"SELECT * FROM VuCardIWData WHERE  ID_VIN = ? 
                                                                 AND IDPRDT_Activities = ?
                                                                 AND HolderSurname_codePage = ? 
                                                                 AND HolderSurname_name = ? 
                                                                 AND HolderFirstNames_codePage = ? 
                                                                 AND HolderFirstNames_name = ? 
                                                                 AND CardType = ? 
                                                                 AND CardIssuingMemberState = ? 
                                                                 AND OwnerDriverIdentification = ? 
                                                                 AND CardConsecutiveIndex = ? 
                                                                 AND CardReplacementIndex = ? 
                                                                 AND CardRenewalIndex = ? 
                                                                 AND CardExpiryDate = ? 
                                                                 AND CardInsertionTime = ? 
                                                                 AND VehicleOdometerValueAtInsertion = ? 
                                                                 AND CardSlotNumber = ? 
                                                                 AND CardWithdrawalTime = ? 
                                                                 AND VehicleOdometerValueAtWithdrawal  = ? 
                                                                 AND PVI_VehicleRegistrationNation = ? 
                                                                 AND PVI_VehicleRegNumber_codePage = ? 
                                                                 AND PVI_VehicleRegNumber = ? 
                                                                 AND PVI_CardWithdrawalTime = ? 
                                                                 AND ManualInputFlag = ?";

                    // For each record, the values are read once into locals, so the existence
                    // check and the insert bind the very same values.
                    foreach (VuCardIWRecord item in vuCardIWRecords)
                    {
                        // Each holder name part comes as a code page plus name text, and the two
                        // are stored as separate columns.
                        short HolderSurname_codePage = item.getHolderName().getHolderSurname().getCodePage();
                        string HolderSurname_name = item.getHolderName().getHolderSurname().getNameString();
                        short HolderFirstNames_codePage = item.getHolderName().getHolderFirstNames().getCodePage();
                        string HolderFirstNames_name = item.getHolderName().getHolderFirstNames().getNameString();
                        ushort CardType = item.getFullCardNumber().cardType;
                        ushort CardIssuingMemberState = item.getFullCardNumber().cardIssuingMemberState;
                        string OwnerDriverIdentification = item.getFullCardNumber().cardNumber.GetOwnerDriverIdentification();
                        // The three index fields are single characters; ToString turns each into
                        // one-character text for the VarChar columns below.
                        char CardConsecutiveIndex = item.getFullCardNumber().cardNumber.getCardConsecutiveIndex().cardConsecutiveIndex;
                        char CardReplacementIndex = item.getFullCardNumber().cardNumber.getCardReplacementIndex().cardReplacementIndex;
                        char CardRenewalIndex = item.getFullCardNumber().cardNumber.getCardRenewalIndex().cardRenewalIndex;
                        // Time fields are converted to DateTime through GetTimeReal and bound as
                        // DBTimeStamp in both statements.
                        DateTime CardExpiryDate = item.getCardExpiryDate().GetTimeReal();
                        DateTime CardInsertionTime = item.getCardInsertionTime().GetTimeReal();
                        // Odometer readings come from getOdometerShort as int and are bound as
                        // BigInt.
                        int VehicleOdometerValueAtInsertion = item.getVehicleOdometerValueAtInsertion().getOdometerShort();
                        short CardSlotNumber = item.getCardSlotNumber().getCardSlotNumber();
                        DateTime CardWithdrawalTime = item.getCardWithdrawalTime().GetTimeReal();
                        int VehicleOdometerValueAtWithdrawal = item.getVehicleOdometerValueAtWithdrawal().getOdometerShort();
                        // The PVI columns take the nation, the registration number with its code
                        // page, and the withdrawal time from the record's previous vehicle info.
                        short PVI_VehicleRegistrationNation = item.getPreviousVehicleInfo().getVehicleRegistrationIdentification().vehicleRegistrationNation.nationNumeric;
                        ushort PVI_VehicleRegNumber_codePage = item.getPreviousVehicleInfo().getVehicleRegistrationIdentification().vehicleRegistrationNumber.codePage;
                        string PVI_VehicleRegNumber = item.getPreviousVehicleInfo().getVehicleRegistrationIdentification().vehicleRegistrationNumber.vehicleRegNumber;
                        DateTime PVI_CardWithdrawalTime = item.getPreviousVehicleInfo().getCardWithdrawalTime().GetTimeReal();
                        // The manual input flag is converted to a 16-bit number and then bound
                        // with OleDbType.Boolean in both the check and the insert.
                        short ManualInputFlag = Convert.ToInt16(item.getManualInputFlag().getManualInputFlag());

                        #region Check record

                        // A fresh check command is built and disposed for each record, so its
                        // parameter list never carries values from an earlier record.
                        using (OleDbCommand commandCheck = new OleDbCommand(checkExistancesStatement, db.Connection))
                        {
                            // The names passed to Add only label the parameters; the values reach
                            // the ? markers in the order they are added.
                            commandCheck.Parameters.Add("@ID_VIN", OleDbType.BigInt).Value = id_VIN;
                            commandCheck.Parameters.Add("@IDPRDT_Activities", OleDbType.BigInt).Value = id_IDPRDT_Activities;
                            // Code pages, card type, member state, slot number and nation are all
                            // bound as UnsignedTinyInt, the same in the check and the insert, so
                            // both statements present equal column types.
                            commandCheck.Parameters.Add("@HolderSurname_codePage", OleDbType.UnsignedTinyInt).Value = HolderSurname_codePage;
                            // In the check, text values pass through RemoveNullCharacters, the
                            // same as in the insert, so they match the stored text.
                            commandCheck.Parameters.Add("@HolderSurname_name", OleDbType.VarChar).Value = RemoveNullCharacters(HolderSurname_name);
                            commandCheck.Parameters.Add("@HolderFirstNames_codePage", OleDbType.UnsignedTinyInt).Value = HolderFirstNames_codePage;
                            commandCheck.Parameters.Add("@HolderFirstNames_name", OleDbType.VarChar).Value = RemoveNullCharacters(HolderFirstNames_name);
                            commandCheck.Parameters.Add("@CardType", OleDbType.UnsignedTinyInt).Value = CardType;
                            commandCheck.Parameters.Add("@CardIssuingMemberState", OleDbType.UnsignedTinyInt).Value = CardIssuingMemberState;
                            commandCheck.Parameters.Add("@OwnerDriverIdentification", OleDbType.VarChar).Value = RemoveNullCharacters(OwnerDriverIdentification);
                            commandCheck.Parameters.Add("@CardConsecutiveIndex", OleDbType.VarChar).Value = RemoveNullCharacters(CardConsecutiveIndex.ToString());
                            commandCheck.Parameters.Add("@CardReplacementIndex", OleDbType.VarChar).Value = RemoveNullCharacters(CardReplacementIndex.ToString());
                            commandCheck.Parameters.Add("@CardRenewalIndex", OleDbType.VarChar).Value = RemoveNullCharacters(CardRenewalIndex.ToString());
                            commandCheck.Parameters.Add("@CardExpiryDate", OleDbType.DBTimeStamp).Value = CardExpiryDate;
                            commandCheck.Parameters.Add("@CardInsertionTime", OleDbType.DBTimeStamp).Value = CardInsertionTime;
                            commandCheck.Parameters.Add("@VehicleOdometerValueAtInsertion", OleDbType.BigInt).Value = VehicleOdometerValueAtInsertion;
                            commandCheck.Parameters.Add("@CardSlotNumber", OleDbType.UnsignedTinyInt).Value = CardSlotNumber;
                            commandCheck.Parameters.Add("@CardWithdrawalTime", OleDbType.DBTimeStamp).Value = CardWithdrawalTime;
                            commandCheck.Parameters.Add("@VehicleOdometerValueAtWithdrawal", OleDbType.BigInt).Value = VehicleOdometerValueAtWithdrawal;
                            commandCheck.Parameters.Add("@PVI_VehicleRegistrationNation", OleDbType.UnsignedTinyInt).Value = PVI_VehicleRegistrationNation;
                            commandCheck.Parameters.Add("@PVI_VehicleRegNumber_codePage", OleDbType.UnsignedTinyInt).Value = PVI_VehicleRegNumber_codePage;
                            commandCheck.Parameters.Add("@PVI_VehicleRegNumber", OleDbType.VarChar).Value = RemoveNullCharacters(PVI_VehicleRegNumber);
                            commandCheck.Parameters.Add("@PVI_CardWithdrawalTime", OleDbType.DBTimeStamp).Value = PVI_CardWithdrawalTime;
                            commandCheck.Parameters.Add("@ManualInputFlag", OleDbType.Boolean).Value = ManualInputFlag;
                            // When DataClass.IsEntryExist reports a row matching all 23 bound
                            // values, the record counts as stored already.
                            if (DataClass.IsEntryExist(commandCheck))
                            {
                                // Skips the insert for this record only. The result is left as it
                                // was and the loop moves on to the next record.
                                continue;
                            }
                        }

                        #endregion

                        #region Insert new record

                        // The column list and VALUES hold 23 entries each. Adding or removing a
                        // column means changing the list, the placeholder count and the parameter
                        // order below together.
                        sqlStatement = "INSERT INTO VuCardIWData ("
                        + " IDPRDT_Activities, "
                        + " ID_VIN, "
                        + " HolderSurname_codePage, "
                        + " HolderSurname_name, "
                        + " HolderFirstNames_codePage, "
                        + " HolderFirstNames_name, "
                        + " CardType, "
                        + " CardIssuingMemberState, "
                        + " OwnerDriverIdentification, "
                        + " CardConsecutiveIndex, "
                        + " CardReplacementIndex, "
                        + " CardRenewalIndex, "
                        + " CardExpiryDate, "
                        + " CardInsertionTime, "
                        + " VehicleOdometerValueAtInsertion, "
                        + " CardSlotNumber, "
                        + " CardWithdrawalTime, "
                        + " VehicleOdometerValueAtWithdrawal, "
                        + " PVI_VehicleRegistrationNation, "
                        + " PVI_VehicleRegNumber_codePage, "
                        + " PVI_VehicleRegNumber, "
                        + " PVI_CardWithdrawalTime, "
                        + " ManualInputFlag "
                        + " ) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

                        // The same text is assigned for every record, while the command object
                        // itself is reused.
                        cmd.CommandText = sqlStatement;

                        // Clearing is required because the command is shared: without it, the
                        // previous record's parameters would stay in front and the ? markers would
                        // bind to the wrong values.
                        cmd.Parameters.Clear();
                        // The order follows the INSERT column list, so IDPRDT_Activities comes
                        // before ID_VIN here, unlike in the check.
                        cmd.Parameters.Add("@IDPRDT_Activities", OleDbType.BigInt).Value = id_IDPRDT_Activities;
                        cmd.Parameters.Add("@ID_VIN", OleDbType.BigInt).Value = id_VIN;
                        cmd.Parameters.Add("@HolderSurname_codePage", OleDbType.UnsignedTinyInt).Value = HolderSurname_codePage;
                        cmd.Parameters.Add("@HolderSurname_name", OleDbType.VarChar).Value = RemoveNullCharacters(HolderSurname_name);
                        cmd.Parameters.Add("@HolderFirstNames_codePage", OleDbType.UnsignedTinyInt).Value = HolderFirstNames_codePage;
                        cmd.Parameters.Add("@HolderFirstNames_name", OleDbType.VarChar).Value = RemoveNullCharacters(HolderFirstNames_name);
                        cmd.Parameters.Add("@CardType", OleDbType.UnsignedTinyInt).Value = CardType;
                        cmd.Parameters.Add("@CardIssuingMemberState", OleDbType.UnsignedTinyInt).Value = CardIssuingMemberState;
                        cmd.Parameters.Add("@OwnerDriverIdentification", OleDbType.VarChar).Value = RemoveNullCharacters(OwnerDriverIdentification);
                        cmd.Parameters.Add("@CardConsecutiveIndex", OleDbType.VarChar).Value = RemoveNullCharacters(CardConsecutiveIndex.ToString());
                        cmd.Parameters.Add("@CardReplacementIndex", OleDbType.VarChar).Value = RemoveNullCharacters(CardReplacementIndex.ToString());
                        cmd.Parameters.Add("@CardRenewalIndex", OleDbType.VarChar).Value = RemoveNullCharacters(CardRenewalIndex.ToString());
                        cmd.Parameters.Add("@CardExpiryDate", OleDbType.DBTimeStamp).Value = CardExpiryDate;
                        cmd.Parameters.Add("@CardInsertionTime", OleDbType.DBTimeStamp).Value = CardInsertionTime;
                        cmd.Parameters.Add("@VehicleOdometerValueAtInsertion", OleDbType.BigInt).Value = VehicleOdometerValueAtInsertion;
                        cmd.Parameters.Add("@CardSlotNumber", OleDbType.UnsignedTinyInt).Value = CardSlotNumber;
                        cmd.Parameters.Add("@CardWithdrawalTime", OleDbType.DBTimeStamp).Value = CardWithdrawalTime;
                        cmd.Parameters.Add("@VehicleOdometerValueAtWithdrawal", OleDbType.BigInt).Value = VehicleOdometerValueAtWithdrawal;
                        cmd.Parameters.Add("@PVI_VehicleRegistrationNation", OleDbType.UnsignedTinyInt).Value = PVI_VehicleRegistrationNation;
                        cmd.Parameters.Add("@PVI_VehicleRegNumber_codePage", OleDbType.UnsignedTinyInt).Value = PVI_VehicleRegNumber_codePage;
                        cmd.Parameters.Add("@PVI_VehicleRegNumber", OleDbType.VarChar).Value = RemoveNullCharacters(PVI_VehicleRegNumber);
                        cmd.Parameters.Add("@PVI_CardWithdrawalTime", OleDbType.DBTimeStamp).Value = PVI_CardWithdrawalTime;
                        cmd.Parameters.Add("@ManualInputFlag", OleDbType.Boolean).Value = ManualInputFlag;

                        try
                        {
                            // Runs the insert for one record; a failure is handled per record by
                            // the catch blocks below.
                            cmd.ExecuteNonQuery();
                        }
                        catch (OleDbException ex)
                        {
                            //HResult key exist
                            if (ex.ErrorCode == -2147467259)
                            {
                                // An OleDbException carrying the tested error code is written as a
                                // warning that includes the code, and the loop continues with the
                                // next record.
                                logger.Warn(ex, "Insert into VuCardIWData not executed (" + ex.ErrorCode + ")");
                            }
                            else
                            {
                                // Any other OleDbException is logged and then wrapped. The new
                                // exception leaves the method, because an exception thrown inside
                                // one catch block is not caught by a sibling catch of the same
                                // try.
                                logger.Error(ex);
                                // The outer message names this method, and the inner exception
                                // carries the error code and provider message joined by " - ".
                                throw new Exception("VuCardIWData.SaveToVuCardIWData", new Exception(ex.ErrorCode.ToString() + " - " + ex.Message));
                            }
                            // Reached only on the warning path; the method will then return -1
                            // even if later records insert without trouble.
                            result = -1;
                        }
                        catch (Exception l)
                        {
                            // Non-OleDb failures are logged and rethrown with their original stack
                            // trace, ending the loop.
                            logger.Error(l);
                            result = -1;

                            throw;
                        }

                        #endregion

                    }
                }
            }
            finally
            {
            }
            // Returns 0 when all records were inserted or found present, and -1 when at least one
            // insert hit the tolerated error code. All other failures reach the caller as
            // exceptions instead.
            return result;
        }


        /// <summary>
        /// EscapedCharacters
        /// </summary>
        /// <param name="charToEscape">Character to escape</param>
        /// <returns>Escaped character</returns>
        private char EscapedCharacters(char charToEscape)
        {
            // Returns the character exactly as given; no mapping is applied.
            return charToEscape;
        }

        /// <summary>
        /// EscapedCharacters
        /// </summary>
        /// <param name="textToEscape">Text to escape</param>
        /// <returns>Escaped text</returns>
        static private string EscapedCharacters(string textToEscape)
        {

            // Doubles every single quote, as SQL string literals require, so "it's" becomes
            // "it''s". Null and empty text are returned unchanged.
            return string.IsNullOrEmpty(textToEscape) ? textToEscape : textToEscape.Replace("'", "''");
        }

        /// <summary>
        /// Removes null characters from a text
        /// </summary>
        /// <param name="text">Text to clean</param>
        /// <returns>Text without null characters; empty text for null</returns>
        static private string RemoveNullCharacters(string text)
        {
            // Null becomes empty text, and every NUL character is removed wherever it sits, so
            // "AB\0\0" becomes "AB". The save method sends all of its text values through this, so
            // the check compares against the same text the insert wrote.
            return text == null ? string.Empty : text.Replace("\0", "");
        }

        /// <summary>
        /// Converts stored index text to the ASCII byte of its first character
        /// </summary>
        /// <param name="value">Stored index value</param>
        /// <returns>ASCII byte of the first character; 48 for empty text</returns>
        private static byte IndexTextToByte(object value)
        {
            // Convert.ToString turns DBNull and null into empty text, which leads to the default
            // value below.
            string text = Convert.ToString(value);
            // Empty text gives 48, the ASCII code of '0'; otherwise the ASCII code of the first
            // character is used, so "1" gives 49 and "A" gives 65. Encoding.ASCII turns characters
            // outside ASCII into '?', giving 63.
            return string.IsNullOrEmpty(text) ? (byte)48 : Encoding.ASCII.GetBytes(text)[0];
        }

        /// <summary>
        /// Get VuCardIWData by VIN ID
        /// </summary>
        /// <param name="id">VIN ID</param>
        /// <returns>List of VuCardIWRecord</returns>
        public static List<VuCardIWRecord> GetVuCardIWDataByVinID(long id)
        {
            // Passes -1 as the activity ID, so only the ID_VIN filter applies, and the connection
            // is closed afterwards.
            return GetVuCardIWDataByActivityID(-1, id, true);
        }

        /// <summary>
        /// Get VuCardIWData by VIN ID
        /// </summary>
        /// <param name="id">VIN ID</param>
        /// <param name="closeDbConnection">Flag for closing the actual db connection</param>
        /// <returns>List of VuCardIWRecord</returns>
        public static List<VuCardIWRecord> GetVuCardIWDataByVinID(long id, bool closeDbConnection)
        {
            // Same as the overload above, but the caller decides whether the connection is closed.
            return GetVuCardIWDataByActivityID(-1, id, closeDbConnection);
        }

        /// <summary>
        /// Get VuCardIWData by Activity ID
        /// </summary>
        /// <param name="id">Activity ID</param>
        /// <returns>List of VuCardIWRecord</returns>
        public static List<VuCardIWRecord> GetVuCardIWDataByActivityID(long id)
        {
            // Filters on the activity only and closes the connection afterwards.
            return GetVuCardIWDataByActivityID(id, true);
        }

        /// <summary>
        /// Get VuCardIWData by Activity ID
        /// </summary>
        /// <param name="id">Activity ID</param>
        /// <param name="closeDbConnection">Flag for closing the actual db connection</param>
        /// <returns>List of VuCardIWRecord</returns>
        public static List<VuCardIWRecord> GetVuCardIWDataByActivityID(long id, bool closeDbConnection)
        {
            // A VIN ID of -1 switches the vehicle filter off.
            return GetVuCardIWDataByActivityID(id, -1, closeDbConnection);
        }

        /// <summary>
        /// Get VuCardIWData by Activity ID
        /// </summary>
        /// <param name="id">Activity ID</param>
        /// <param name="vinID">VIN ID</param>
        /// <param name="closeDbConnection">Flag for closing the actual db connection</param>
        /// <returns>List of VuCardIWRecord</returns>
        public static List<VuCardIWRecord> GetVuCardIWDataByActivityID(long id, long vinID, bool closeDbConnection)
        {
            // A null driver name leaves out the name filter.
            return GetVuCardIWDataByActivityID(id, vinID, null, closeDbConnection);
        }

        /// <summary>
        /// Get VuCardIWData by Activity ID
        /// </summary>
        /// <param name="id">Activity ID</param>
        /// <param name="vinID">VIN ID</param>
        /// <param name="driverName">Driver name</param>
        /// <param name="closeDbConnection">Flag for closing the actual db connection</param>
        /// <returns>List of VuCardIWRecord</returns>
        public static List<VuCardIWRecord> GetVuCardIWDataByActivityID(long id, long vinID, HolderName driverName, bool closeDbConnection)
        {
            // An end ID of -1 makes the start ID an exact match instead of a range.
            return GetVuCardIWDataByActivityID(id, -1, vinID, driverName, closeDbConnection);
        }

        /// <summary>
        /// Get VuCardIWData by Activity ID
        /// </summary>
        /// <param name="startID">Start activity ID</param>
        /// <param name="endID">End activity ID</param>
        /// <param name="vinID">VIN ID</param>
        /// <param name="driverName">Driver name</param>
        /// <param name="closeDbConnection">Flag for closing the actual db connection</param>
        /// <returns>List of VuCardIWRecord</returns>
        public static List<VuCardIWRecord> GetVuCardIWDataByActivityID(long startID, long endID, long vinID, HolderName driverName, bool closeDbConnection)
        {
            // Rows are returned without grouping, so identical rows all appear in the result.
            return GetVuCardIWDataByActivityID(startID, endID, vinID, driverName, closeDbConnection, false);
        }

        /// <summary>
        /// Get VuCardIWData by Activity ID
        /// </summary>
        /// <param name="startID">Start activity ID</param>
        /// <param name="endID">End activity ID</param>
        /// <param name="vinID">VIN ID</param>
        /// <param name="driverName">Driver name</param>
        /// <param name="closeDbConnection">Flag for closing the actual db connection</param>
        /// <param name="doGroupBy">Flag, true: group by Name and Card info</param>
        /// <returns>List of VuCardIWRecord</returns>
        public static List<VuCardIWRecord> GetVuCardIWDataByActivityID(long startID, long endID, long vinID, HolderName driverName, bool closeDbConnection, bool doGroupBy)
        {
            // Assigned once the WHERE and GROUP BY parts are known.
            string sqlStatement = string.Empty;

            // A missing or invalid database gives null without running any query.
            OleDatabase db = BaseModelData.Database;
            if (db == null)
            {
                logger.Warn("OleDB is null");
                return null;
            }
            else if (!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return null;
            }

            try
            {
                // Without a connection the method returns null; the finally block then finds no
                // connection to close.
                if (db.Connection == null)
                {
                    return null;
                }

                string whereStatement = string.Empty;
                string groupByStatement = string.Empty;

                // When both IDs are 0 or above they form an inclusive range, so startID 10 and
                // endID 20 keep activities 10 through 20. A start ID alone gives an exact match,
                // and an end ID without a start ID adds no activity filter.
                if (startID > -1 && endID > -1)
                {
                    // The IDs are long values that are 0 or above here, so only digits are written
                    // into the SQL text.
                    whereStatement = "WHERE VuCardIWData.IDPRDT_Activities >= " + startID + " AND VuCardIWData.IDPRDT_Activities <= "+endID;
                }
                else if (startID > -1)
                {
                    whereStatement = "WHERE VuCardIWData.IDPRDT_Activities = " + startID;
                }

                // The VIN condition is joined with AND when a WHERE clause already exists, and
                // otherwise starts one. For example, startID -1 with vinID 7 gives "WHERE
                // VuCardIWData.ID_VIN = 7".
                if (vinID > -1)
                {
                    if (whereStatement.StartsWith("WHERE"))
                    {
                        whereStatement = whereStatement + " AND VuCardIWData.ID_VIN = " + vinID;
                    }
                    else
                    {
                        whereStatement = "WHERE VuCardIWData.ID_VIN = " + vinID;
                    }
                }

                // The name filter uses two ? markers, surname first, and their values are added in
                // that same order when the adapter is set up below.
                if (driverName != null)
                {
                    if (whereStatement.StartsWith("WHERE"))
                    {
                        whereStatement = whereStatement + " AND VuCardIWData.HolderSurname_name = ? AND VuCardIWData.HolderFirstNames_name = ? ";
                    }
                    else
                    {
                        whereStatement = "WHERE VuCardIWData.HolderSurname_name = ? AND VuCardIWData.HolderFirstNames_name = ? ";
                    }
                }

                // Grouping on all seven selected columns returns each distinct combination once.
                // Rows that differ only in columns not selected here, such as the activity or
                // vehicle ID, collapse into a single row.
                if (doGroupBy)
                {
                    groupByStatement = "GROUP BY HolderSurname_name, HolderFirstNames_name, CardInsertionTime,CardWithdrawalTime,VehicleOdometerValueAtInsertion, VehicleOdometerValueAtWithdrawal, OwnerDriverIdentification";
                }

                // {0} takes the WHERE clause and {1} the GROUP BY clause, and either may be empty.
                // Rows come back sorted by surname and first names, then by times, odometer values
                // and identification.
                sqlStatement = @"SELECT HolderSurname_name, 
                          HolderFirstNames_name, 
                          CardInsertionTime,
                          CardWithdrawalTime,
                          VehicleOdometerValueAtInsertion, 
                          VehicleOdometerValueAtWithdrawal, 
                          OwnerDriverIdentification
                  FROM VuCardIWData 
                  {0} {1}
                  ORDER BY  HolderSurname_name, 
                            HolderFirstNames_name, 
                            CardInsertionTime,
                            CardWithdrawalTime, 
                            VehicleOdometerValueAtInsertion, 
                            VehicleOdometerValueAtWithdrawal, 
                            OwnerDriverIdentification";

                // With no filters and no grouping, the query reads every row of the table.
                sqlStatement = string.Format(sqlStatement, whereStatement, groupByStatement);

                // The adapter runs this text as its select command on the shared connection. Fill
                // opens a closed connection and closes it again afterwards, while an already open
                // connection stays open.
                using (OleDbDataAdapter cmd = new OleDbDataAdapter(sqlStatement, db.Connection))
                {
                    if (driverName != null)
                    {
                        // A null surname or first names text is sent as empty text, so each
                        // parameter always has a value.
                        cmd.SelectCommand.Parameters.Add("@HolderSurname_name", OleDbType.VarChar).Value = driverName.getHolderSurname().name ?? string.Empty;
                        cmd.SelectCommand.Parameters.Add("@HolderFirstNames_name", OleDbType.VarChar).Value = driverName.getHolderFirstNames().name ?? string.Empty;
                    }

                    using (DataTable dt = new DataTable())
                    {
                        // Fill returns the number of rows added. Zero skips the mapping and ends
                        // at the final return, so an empty result gives null rather than an empty
                        // list.
                        if (cmd.Fill(dt) > 0)
                        {
                            if (dt.Rows.Count > 0)
                            {

                                VuCardIWRecord vuCardIWRecord;
                                HolderName holderName;
                                OdometerShort odometerShort;
                                CardNumber cardNumber;

                                // A new list is created on each call, so no state is shared
                                // between callers.
                                List<VuCardIWRecord> listOfVuCardIWRecords = new List<VuCardIWRecord>();
                                foreach (DataRow row in dt.Rows)
                                {
                                    // Only the seven selected columns are set on each record;
                                    // every other field is left as the VuCardIWRecord constructor
                                    // sets it.
                                    vuCardIWRecord = new VuCardIWRecord();

                                    holderName = new HolderName();
                                    // ToString turns a DBNull name into empty text.
                                    holderName.setHolderFirstNames(new Name { name = row["HolderFirstNames_name"].ToString() });
                                    holderName.setHolderSurname(new Name { name = row["HolderSurname_name"].ToString() });
                                    vuCardIWRecord.setHolderName(holderName);

                                    // Convert.ToDateTime throws InvalidCastException on a DBNull
                                    // value, and the catch below logs and rethrows it.
                                    vuCardIWRecord.setCardInsertionTime(new TimeReal(Convert.ToDateTime(row["CardInsertionTime"])));
                                    vuCardIWRecord.setCardWithdrawalTime(new TimeReal(Convert.ToDateTime(row["CardWithdrawalTime"])));

                                    odometerShort = new OdometerShort();
                                    // Odometer columns are read as int, and DBNull throws in the
                                    // same way.
                                    odometerShort.setOdometerShort(Convert.ToInt32(row["VehicleOdometerValueAtInsertion"]));
                                    vuCardIWRecord.setVehicleOdometerValueAtInsertion(odometerShort);

                                    odometerShort = new OdometerShort();
                                    odometerShort.setOdometerShort(Convert.ToInt32(row["VehicleOdometerValueAtWithdrawal"]));
                                    vuCardIWRecord.setVehicleOdometerValueAtWithdrawal(odometerShort);

                                    cardNumber = new CardNumber();
                                    // The single stored OwnerDriverIdentification column fills
                                    // both the owner and the driver identification of the card
                                    // number.
                                    cardNumber.setOwnerIdentification(row["OwnerDriverIdentification"].ToString());
                                    cardNumber.setDriverIdentification(row["OwnerDriverIdentification"].ToString());
                                    // Only cardNumber is set on the FullCardNumber; card type and
                                    // issuing member state are not read by this query.
                                    vuCardIWRecord.setFullCardNumber(new FullCardNumber { cardNumber=cardNumber });

                                    listOfVuCardIWRecords.Add(vuCardIWRecord);
                                }

                                // Returned from inside the try, so the finally block still runs
                                // and may close the connection.
                                return listOfVuCardIWRecords;
                            }
                        }
                    }
                }                
            }
            catch (Exception ex)
            {
                // Logs and rethrows with the original stack trace; the finally block still runs
                // afterwards.
                logger.Error(ex);
                throw;
            }
            finally
            {
                // The connection is closed only when the caller asks for it and it is not already
                // closed. This runs on every exit: the normal return, an early return, or an
                // exception.
                if (closeDbConnection && db != null && db.Connection != null && db.Connection.State != ConnectionState.Closed)
                {
                    db.Connection.Close();
                }
            }

            // Reached when the query returned no rows.
            return null;
        }

        /// <summary>
        /// Get VuCardIWData by Activity ID
        /// </summary>
        /// <param name="startID">Start activity ID</param>
        /// <param name="endID">End activity ID</param>
        /// <param name="vinID">VIN ID</param>
        /// <param name="cardNumber">Card number</param>
        /// <param name="closeDbConnection">Flag for closing the actual db connection</param>
        /// <param name="doGroupBy">Flag, true: group by Name and Card info</param>
        /// <returns>List of VuCardIWRecord</returns>
        public static List<VuCardIWRecord> GetVuCardIWDataByActivityIDAndCardNumber(long startID, long endID, long vinID, CardNumber cardNumber, bool closeDbConnection, bool doGroupBy)
        {
            string sqlStatement = string.Empty;

            // As in the name-based reader, a missing database, an invalid one or a missing
            // connection gives null.
            OleDatabase db = BaseModelData.Database;
            if (db == null)
            {
                logger.Warn("OleDB is null");
                return null;
            }
            else if (!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return null;
            }

            try
            {
                if (db.Connection == null)
                {
                    return null;
                }

                string whereStatement = string.Empty;
                string groupByStatement = string.Empty;

                // The activity range and VIN clauses are built exactly as in
                // GetVuCardIWDataByActivityID.
                if (startID > -1 && endID > -1)
                {
                    whereStatement = "WHERE VuCardIWData.IDPRDT_Activities >= " + startID + " AND VuCardIWData.IDPRDT_Activities <= " + endID;
                }
                else if (startID > -1)
                {
                    whereStatement = "WHERE VuCardIWData.IDPRDT_Activities = " + startID;
                }

                if (vinID > -1)
                {
                    if (whereStatement.StartsWith("WHERE"))
                    {
                        whereStatement = whereStatement + " AND VuCardIWData.ID_VIN = " + vinID;
                    }
                    else
                    {
                        whereStatement = "WHERE VuCardIWData.ID_VIN = " + vinID;
                    }
                }

                // The card filter adds one ? marker on OwnerDriverIdentification, whose value is
                // bound below from the driver identification of the given card number.
                if (cardNumber != null)
                {
                    if (whereStatement.StartsWith("WHERE"))
                    {
                        whereStatement = whereStatement + " AND VuCardIWData.OwnerDriverIdentification = ? ";
                    }
                    else
                    {
                        whereStatement = "WHERE VuCardIWData.OwnerDriverIdentification = ? ";
                    }
                }

                // Grouping here also includes the replacement and renewal index columns, so the
                // same card with different indexes yields separate rows.
                if (doGroupBy)
                {
                    groupByStatement = "GROUP BY HolderSurname_name, HolderFirstNames_name, CardInsertionTime,CardWithdrawalTime,VehicleOdometerValueAtInsertion, VehicleOdometerValueAtWithdrawal, OwnerDriverIdentification, CardReplacementIndex, CardRenewalIndex";
                }

                // Nine columns are selected and sorted, with the two index columns last.
                sqlStatement = @"SELECT HolderSurname_name, 
                          HolderFirstNames_name, 
                          CardInsertionTime,
                          CardWithdrawalTime,
                          VehicleOdometerValueAtInsertion, 
                          VehicleOdometerValueAtWithdrawal, 
                          OwnerDriverIdentification,
                          CardReplacementIndex, 
                          CardRenewalIndex
                  FROM VuCardIWData 
                  {0} {1}
                  ORDER BY  HolderSurname_name, 
                            HolderFirstNames_name, 
                            CardInsertionTime,
                            CardWithdrawalTime, 
                            VehicleOdometerValueAtInsertion, 
                            VehicleOdometerValueAtWithdrawal, 
                            OwnerDriverIdentification, 
                            CardReplacementIndex, 
                            CardRenewalIndex";

                sqlStatement = string.Format(sqlStatement, whereStatement, groupByStatement);

                using (OleDbDataAdapter cmd = new OleDbDataAdapter(sqlStatement, db.Connection))
                {
                    if (cardNumber != null)
                    {
                        // A null driver identification is sent as empty text, which only matches
                        // rows whose stored identification is empty.
                        cmd.SelectCommand.Parameters.Add("@OwnerDriverIdentification", OleDbType.VarChar).Value = cardNumber.getDriverIdentification() ?? string.Empty;
                    }

                    using (DataTable dt = new DataTable())
                    {
                        if (cmd.Fill(dt) > 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                VuCardIWRecord vuCardIWRecord;
                                HolderName holderName;
                                OdometerShort odometerShort;
                                // Holds the index byte, and is reused for both index columns of
                                // each row.
                                byte cardReplacementIndex = 0;
                                CardReplacementIndex cRix;
                                CardRenewalIndex cRenIn;

                                List<VuCardIWRecord> listOfVuCardIWRecords = new List<VuCardIWRecord>();

                                foreach (DataRow row in dt.Rows)
                                {
                                    vuCardIWRecord = new VuCardIWRecord();

                                    holderName = new HolderName();
                                    holderName.setHolderFirstNames(new Name { name = row["HolderFirstNames_name"].ToString() });
                                    holderName.setHolderSurname(new Name { name = row["HolderSurname_name"].ToString() });
                                    vuCardIWRecord.setHolderName(holderName);

                                    vuCardIWRecord.setCardInsertionTime(new TimeReal(Convert.ToDateTime(row["CardInsertionTime"])));
                                    vuCardIWRecord.setCardWithdrawalTime(new TimeReal(Convert.ToDateTime(row["CardWithdrawalTime"])));

                                    odometerShort = new OdometerShort();
                                    odometerShort.setOdometerShort(Convert.ToInt32(row["VehicleOdometerValueAtInsertion"]));
                                    vuCardIWRecord.setVehicleOdometerValueAtInsertion(odometerShort);

                                    odometerShort = new OdometerShort();
                                    odometerShort.setOdometerShort(Convert.ToInt32(row["VehicleOdometerValueAtWithdrawal"]));
                                    vuCardIWRecord.setVehicleOdometerValueAtWithdrawal(odometerShort);

                                    // The parameter variable is overwritten for each row, but the
                                    // filter value was already bound to the select command, so the
                                    // query is not affected.
                                    cardNumber = new CardNumber();
                                    cardNumber.setOwnerIdentification(row["OwnerDriverIdentification"].ToString());
                                    cardNumber.setDriverIdentification(row["OwnerDriverIdentification"].ToString());

                                    // The stored index text is converted to the ASCII byte of its
                                    // first character, the same as in the WithVIN variant.
                                    cardReplacementIndex = IndexTextToByte(row["CardReplacementIndex"]);
                                    // The byte from the stored text becomes the
                                    // CardReplacementIndex of the card number.
                                    cRix = new CardReplacementIndex(cardReplacementIndex);
                                    cardNumber.setCardReplacementIndex(cRix);
                                    // The same local is reused for the renewal index; stored
                                    // renewal text "1" gives byte 49.
                                    cardReplacementIndex = IndexTextToByte(row["CardRenewalIndex"]);
                                    cRenIn = new CardRenewalIndex(cardReplacementIndex);
                                    cardNumber.setCardRenewalIndex(cRenIn);

                                    vuCardIWRecord.setFullCardNumber(new FullCardNumber { cardNumber = cardNumber });

                                    listOfVuCardIWRecords.Add(vuCardIWRecord);
                                }

                                // As in the name-based reader, an empty result instead ends with
                                // null at the end of the method.
                                return listOfVuCardIWRecords;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs and rethrows; the finally block below still decides whether the connection
                // is closed.
                logger.Error(ex);
                throw;
            }
            finally
            {
                // Closes the connection only on request and only when it is not already closed.
                if (closeDbConnection && db != null && db.Connection != null && db.Connection.State != ConnectionState.Closed)
                {
                    db.Connection.Close();
                }
            }

            return null;
        }

        /// <summary>
        /// Get card holder informations
        /// </summary>
        /// <param name="closeDbConnection">Flag for closing the actual db connection</param>
        /// <param name="doGroupBy">Flag, true: group by Name and Card info</param>
        /// <returns>List of VuCardHoldersInformation</returns>
        public static List<VuCardIWRecord> GetVuCardHolderInformations(bool closeDbConnection, bool doGroupBy)
        {
            string sqlStatement = string.Empty;

            // Runs the same database checks as the other readers, but this query takes no filter
            // arguments.
            OleDatabase db = BaseModelData.Database;
            if (db == null)
            {
                logger.Warn("OleDB is null");
                return null;
            }
            else if (!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return null;
            }

            try
            {
                if (db.Connection == null)
                {
                    return null;
                }

                string groupByStatement = string.Empty;

                // Grouping on the five selected columns returns each combination of holder, card
                // identification and indexes once, across all vehicles and activities.
                if (doGroupBy)
                {
                    groupByStatement = "GROUP BY HolderSurname_name, HolderFirstNames_name, OwnerDriverIdentification, CardReplacementIndex, CardRenewalIndex";
                }

                // Only a {0} slot exists here, and it takes the GROUP BY text or nothing.
                sqlStatement = @"SELECT HolderSurname_name, 
                          HolderFirstNames_name,  
                          OwnerDriverIdentification,
                          CardReplacementIndex, 
                          CardRenewalIndex
                  FROM VuCardIWData 
                  {0} 
                  ORDER BY  HolderSurname_name, 
                            HolderFirstNames_name, 
                            OwnerDriverIdentification,
                            CardReplacementIndex, 
                            CardRenewalIndex";

                sqlStatement = string.Format(sqlStatement,groupByStatement);

                using (OleDbDataAdapter cmd = new OleDbDataAdapter(sqlStatement, db.Connection))
                {
                    using (DataTable dt = new DataTable())
                    {
                        // Zero rows give null at the end of the method.
                        if (cmd.Fill(dt) > 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                VuCardIWRecord cardHolderInformation;
                                HolderName holderName;
                                CardNumber cardNumber;
                                CardReplacementIndex cIdxRep;
                                CardRenewalIndex cIdxRenewal;
                                byte cardIdx = 0;

                                List<VuCardIWRecord> listOfCardHolderInformations = new List<VuCardIWRecord>();
                                foreach (DataRow row in dt.Rows)
                                {
                                    // These records carry only holder name and card number data;
                                    // times and odometer values are not set.
                                    cardHolderInformation = new VuCardIWRecord();

                                    holderName = new HolderName();
                                    holderName.setHolderFirstNames(new Name { name = row["HolderFirstNames_name"].ToString() });
                                    holderName.setHolderSurname(new Name { name = row["HolderSurname_name"].ToString() });

                                    cardHolderInformation.setHolderName(holderName);

                                    cardNumber = new CardNumber();
                                    cardNumber.setOwnerIdentification(row["OwnerDriverIdentification"].ToString());
                                    cardNumber.setDriverIdentification(row["OwnerDriverIdentification"].ToString());

                                    // The index columns are converted to the ASCII byte of the
                                    // first character of their stored text.
                                    cardIdx = IndexTextToByte(row["CardReplacementIndex"]);
                                    // The index byte becomes the CardReplacementIndex, and an
                                    // empty stored value yields 48 from IndexTextToByte.
                                    cIdxRep = new CardReplacementIndex(cardIdx);
                                    cardNumber.setCardReplacementIndex(cIdxRep);

                                    // The renewal index is converted by the same rule, reusing the
                                    // same local.
                                    cardIdx = IndexTextToByte(row["CardRenewalIndex"]);
                                    cIdxRenewal = new CardRenewalIndex(cardIdx);
                                    cardNumber.setCardRenewalIndex(cIdxRenewal);

                                    cardHolderInformation.setFullCardNumber(new FullCardNumber { cardNumber = cardNumber });

                                    listOfCardHolderInformations.Add(cardHolderInformation);
                                }

                                // Returned from inside the try, so the connection handling in the
                                // finally block still applies.
                                return listOfCardHolderInformations;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw;
            }
            finally
            {
                // Closes the connection only on request and only when it is not already closed.
                if (closeDbConnection && db != null && db.Connection != null && db.Connection.State != ConnectionState.Closed)
                {
                    db.Connection.Close();
                }
            }

            return null;
        }

        /// <summary>
        /// Get card holder informations
        /// </summary>
        /// <param name="closeDbConnection">Flag for closing the actual db connection</param>
        /// <param name="doGroupBy">Flag, true: group by Name and Card info</param>
        /// <returns>List of VuCardHoldersInformation</returns>
        public static List<VuCardIWRecord> GetVuCardHolderInformationsWithVIN(bool closeDbConnection, bool doGroupBy)
        {
            string sqlStatement = string.Empty;

            OleDatabase db = BaseModelData.Database;
            if (db == null)
            {
                logger.Warn("OleDB is null");
                return null;
            }
            else if (!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return null;
            }

            try
            {
                if (db.Connection == null)
                {
                    return null;
                }

                string groupByStatement = string.Empty;

                // ID_VIN is added to the grouping, so the same holder and card seen in two
                // vehicles give two rows.
                if (doGroupBy)
                {
                    groupByStatement = "GROUP BY ID_VIN, HolderSurname_name, HolderFirstNames_name, OwnerDriverIdentification, CardReplacementIndex, CardRenewalIndex";
                }

                // Rows are sorted by name and card identification before ID_VIN, so rows for one
                // card in several vehicles sit next to each other.
                sqlStatement = @"SELECT ID_VIN,
                          HolderSurname_name, 
                          HolderFirstNames_name,  
                          OwnerDriverIdentification, 
                          CardReplacementIndex, 
                          CardRenewalIndex
                  FROM VuCardIWData 
                  {0} 
                  ORDER BY  HolderSurname_name, 
                            HolderFirstNames_name, 
                            OwnerDriverIdentification, 
                            ID_VIN, 
                            CardReplacementIndex, 
                            CardRenewalIndex;";

                sqlStatement = string.Format(sqlStatement, groupByStatement);

                using (OleDbDataAdapter cmd = new OleDbDataAdapter(sqlStatement, db.Connection))
                {
                    using (DataTable dt = new DataTable())
                    {
                        if (cmd.Fill(dt) > 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                VuCardIWRecord cardHolderInformation;
                                HolderName holderName;
                                CardNumber cardNumber;
                                CardReplacementIndex cIdxRep;
                                CardRenewalIndex cIdxRenewal;
                                object cardIdx;
                                byte cardIndex = 0;

                                List<VuCardIWRecord> listOfCardHolderInformations = new List<VuCardIWRecord>();
                                foreach (DataRow row in dt.Rows)
                                {
                                    cardHolderInformation = new VuCardIWRecord();

                                    // Stores the vehicle ID on the record; Convert.ToInt32 throws
                                    // for DBNull or for values outside the int range.
                                    cardHolderInformation.ID_VIN = Convert.ToInt32(row["ID_VIN"]);

                                    holderName = new HolderName();
                                    holderName.setHolderFirstNames(new Name { name = row["HolderFirstNames_name"].ToString() });
                                    holderName.setHolderSurname(new Name { name = row["HolderSurname_name"].ToString() });

                                    cardHolderInformation.setHolderName(holderName);

                                    cardNumber = new CardNumber();
                                    cardNumber.setOwnerIdentification(row["OwnerDriverIdentification"].ToString());
                                    cardNumber.setDriverIdentification(row["OwnerDriverIdentification"].ToString());

                                    // The index conversion is written inline here with the same
                                    // rule as IndexTextToByte: empty text or DBNull gives 48, and
                                    // anything else gives the ASCII code of its first character.
                                    cardIdx = row["CardReplacementIndex"];
                                    // For example, stored text "2" gives 50.
                                    cardIndex = string.IsNullOrEmpty(Convert.ToString(cardIdx)) ? (byte)48 : Encoding.ASCII.GetBytes(cardIdx.ToString())[0];
                                    cIdxRep = new CardReplacementIndex(cardIndex);
                                    cardNumber.setCardReplacementIndex(cIdxRep);

                                    // The same rule is applied to the renewal index, reusing both
                                    // locals.
                                    cardIdx = row["CardRenewalIndex"];
                                    cardIndex = string.IsNullOrEmpty(Convert.ToString(cardIdx)) ? (byte)48 : Encoding.ASCII.GetBytes(cardIdx.ToString())[0];
                                    cIdxRenewal = new CardRenewalIndex(cardIndex);
                                    cardNumber.setCardRenewalIndex(cIdxRenewal);

                                    cardHolderInformation.setFullCardNumber(new FullCardNumber { cardNumber = cardNumber });

                                    listOfCardHolderInformations.Add(cardHolderInformation);
                                }

                                // Returned from inside the try, so the finally block still runs.
                                return listOfCardHolderInformations;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw;
            }
            finally
            {
                // Closes the connection only on request and only when it is not already closed.
                if (closeDbConnection && db != null && db.Connection != null && db.Connection.State != ConnectionState.Closed)
                {
                    db.Connection.Close();
                }
            }

            return null;
        }

        #endregion Methods

        #region XML Serialization

        /// <summary>
        /// Read or write the card insertion and withdrawal records.
        /// </summary>
        [XmlElement("vuCardIWRecord", Form = XmlSchemaForm.Unqualified)]
        public List<VuCardIWRecord> vuFaultRecord
        {
            // Exposes the record list to XmlSerializer as one unqualified vuCardIWRecord element
            // per record.
            get { return vuCardIWRecords; }
            // The setter replaces the list that the save method iterates; noOfIWRecords and _size
            // keep their earlier values.
            set { vuCardIWRecords = value; }
        }

        #endregion

        /// <summary>
        /// A single static NLog logger, named after this class, serves the save method and all the
        /// static readers.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
    }
}
