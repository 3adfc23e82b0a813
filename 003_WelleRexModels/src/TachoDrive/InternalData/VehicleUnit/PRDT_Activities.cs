/*
 * Parses the activities block of one downloaded day from a raw vehicle-unit byte buffer, then
 * stores it in the PRDT_Activities table and queries that table through OLE DB. The byte
 * constructor reads a fixed 7-byte header and then four variable-length blocks, each sized from a
 * count at its start, and hands each slice to its own data type. SaveToDB writes the
 * PRDT_Activities row first and passes the resulting ID to the saves of the child blocks. The
 * static methods read the table, mostly joined with VuActivityDailyData or VuCardIWData, into
 * year, month and day lists or Activity collections. All methods use the shared connection from
 * BaseModelData.Database; most close it in their finally block, some only when a closeDbConnection
 * flag is set, and SaveToPRDT_Activities leaves it as it is.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using NLog;
using WelleRex.Models.TachoDrive.InternalData.DataTypes;

namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{
    /// <summary>
    /// PRDT_Activities
    /// </summary>
    public class PRDT_Activities : DataClass
    {
        /// <summary>
        /// Total number of bytes the byte constructor consumed: the 7-byte header plus the sizes of
        /// the four variable blocks.
        /// </summary>
        private int _size;
        /// <summary>
        /// Day the block belongs to, read from bytes 0 to 3. Together with the vehicle ID it is the
        /// key under which SaveToPRDT_Activities finds or creates a row, and it is passed to
        /// VuActivityDailyData while parsing.
        /// </summary>
        private TimeReal _downloadedDayDate;
        /// <summary>
        /// Midnight odometer reading from bytes 4 to 6. SaveToPRDT_Activities compares it with the
        /// stored value to decide whether an existing row of the same day gets updated.
        /// </summary>
        private OdometerShort _odoMeterValueMidnight;
        /// <summary>
        /// Parsed sub-blocks, in buffer order. Each receives only its own slice of the buffer, and
        /// that slice begins with the block's own count field.
        /// </summary>
        private VuCardIWData _vuCardIWData;
        private VuActivityDailyData _vuActivityDailyData;
        private VuPlaceDailyWorkPeriodData _vuPlaceDailyWorkPeriodData;
        private DataTypes.VuSpecificConditionData _vuSpecificConditionData;
        /// <summary>
        /// Created only by the byte constructor, so it stays null on objects built with the default
        /// constructor.
        /// </summary>
        private DebugLogger _debugLogger;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PRDT_Activities()
        {

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value">byte-buffer with the DataTachograph.</param>
        public PRDT_Activities(byte[] value)
        {
            // Parses the buffer in one forward pass. A block's length is known only after its
            // count has been read, so every offset is the sum of all earlier sizes, and the steps
            // below cannot be reordered.
            _debugLogger = new DebugLogger();

            // Header layout: the date at 0 (4 bytes), the odometer at 4 (3 bytes), and the first
            // block's count at 7, where the variable part starts.
            const int offsetTo2ByteInt = 7;
            const int downlodedDayDateOffset = 0;
            const int odometerVauleMidnightOffset = 4;

            // Requires the header plus the 2-byte count at offset 7, so at least 9 bytes, before
            // anything is read. A shorter buffer throws ArgumentException.
            CheckRange(value, 0, offsetTo2ByteInt + 2);

            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] * Date of day downloaded:");
            _downloadedDayDate = new TimeReal(ArrayCopy(value, downlodedDayDateOffset, 4));

            _odoMeterValueMidnight = new OdometerShort(ArrayCopy(value, odometerVauleMidnightOffset, 3));
            _debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED,
                " [INFO_EXT] * Odometer at end of downloaded day: %d\n",
                _odoMeterValueMidnight.getOdometerShort());

            // The value read from the 2 bytes at offset 7 is taken as a record count, so the card
            // block size is 2 + count × VuCardIWRecord.size. A count of 0 gives only the 2 count
            // bytes.
            int vuCardIWDataSize = 2 + (ConvertIntoUnsigned2ByteInt(ArrayCopy(value, offsetTo2ByteInt, 2)) * VuCardIWRecord.size);
            // Checks the block plus the 2 bytes after it. Those bytes hold the next block's count,
            // so the read of that count cannot run past the buffer.
            CheckRange(value, offsetTo2ByteInt, vuCardIWDataSize + 2);
            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] * Cards insertion withdrawal cycles data:");
            _vuCardIWData = new VuCardIWData(ArrayCopy(value, offsetTo2ByteInt, vuCardIWDataSize));

            // The activity-change block uses the same scheme, 2 count bytes plus count ×
            // ActivityChangeInfo.size, and starts right after the card block.
            int activitiyChangeInfoSize = 2 + (ConvertIntoUnsigned2ByteInt(ArrayCopy(value, offsetTo2ByteInt + vuCardIWDataSize, 2)) * ActivityChangeInfo.size);
            // The extra byte here is the place block's count, which is 1 byte long, unlike the
            // 2-byte counts of the other blocks.
            CheckRange(value, offsetTo2ByteInt + vuCardIWDataSize, activitiyChangeInfoSize + 1);
            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] * Slots status at 00:00 and activity changes");
            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] * for the day downloaded:");
            // The slice is parsed together with the day date, which ties the activity changes to
            // the downloaded day.
            _vuActivityDailyData = new VuActivityDailyData(ArrayCopy(value, offsetTo2ByteInt + vuCardIWDataSize, activitiyChangeInfoSize), _downloadedDayDate);

            // The place block has a single-byte count, so its size is 1 + count ×
            // VuPlaceDailyWorkPeriodRecord.size.
            int naioSize = 1 + (ConvertIntoUnsigned1ByteInt(value[offsetTo2ByteInt + vuCardIWDataSize + activitiyChangeInfoSize]) * DataTypes.VuPlaceDailyWorkPeriodRecord.size);
            // The extra 2 bytes cover the count of the specific-condition block that follows.
            CheckRange(value, offsetTo2ByteInt + vuCardIWDataSize + activitiyChangeInfoSize, naioSize + 2);
            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] * Places related data:");
            _vuPlaceDailyWorkPeriodData = new VuPlaceDailyWorkPeriodData(ArrayCopy(value, offsetTo2ByteInt + vuCardIWDataSize + activitiyChangeInfoSize, naioSize));

            // The last block uses a fixed record size of 5 bytes: 2 + count × 5. A count of 3
            // gives 17 bytes.
            var vuSpecificConditionCounterSize = 2 + (ConvertIntoUnsigned2ByteInt(ArrayCopy(value, offsetTo2ByteInt + vuCardIWDataSize + activitiyChangeInfoSize + naioSize, 2)) * 5);
            // No extra bytes are checked because no further block is read. Anything after this
            // block stays unread.
            CheckRange(value, offsetTo2ByteInt + vuCardIWDataSize + activitiyChangeInfoSize + naioSize, vuSpecificConditionCounterSize);
            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] * Specific conditions data:");
            _vuSpecificConditionData = new DataTypes.VuSpecificConditionData(ArrayCopy(value, offsetTo2ByteInt + vuCardIWDataSize + activitiyChangeInfoSize + naioSize, vuSpecificConditionCounterSize));

            // Worked example: with all four counts zero the block sizes are 2, 2, 1 and 2, so 7 +
            // 2 + 2 + 1 + 2 = 14 bytes are consumed.
            _size = offsetTo2ByteInt + vuCardIWDataSize + activitiyChangeInfoSize + naioSize + vuSpecificConditionCounterSize;
        }

        /// <summary>
        /// Throws ArgumentException when the range from offset over length bytes does not fit
        /// inside value.
        /// </summary>
        private static void CheckRange(byte[] value, int offset, int length)
        {
            // The test is offset > Length − length rather than offset + length > Length. Both
            // operands are non-negative at that point, so no integer overflow can occur. Example:
            // Length 14, offset 7 and length 7 pass (7 > 7 is false), while length 8 throws.
            if (offset < 0 || length < 0 || offset > value.Length - length)
            {
                throw new ArgumentException("Activities record exceeds the length of the data buffer.", "value");
            }
        }

        /// <summary>
        /// SaveToDB
        /// </summary>
        public bool SaveToDB(int id_VIN)
        {
            bool ret = false;

            try
            {
                // The parent row is saved first because its ID is the key passed to each child
                // save. No transaction is opened in this method, so a failure in a later step
                // leaves the earlier writes in place.
                int prdt_actitierungenId = SaveToPRDT_Activities(id_VIN);
                //Save to database.
                _vuCardIWData.SaveToVuCardIWData(prdt_actitierungenId, id_VIN);
                _vuActivityDailyData.SaveToVuActivityDailyData(prdt_actitierungenId, id_VIN);
                _vuPlaceDailyWorkPeriodData.SaveToVuPlaceDailyWorkPeriodData(prdt_actitierungenId, id_VIN);

                // The catch below always rethrows, so the method either returns true or throws. It
                // never returns false.
                ret = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return ret;
        }

        /// <summary>
        /// SaveToPRDT_Activities
        /// </summary>
        public int SaveToPRDT_Activities(int id_VIN)
        {
            // Returns the IDPRDT_Activities of the row for this vehicle and day. That row is
            // either an existing one left unchanged, an existing one whose odometer is raised, or
            // a newly inserted one.
            bool bUpdateEntry = false;
            string strSQL = string.Empty;
            int idPRDTActitivies = -1;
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
                using (OleDbCommand myCommand = new OleDbCommand())
                {
                    myCommand.Connection = db.Connection;

                    // Looks for a row with the same vehicle and day. A second download of the same
                    // day finds this row instead of creating another one.
                    string select = "SELECT * FROM PRDT_Activities WHERE ID_VIN = ? AND DownloadedDayDate = ?;";
                    System.DateTime activityDate = _downloadedDayDate.GetTimeReal();
                    int odometerMidnight = _odoMeterValueMidnight.getOdometerShort();
                    string idPRDT_Activities = null;

                    using (OleDbCommand cmd = new OleDbCommand(select, db.Connection))
                    {
                        // OLE DB binds ? placeholders by position, not by the names given to Add.
                        // Parameters must therefore be added in the order their placeholders
                        // appear in the statement, here vehicle and then day.
                        cmd.Parameters.Add("@ID_VIN", OleDbType.BigInt).Value = id_VIN;
                        cmd.Parameters.Add("@DownloadedDayDate", OleDbType.DBTimeStamp).Value = activityDate;

                        // IsEntryExist runs cmd and returns the named column through its out
                        // argument. The same command is reused right below to read the stored
                        // odometer value.
                        if (IsEntryExist(cmd, "IDPRDT_Activities", out idPRDT_Activities))
                        {
                            //Prüfen ob aus OdoMeterValueMidnight eine Entfernung berechnet werden kann.
                            string queryValue = "0";
                            IsEntryExist(cmd, "OdoMeterValueMidnight", out queryValue);

                            // An existing row is updated only when its stored midnight odometer is
                            // smaller than the new one. Example: stored 120000 and new 120350
                            // means an update. If the stored value is 120350 or more, or empty,
                            // the existing ID is returned and nothing is written.
                            if (!string.IsNullOrEmpty(queryValue) && (Convert.ToInt32(queryValue) < odometerMidnight))
                                bUpdateEntry = true;
                            else
                                return Convert.ToInt32(idPRDT_Activities);
                        }
                    }

                    if (bUpdateEntry)
                    {
                        // The WHERE repeats vehicle and day next to the ID. The parameters below
                        // follow the placeholder order: odometer, ID, vehicle, day.
                        strSQL = "UPDATE PRDT_Activities SET OdoMeterValueMidnight = ? WHERE (IDPRDT_Activities = ? AND ID_VIN = ? AND DownloadedDayDate = ?)";

                        myCommand.Parameters.Add("OdoMeterValueMidnight", OleDbType.Integer).Value = odometerMidnight;
                        myCommand.Parameters.Add("IDPRDT_Activities", OleDbType.BigInt).Value = idPRDT_Activities;
                        myCommand.Parameters.Add("ID_VIN", OleDbType.BigInt).Value = id_VIN;
                        myCommand.Parameters.Add("DownloadedDayDate", OleDbType.DBTimeStamp).Value = activityDate;
                    }
                    else
                    {
                        // Insert path, taken when no row exists for this vehicle and day. The
                        // parameter order matches the column list.
                        strSQL = "INSERT INTO PRDT_Activities (ID_VIN, DownloadedDayDate, OdoMeterValueMidnight) " +
                            "VALUES (?, ?, ?)";

                        myCommand.Parameters.Add("ID_VIN", OleDbType.BigInt).Value = id_VIN;
                        myCommand.Parameters.Add("DownloadedDayDate", OleDbType.DBTimeStamp).Value = activityDate;
                        myCommand.Parameters.Add("OdoMeterValueMidnight", OleDbType.Integer).Value = odometerMidnight;
                    }

                    // Removes NUL characters from the statement text before it is set on the
                    // command.
                    strSQL = strSQL.Replace("\0", "");
                    myCommand.CommandText = strSQL;

                    try
                    {
                        // For an update, the ID found earlier is returned. For an insert, the ID
                        // comes from GetMaxID for IDPRDT_Activities in PRDT_Activities, run on the
                        // same command and connection.
                        myCommand.ExecuteNonQuery();
                        if (bUpdateEntry)
                        {
                            idPRDTActitivies = Convert.ToInt32(idPRDT_Activities);
                        }
                        else
                        {
                            //Get Max-ID PRDT_Activities.
                            GetMaxID(myCommand, out idPRDTActitivies, "IDPRDT_Activities", "PRDT_Activities");
                        }
                    }
                    catch (OleDbException oceOleDbException)
                    {
                        // Every OLE DB error is logged and rethrown wrapped with its code and
                        // message.
                        if (oceOleDbException.ErrorCode == -2147467259)
                        {
                            //Eintrag in DB nicht möglich!!
                            logger.Error(oceOleDbException);
                            // The wrapped exception is thrown out of this catch. The sibling catch
                            // below does not handle it, so it reaches the caller as a plain
                            // Exception whose inner exception carries the code and message.
                            throw new Exception("PRDT_Activities.SaveToPRDT_Activities",
                                                    new Exception(oceOleDbException.ErrorCode + " - " +
                                                                    oceOleDbException.Message));
                        }
                        else
                        {
                            logger.Error(oceOleDbException);
                            throw new Exception("PRDT_Activities.SaveToPRDT_Activities",
                                                    new Exception(oceOleDbException.ErrorCode + " - " +
                                                                    oceOleDbException.Message));
                        }
                        idPRDTActitivies = -1;
                    }
                    catch (Exception ex)
                    {
                        // Other errors are logged and rethrown with their original stack trace.
                        logger.Error(ex);
                        idPRDTActitivies = -1;
                        throw;
                    }
                }
            }
            finally
            {

            }

            return idPRDTActitivies;
        }

        /// <summary>
        /// Get number of vehicle driven days with the specifiv activity status in a time interval.
        /// </summary>
        /// <param name="status">Specific activity status.</param>
        /// <param name="fromDate">Startdate.</param>
        /// <param name="toDate">Enddate.</param>
        public static int CountVehicleDays(VIN.StateOfVehicle status, DateTime fromDate, DateTime toDate)
        {
            string strSQL = string.Empty;
            // -1 means the database or its connection is unavailable. 0 means the query ran and
            // found nothing.
            int iEntries = -1;
            OleDatabase db = BaseModelData.Database;

            if (db == null)
            {
                logger.Warn("OleDB is null");
                return -1;
            }
            else if (!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return -1;
            }

            try
            {
                if (db.Connection == null)
                {
                    return iEntries;
                }

                // Rows are grouped by midnight odometer value and vehicle state, so all rows
                // sharing an odometer value form one group, across every vehicle in that state. A
                // group counts only if its First date lies strictly between fromDate and toDate;
                // both bounds are exclusive.
                strSQL = @"SELECT First(PRDT_Activities.IDPRDT_Activities) AS ErsterWertvonIDPRDT_Activities, 
                          PRDT_Activities.OdoMeterValueMidnight, 
                          First(PRDT_Activities.DownloadedDayDate) AS ErsterWertvonDownloadedDayDate
                  FROM VIN INNER 
                  JOIN PRDT_Activities ON VIN.ID_VIN = PRDT_Activities.ID_VIN
                  GROUP BY PRDT_Activities.OdoMeterValueMidnight, VIN.StateID
                  HAVING (((First(PRDT_Activities.DownloadedDayDate))> ? 
                          And (First(PRDT_Activities.DownloadedDayDate))<?) 
                          AND ((VIN.StateID)=?));";

                using (OleDbDataAdapter myDataAdapter = new OleDbDataAdapter(strSQL, db.Connection))
                {
                    // The parameters follow the placeholder order: lower bound, upper bound,
                    // state.
                    myDataAdapter.SelectCommand.Parameters.Add("@FromDate", OleDbType.Date).Value = fromDate;
                    myDataAdapter.SelectCommand.Parameters.Add("@ToDate", OleDbType.Date).Value = toDate;
                    myDataAdapter.SelectCommand.Parameters.Add("@State", OleDbType.Integer).Value = (int)status;

                    using (DataTable dt = new DataTable())
                    {
                        // The result is the number of groups, not the number of PRDT_Activities
                        // rows. Example: five rows in range with odometer values 100, 100, 250,
                        // 400 and 400 give 3.
                        if (myDataAdapter.Fill(dt) > 0 && dt.Rows.Count > 0)
                        {
                            iEntries = dt.Rows.Count;
                        }
                        else
                            iEntries = 0;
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
                // ConnectionState.Closed is 0, so any connection that is not already closed is
                // closed here, also after an exception.
                if (db != null && db.Connection != null && db.Connection.State != 0)
                {
                    db.Connection.Close();
                }
            }

            return iEntries;
        }

        /// <summary>
        /// Get the every nth date.
        /// </summary>
        /// <param name="limitDays">Every nth day.</param>
        /// <param name="status">Specific activity status.</param>
        /// <param name="fromDate">Startdate.</param>
        /// <param name="toDate">Enddate.</param>
        public static DateTime GetVehicleLimitDay(int limitDays, VIN.StateOfVehicle status, DateTime fromDate, DateTime toDate)
        {
            string strSQL = string.Empty;
            // DateTime.MinValue is returned whenever the database is unavailable or too few rows
            // exist.
            DateTime vehicleLimitDay = new DateTime();
            OleDatabase db = BaseModelData.Database;

            if (db == null)
            {
                logger.Warn("OleDB is null");
                return vehicleLimitDay;
            }
            else if (!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return vehicleLimitDay;
            }
            try
            {
                if (db.Connection == null)
                {
                    return vehicleLimitDay;
                }

                limitDays++; //Eins mehr holen. Ab da beginnt, mit den noch einzuspielenden Tagen. ohne +1 wäre es ja die volle Anzahl.
                // limitDays is an int, so placing it after TOP adds only digits to the statement.
                // The grouping is the same as in CountVehicleDays, but here the lower bound is
                // inclusive (>=) and the groups are ordered by their first date.
                strSQL = "SELECT TOP " + limitDays + " First(PRDT_Activities.DownloadedDayDate) AS ErsterWertvonDownloadedDayDate, PRDT_Activities.OdoMeterValueMidnight " +
                        "FROM VIN INNER JOIN PRDT_Activities ON VIN.ID_VIN = PRDT_Activities.ID_VIN " +
                        "GROUP BY PRDT_Activities.OdoMeterValueMidnight, VIN.StateID " +
                        "HAVING (((First(PRDT_Activities.DownloadedDayDate))>=? And (First(PRDT_Activities.DownloadedDayDate))<?) AND ((VIN.StateID)=?)) " +
                        "ORDER BY First(PRDT_Activities.DownloadedDayDate);";

                using (OleDbDataAdapter myDataAdapter = new OleDbDataAdapter(strSQL, db.Connection))
                {
                    // The parameters follow the placeholder order: lower bound, upper bound,
                    // state.
                    myDataAdapter.SelectCommand.Parameters.Add("@FromDate", OleDbType.Date).Value = fromDate;
                    myDataAdapter.SelectCommand.Parameters.Add("@ToDate", OleDbType.Date).Value = toDate;
                    myDataAdapter.SelectCommand.Parameters.Add("@State", OleDbType.Integer).Value = (int)status;

                    using (DataTable dt = new DataTable())
                    {
                        if (myDataAdapter.Fill(dt) > 0)
                        {
                            // A date is returned only when exactly limitDays rows (after the
                            // increment) come back. Example: limitDays 30 becomes 31 and TOP 31 is
                            // requested. The 31st date is returned only if all 31 rows arrive;
                            // with 20 rows the result stays DateTime.MinValue.
                            if (dt.Rows.Count == limitDays)
                            {
                                vehicleLimitDay = Convert.ToDateTime(dt.Rows[limitDays - 1]["ErsterWertvonDownloadedDayDate"]);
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
                if (db != null && db.Connection != null && db.Connection.State != 0)
                {
                    db.Connection.Close();
                }
            }

            return vehicleLimitDay;
        }

        /// <summary>
        /// Get all years with downloaded days.
        /// </summary>
        public static List<int> GetYears()
        {
            // -1 turns off the vehicle filter in GetYearsByID, so the years of all vehicles are
            // returned.
            return GetYearsByID(-1);
        }

        /// <summary>
        /// GetYears
        /// </summary>
        public static List<int> GetYearsByID(int vinID)
        {
            string strSQL = string.Empty;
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

                String strSQLVIN = string.Empty;
                // With a vehicle ID, the query also joins VuCardIWData, so only days that have
                // rows there count. Without an ID there is no join and every stored day counts.
                if (vinID > -1)
                {
                    strSQLVIN = "INNER JOIN VuCardIWData ON PRDT_Activities.IDPRDT_Activities = VuCardIWData.IDPRDT_Activities WHERE PRDT_Activities.ID_VIN = ?";
                }

                strSQL = @"SELECT DatePart('yyyy', PRDT_Activities.DownloadedDayDate) AS Years 
                  FROM PRDT_Activities 
                  {0} 
                  GROUP BY  DatePart('yyyy', PRDT_Activities.DownloadedDayDate)";
                // {0} is replaced by the join and WHERE text, or by nothing. The vehicle ID itself
                // is still passed as a parameter.
                strSQL = string.Format(strSQL, strSQLVIN);

                using (OleDbDataAdapter myDataAdapter = new OleDbDataAdapter(strSQL, db.Connection))
                {
                    if (vinID > -1)
                    {
                        myDataAdapter.SelectCommand.Parameters.Add("@VIN_ID", OleDbType.Integer).Value = vinID;
                    }

                    using (DataTable dt = new DataTable())
                    {
                        // null, not an empty list, is returned when no year is found, just as when
                        // the database is unavailable. Callers must check for null.
                        if (myDataAdapter.Fill(dt) > 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                List<int> vatTagList = new List<int>();
                                foreach (DataRow row in dt.Rows)
                                {
                                    vatTagList.Add(Convert.ToInt32(row["Years"]));
                                }

                                return vatTagList;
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
                if (db != null && db.Connection != null && db.Connection.State != 0)
                {
                    db.Connection.Close();
                }
            }

            return null;
        }

        /// <summary>
        /// Get the months of a year with downloaded days.
        /// </summary>
        public static List<int> GetMonthsByYear(int vinID, int year)
        {
            // Calls the three-argument overload with ActivityStatus.None.
            return GetMonthsByYear(vinID, year, Base.ActivityStatus.None);
        }

        /// <summary>
        /// Get the months of a year with downloaded days.
        /// </summary>
        public static List<int> GetMonthsByYear(int vinID, int year, Base.ActivityStatus status)
        {
            string strSQL = string.Empty;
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

                // The WHERE text is built from the optional filters, and -1 leaves a filter out.
                // Example: vinID −1 with a year set gives "WHERE DatePart(...) = ?". Both set
                // gives "WHERE ...ID_VIN = ? AND DatePart(...) = ?". Both −1 gives no WHERE at
                // all.
                String strSQLVIN = string.Empty;
                if (vinID > -1)
                {
                    strSQLVIN = "WHERE PRDT_Activities.ID_VIN = ?";
                }
                if (year > -1)
                {
                    String strAnd = "AND";
                    if (string.IsNullOrEmpty(strSQLVIN))
                    {
                        strAnd = "WHERE";
                    }
                    strSQLVIN += string.Format(" {0} DatePart('yyyy', PRDT_Activities.DownloadedDayDate) = ?", strAnd);
                }

                // The join with VuCardIWData is always present here, so only days with rows there
                // contribute. Months come back in descending order.
                strSQL = @"SELECT DatePart('m', PRDT_Activities.DownloadedDayDate) AS Months 
                  FROM PRDT_Activities 
                  INNER JOIN VuCardIWData 
                  ON PRDT_Activities.IDPRDT_Activities = VuCardIWData.IDPRDT_Activities
                  {0} 
                  GROUP BY  DatePart('m', PRDT_Activities.DownloadedDayDate) 
                  ORDER BY DatePart('m', PRDT_Activities.DownloadedDayDate) DESC";
                strSQL = string.Format(strSQL, strSQLVIN);

                using (OleDbDataAdapter myDataAdapter = new OleDbDataAdapter(strSQL, db.Connection))
                {
                    // Parameters are added in the same order as their placeholders were appended:
                    // vehicle first, then year.
                    if (vinID > -1)
                    {
                        myDataAdapter.SelectCommand.Parameters.Add("@VIN_ID", OleDbType.Integer).Value = vinID;
                    }
                    if (year > -1)
                    {
                        myDataAdapter.SelectCommand.Parameters.Add("@Year", OleDbType.Integer).Value = year;
                    }

                    using (DataTable dt = new DataTable())
                    {
                        if (myDataAdapter.Fill(dt) > 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                List<int> vatTagList = new List<int>();
                                foreach (DataRow row in dt.Rows)
                                {
                                    vatTagList.Add(Convert.ToInt32(row["Months"]));
                                }

                                // An empty result leads to null, as in GetYearsByID.
                                return vatTagList;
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
                if (db != null && db.Connection != null && db.Connection.State != 0)
                {
                    db.Connection.Close();
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the day-of-month numbers that have data, in descending order, or null when none
        /// are found or the database is unavailable.
        /// </summary>
        public static List<int> GetDaysByMonthAndYear(int vinID, int year, int month)
        {
            string strSQL = string.Empty;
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

                // The filter is all or nothing. If any of the three arguments is −1, no WHERE is
                // added and the days of all vehicles, years and months are merged. Example: vinID
                // 5, year −1 and month 3 returns every day number found anywhere.
                bool bFilter = vinID > -1 && year > -1 && month > -1;
                String strSQLVIN = string.Empty;
                if (bFilter)
                {
                    strSQLVIN = "WHERE PRDT_Activities.ID_VIN = ? AND DatePart('yyyy', PRDT_Activities.DownloadedDayDate) = ? AND DatePart('m', PRDT_Activities.DownloadedDayDate) = ?";
                }

                strSQL = @"SELECT DatePart('d', PRDT_Activities.DownloadedDayDate) AS Days 
                  FROM PRDT_Activities 
                  INNER JOIN VuCardIWData 
                  ON PRDT_Activities.IDPRDT_Activities = VuCardIWData.IDPRDT_Activities
                  {0} 
                  GROUP BY  DatePart('d', PRDT_Activities.DownloadedDayDate) 
                  ORDER BY DatePart('d', PRDT_Activities.DownloadedDayDate) DESC";
                strSQL = string.Format(strSQL, strSQLVIN);

                using (OleDbDataAdapter myDataAdapter = new OleDbDataAdapter(strSQL, db.Connection))
                {
                    if (bFilter)
                    {
                        myDataAdapter.SelectCommand.Parameters.Add("@VIN_ID", OleDbType.Integer).Value = vinID;
                        myDataAdapter.SelectCommand.Parameters.Add("@Year", OleDbType.Integer).Value = year;
                        myDataAdapter.SelectCommand.Parameters.Add("@Month", OleDbType.Integer).Value = month;
                    }

                    using (DataTable dt = new DataTable())
                    {
                        if (myDataAdapter.Fill(dt) > 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                List<int> vatTagList = new List<int>();
                                foreach (DataRow row in dt.Rows)
                                {
                                    vatTagList.Add(Convert.ToInt32(row["Days"]));
                                }

                                return vatTagList;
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
                if (db != null && db.Connection != null && db.Connection.State != 0)
                {
                    db.Connection.Close();
                }
            }

            return null;
        }

        /// <summary>
        /// The GetActivityByID method.
        /// </summary>
        public static Activity GetActivityByID(long vinID, long idPRDT_Activities)
        {
            // Closes the shared connection afterwards.
            return GetActivityByID(vinID, idPRDT_Activities, true);
        }

        /// <summary>
        /// The GetActivityByID method.
        /// </summary>
        public static Activity GetActivityByID(long vinID, long idPRDT_Activities, bool closeDbConnection)
        {
            string strSQL = string.Empty;
            OleDatabase db = BaseModelData.Database;
            Activity act = null;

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

                // Matches on both the row ID and the vehicle, so an ID that belongs to another
                // vehicle yields null.
                strSQL = @"SELECT * 
                  FROM PRDT_Activities 
                  WHERE PRDT_Activities.IDPRDT_Activities = ? AND ID_VIN = ?";

                using (OleDbDataAdapter myDataAdapter = new OleDbDataAdapter(strSQL, db.Connection))
                {
                    myDataAdapter.SelectCommand.Parameters.Add("@ID", OleDbType.BigInt).Value = idPRDT_Activities;
                    myDataAdapter.SelectCommand.Parameters.Add("@VIN_ID", OleDbType.BigInt).Value = vinID;

                    using (DataTable dt = new DataTable())
                    {
                        if (myDataAdapter.Fill(dt) > 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                // The loop keeps only the row read last. A single match is
                                // expected; if more rows match, the last one wins.
                                foreach (DataRow row in dt.Rows)
                                {
                                    act = new Activity();
                                    act.ImportID = Convert.ToInt64(row["IDPRDT_Activities"]);
                                    act.Zeit = Convert.ToDateTime(row["DownloadedDayDate"]);
                                    act.OdoMeterValueMidnight = Convert.ToInt64(row["OdoMeterValueMidnight"]);
                                }

                                return act;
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
                // With closeDbConnection false, the connection stays open for a caller that runs
                // further queries on it.
                if (closeDbConnection && db != null && db.Connection != null && db.Connection.State != 0)
                {
                    db.Connection.Close();
                }
            }

            return null;
        }

        /// <summary>
        /// GetLatestActivityByID
        /// </summary>
        public static Activity GetLatestActivityByID(long vinID)
        {
            // Closes the shared connection afterwards.
            return GetLatestActivityByID(vinID, true);
        }

        /// <summary>
        /// GetLatestActivityByID
        /// </summary>
        public static Activity GetLatestActivityByID(long vinID, bool closeDbConnection)
        {
            string strSQL = string.Empty;
            OleDatabase db = BaseModelData.Database;
            Activity act = null;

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

                // All rows of the vehicle are loaded, and the newest day is chosen in memory
                // rather than in SQL.
                strSQL = @"SELECT * 
                  FROM PRDT_Activities 
                  WHERE ID_VIN = ?";

                using (OleDbDataAdapter myDataAdapter = new OleDbDataAdapter(strSQL, db.Connection))
                {
                    myDataAdapter.SelectCommand.Parameters.Add("@VIN_ID", OleDbType.BigInt).Value = vinID;

                    using (DataTable dt = new DataTable())
                    {
                        if (myDataAdapter.Fill(dt) > 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                DateTime lastDay = DateTime.MinValue;
                                foreach (DataRow row in dt.Rows)
                                {
                                    // Starting from DateTime.MinValue means the first row is
                                    // always taken. Because <= 0 lets a row with an equal date
                                    // replace the current pick, the row read last is returned when
                                    // several rows share the newest day.
                                    if (DateTime.Compare(lastDay, Convert.ToDateTime(row["DownloadedDayDate"])) <= 0)
                                    {
                                        lastDay = Convert.ToDateTime(row["DownloadedDayDate"]);
                                        act = new Activity();
                                        act.ImportID = Convert.ToInt64(row["IDPRDT_Activities"]);
                                        act.Zeit = lastDay;
                                        act.OdoMeterValueMidnight = Convert.ToInt64(row["OdoMeterValueMidnight"]);
                                    }
                                }

                                return act;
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
                if (closeDbConnection && db != null && db.Connection != null && db.Connection.State != 0)
                {
                    db.Connection.Close();
                }
            }

            return null;
        }

        /// <summary>
        /// Get the months (first day of each month) with activities of the given status.
        /// </summary>
        public static ActivityCollection GetActivitiesDates(DateTime startDate, DateTime endDate, Base.ActivityStatus status)
        {
            // An empty collection is returned when nothing matches, but null when the database is
            // unavailable.
            ActivityCollection activitiesCollection = new ActivityCollection();
            string strSQL = string.Empty;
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

            string strSQLVIN = string.Empty;
            // Produces one row per distinct year and month in which some VuActivityDailyData row
            // has the given activity value. {0} appends the optional date bounds after the
            // activity condition, which keeps the placeholder order activity, start, end.
            strSQL = @"SELECT DISTINCT DatePart('yyyy', [PRDT_Activities.DownloadedDayDate]) as Expr1,  DatePart('m', [PRDT_Activities.DownloadedDayDate]) as Expr2 
                              FROM (PRDT_Activities INNER JOIN VuActivityDailyData ON PRDT_Activities.IDPRDT_Activities = VuActivityDailyData.IDPRDT_Activities) 
                              WHERE VuActivityDailyData.Activity = ? {0} GROUP BY DatePart('yyyy', [PRDT_Activities.DownloadedDayDate]),  DatePart('m', [PRDT_Activities.DownloadedDayDate])";
            // A default DateTime argument means there is no bound on that side.
            bool bStartDate = startDate != new DateTime();
            bool bEndDate = endDate != new DateTime();
            if (bStartDate)
            {
                strSQLVIN = "AND (PRDT_Activities.DownloadedDayDate >= ?) ";
            }
            if (bEndDate)
            {
                // The end day is made fully inclusive by adding one day and comparing with <.
                // Example: an endDate on day 10 becomes "< day 11 at midnight", so any time on day
                // 10 still matches. .Date is applied when the value is bound.
                endDate = endDate.AddDays(1);
                strSQLVIN = strSQLVIN + "AND (PRDT_Activities.DownloadedDayDate < ?) ";
            }
            strSQL = string.Format(strSQL, strSQLVIN);

            try
            {
                using (OleDbDataAdapter myDataAdapter = new OleDbDataAdapter(strSQL, db.Connection))
                {
                    myDataAdapter.SelectCommand.Parameters.Add("@Activity", OleDbType.Integer).Value = (int)status;
                    if (bStartDate)
                    {
                        myDataAdapter.SelectCommand.Parameters.Add("@StartDate", OleDbType.Date).Value = startDate.Date;
                    }
                    if (bEndDate)
                    {
                        myDataAdapter.SelectCommand.Parameters.Add("@EndDate", OleDbType.Date).Value = endDate.Date;
                    }

                    using (DataTable dt = new DataTable())
                    {
                        if (myDataAdapter.Fill(dt) > 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                // CountOfDbEntries holds the number of year-month rows the query
                                // returned.
                                activitiesCollection.CountOfDbEntries = dt.Rows.Count;
                                Activity activity = null;
                                foreach (DataRow row in dt.Rows)
                                {
                                    try
                                    {
                                        activity = new Activity();
                                        // Each entry is dated to the first day of its month, so
                                        // Tag is always 1.
                                        activity.Zeit = new DateTime(Convert.ToInt16(row["Expr1"]), Convert.ToInt16(row["Expr2"]), 1);

                                        activity.Jahr = activity.Zeit.Year;
                                        activity.Monat = activity.Zeit.Month;
                                        activity.Tag = activity.Zeit.Day;

                                        activitiesCollection.Add(activity);
                                    }
                                    catch (Exception)
                                    {
                                        throw;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw ex;
            }
            finally
            {
                if (db != null && db.Connection != null && db.Connection.State != 0)
                {
                    db.Connection.Close();
                }
            }

            return activitiesCollection;
        }

        /// <summary>
        /// LoadActivitiesByStatus
        /// </summary>
        /// <param name="vinID">vinID</param>
        /// <param name="status">status</param>
        /// <param name="startDate">startDate</param>
        /// <param name="endDate">endDate</param>
        /// <param name="bCompleteActivities">bCompleteActivities</param>
        public static ActivityCollection LoadActivitiesByStatus(int vinID, Base.ActivityStatus status, DateTime startDate, DateTime endDate, bool bCompleteActivities)
        {
            // Fixes the remaining arguments: no ID filter (−1), no gap filling, connection closed
            // afterwards, UTC times.
            return LoadActivities(vinID, -1, startDate, endDate, bCompleteActivities, false, true, status, Base.ReportTime.UTC);
        }

        /// <summary>
        /// LoadActivities
        /// </summary>
        /// <param name="vinID">vinID</param>
        /// <param name="startDate">startDate</param>
        /// <param name="endDate">endDate</param>
        /// <param name="bCompleteActivities">bCompleteActivities</param>
        /// <param name="bFillActivitiesToIntervall">bFillActivitiesToIntervall</param>
        public static ActivityCollection LoadActivities(int vinID, DateTime startDate, DateTime endDate, bool bCompleteActivities, bool bFillActivitiesToIntervall)
        {
            // Closes the connection afterwards and applies no ID filter.
            return LoadActivities(vinID, -1, startDate, endDate, bCompleteActivities, bFillActivitiesToIntervall, true);
        }

        /// <summary>
        /// LoadActivities
        /// </summary>
        /// <param name="vinID">vinID</param>
        /// <param name="startDate">startDate</param>
        /// <param name="endDate">endDate</param>
        /// <param name="bCompleteActivities">bCompleteActivities</param>
        /// <param name="bFillActivitiesToIntervall">bFillActivitiesToIntervall</param>
        /// <param name="bCloseDbConnection">bCloseDbConnection</param>
        public static ActivityCollection LoadActivities(int vinID, DateTime startDate, DateTime endDate, bool bCompleteActivities, bool bFillActivitiesToIntervall, bool bCloseDbConnection)
        {
            return LoadActivities(vinID, -1, startDate, endDate, bCompleteActivities, bFillActivitiesToIntervall, bCloseDbConnection);
        }

        /// <summary>
        /// LoadActivities
        /// </summary>
        public static ActivityCollection LoadActivities(int vinID, long idPRDT_Activities, DateTime startDate, DateTime endDate, bool bCompleteActivities, bool bFillActivitiesToIntervall, bool bCloseDbConnection)
        {
            // Uses no activity filter and UTC times.
            return LoadActivities(vinID, idPRDT_Activities, startDate, endDate, bCompleteActivities, bFillActivitiesToIntervall, bCloseDbConnection, Base.ActivityStatus.None, Base.ReportTime.UTC);
        }

        /// <summary>
        /// LoadActivities
        /// </summary>
        public static ActivityCollection LoadActivities(int vinID, long idPRDT_Activities, DateTime startDate, DateTime endDate, bool bCompleteActivities, bool bFillActivitiesToIntervall, bool bCloseDbConnection, Base.ActivityStatus status, Base.ReportTime reportTime)
        {
            // Returns an empty collection when nothing matches and null when the database is
            // unavailable.
            ActivityCollection activitiesCollection = new ActivityCollection();
            string strSQL = string.Empty;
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

            string strSQLVIN = string.Empty;
            // Joins each day row with its activity changes and with VuCardIWData, so days without
            // VuCardIWData rows are dropped. For each DownloadedDayDate of the vehicle, the IN
            // subquery keeps only the highest IDPRDT_Activities, so a day stored more than once is
            // read from one import only. Rows are ordered by day and then by minute of change.
            strSQL = @"SELECT DISTINCT PRDT_Activities.ID_VIN,
                                              PRDT_Activities.IDPRDT_Activities, 
                                              PRDT_Activities.DownloadedDayDate, 
                                              PRDT_Activities.OdoMeterValueMidnight,
                                              VuActivityDailyData.IDvuActivityDailyData,
                                              VuActivityDailyData.Slot, 
                                              VuActivityDailyData.DrivingStatus, 
                                              VuActivityDailyData.CardStatus, 
                                              VuActivityDailyData.Activity, 
                                              VuActivityDailyData.TimeInMin 
                              FROM (PRDT_Activities INNER JOIN VuActivityDailyData ON PRDT_Activities.IDPRDT_Activities = VuActivityDailyData.IDPRDT_Activities) 
                              INNER JOIN VuCardIWData 
                              ON PRDT_Activities.IDPRDT_Activities = VuCardIWData.IDPRDT_Activities
                              WHERE PRDT_Activities.ID_VIN = ? AND (PRDT_Activities.IDPRDT_Activities IN (SELECT Max(PRDT_Activities.IDPRDT_Activities) FROM PRDT_Activities WHERE PRDT_Activities.ID_VIN = ? GROUP BY PRDT_Activities.DownloadedDayDate)) {0} ORDER BY PRDT_Activities.DownloadedDayDate, VuActivityDailyData.TimeInMin";
            // A default DateTime argument means no bound on that side. The end bound is made
            // inclusive of the whole end day by adding one day and comparing with <.
            bool bStartDate = startDate != new DateTime();
            bool bEndDate = endDate != new DateTime();
            if (bStartDate)
            {
                strSQLVIN = "AND (PRDT_Activities.DownloadedDayDate >= ?) ";
            }
            if (bEndDate)
            {
                endDate = endDate.AddDays(1);
                strSQLVIN = strSQLVIN + "AND (PRDT_Activities.DownloadedDayDate < ?) ";
            }
            // idPRDT_Activities −1 and ActivityStatus.None each leave their filter out. Filters
            // are appended in the same order in which their parameters are added below.
            if (idPRDT_Activities > -1)
            {
                strSQLVIN = strSQLVIN + "AND (PRDT_Activities.IDPRDT_Activities = ?) ";
            }
            if (status != Base.ActivityStatus.None)
            {
                strSQLVIN = strSQLVIN + "AND (VuActivityDailyData.Activity = ?) ";
            }
            strSQL = string.Format(strSQL, strSQLVIN);

            try
            {
                using (OleDbDataAdapter myDataAdapter = new OleDbDataAdapter(strSQL, db.Connection))
                {
                    // The vehicle ID is passed twice because the statement has two placeholders
                    // for it, one in the outer WHERE and one in the subquery.
                    myDataAdapter.SelectCommand.Parameters.Add("@VIN_ID", OleDbType.Integer).Value = vinID;
                    myDataAdapter.SelectCommand.Parameters.Add("@SubVIN_ID", OleDbType.Integer).Value = vinID;
                    if (bStartDate)
                    {
                        myDataAdapter.SelectCommand.Parameters.Add("@StartDate", OleDbType.Date).Value = startDate.Date;
                    }
                    if (bEndDate)
                    {
                        myDataAdapter.SelectCommand.Parameters.Add("@EndDate", OleDbType.Date).Value = endDate.Date;
                    }
                    if (idPRDT_Activities > -1)
                    {
                        myDataAdapter.SelectCommand.Parameters.Add("@ID", OleDbType.BigInt).Value = idPRDT_Activities;
                    }
                    if (status != Base.ActivityStatus.None)
                    {
                        myDataAdapter.SelectCommand.Parameters.Add("@Activity", OleDbType.Integer).Value = (int)status;
                    }

                    using (DataTable dt = new DataTable())
                    {
                        if (myDataAdapter.Fill(dt) > 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                // CountOfDbEntries is set from the query's rows before gap filling
                                // adds any synthetic rows.
                                activitiesCollection.CountOfDbEntries = dt.Rows.Count;

                                if (bFillActivitiesToIntervall)
                                {
                                    // days is the span between the bounds, with endDate already
                                    // moved forward one day. Example: start on day 1 and end on
                                    // day 3 makes endDate day 4 and days = 3, so days 1, 2 and 3
                                    // are checked. Without an end bound, endDate stays
                                    // DateTime.MinValue, days is negative and the loop does
                                    // nothing.
                                    TimeSpan rangeInDays = (endDate - startDate);
                                    int days = Convert.ToInt32(rangeInDays.TotalDays);

                                    for (int i = 0; i < days; i++)
                                    {
                                        DateTime startDayOfIntervall = startDate.AddDays(i);
                                        DateTime nextDayOfIntervall = startDate.AddDays(i + 1);
                                        // DataTable filter expressions put date literals between #
                                        // signs. Each day is matched as the half-open range from
                                        // its midnight to the next midnight.
                                        string query = "(DownloadedDayDate >= #" + startDayOfIntervall.ToString("yyyy/MM/dd") + "#) ";
                                        query += "AND (DownloadedDayDate < #" + nextDayOfIntervall.ToString("yyyy/MM/dd") + "#) ";
                                        DataRow[] dayRows = dt.Select(query);

                                        if (bFillActivitiesToIntervall && dayRows.Length == 0)
                                        {
                                            //Wir benötigen einen beginnenden Tag egal ob es diesen gibt oder nicht. Deshalb
                                            //Einlesung der letztenbekannten Aktivität und anfügen in die Datatable.
                                            Activity lastActivity = LoadPreviousActivity(vinID, startDayOfIntervall);
                                            // The synthetic row is dated to the day's midnight
                                            // with TimeInMin 0, so the day starts in the
                                            // carried-over state. LoadPreviousActivity closes the
                                            // shared connection in its finally block, whatever
                                            // bCloseDbConnection says.
                                            DataRow myNewRow = dt.NewRow();
                                            myNewRow["ID_VIN"] = vinID;
                                            myNewRow["IDPRDT_Activities"] = lastActivity.ImportID;
                                            myNewRow["DownloadedDayDate"] = startDayOfIntervall;
                                            myNewRow["Activity"] = lastActivity.TatArtID.ToString();
                                            myNewRow["CardStatus"] = lastActivity.KStat;
                                            myNewRow["Slot"] = lastActivity.Platz;
                                            myNewRow["OdoMeterValueMidnight"] = lastActivity.OdoMeterValueMidnight;
                                            myNewRow["IDvuActivityDailyData"] = lastActivity.RecID;
                                            myNewRow["TimeInMin"] = 0;
                                            myNewRow["DrivingStatus"] = lastActivity.FStat;

                                            // Added rows go to the end of the table. The sorted
                                            // Select below places them among the loaded rows by
                                            // date.
                                            dt.Rows.Add(myNewRow);
                                        }
                                    }
                                }

                                //Sortieung einschalten
                                String strExpr = String.Empty;
                                String strSortOrder = "DownloadedDayDate";
                                // An empty filter with the sort DownloadedDayDate returns every
                                // row, including the synthetic ones, ordered by day.
                                DataRow[] foundRows = dt.Select(strExpr, strSortOrder);

                                Activity act = null;
                                foreach (DataRow row in foundRows)
                                {
                                    try
                                    {
                                        act = new Activity();
                                        act.ImportID = Convert.ToInt64(row["IDPRDT_Activities"]);
                                        // Zeit is the day's date plus TimeInMin minutes. Example:
                                        // TimeInMin 495 gives 08:15 on that day. A full day of
                                        // 1440 minutes fits in Int16.
                                        act.Zeit = (Convert.ToDateTime(row["DownloadedDayDate"])).Date;
                                        act.Zeit = act.Zeit.AddMinutes(Convert.ToInt16(row["TimeInMin"]));
                                        if (reportTime == Base.ReportTime.Lokal)
                                        {
                                            // ToLocalTime treats a DateTime of unspecified kind as
                                            // UTC and shifts it by the local offset.
                                            act.Zeit = act.Zeit.ToLocalTime();
                                        }
                                        act.KStat = Convert.ToByte(row["CardStatus"]);
                                        act.Platz = Convert.ToString(row["Slot"]);
                                        act.TatArt = (Base.ActivityStatus)Convert.ToInt32(row["Activity"]);
                                        act.TatArtID = Convert.ToInt16(row["Activity"]);
                                        act.TatArtOrgin = (Base.ActivityStatus)Convert.ToInt32(row["Activity"]);
                                        act.OdoMeterValueMidnight = Convert.ToInt64(row["OdoMeterValueMidnight"]);
                                        act.FStat = Convert.ToString(row["DrivingStatus"]);

                                        act.Jahr = act.Zeit.Year;
                                        act.Monat = act.Zeit.Month;
                                        act.Tag = act.Zeit.Day;

                                        if (!bCompleteActivities)
                                        {
                                            // RecID, the VuActivityDailyData record ID, is set
                                            // only when bCompleteActivities is false. Otherwise it
                                            // keeps the Activity default.
                                            act.RecID = Convert.ToInt32(row["IDvuActivityDailyData"]);
                                        }

                                        activitiesCollection.Add(act);
                                    }
                                    catch (Exception)
                                    {
                                        throw;
                                    }
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw ex;
            }
            finally
            {
                if (bCloseDbConnection && db != null && db.Connection != null && db.Connection.State != 0)
                {
                    db.Connection.Close();
                }
            }

            return activitiesCollection;
        }

        /// <summary>
        /// Load the activities per day without the activity details.
        /// </summary>
        public static ActivityCollection LoadActivitiesCompact(int vinID, DateTime startDate, DateTime endDate, bool bCloseDbConnection, Base.ActivityStatus status, Base.ReportTime reportTime)
        {
            ActivityCollection activitiesCollection = new ActivityCollection();
            string strSQL = string.Empty;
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

            string strSQLVIN = string.Empty;
            // This query has no VuCardIWData join and no highest-ID-per-day restriction, so every
            // stored import of a day contributes. DISTINCT together with grouping on all four
            // selected columns yields one row per import and activity value.
            strSQL = @"SELECT DISTINCT PRDT_Activities.ID_VIN,
                                              PRDT_Activities.IDPRDT_Activities, 
                                              PRDT_Activities.DownloadedDayDate, 
                                              VuActivityDailyData.Activity 
                              FROM (PRDT_Activities 
                              INNER JOIN VuActivityDailyData ON PRDT_Activities.IDPRDT_Activities = VuActivityDailyData.IDPRDT_Activities) 
                              WHERE PRDT_Activities.ID_VIN = ? {0} GROUP BY PRDT_Activities.ID_VIN, PRDT_Activities.IDPRDT_Activities, PRDT_Activities.DownloadedDayDate, VuActivityDailyData.Activity ORDER BY PRDT_Activities.DownloadedDayDate";

            // The bounds work as in LoadActivities: a default DateTime turns a bound off, and the
            // end day is made inclusive by adding one day.
            bool bStartDate = startDate != new DateTime();
            bool bEndDate = endDate != new DateTime();
            if (bStartDate)
            {
                strSQLVIN = "AND (PRDT_Activities.DownloadedDayDate >= ?) ";
            }
            if (bEndDate)
            {
                endDate = endDate.AddDays(1);
                strSQLVIN = strSQLVIN + "AND (PRDT_Activities.DownloadedDayDate < ?) ";
            }

            if (status != Base.ActivityStatus.None)
            {
                strSQLVIN = strSQLVIN + "AND (VuActivityDailyData.Activity = ?) ";
            }

            strSQL = string.Format(strSQL, strSQLVIN);

            try
            {
                using (OleDbDataAdapter myDataAdapter = new OleDbDataAdapter(strSQL, db.Connection))
                {
                    // Placeholders are bound in order: vehicle, optional start, optional end,
                    // optional activity.
                    myDataAdapter.SelectCommand.Parameters.Add("@VIN_ID", OleDbType.Integer).Value = vinID;
                    if (bStartDate)
                    {
                        myDataAdapter.SelectCommand.Parameters.Add("@StartDate", OleDbType.Date).Value = startDate.Date;
                    }
                    if (bEndDate)
                    {
                        myDataAdapter.SelectCommand.Parameters.Add("@EndDate", OleDbType.Date).Value = endDate.Date;
                    }
                    if (status != Base.ActivityStatus.None)
                    {
                        myDataAdapter.SelectCommand.Parameters.Add("@Activity", OleDbType.Integer).Value = (int)status;
                    }

                    using (DataTable dt = new DataTable())
                    {
                        if (myDataAdapter.Fill(dt) > 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                activitiesCollection.CountOfDbEntries = dt.Rows.Count;

                                //Sortieung einschalten
                                String strExpr = String.Empty;
                                String strSortOrder = "DownloadedDayDate";
                                DataRow[] foundRows = dt.Select(strExpr, strSortOrder);

                                Activity act = null;
                                foreach (DataRow row in foundRows)
                                {
                                    try
                                    {
                                        act = new Activity();
                                        act.ImportID = Convert.ToInt64(row["IDPRDT_Activities"]);
                                        // Only the date is kept. TimeInMin is not selected, so
                                        // each entry stands for the day as a whole.
                                        act.Zeit = (Convert.ToDateTime(row["DownloadedDayDate"])).Date;
                                        if (reportTime == Base.ReportTime.Lokal)
                                        {
                                            act.Zeit = act.Zeit.ToLocalTime();
                                        }
                                        act.TatArtID = Convert.ToInt16(row["Activity"]);
                                        act.TatArt = (Base.ActivityStatus)act.TatArtID;
                                        act.TatArtOrgin = (Base.ActivityStatus)act.TatArtID;

                                        act.Jahr = act.Zeit.Year;
                                        act.Monat = act.Zeit.Month;
                                        act.Tag = act.Zeit.Day;

                                        activitiesCollection.Add(act);
                                    }
                                    catch (Exception)
                                    {
                                        throw;
                                    }
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw ex;
            }
            finally
            {
                if (bCloseDbConnection && db != null && db.Connection != null && db.Connection.State != 0)
                {
                    db.Connection.Close();
                }
            }

            return activitiesCollection;
        }

        /// <summary>
        /// Load the last known activity before the given date.
        /// </summary>
        private static Activity LoadPreviousActivity(int vinID, DateTime startDate)
        {
            // The default result is TatArtID 0 with Ruhe. It is returned when no earlier record
            // exists or when the query fails.
            Int32 anzahlIntervalle = 0;
            string strSQL = string.Empty;
            Activity activity = new Activity();
            activity.TatArtID = 0;
            activity.TatArtOrgin = Base.ActivityStatus.Ruhe;

            OleDatabase db = BaseModelData.Database;

            if (db == null)
            {
                logger.Warn("OleDB is null");
                // Unlike the failure paths below, an unavailable database gives null instead of
                // the default activity.
                return null;
            }
            else if (!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return null;
            }

            // Selects the record with the highest IDvuActivityDailyData among the vehicle's days
            // before startDate. That is the highest stored record ID, not necessarily the change
            // with the latest time.
            strSQL = @"SELECT DISTINCT PRDT_Activities.IDPRDT_Activities, 
                                        PRDT_Activities.DownloadedDayDate, 
                                        PRDT_Activities.OdoMeterValueMidnight,
                                        VuActivityDailyData.IDvuActivityDailyData,
                                        VuActivityDailyData.Slot, 
                                        VuActivityDailyData.DrivingStatus, 
                                        VuActivityDailyData.CardStatus, 
                                        VuActivityDailyData.Activity, 
                                        VuActivityDailyData.TimeInMin 
                              FROM (PRDT_Activities 
                                    INNER JOIN VuActivityDailyData 
                                    ON PRDT_Activities.IDPRDT_Activities = VuActivityDailyData.IDPRDT_Activities) 
                              WHERE VuActivityDailyData.IDvuActivityDailyData = (SELECT MAX(VuActivityDailyData.IDvuActivityDailyData) 
                                                                                 FROM VuActivityDailyData
                                                                                 INNER JOIN PRDT_Activities 
                                                                                 ON PRDT_Activities.IDPRDT_Activities = VuActivityDailyData.IDPRDT_Activities 
                                                                                 WHERE ((PRDT_Activities.DownloadedDayDate) < ?) AND PRDT_Activities.ID_VIN = ?) ORDER BY PRDT_Activities.DownloadedDayDate, VuActivityDailyData.TimeInMin";

            try
            {
                using (OleDbDataAdapter myDataAdapter = new OleDbDataAdapter(strSQL, db.Connection))
                {
                    // The parameters follow the subquery's placeholder order: date first, then
                    // vehicle.
                    myDataAdapter.SelectCommand.Parameters.Add("@StartDate", OleDbType.Date).Value = startDate.Date;
                    myDataAdapter.SelectCommand.Parameters.Add("@VIN_ID", OleDbType.Integer).Value = vinID;

                    using (DataTable dt = new DataTable())
                    {
                        if (myDataAdapter.Fill(dt) > 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                foreach (DataRow row in dt.Rows)
                                {
                                    activity = new Activity();

                                    activity.ImportID = Convert.ToInt64(row["IDPRDT_Activities"]);
                                    activity.Zeit = (Convert.ToDateTime(row["DownloadedDayDate"]));
                                    // Zeit keeps the stored day value and adds the change's minute
                                    // within the day.
                                    activity.Zeit = activity.Zeit.AddMinutes(Convert.ToInt16(row["TimeInMin"]));
                                    activity.Jahr = Convert.ToInt16(row["TimeInMin"]);
                                    activity.KStat = Convert.ToByte(row["CardStatus"]);
                                    activity.TatArt = (Base.ActivityStatus)Convert.ToInt32(row["Activity"]);
                                    activity.TatArtID = Convert.ToInt16(row["Activity"]);
                                    activity.TatArtOrgin = (Base.ActivityStatus)Convert.ToInt32(row["Activity"]);
                                    activity.OdoMeterValueMidnight = Convert.ToInt64(row["OdoMeterValueMidnight"]);

                                    DateTime lastKardItemTimeStamp = activity.Zeit;

                                    activity.Jahr = lastKardItemTimeStamp.Year;
                                    activity.Monat = lastKardItemTimeStamp.Month;
                                    activity.Tag = lastKardItemTimeStamp.Day;

                                    // RecID is always set here, so a synthetic row built from this
                                    // activity carries the record ID it came from.
                                    activity.RecID = Convert.ToInt32(row["IDvuActivityDailyData"]);

                                    anzahlIntervalle++;
                                }

                                if (anzahlIntervalle == 0)
                                {
                                    activity = new Activity();
                                    activity.TatArtID = 0;
                                    activity.TatArtOrgin = Base.ActivityStatus.Ruhe;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Every error is swallowed and the default Ruhe activity is returned, so gap
                // filling in LoadActivities carries on even when this lookup fails.
                activity = new Activity();
                activity.TatArtID = 0;
                activity.TatArtOrgin = Base.ActivityStatus.Ruhe;
            }
            finally
            {
                // Closes the shared connection whatever the caller wants, including when called
                // from LoadActivities.
                if (db != null && db.Connection != null && db.Connection.State != 0)
                {
                    db.Connection.Close();
                }
            }
            return activity;
        }

        /// <summary>
        /// GetLastDate
        /// </summary>
        public static DateTime GetLastDate(long id_VIN)
        {
            // Unlike the other single-argument overloads, this one leaves the connection open.
            return GetLastDate(id_VIN, false);
        }

        /// <summary>
        /// GetLastDate
        /// </summary>
        public static DateTime GetLastDate(long id_VIN, bool closeDbConnection)
        {
            string strSQL = string.Empty;
            DateTime lastDownloadedDayDate = new DateTime();
            OleDatabase db = BaseModelData.Database;

            if (db == null)
            {
                logger.Warn("OleDB is null");
                return lastDownloadedDayDate;
            }
            else if (!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return lastDownloadedDayDate;
            }

            try
            {
                if (db.Connection == null)
                {
                    return lastDownloadedDayDate;
                }

                // MAX always returns one row. When the vehicle has no rows its value is DBNull,
                // whose ToString is empty, so the result stays DateTime.MinValue.
                strSQL = "SELECT Max(PRDT_Activities.DownloadedDayDate) AS LastDownloadedDayDate FROM PRDT_Activities WHERE ID_VIN = ? ORDER BY Max(PRDT_Activities.DownloadedDayDate) DESC;";

                using (OleDbDataAdapter myDataAdapter = new OleDbDataAdapter(strSQL, db.Connection))
                {
                    myDataAdapter.SelectCommand.Parameters.Add("@VIN_ID", OleDbType.BigInt).Value = id_VIN;

                    using (DataTable dt = new DataTable())
                    {
                        if (myDataAdapter.Fill(dt) > 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                object result = dt.Rows[0]["LastDownloadedDayDate"];
                                if (result != null && !string.IsNullOrEmpty(result.ToString()))
                                    lastDownloadedDayDate = Convert.ToDateTime(result);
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
                // Closes the connection only when the caller asks for it.
                if (closeDbConnection && db != null && db.Connection != null && db.Connection.State != 0)
                {
                    db.Connection.Close();
                }
            }

            return lastDownloadedDayDate;
        }

        /// <summary>
        /// DeleteMultipleEntries
        /// </summary>
        public static void DeleteMultipleEntries()
        {
            string strSQL = string.Empty;
            OleDatabase db = BaseModelData.Database;

            if (db == null)
            {
                logger.Warn("OleDB is null");
                return;
            }
            else if (!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return;
            }

            try
            {
                if (db.Connection == null)
                {
                    return;
                }

                // Within each group of rows that share vehicle, day and midnight odometer, only
                // the lowest IDPRDT_Activities survives. Example: IDs 10, 14 and 22 in one group
                // delete 14 and 22. Rows of the same day with different odometer values are all
                // kept. LoadActivities, by contrast, reads the highest ID per day.
                strSQL = @"DELETE PRDT_Activities.IDPRDT_Activities
                   FROM PRDT_Activities
                   WHERE (((PRDT_Activities.IDPRDT_Activities) 
                          Not In (SELECT DISTINCT Min(PRDT_Activities.IDPRDT_Activities) AS MinvonIDPRDT_Activities 
                                  FROM PRDT_Activities 
                                  GROUP BY PRDT_Activities.ID_VIN, PRDT_Activities.DownloadedDayDate, PRDT_Activities.OdoMeterValueMidnight)));";

                using (OleDbCommand myCommand = new OleDbCommand())
                {
                    myCommand.Connection = db.Connection;
                    myCommand.CommandText = strSQL;
                    // The statement deletes rows of PRDT_Activities only and runs without
                    // parameters.
                    myCommand.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw;
            }
            finally
            {
                if (db != null && db.Connection != null && db.Connection.State != 0)
                {
                    db.Connection.Close();
                }
            }
        }

        /// <summary>
        /// The ErrorsInDb method.
        /// </summary>
        public bool ErrorsInDb()
        {
            // Compares the highest IDEinlesung in Einlesung with the highest FK_IDEinlesung that
            // Fahrzeug references.
            string MaxIDEinlesung, MaxID_Einlesung;
            string strMaxIDEinlesung = string.Empty, strMaxEinlesungsIDinFahrzeug = string.Empty;
            OleDatabase db = BaseModelData.Database;

            if (db == null)
            {
                logger.Warn("OleDB is null");
                return false;
            }
            else if (!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return false;
            }

            try
            {
                if (db.Connection == null)
                {
                    return false;
                }

                //Query schreiben
                strMaxIDEinlesung = "SELECT Max(IDEinlesung) FROM Einlesung;";
                using (OleDbCommand myCommand = new OleDbCommand())
                {
                    myCommand.Connection = db.Connection;
                    myCommand.CommandText = strMaxIDEinlesung;
                    // Convert.ToString turns the DBNull from MAX over an empty table into an empty
                    // string, which the check below treats as having no value.
                    MaxIDEinlesung = Convert.ToString(myCommand.ExecuteScalar());
                }

                //Query schreiben
                strMaxEinlesungsIDinFahrzeug = "SELECT MAX(FK_IDEinlesung) FROM Fahrzeug";
                using (OleDbCommand myCommand = new OleDbCommand())
                {
                    myCommand.Connection = db.Connection;
                    myCommand.CommandText = strMaxEinlesungsIDinFahrzeug;
                    MaxID_Einlesung = Convert.ToString(myCommand.ExecuteScalar());
                }

                //Prüfen
                if (!string.IsNullOrEmpty(MaxIDEinlesung) && !string.IsNullOrEmpty(MaxID_Einlesung))
                {
                    // True when Fahrzeug references a higher ID than Einlesung holds. Example: 40
                    // in Einlesung and 42 in Fahrzeug gives true; 42 and 40 gives false. If either
                    // value is empty the result is false.
                    if (Convert.ToInt32(MaxIDEinlesung) < Convert.ToInt32(MaxID_Einlesung))
                    {
                        //Warnung pushen.
                        logger.Warn("There are more Einlesungs entries than Fahrzeugdata");
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw;
            }
            finally
            {
                if (db != null && db.Connection != null && db.Connection.State != 0)
                {
                    db.Connection.Close();
                }
            }
        }

        /// <summary>
        /// For each Benutzer, compares the newest DatumUTCBeginn in Fahrzeug with the newest
        /// DZUTC_Copy in Taetigkeit. Returns false at the first user whose Fahrzeug date is earlier
        /// or missing, and true only if every user passes, which includes the case of no users at
        /// all.
        /// </summary>
        public bool AllDriverDataAvailable()
        {
            string strFieldValue, strSQLDrivingData, strSQLRestAndWork, MaxDZUTC_Copy, MaxDatumUTCBeginn;
            DateTime max_DZUTC_Copy = new DateTime();
            DateTime max_DatumUTCBeginn = new DateTime();
            OleDatabase db = BaseModelData.Database;

            if (db == null)
            {
                logger.Warn("OleDB is null");
                return false;
            }
            else if (!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return false;
            }

            try
            {
                if (db.Connection == null)
                {
                    return false;
                }

                //Query schreiben
                strFieldValue = "SELECT IDBenutzer from Benutzer";
                using (OleDbCommand myCommand = new OleDbCommand())
                {
                    myCommand.Connection = db.Connection;
                    myCommand.CommandText = strFieldValue;

                    // The reader stays open while the two per-user queries run on the same
                    // connection. Both queries use the user ID from its first column.
                    OleDbDataReader oleDataReader = myCommand.ExecuteReader();
                    while (oleDataReader.Read())
                    {

                        strSQLDrivingData = "select max(DatumUTCBeginn) from Fahrzeug where FK_IDBenutzer= ?";
                        using (OleDbCommand dbSqLCommand = new OleDbCommand())
                        {
                            dbSqLCommand.Connection = db.Connection;
                            dbSqLCommand.CommandText = strSQLDrivingData;
                            dbSqLCommand.Parameters.Add("@FK_IDBenutzer", OleDbType.Integer).Value = oleDataReader.GetInt32(0);
                            MaxDatumUTCBeginn = dbSqLCommand.ExecuteScalar().ToString();
                            // Only the first 10 characters of the value's text are kept and then
                            // parsed by Convert.ToDateTime with the current culture. With a
                            // 10-character date format this drops the time of day, so only dates
                            // are compared.
                            if (MaxDatumUTCBeginn.Length > 10)
                            {
                                MaxDatumUTCBeginn = MaxDatumUTCBeginn.Substring(0, 10);
                            }
                            // Empty text, as produced by MAX over no rows, becomes
                            // DateTime.MinValue.
                            max_DatumUTCBeginn = !MaxDatumUTCBeginn.IsNullOrEmpty() ? Convert.ToDateTime(MaxDatumUTCBeginn) : DateTime.MinValue;
                        }


                        strSQLRestAndWork = "SELECT Max(DZUTC_Copy) FROM Taetigkeit WHERE FK_IDBenutzer=?";
                        using (OleDbCommand dbSqLCommand = new OleDbCommand())
                        {
                            dbSqLCommand.Connection = db.Connection;
                            dbSqLCommand.CommandText = strSQLRestAndWork;
                            dbSqLCommand.Parameters.Add("@FK_IDBenutzer", OleDbType.Integer).Value = oleDataReader.GetInt32(0);
                            MaxDZUTC_Copy = dbSqLCommand.ExecuteScalar().ToString();
                            if (MaxDZUTC_Copy.Length > 10)
                            {
                                MaxDZUTC_Copy = MaxDZUTC_Copy.Substring(0, 10);
                            }
                            // Same truncation and empty-text handling as for the Fahrzeug date.
                            max_DZUTC_Copy = !MaxDZUTC_Copy.IsNullOrEmpty() ? Convert.ToDateTime(MaxDZUTC_Copy) : DateTime.MinValue;
                        }

                        // A user with no Fahrzeug date fails. A user with no Taetigkeit date
                        // (MinValue) passes as long as a Fahrzeug date exists. Example: newest
                        // Fahrzeug day 5 and newest Taetigkeit day 7 gives false.
                        if (max_DatumUTCBeginn < max_DZUTC_Copy || max_DatumUTCBeginn == DateTime.MinValue)
                        {
                            logger.Warn("There are more importet Days in Fahrzeug than in Tätigkeit.");
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw;
            }
            finally
            {
                if (db != null && db.Connection != null && db.Connection.State != 0)
                {
                    db.Connection.Close();
                }
            }
        }

        /// <summary>
        /// A single NLog logger for the class, shared by all its static and instance methods.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
    }
}
