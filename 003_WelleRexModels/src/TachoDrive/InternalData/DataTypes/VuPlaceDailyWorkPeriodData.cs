/*
 * Parses a vehicle unit's place daily work period block from raw bytes and moves its records
 * between memory, XML and an OLE DB table. The byte constructor reads a one-byte record count and
 * slices the rest into fixed-size VuPlaceDailyWorkPeriodRecord entries. The save method writes
 * those entries row by row after a parameterized lookup skips rows already stored. The static
 * lookup reads rows back for one activity ID, ordered by entry time and odometer, and can close
 * the connection afterwards. Both database methods use the inherited Database object, and the list
 * property shares the same record list with XML serialization.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    // Purpose: Vehicle Unit (VU) Place daily work period data.
    // Section: A.3.1.3
     
    public class VuPlaceDailyWorkPeriodData : DataClass
    {
        /// <summary>
        /// Class-wide NLog logger used by both database methods for warnings and errors.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Bytes the block occupies: one count byte plus one fixed-size record per entry.
        /// </summary>
        private int _size;
        private short noOfPlaceRecords;
        /// <summary>
        /// Capacity 20 is only a starting size; the list grows for larger counts.
        /// </summary>
        private List<VuPlaceDailyWorkPeriodRecord> vuPlaceDailyWorkPeriodRecords = new List<VuPlaceDailyWorkPeriodRecord>(20);

        // ===============================================================================
        public VuPlaceDailyWorkPeriodData()
        {
        } // VuPlaceDailyWorkPeriodData

        // -------------------------------------------------------------------------------

        public VuPlaceDailyWorkPeriodData(byte[] value)
        {
            // The first byte is the record count; a count of 0 consumes only that byte and leaves
            // the list empty.
            noOfPlaceRecords = ConvertIntoUnsigned1ByteInt(value[0]);
            // Example: value[0] = 2 gives _size = 1 + 2 * 28 = 57, with records at offsets 1 and
            // 29.
            _size = 1 + noOfPlaceRecords * VuPlaceDailyWorkPeriodRecord.size;
            if (noOfPlaceRecords != 0)
            {
                for (int i = 0; i < noOfPlaceRecords; i++)
                {
                    // Record i starts right after the count byte at 1 + i * size, so records lie
                    // back to back with no gap.
                    byte[] tmp = ArrayCopy(value, 1 + i * VuPlaceDailyWorkPeriodRecord.size, VuPlaceDailyWorkPeriodRecord.size);
                    VuPlaceDailyWorkPeriodRecord vuplcDailyWrkPeriodRec = new VuPlaceDailyWorkPeriodRecord(tmp);
                    vuPlaceDailyWorkPeriodRecords.Add(vuplcDailyWrkPeriodRec);
                }
            }
        } // VuPlaceDailyWorkPeriodData


        // -------------------------------------------------------------------------------

        public int SaveToVuPlaceDailyWorkPeriodData(int id_PRDT_Activities, int id_VIN)
        {
            // Stores each parsed record as one row tagged with id_PRDT_Activities and id_VIN,
            // skipping a record when an identical row already exists.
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
                // One insert command serves all records; its text and parameters are reset for
                // each record below.
                using (OleDbCommand sqlCmd = new OleDbCommand())
                {
                    sqlCmd.Connection = currentData.Connection;

                    // Compares all thirteen stored columns, so a row counts as existing only when
                    // every value equals the record's.
                    string checkExistStr = "SELECT * FROM VuPlaceDailyWorkPeriodData WHERE ID_VIN = ? \r\n" +
                                                                        "AND IDPRDT_Activities = ? \r\n" +
                                                                        "AND CardType = ? \r\n" +
                                                                        "AND CardIssuingMemberState = ? \r\n" +
                                                                        "AND OwnerDriverIdentification = ? \r\n" +
                                                                        "AND CardConsecutiveIndex = ? \r\n" +
                                                                        "AND CardReplacementIndex = ? \r\n" +
                                                                        "AND CardRenewalIndex = ?\r\n" +
                                                                        "AND EntryTime = ? \r\n" +
                                                                        "AND EntryTypeDailyWorkPeriod = ? \r\n" +
                                                                        "AND DailyWorkPeriodCountry = ? \r\n" +
                                                                        "AND DailyWorkPeriodRegion = ? \r\n" +
                                                                        "AND VehicleOdometerValue = ?";

                    foreach (VuPlaceDailyWorkPeriodRecord vuPlcDailyWrkPrdRcrd in vuPlaceDailyWorkPeriodRecords)
                    {
                        // Each value is read once and bound to both the lookup and the insert, so
                        // both statements see the same values.
                        ushort cardType = vuPlcDailyWrkPrdRcrd.fullCardNumber.cardType;
                        ushort cardIssuingMemberState = vuPlcDailyWrkPrdRcrd.fullCardNumber.cardIssuingMemberState;
                        string ownerDriverIdentification = vuPlcDailyWrkPrdRcrd.fullCardNumber.cardNumber.GetOwnerDriverIdentification();
                        char cardConsecutiveIndex = vuPlcDailyWrkPrdRcrd.fullCardNumber.cardNumber.getCardConsecutiveIndex().cardConsecutiveIndex;
                        char cardReplacementIndex = vuPlcDailyWrkPrdRcrd.fullCardNumber.cardNumber.getCardReplacementIndex().cardReplacementIndex;
                        char cardRenewalIndex = vuPlcDailyWrkPrdRcrd.fullCardNumber.cardNumber.getCardRenewalIndex().cardRenewalIndex;

                        DateTime entryTime = vuPlcDailyWrkPrdRcrd.placeRecord.getEntryTime().GetTimeReal();
                        short entryTypeDailyWorkPeriod = vuPlcDailyWrkPrdRcrd.placeRecord.getEntryTypeDailyWorkPeriod().getEntryTypeDailyWorkPeriod();

                        short dailyWorkPeriodCountry = vuPlcDailyWrkPrdRcrd.placeRecord.getDailyWorkPeriodCountry().nationNumeric;
                        short dailyWorkPeriodRegion = vuPlcDailyWrkPrdRcrd.placeRecord.getDailyWorkPeriodRegion().getRegionNumeric();
                        int vehicleOdometerValue = vuPlcDailyWrkPrdRcrd.placeRecord.getVehicleOdometerValue();

                        using (OleDbCommand chkParamCmd = new OleDbCommand(checkExistStr, currentData.Connection))
                        {
                            // OLE DB binds ? placeholders by position, not by the @ names, so
                            // these Add calls must follow the ? order in checkExistStr: ID_VIN
                            // first, then IDPRDT_Activities.
                            chkParamCmd.Parameters.Add("@ID_VIN", OleDbType.BigInt).Value = id_VIN;
                            chkParamCmd.Parameters.Add("@IDPRDT_Activities", OleDbType.BigInt).Value = id_PRDT_Activities;
                            chkParamCmd.Parameters.Add("@CardType", OleDbType.UnsignedTinyInt).Value = cardType;
                            chkParamCmd.Parameters.Add("@CardIssuingMemberState", OleDbType.UnsignedTinyInt).Value = cardIssuingMemberState;
                            // NUL characters are removed from the text values, and a '\0' index
                            // char becomes an empty string; the insert cleans them the same way so
                            // lookup and stored values agree.
                            chkParamCmd.Parameters.Add("@OwnerDriverIdentification", OleDbType.VarChar).Value = (ownerDriverIdentification ?? string.Empty).Replace("\0", "");
                            chkParamCmd.Parameters.Add("@CardConsecutiveIndex", OleDbType.VarChar).Value = cardConsecutiveIndex.ToString().Replace("\0", "");
                            chkParamCmd.Parameters.Add("@CardReplacementIndex", OleDbType.VarChar).Value = cardReplacementIndex.ToString().Replace("\0", "");
                            chkParamCmd.Parameters.Add("@CardRenewalIndex", OleDbType.VarChar).Value = cardRenewalIndex.ToString().Replace("\0", "");
                            chkParamCmd.Parameters.Add("@EntryTime", OleDbType.DBTimeStamp).Value = entryTime;
                            chkParamCmd.Parameters.Add("@EntryTypeDailyWorkPeriod", OleDbType.UnsignedTinyInt).Value = entryTypeDailyWorkPeriod;
                            chkParamCmd.Parameters.Add("@DailyWorkPeriodCountry", OleDbType.UnsignedTinyInt).Value = dailyWorkPeriodCountry;
                            chkParamCmd.Parameters.Add("@DailyWorkPeriodRegion", OleDbType.UnsignedTinyInt).Value = dailyWorkPeriodRegion;
                            chkParamCmd.Parameters.Add("@VehicleOdometerValue", OleDbType.BigInt).Value = vehicleOdometerValue;

                            // IsEntryExist is inherited from DataClass; when it reports a match
                            // the record is skipped and no insert runs.
                            if (IsEntryExist(chkParamCmd))
                            {
                                continue;
                            }                                                        
                        }

                        // The column order here puts IDPRDT_Activities before ID_VIN, unlike the
                        // lookup; the parameters below follow this order because binding is
                        // positional.
                        sqlStr = "INSERT INTO VuPlaceDailyWorkPeriodData ( " +
                        "IDPRDT_Activities, " +
                        "ID_VIN, " +
                        "CardType, " +
                        "CardIssuingMemberState, " +
                        "OwnerDriverIdentification, " +
                        "CardConsecutiveIndex, " +
                        "CardReplacementIndex, " +
                        "CardRenewalIndex, " +
                        "EntryTime, " +
                        "EntryTypeDailyWorkPeriod, " +
                        "DailyWorkPeriodCountry, " +
                        "DailyWorkPeriodRegion, " +
                        "VehicleOdometerValue" +
                        ") " +
                            "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                        sqlCmd.CommandText = sqlStr;
                        // Clearing is needed because the command is reused; otherwise each record
                        // would add another 13 parameters after those of the previous one.
                        sqlCmd.Parameters.Clear();
                        sqlCmd.Parameters.Add("@IDPRDT_Activities", OleDbType.BigInt).Value = id_PRDT_Activities;
                        sqlCmd.Parameters.Add("@ID_VIN", OleDbType.BigInt).Value = id_VIN;
                        sqlCmd.Parameters.Add("@CardType", OleDbType.UnsignedTinyInt).Value = cardType;
                        sqlCmd.Parameters.Add("@CardIssuingMemberState", OleDbType.UnsignedTinyInt).Value = cardIssuingMemberState;
                        sqlCmd.Parameters.Add("@OwnerDriverIdentification", OleDbType.VarChar).Value = (ownerDriverIdentification ?? string.Empty).Replace("\0", "");
                        sqlCmd.Parameters.Add("@CardConsecutiveIndex", OleDbType.VarChar).Value = cardConsecutiveIndex.ToString().Replace("\0", "");
                        sqlCmd.Parameters.Add("@CardReplacementIndex", OleDbType.VarChar).Value = cardReplacementIndex.ToString().Replace("\0", "");
                        sqlCmd.Parameters.Add("@CardRenewalIndex", OleDbType.VarChar).Value = cardRenewalIndex.ToString().Replace("\0", "");
                        sqlCmd.Parameters.Add("@EntryTime", OleDbType.DBTimeStamp).Value = entryTime;
                        sqlCmd.Parameters.Add("@EntryTypeDailyWorkPeriod", OleDbType.UnsignedTinyInt).Value = entryTypeDailyWorkPeriod;
                        sqlCmd.Parameters.Add("@DailyWorkPeriodCountry", OleDbType.UnsignedTinyInt).Value = dailyWorkPeriodCountry;
                        sqlCmd.Parameters.Add("@DailyWorkPeriodRegion", OleDbType.UnsignedTinyInt).Value = dailyWorkPeriodRegion;
                        sqlCmd.Parameters.Add("@VehicleOdometerValue", OleDbType.BigInt).Value = vehicleOdometerValue;

                        try
                        {
                            sqlCmd.ExecuteNonQuery();
                        }
                        catch (OleDbException ex)
                        {
                            logger.Error(ex);
                            // This error code is taken as an existing row: it is logged as a
                            // warning and the loop moves on to the next record. Any other
                            // OleDbException is wrapped with its code and message and thrown,
                            // ending the loop with earlier rows already inserted.
                            if (ex.ErrorCode == -2147467259) // record already exists
                            {
                                logger.Warn(ex, "Insert into VuPlaceDailyWorkPeriodData not executed (" + ex.ErrorCode + ")");
                            }
                            else
                            {
                                logger.Error(ex);
                                throw new Exception("VuPlaceDailyWorkPeriodData.SaveToVuPlaceDailyWorkPeriodData", new Exception(ex.ErrorCode + " - " + ex.Message));
                            }
                            result = -1;
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex);
                            result = -1;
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

        public static List<VuPlaceDailyWorkPeriodRecord> GetVuPlaceDailyWorkPeriodRecordByActivityID(long id)
        {
            // Defaults to closing the connection after the read.
            return GetVuPlaceDailyWorkPeriodRecordByActivityID(id, true);
        }
        public static List<VuPlaceDailyWorkPeriodRecord> GetVuPlaceDailyWorkPeriodRecordByActivityID(long id, bool closeDbConnection)
        {
            // Returns null when Database is missing, invalid or has no connection, or when no row
            // matches; otherwise one record per row in query order.
            string sqlStr = string.Empty;

            var currentData = Database;
            if (currentData == null)
            {
                logger.Warn("OleDB is null");
                return null;
            }

            if (!currentData.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return null;
            }

            try
            {
                if (currentData.Connection == null) return null;

                string where = string.Empty;
                // A negative id leaves the clause empty and reads every row. Example: id 42 gives
                // WHERE OwnerDriverIdentification <> '' AND IDPRDT_Activities = 42, which replaces
                // {0} below.
                if (id > -1) where = "WHERE OwnerDriverIdentification <> '' AND IDPRDT_Activities = " + id + " ";

                sqlStr = @"SELECT EntryTime, VehicleOdometerValue
                   FROM VuPlaceDailyWorkPeriodData 
                   {0} 
                   ORDER BY EntryTime, VehicleOdometerValue";

                sqlStr = string.Format(sqlStr, where);

                using (OleDbDataAdapter dataAdapter = new OleDbDataAdapter(sqlStr, currentData.Connection))
                {
                    using (DataTable dataTable = new DataTable())
                    {
                        // Fill returns the number of rows added; both checks must pass before any
                        // record is built.
                        if (dataAdapter.Fill(dataTable) > 0 && dataTable.Rows.Count > 0)
                        {
                            List<VuPlaceDailyWorkPeriodRecord> vuPlcDailyWrkPrdRcrd = new List<VuPlaceDailyWorkPeriodRecord>();
                            foreach (DataRow row in dataTable.Rows)
                            {
                                // Only VehicleOdometerValue is copied into the new PlaceRecord;
                                // the card number and other place fields keep the values the
                                // parameterless constructors set.
                                VuPlaceDailyWorkPeriodRecord rec = new VuPlaceDailyWorkPeriodRecord();
                                PlaceRecord placeRec = new PlaceRecord();
                                placeRec.setVehicleOdometerValue(Convert.ToInt32(row["VehicleOdometerValue"]));
                                rec.setPlaceRecord(placeRec);
                                vuPlcDailyWrkPrdRcrd.Add(rec);
                            }

                            if (vuPlcDailyWrkPrdRcrd.Count > 0)
                            {
                                return vuPlcDailyWrkPrdRcrd;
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
                // Runs after every path through the try, including the early returns and a
                // rethrown exception, so with closeDbConnection true an open connection is closed;
                // pass false to keep it open for further reads.
                if (closeDbConnection && currentData != null && currentData.Connection != null && currentData.Connection.State != ConnectionState.Closed) currentData.Connection.Close();
            }

            return null;
        }

        /// <summary>
        /// XmlElement on a list writes each record as its own vuPlaceDailyWorkPeriodRecord element
        /// with no wrapping element; the setter replaces the list that the save method iterates.
        /// </summary>
        [XmlElement("vuPlaceDailyWorkPeriodRecord", Form = XmlSchemaForm.Unqualified)]
        public List<VuPlaceDailyWorkPeriodRecord> vuPlaceDailyWorkPeriodRecord
        {
            get
            {
                return vuPlaceDailyWorkPeriodRecords;
            }
            set
            {
                vuPlaceDailyWorkPeriodRecords = value;
            }
        }
    } // VuPlaceDailyWorkPeriodData
} // WelleRex.Models.TachoDrive.InternalData.DataTypes
