/*
 * Keeps the records of the Access-style table Sondertag as observable SpecialDay objects and
 * validates their time fields. Times are held as "HH:mm" strings: CreateInstance formats TimeSpans
 * into them, and Save and Update parse them back before binding positional OleDb parameters. The
 * Load overloads build a SELECT from optional user and date filters, fill a DataSet and turn each
 * row into an item through CreateInstance. The delete methods and SyncHolidayDaysByUserId remove
 * and re-insert rows by id, series or user. Load, LoadByHolidayDayID and the deletes may close
 * Database.Connection in a finally block, while Save, Update, UpdateByHolidayDayID, SaveHolidayDay
 * and the GetMax methods use it as they find it. The indexer and IsValid run validators that can
 * rewrite the other time string.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.Data.OleDb;
using NLog;
using WelleRex.Models.Content.HolidayModel;
using System.Globalization;
using System.Text.RegularExpressions;
using WelleRex.Properties;
using System.Diagnostics;
using WelleRex.Models;

#endregion Using Directives

namespace WelleRex.Models.Content.SpecialDayModel
{
    public class SpecialDay : SpecialDayBase
    {
        #region Fields

        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Names that IsValid checks and GetValidationError accepts; any other name yields null. A
        /// name added here also needs a case in the switch of GetValidationError, or Debug.Fail is
        /// hit.
        /// </summary>
        private static readonly string[] ValidatedProperties = new string[] { "StartTimeString", "EndTimeString", "DurationString"};

        private DateTime _startDate;
        private DateTime _endDate;
        /// <summary>
        /// No member of this class assigns _startTime, _endTime or _duration. They therefore stay
        /// at TimeSpan.Zero, and that is what StartTime, EndTime and Duration return when their
        /// string fails validation.
        /// </summary>
        private TimeSpan _startTime;
        private TimeSpan _endTime;
        private TimeSpan _duration;
        /// <summary>
        /// The three strings are the editable source of the times: the TimeSpan properties are
        /// derived from them, and Save and Update parse them.
        /// </summary>
        private string _startTimeString;
        private string _endTimeString;
        private string _durationString;
        private bool _isFullDay = false;
        /// <summary>
        /// No method here reads IsActive from the database or writes it there.
        /// </summary>
        private bool _isActive = true;
        private long _specialDayTypeID = 0;
        /// <summary>
        /// Load does not fill this, so loaded items keep the empty string.
        /// </summary>
        private string _specialDayTypeName = String.Empty;

        #endregion Fields

        #region Methoden

        #region Static methodes

        /// <summary>
        /// Creates a instance of this class
        /// </summary>
        /// <param name="id"></param>
        /// <param name="userID"></param>
        /// <param name="holidayID"></param>
        /// <param name="specialDayTypeID"></param>
        /// <param name="startDate"></param>
        /// <param name="startTime"></param>
        /// <param name="endDate"></param>
        /// <param name="endTime"></param>
        /// <param name="duration"></param>
        /// <param name="comment"></param>
        /// <returns>SpecialDay</returns>
        public static SpecialDay CreateInstance(long id, long userID, long holidayID, long specialDayTypeID, DateTime startDate, TimeSpan startTime, DateTime endDate, TimeSpan endTime, TimeSpan duration, bool isFullDay, long seriesIndex, string comment)
        {
            // Each TimeSpan is added to the default DateTime (midnight of the first day) and
            // formatted as clock time, so 8h30m becomes "08:30". A span of 25 hours rolls into the
            // next day and shows as "01:00", because only the time of day is kept. A negative span
            // would place the result before DateTime.MinValue and throw. In a custom format the
            // ':' is the culture's time separator.
            SpecialDay item = new SpecialDay
            {
                ID = id,
                UserID = userID,
                HolidayID = holidayID,
                SpecialDayTypeID = specialDayTypeID,
                StartDate = startDate,
                StartTimeString = (new DateTime()).Add(startTime).ToString("HH:mm", CultureInfo.CurrentCulture),
                EndDate = endDate,
                EndTimeString = (new DateTime()).Add(endTime).ToString("HH:mm", CultureInfo.CurrentCulture),
                DurationString = (new DateTime()).Add(duration).ToString("HH:mm", CultureInfo.CurrentCulture),
                IsFullDay = isFullDay, SeriesIndex = seriesIndex,
                Comment = comment
            };
            return item;
        }

        /// <summary>
        /// reads the max(ID) from db
        /// </summary>
        /// <returns>long</returns>
        public static long GetMaxID()
        {
            // ExecuteReader needs an open connection, and this method neither opens nor closes it.
            // Save calls it right after its insert on the same connection.
            using (var cmd = new OleDbCommand())
            {
                cmd.Connection = Database.Connection;
                cmd.CommandText = @"SELECT MAX (IDSondertag) FROM Sondertag";
                using (OleDbDataReader dataReader = cmd.ExecuteReader())
                {
                    // On an empty table MAX returns a database null, and -1 is returned.
                    if (dataReader.Read() && !dataReader.IsDBNull(0))
                    {
                        // Convert.ToInt64 accepts whatever numeric type the provider returns for
                        // the key column.
                        return Convert.ToInt64(dataReader.GetValue(0));
                    }
                    else
                    {
                        logger.Info("Max Wert von IDSondertag konnte nicht ausgelesen werden. Command: {0}", cmd.CommandText); 
                    }
                }
            }
            // Reached when the reader yields no row or a database null.
            return -1;
        }

        /// <summary>
        /// reads the max(SerieID) from db
        /// </summary>
        /// <returns>long</returns>
        public static long GetMaxSerieID()
        {
            // Unlike GetMaxID, this method has no DBNull check. The 'as int?' cast turns any value
            // that is not a boxed Int32 into 0, including a DBNull from an empty table or a Single
            // or Double returned for the column.
            using (var cmd = new OleDbCommand())
            {
                cmd.Connection = Database.Connection;
                cmd.CommandText = @"SELECT MAX (Serienelement) FROM Sondertag";
                using (OleDbDataReader dataReader = cmd.ExecuteReader())
                {
                    if (dataReader.Read())
                    {
                        return dataReader.GetValue(0) as int? ?? default(int);
                    }
                    else
                    {
                        logger.Info("Max Wert von Serienelement konnte nicht ausgelesen werden. Command: {0}", cmd.CommandText);
                    }
                }
            }
            // Reached only when the reader yields no row at all.
            return -1;
        }

        #endregion Static methodes
        
        #region methods

        /// <summary>
        /// Insert this SpecialDay in DB table Sondertag
        /// </summary>
        /// <returns></returns>
        public int Save()
        {
            using (var cmd = new OleDbCommand())
            {
                // convert string times to timespan
                TimeSpan start = (string.IsNullOrEmpty(StartTimeString)) ? new TimeSpan(0) : Convert.ToDateTime(StartTimeString.Trim()).TimeOfDay;
                TimeSpan end = (string.IsNullOrEmpty(EndTimeString)) ? new TimeSpan(0) : Convert.ToDateTime(EndTimeString.Trim()).TimeOfDay;
                TimeSpan dura = (string.IsNullOrEmpty(DurationString)) ? new TimeSpan(0) : Convert.ToDateTime(DurationString.Trim()).TimeOfDay;
                // OleDb binds '?' placeholders by position, not by name. The Parameters.Add calls
                // below must stay in exactly the column order of this list.
                string commandString = "INSERT INTO Sondertag ( IDBenutzer, IDFeiertag, IDSondertagArt, Datum, Beginn, Ende, Dauer, GanzerTag, Serienelement, Bemerkung ) VALUES (?,?,?,?,?,?,?,?,?,?)";

                cmd.Connection = Database.Connection;

                cmd.Parameters.Add("@IDBenutzer", OleDbType.BigInt).Value = UserID;
                // A HolidayID of 0 or -1 is stored as NULL. Load turns a NULL back into -1,
                // because DBNull.ToString() is empty.
                if (HolidayID > 0)
                {
                    cmd.Parameters.Add("@IDFeiertag", OleDbType.BigInt).Value = HolidayID;
                }
                else
                {
                    cmd.Parameters.Add("@IDFeiertag", OleDbType.BigInt).Value = System.DBNull.Value;
                }
                cmd.Parameters.Add("@IDSondertagArt", OleDbType.BigInt).Value = SpecialDayTypeID;
                // Only StartDate is stored; EndDate is not persisted, and Load sets it equal to
                // Datum.
                cmd.Parameters.Add("@Datum", OleDbType.Date).Value = StartDate;
                cmd.Parameters.Add("@Beginn", OleDbType.DBTime).Value = start;
                cmd.Parameters.Add("@Ende", OleDbType.DBTime).Value = end;
                cmd.Parameters.Add("@Dauer", OleDbType.DBTime).Value = dura;
                cmd.Parameters.Add("@GanzerTag", OleDbType.Boolean).Value = IsFullDay;
                cmd.Parameters.Add("@Serienelement", OleDbType.Single).Value = SeriesIndex;
                // A null Comment becomes a database NULL; Load later reads a NULL back as an empty
                // string.
                cmd.Parameters.Add("@Bemerkung", OleDbType.VarChar).Value = (object)Comment ?? System.DBNull.Value;

                try
                {
                    cmd.CommandText = commandString;
                    cmd.ExecuteNonQuery();
                    cmd.Parameters.Clear();

                    // The highest IDSondertag in the table is taken as the key of the row just
                    // inserted. This relies on no other insert landing between the two statements.
                    ID = GetMaxID();
                    return 1;
                }
                #region Exception Handling
                catch (OleDbException ex)
                {
                    //  -2147467259	1	A deadlock occurred while trying to
                    // lock the Jet database file.Please wait and then try the
                    //  operation again
                    if (ex.ErrorCode != -2147467259)
                    {
                        logger.Error(ex);
                    }
                    return -1;
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                    return -1;
                }
                #endregion
            }
        }
        
        /// <summary>
        /// Returns all SpecialDays
        /// </summary>
        /// <param name="idUser">if not spezified, all SpecialDays from any User be readed.</param>
        /// <returns></returns>
        public static List<SpecialDay> Load(long idUser)
        {
            // Closes the connection afterwards and applies no date filter.
            return Load(idUser, true);
        }

        /// <summary>
        /// Returns all SpecialDays
        /// </summary>
        /// <param name="idUser">if not spezified, all SpecialDays from any User be readed.</param>
        /// <returns></returns>
        public static List<SpecialDay> Load(long idUser, bool doCloseDB)
        {
            return Load(idUser, null, null, doCloseDB);
        }

        /// <summary>
        /// Returns all SpecialDays
        /// </summary>
        /// <param name="idUser">if not spezified, all SpecialDays from any User be readed.</param>
        /// <returns></returns>
        public static List<SpecialDay> Load(long idUser, DateTime? startDate, DateTime? endDate, bool doCloseDB)
        {
            // An example filter: with idUser 5 and only endDate set, the clause becomes "WHERE
            // ((ST.IDBenutzer=5) AND (ST.Datum <= DateSerial(yyyy,MM,dd))) ", where the date is
            // written as year, month and day for the database's DateSerial function.
            string selectCommand = "SELECT ST.IDSondertag, ST.IDBenutzer, ST.IDFeiertag, ST.IDSondertagArt, ST.Datum, ST.Beginn, ST.Ende, ST.Dauer, ST.GanzerTag, ST.Serienelement, ST.Bemerkung FROM Sondertag AS ST ";
            string whereTerm = "WHERE (";
            string orderbyTerm = "ORDER BY ST.Serienelement, ST.Datum, ST.Beginn";
            string connectTerm = string.Empty;
            bool actionOnCommandString = false;

            // A negative idUser, such as -1, drops the user condition, so every user's rows are
            // loaded.
            if (idUser >= 0)
            {
                whereTerm = whereTerm + "(ST.IDBenutzer=" + idUser.ToString() + ")";
                actionOnCommandString = true;
            }
            
            if (startDate != null)
            {
                // " AND" is put in front only when an earlier condition exists, so the first
                // condition stands alone inside the opening parenthesis.
                connectTerm = (actionOnCommandString) ? " AND" : "";
                whereTerm += string.Format("{0} (ST.Datum >= DateSerial(" + startDate.Value.ToString("yyyy,MM,dd") + "))", connectTerm);
                    actionOnCommandString = true;
            }

            if (endDate != null)
            {
                connectTerm = (actionOnCommandString) ? " AND" : "";
                whereTerm += string.Format("{0} (ST.Datum <= DateSerial(" + endDate.Value.ToString("yyyy,MM,dd") + "))", connectTerm); 
                    actionOnCommandString = true;
            }

            // whereTerm beenden
            whereTerm += ") ";

            // alles zusammenfügen
            if (actionOnCommandString)
            {
                // With no condition the clause would be "WHERE () ", which is not valid SQL. The
                // whole clause is therefore appended only when a filter was added.
                selectCommand += whereTerm;
            }
            selectCommand += orderbyTerm;

            // Datenbankverbindung holen
            OleDatabase dbClient = Database;
            // Returns null, not an empty list, when there is no usable database; callers have to
            // handle both cases.
            if (dbClient == null)
            {
                logger.Warn("OleDB is null");
                return null;
            }
            else if (!dbClient.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return null;
            }
            else
            {
                List<SpecialDay> SpecialDayList = null;
                
                try
                {
                    // Fill opens a closed connection itself and closes it again afterwards. A
                    // connection that was already open stays open, which is why the finally block
                    // can close it, depending on doCloseDB.
                    using (OleDbDataAdapter dataAdapter = new OleDbDataAdapter(selectCommand, dbClient.Connection))
                    {
                        using (System.Data.DataSet table = new System.Data.DataSet())
                        {
                            dataAdapter.Fill(table, "SpecialDay");
                            // The table name must match the one given to Fill, or Tables[...]
                            // returns null.
                            using (System.Data.DataTable fillTable = table.Tables["SpecialDay"])
                            {
                                SpecialDay tempSpecialDay = null;
                                SpecialDayList = new List<SpecialDay>();
                                foreach (System.Data.DataRow data in fillTable.Rows)
                                {
                                    // Every column goes through ToString().Trim(). A NULL
                                    // therefore reads as an empty string and maps to -1 for ids
                                    // and the series index, and to zero for times.
                                    long userID = ((data["IDBenutzer"].ToString().Trim().Length == 0) ? -1 : Convert.ToInt64(data["IDBenutzer"].ToString().Trim()));
                                    long holidayID = ((data["IDFeiertag"].ToString().Trim().Length == 0) ? -1 : Convert.ToInt64(data["IDFeiertag"].ToString().Trim()));
                                    long specialDayTypeID = ((data["IDSondertagArt"].ToString().Trim().Length == 0) ? -1 : Convert.ToInt64(data["IDSondertagArt"].ToString().Trim()));
                                    // The time column is formatted with the current culture and
                                    // parsed back by Convert.ToDateTime with the same culture;
                                    // TimeOfDay then drops the date part.
                                    TimeSpan start = ((data["Beginn"].ToString().Trim().Length == 0) ? new TimeSpan(0) : Convert.ToDateTime(data["Beginn"].ToString().Trim()).TimeOfDay);
                                    TimeSpan end = ((data["Ende"].ToString().Trim().Length == 0) ? new TimeSpan(0) : Convert.ToDateTime(data["Ende"].ToString().Trim()).TimeOfDay);
                                    TimeSpan dura = ((data["Dauer"].ToString().Trim().Length == 0) ? new TimeSpan(0) : Convert.ToDateTime(data["Dauer"].ToString().Trim()).TimeOfDay);
                                    long serieIndex = ((data["Serienelement"].ToString().Trim().Length == 0) ? -1 : Convert.ToInt64(data["Serienelement"].ToString().Trim()));
                                    // Datum is passed as both start and end date, so a loaded item
                                    // always has EndDate equal to StartDate. A NULL GanzerTag
                                    // gives an empty string, which Convert.ToBoolean rejects with
                                    // a FormatException.
                                    tempSpecialDay = SpecialDay.CreateInstance(Convert.ToInt64(data["IDSondertag"].ToString().Trim()),
                                                                userID, holidayID, specialDayTypeID,
                                                                Convert.ToDateTime(data["Datum"].ToString().Trim()), start,
                                                                Convert.ToDateTime(data["Datum"].ToString().Trim()), end,
                                                                dura, Convert.ToBoolean(data["GanzerTag"].ToString().Trim()),
                                                                serieIndex,  
                                                                data["Bemerkung"].ToString().Trim());
                                    if (tempSpecialDay == null)
                                    {
                                        continue;
                                    }
                                    SpecialDayList.Add(tempSpecialDay);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                    // Any failure, including a conversion error in a single row, is logged and
                    // passed to the caller; the finally block still runs.
                    throw ex;
                }
                finally
                {
                    // Passing false leaves the connection as it is, so that several calls can
                    // share it before one of them closes it.
                    if (doCloseDB)
                    {
                        if (dbClient != null && dbClient.Connection != null && dbClient.Connection.State != System.Data.ConnectionState.Closed)
                        {
                            dbClient.Connection.Close();
                        }
                    }
                }
                // An empty list means the query ran but matched no rows.
                return SpecialDayList;
            }
        }

        /// <summary>
        /// Returns the first SpecialDay for the HolidayDayId
        /// </summary>
        /// <param name="holidayDayID">SpecialDays be returned an HolidayDayId.</param>
        /// <returns></returns>
        public static SpecialDay LoadByHolidayDayID(long holidayDayID)
        {
            // Uses the same SELECT and row conversion as Load, filtered on IDFeiertag. A negative
            // holidayDayID drops the filter, so the method then returns the first row of the whole
            // table in series, date and start order.
            string selectCommand = "SELECT ST.IDSondertag, ST.IDBenutzer, ST.IDFeiertag, ST.IDSondertagArt, ST.Datum, ST.Beginn, ST.Ende, ST.Dauer, ST.GanzerTag, ST.Serienelement, ST.Bemerkung FROM Sondertag AS ST ";
            string whereTerm = "WHERE (";
            string orderbyTerm = "ORDER BY ST.Serienelement, ST.Datum, ST.Beginn";
            bool actionOnCommandString = false;

            if (holidayDayID >= 0)
            {
                whereTerm = whereTerm + "(ST.IDFeiertag=" + holidayDayID.ToString() + ")";
                actionOnCommandString = true;
            }

            // whereTerm beenden
            whereTerm += ") ";

            // alles zusammenfügen
            if (actionOnCommandString)
            {
                selectCommand += whereTerm;
            }
            selectCommand += orderbyTerm;

            // Datenbankverbindung holen
            OleDatabase dbClient = Database;
            if (dbClient == null)
            {
                logger.Warn("OleDB is null");
                return null;
            }
            else if (!dbClient.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return null;
            }
            else
            {
                List<SpecialDay> SpecialDayList = null;

                try
                {
                    using (OleDbDataAdapter dataAdapter = new OleDbDataAdapter(selectCommand, dbClient.Connection))
                    {
                        using (System.Data.DataSet table = new System.Data.DataSet())
                        {
                            dataAdapter.Fill(table, "SpecialDay");
                            using (System.Data.DataTable fillTable = table.Tables["SpecialDay"])
                            {
                                SpecialDay tempSpecialDay = null;
                                SpecialDayList = new List<SpecialDay>();
                                foreach (System.Data.DataRow data in fillTable.Rows)
                                {
                                    long userID = ((data["IDBenutzer"].ToString().Trim().Length == 0) ? -1 : Convert.ToInt64(data["IDBenutzer"].ToString().Trim()));
                                    long holidayID = ((data["IDFeiertag"].ToString().Trim().Length == 0) ? -1 : Convert.ToInt64(data["IDFeiertag"].ToString().Trim()));
                                    long specialDayTypeID = ((data["IDSondertagArt"].ToString().Trim().Length == 0) ? -1 : Convert.ToInt64(data["IDSondertagArt"].ToString().Trim()));
                                    TimeSpan start = ((data["Beginn"].ToString().Trim().Length == 0) ? new TimeSpan(0) : Convert.ToDateTime(data["Beginn"].ToString().Trim()).TimeOfDay);
                                    TimeSpan end = ((data["Ende"].ToString().Trim().Length == 0) ? new TimeSpan(0) : Convert.ToDateTime(data["Ende"].ToString().Trim()).TimeOfDay);
                                    TimeSpan dura = ((data["Dauer"].ToString().Trim().Length == 0) ? new TimeSpan(0) : Convert.ToDateTime(data["Dauer"].ToString().Trim()).TimeOfDay);
                                    long serieIndex = ((data["Serienelement"].ToString().Trim().Length == 0) ? -1 : Convert.ToInt64(data["Serienelement"].ToString().Trim()));
                                    tempSpecialDay = SpecialDay.CreateInstance(Convert.ToInt64(data["IDSondertag"].ToString().Trim()),
                                                                userID, holidayID, specialDayTypeID,
                                                                Convert.ToDateTime(data["Datum"].ToString().Trim()), start,
                                                                Convert.ToDateTime(data["Datum"].ToString().Trim()), end,
                                                                dura, Convert.ToBoolean(data["GanzerTag"].ToString().Trim()),
                                                                serieIndex,
                                                                data["Bemerkung"].ToString().Trim());
                                    if (tempSpecialDay == null)
                                    {
                                        continue;
                                    }
                                    // Returns the first converted row; the finally block below
                                    // still closes the connection.
                                    return tempSpecialDay;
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
                    // Unlike Load, this method always closes the connection and takes no flag.
                    if (dbClient != null && dbClient.Connection != null && dbClient.Connection.State != System.Data.ConnectionState.Closed)
                    {
                        dbClient.Connection.Close();
                    }
                }
                // Reached when no row matched.
                return null;
            }
        }

        /// <summary>
        /// Synchronize the user holidays with the special days.
        /// </summary>
        /// <param name="userID">the userID for which the holidays should be syncronized.</param>
        /// <returns>succeeded</returns>
        public static bool SyncHolidayDaysByUserId(long userID, HolidayDayCollection days, double fullTimeWorkHours)
        {
            // DeleteByUserId removes only the user's rows linked to a holiday (IDFeiertag > 0);
            // one row per HolidayDay is then inserted. The first failed insert returns false and
            // leaves the rows inserted so far. When the delete step reports false, for example for
            // a negative userID or an invalid database, nothing is inserted and true is returned.
            // Exceptions from the delete propagate.
            if (SpecialDay.DeleteByUserId(userID))
            {
                foreach (HolidayDay d in days)
                {
                    if (!SpecialDay.SaveHolidayDay(userID, d, fullTimeWorkHours)) 
                            return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Insert the holidayDay into the special day list
        /// </summary>
        /// <param name="userID">the id of the user</param>
        /// <param name="day">the day which should be inserted.</param>
        /// <returns></returns>
        public static bool SaveHolidayDay(long userID, HolidayDay day, double fullTimeWorkHours)
        {
            // Writes a holiday as a full-day row with zero start and end time. Its duration is the
            // work hours scaled by the day's share: with 8 hours and a Share of 0.5 the stored
            // duration is 4 hours. The comment column gets day.NameDE.
            using (var cmd = new OleDbCommand())
            {
                TimeSpan start = new TimeSpan(0);
                string commandString = "INSERT INTO Sondertag ( IDBenutzer, IDFeiertag, IDSondertagArt, Datum, Beginn, Ende, Dauer, GanzerTag, Serienelement, Bemerkung ) VALUES (?,?,?,?,?,?,?,?,?,?)";

                cmd.Connection = Database.Connection;

                cmd.Parameters.Add("@IDBenutzer", OleDbType.BigInt).Value = userID;
                cmd.Parameters.Add("@IDFeiertag", OleDbType.BigInt).Value = day.ID;
                // The type id is a fixed value here, not taken from the day.
                cmd.Parameters.Add("@IDSondertagArt", OleDbType.BigInt).Value = 20;
                cmd.Parameters.Add("@Datum", OleDbType.Date).Value = day.Date;
                cmd.Parameters.Add("@Beginn", OleDbType.DBTime).Value = start;
                cmd.Parameters.Add("@Ende", OleDbType.DBTime).Value = start;
                cmd.Parameters.Add("@Dauer", OleDbType.DBTime).Value = TimeSpan.FromHours(fullTimeWorkHours * day.Share);
                cmd.Parameters.Add("@GanzerTag", OleDbType.Boolean).Value = true;
                // Holiday rows get series index 0, so DeleteBySerieId(0) also removes them.
                cmd.Parameters.Add("@Serienelement", OleDbType.Single).Value = 0;
                cmd.Parameters.Add("@Bemerkung", OleDbType.VarChar).Value = day.NameDE;

                try
                {
                    cmd.CommandText = commandString;
                    cmd.ExecuteNonQuery();
                    cmd.Parameters.Clear();

                    return true;
                }
                #region Exception Handling
                catch (OleDbException ex)
                {
                    //  -2147467259	1	A deadlock occurred while trying to
                    // lock the Jet database file.Please wait and then try the
                    //  operation again
                    if (ex.ErrorCode != -2147467259)
                    {
                        logger.Error(ex);
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                }
                #endregion
            }
            // Reached after any caught exception; false is returned whether or not it was logged.
            return false;
        }

        /// <summary>
        /// Updates this SpecialDay in DB table Sondertag
        /// </summary>
        /// <returns></returns>
        public int Update()
        {
            using (var cmd = new OleDbCommand())
            {
                // convert string times to timespan
                TimeSpan start = (string.IsNullOrEmpty(StartTimeString)) ? new TimeSpan(0) : Convert.ToDateTime(StartTimeString.Trim()).TimeOfDay;
                TimeSpan end = (string.IsNullOrEmpty(EndTimeString)) ? new TimeSpan(0) : Convert.ToDateTime(EndTimeString.Trim()).TimeOfDay;
                TimeSpan dura = (string.IsNullOrEmpty(DurationString)) ? new TimeSpan(0) : Convert.ToDateTime(DurationString.Trim()).TimeOfDay;
                string commandString = "UPDATE Sondertag SET Sondertag.IDBenutzer=?, Sondertag.IDFeiertag=?, Sondertag.IDSondertagArt=?, Sondertag.Datum=?, Sondertag.Beginn=?, Sondertag.Ende=?, Sondertag.Dauer=?, Sondertag.GanzerTag=?, Sondertag.Serienelement=?, Sondertag.Bemerkung=? WHERE (Sondertag.IDSondertag=?)";

                cmd.Connection = Database.Connection;

                cmd.Parameters.Add("@IDBenutzer", OleDbType.BigInt).Value = UserID;
                if (HolidayID > 0)
                {
                    cmd.Parameters.Add("@IDFeiertag", OleDbType.BigInt).Value = HolidayID;
                }
                else
                {
                    cmd.Parameters.Add("@IDFeiertag", OleDbType.BigInt).Value = System.DBNull.Value;
                }
                cmd.Parameters.Add("@IDSondertagArt", OleDbType.BigInt).Value = SpecialDayTypeID;
                cmd.Parameters.Add("@Datum", OleDbType.Date).Value = StartDate;
                cmd.Parameters.Add("@Beginn", OleDbType.DBTime).Value = start;
                cmd.Parameters.Add("@Ende", OleDbType.DBTime).Value = end;
                cmd.Parameters.Add("@Dauer", OleDbType.DBTime).Value = dura;
                cmd.Parameters.Add("@GanzerTag", OleDbType.Boolean).Value = IsFullDay;
                cmd.Parameters.Add("@Serienelement", OleDbType.Single).Value = SeriesIndex;
                cmd.Parameters.Add("@Bemerkung", OleDbType.VarChar).Value = (object)Comment ?? System.DBNull.Value;

                // The key goes last because it fills the final '?' in the WHERE clause.
                cmd.Parameters.Add("@IDSondertag", OleDbType.BigInt).Value = ID;

                try
                {
                    cmd.CommandText = commandString;
                    cmd.ExecuteNonQuery();
                    cmd.Parameters.Clear();

                    return 1;
                }
                #region Exception Handling
                catch (OleDbException ex)
                {
                    //  -2147467259	1	A deadlock occurred while trying to
                    // lock the Jet database file.Please wait and then try the
                    //  operation again
                    if (ex.ErrorCode != -2147467259)
                    {
                        logger.Error(ex);
                    }
                    return -1;
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                    return -1;
                }
                #endregion
            }
        }

        /// <summary>
        /// Updates this SpecialDay in DB table Sondertag.
        /// Seaches for the HolidayDayID.
        /// </summary>
        /// <returns></returns>
        public int UpdateByHolidayDayID()
        {
            using (var cmd = new OleDbCommand())
            {
                // Changes every row with this IDFeiertag, for all users, since no user condition
                // is applied. It returns 1 whether or not a row matched, because the affected
                // count is not checked.
                string commandString = "UPDATE Sondertag SET Sondertag.Datum=?, Sondertag.Dauer=?, Sondertag.Bemerkung=? WHERE (Sondertag.IDFeiertag=?)";

                cmd.Connection = Database.Connection;

                cmd.Parameters.Add("@Datum", OleDbType.Date).Value = StartDate;
                // Duration is parsed from DurationString with an exact "HH:mm" format. If that
                // string is invalid, it falls back to _duration, which is zero, rather than
                // throwing.
                cmd.Parameters.Add("@Dauer", OleDbType.DBTime).Value = Duration;
                cmd.Parameters.Add("@Bemerkung", OleDbType.VarChar).Value = (object)Comment ?? System.DBNull.Value;
                cmd.Parameters.Add("@IDFeiertag", OleDbType.BigInt).Value = HolidayID;

                try
                {
                    cmd.CommandText = commandString;
                    cmd.ExecuteNonQuery();
                    cmd.Parameters.Clear();

                    return 1;
                }
                #region Exception Handling
                catch (OleDbException ex)
                {
                    //  -2147467259	1	A deadlock occurred while trying to
                    // lock the Jet database file.Please wait and then try the
                    //  operation again
                    if (ex.ErrorCode != -2147467259)
                    {
                        logger.Error(ex);
                    }
                    return -1;
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                    return -1;
                }
                #endregion
            }
        }

        /// <summary>
        /// delete the special day with idSpecialDay
        /// </summary>
        /// <param name="idSpecialDay"></param>
        /// <returns></returns>
        public static bool Delete(long idSpecialDay)
        {
            // The id is a long concatenated into the SQL, so the text holds only digits. A
            // negative id returns false without touching the database.
            string command = "DELETE Sondertag.* FROM Sondertag ";
            string whereTerm = "WHERE (";
            bool succeeded = false;

            if (idSpecialDay >= 0)
            {
                whereTerm = whereTerm + "(Sondertag.IDSondertag=" + idSpecialDay.ToString() + ")";
            }
            else
            {
                return succeeded;
            }

            // whereTerm beenden
            whereTerm += ") ";
            command += whereTerm;

            // Datenbankverbindung holen
            OleDatabase dbClient = Database;
            if (dbClient == null)
            {
                logger.Warn("OleDB is null");
                return false;
            }
            else if (!dbClient.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return false;
            }
            else
            {
                try
                {
                    using (OleDbCommand cmd = new OleDbCommand())
                    {
                        cmd.Connection = dbClient.Connection;
                        cmd.CommandText = command;
                        // succeeded becomes true once the statement runs, even if no row had that
                        // id.
                        cmd.ExecuteNonQuery();
                        succeeded = true;
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                    throw ex;
                }
                finally
                {
                    if (dbClient != null && dbClient.Connection != null && dbClient.Connection.State != System.Data.ConnectionState.Closed)
                    {
                        dbClient.Connection.Close();
                    }
                }
                return succeeded;
            }
        }

        /// <summary>
        /// Delete the special days of a series
        /// </summary>
        /// <param name="serieID">the id of the series</param>
        /// <returns></returns>
        public static bool DeleteBySerieId(long serieID)
        {
            // Closes the connection afterwards.
            return DeleteBySerieId(serieID, true);
        }

        /// <summary>
        /// Delete the special days of a series
        /// </summary>
        /// <param name="serieID">the id of the series</param>
        /// <returns></returns>
        public static bool DeleteBySerieId(long serieID, bool doCloseDB)
        {
            string command = "DELETE Sondertag.* FROM Sondertag ";
            string whereTerm = "WHERE (";
            bool succeeded = false;

            if (serieID >= 0)
            {
                // Removes every row of the series. Series 0 includes the holiday rows written by
                // SaveHolidayDay.
                whereTerm = whereTerm + "(Sondertag.Serienelement=" + serieID.ToString() + ")";
            }
            else
            {
                return succeeded;
            }

            // whereTerm beenden
            whereTerm += ") ";
            command += whereTerm;

            // Datenbankverbindung holen
            OleDatabase dbClient = Database;
            if (dbClient == null)
            {
                logger.Warn("OleDB is null");
                return false;
            }
            else if (!dbClient.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return false;
            }
            else
            {
                try
                {
                    using (OleDbCommand cmd = new OleDbCommand())
                    {
                        cmd.Connection = dbClient.Connection;
                        cmd.CommandText = command;
                        cmd.ExecuteNonQuery();
                        succeeded = true;
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                    throw ex;
                }
                finally
                {
                    if (doCloseDB)
                    {
                        if (dbClient != null && dbClient.Connection != null && dbClient.Connection.State != System.Data.ConnectionState.Closed)
                        {
                            dbClient.Connection.Close();
                        }
                    }
                }
                return succeeded;
            }
        }

        /// <summary>
        /// Deletes all SpecialDays for the user
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static bool DeleteByUserId(long userId)
        {
            // With holidayDayId -1 only holiday-linked rows are removed. Rows whose IDFeiertag is
            // NULL, which is how Save stores HolidayID 0 or -1, do not satisfy "> 0" and are kept.
            return DeleteByUserId(userId, -1, true);
        }

        /// <summary>
        /// Deletes all SpecialDays for the user with a HolidayDayID greater than -1
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="holidayDayId"></param>
        /// <param name="closeDB"></param>
        /// <returns></returns>
        public static bool DeleteByUserId(long userId, long holidayDayId, bool closeDB)
        {
            // For userId 7 and holidayDayId -1 the statement ends with "WHERE
            // ((Sondertag.IDBenutzer=7) AND (Sondertag.IDFeiertag > 0)) ". With holidayDayId 3 it
            // ends with "... AND (Sondertag.IDFeiertag=3)) ".
            string command = "DELETE Sondertag.* FROM Sondertag ";
            string whereTerm = "WHERE (";
            bool succeeded = false;

            if (userId < 0)
            {
                return succeeded;
            }
            else
            {
                whereTerm = whereTerm + "(Sondertag.IDBenutzer=" + userId.ToString() + ")";
                if (holidayDayId > -1)
                {
                    whereTerm = whereTerm + " AND (Sondertag.IDFeiertag=" + holidayDayId.ToString() + ")";
                }
                else
                {
                    whereTerm += " AND (Sondertag.IDFeiertag > 0)";
                }
            }

            // whereTerm beenden
            whereTerm += ") ";
            command += whereTerm;

            // Datenbankverbindung holen
            OleDatabase dbClient = Database;
            if (dbClient == null)
            {
                logger.Warn("OleDB is null");
                return false;
            }
            else if (!dbClient.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return false;
            }
            else
            {
                try
                {
                    using (OleDbCommand cmd = new OleDbCommand())
                    {
                        cmd.Connection = dbClient.Connection;
                        cmd.CommandText = command;
                        cmd.ExecuteNonQuery();
                        succeeded = true;
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                    throw ex;
                }
                finally
                {
                    if (closeDB)
                    {
                        if (dbClient != null && dbClient.Connection != null && dbClient.Connection.State != System.Data.ConnectionState.Closed)
                        {
                            dbClient.Connection.Close();
                        }
                    }
                }
                return succeeded;
            }
        }

        #endregion methods

        #endregion Methoden

        #region IDataErrorInfo Members

        /// <summary>
        /// Reading an error through this indexer is not side-effect free. It assigns ErrorMessage,
        /// and for the start and end strings it may rewrite the other time string.
        /// </summary>
        public override string this[string propertyName]
        {
            get { return GetValidationError(propertyName); }
        }

        #endregion IDataErrorInfo Members

        #region Properties

        public override long ID { get; set; }

        /// <summary>
        /// Excluded from XML serialization; no method here reads or writes it.
        /// </summary>
        [XmlIgnore()]
        public Guid? ID_GUID { get; set; }

        /// <summary>
        /// UserID and HolidayID raise no change notification, unlike the other stored properties.
        /// </summary>
        public long UserID { get; set; }

        public long HolidayID { get; set; }

        /// <summary>
        /// Notifies only when the value actually changes; the string and date setters below follow
        /// the same pattern.
        /// </summary>
        public long SpecialDayTypeID
        {
            get { return _specialDayTypeID; }
            set
            {
                if (_specialDayTypeID == value)
                    return;
                _specialDayTypeID = value;
                OnPropertyChanged("SpecialDayTypeID");
            }
        }

        public string SpecialDayTypeName
        {
            get { return _specialDayTypeName; }
            set
            {
                if (_specialDayTypeName == value)
                    return;
                _specialDayTypeName = value;
                OnPropertyChanged("SpecialDayTypeName");
            }
        }

        public DateTime StartDate
        {
            get { return _startDate; }
            set
            {
                if (_startDate == value)
                    return;
                _startDate = value;
                OnPropertyChanged("StartDate");
            }
        }

        /// <summary>
        /// Derived from StartTimeString on each read: "07:45" gives 7h45m, while "7:45" fails the
        /// format check and yields the zero fallback.
        /// </summary>
        public TimeSpan StartTime
        {
            get
            {
                if (ValidateHoursMinutesString(StartTimeString) != null) { return _startTime; }
                return DateTime.ParseExact(StartTimeString, "HH:mm", CultureInfo.CurrentCulture).TimeOfDay;
            }
        }

        /// <summary>
        /// The setter does not validate. A value is checked only when GetValidationError or IsValid
        /// runs.
        /// </summary>
        public string StartTimeString
        {
            get { return _startTimeString; }
            set
            {
                if (_startTimeString == value)
                    return;
                _startTimeString = value;
                OnPropertyChanged("StartTimeString");
            }
        }

        public DateTime EndDate
        {
            get { return _endDate; }
            set
            {
                if (_endDate == value)
                    return;
                _endDate = value;
                OnPropertyChanged("EndDate");
            }
        }

        public TimeSpan EndTime
        {
            get
            {
                if (ValidateHoursMinutesString(EndTimeString) != null) { return _endTime; }
                return DateTime.ParseExact(EndTimeString, "HH:mm", CultureInfo.CurrentCulture).TimeOfDay;
            }
        }

        public string EndTimeString
        {
            get { return _endTimeString; }
            set
            {
                if (_endTimeString == value)
                    return;
                _endTimeString = value;
                OnPropertyChanged("EndTimeString");
            }
        }

        /// <summary>
        /// Because the string uses a 24-hour clock format, a duration is limited to 23:59 and
        /// cannot express 24 hours or more.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                if (ValidateHoursMinutesString(DurationString) != null) { return _duration; }
                return DateTime.ParseExact(DurationString, "HH:mm", CultureInfo.CurrentCulture).TimeOfDay;
            }
        }

        public string DurationString
        {
            get { return _durationString; }
            set
            {
                if (_durationString == value)
                    return;
                _durationString = value;
                OnPropertyChanged("DurationString");
            }
        }

        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        public bool IsFullDay
        {
            get { return _isFullDay; }
            set
            {
                _isFullDay = value;
                OnPropertyChanged("IsFullDay");
            }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (_isActive == value)
                    return;
                _isActive = value;
                OnPropertyChanged("IsActive");
            }
        }

        /// <summary>
        /// Load sets this to -1 when the column is NULL.
        /// </summary>
        public long SeriesIndex { get; set; }

        #endregion Properties

        #region Überprüfungen

        #region Validierung

        /// <summary>
        /// Ermittelt Prüft, ob gültige SpecialDay vorhanden sind.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // Stops at the first failing name, so ErrorMessage then holds that error. Earlier
                // checks may already have adjusted the start or end string.
                foreach (string property in ValidatedProperties)
                    if (GetValidationError(property) != null)
                        return false;

                return true;
            }
        }

        /// <summary>
        /// Gibt Fehlermeldung für die spezifizierte Eigenschaft des aktuellen Objekts zurück
        /// </summary>
        /// <param name="propertyName">Eigenschaftsname der zu validierenden Eigenschaft</param>
        /// <returns></returns>
        public override string GetValidationError(string propertyName)
        {
            // Names outside the list return null without touching ErrorMessage.
            if (Array.IndexOf(ValidatedProperties, propertyName) < 0)
                return null;

            string error = null;

            switch (propertyName)
            {
                case "StartTimeString":
                    error = ValidateSelectedStartTime();
                    break;

                case "EndTimeString":
                    error = ValidateSelectedEndTime();
                    break;

                case "DurationString":
                    error = ValidateHoursMinutesString(this.DurationString);
                    break;

                default:
                    // Reached only if a name is added to ValidatedProperties without a matching
                    // case.
                    Debug.Fail("Unerwartete SpecialDay-Eigenschaft soll validiert werden: " + propertyName);
                    break;
            }

            // ErrorMessage always reflects the most recent check, and a valid value clears it to
            // null.
            ErrorMessage = error;
            return error;
        }

        /// <summary>
        /// validates the string for correct time format
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string ValidateHoursMinutesString(string value)
        {
            // Requires exactly two hour digits from 00 to 23, a colon and two minute digits from
            // 00 to 59, with nothing after them: "08:30" and "23:59" pass, while "8:30", "24:00"
            // and "08:30 " fail.
            string expr = @"^([0-1]\d|2[0-3]):([0-5]\d)\z";

            if (Base.IsStringMissing(value) || !Regex.IsMatch(value, expr, RegexOptions.IgnoreCase))
            {
                return Resources.MsgValidationHoursMinutesFormatIncorrect;
            }
            return null;

        }

        /// <summary>
        /// validates the string for correct selected StartTime
        /// </summary>
        /// <returns></returns>
        private string ValidateSelectedStartTime()
        {
            string checkStartTimeString = ValidateHoursMinutesString(StartTimeString);
            if (string.IsNullOrEmpty(checkStartTimeString))
            {
                // Example: start "10:00" and end "09:00" sets the end to "10:00". The change only
                // happens when both strings are valid, so an invalid end is never overwritten. The
                // assignment raises PropertyChanged for EndTimeString, which can trigger its
                // validation in turn.
                if (StartTime > EndTime && string.IsNullOrEmpty(ValidateHoursMinutesString(EndTimeString)))
                {
                    // correct the endtime to fix start error
                    EndTimeString = StartTimeString;
                }
            }
            return checkStartTimeString;
        }

        /// <summary>
        /// validates the string for correct selected EndTime
        /// </summary>
        /// <returns></returns>
        private string ValidateSelectedEndTime()
        {
            string checkEndTimeString = ValidateHoursMinutesString(EndTimeString);
            if (string.IsNullOrEmpty(checkEndTimeString))
            {
                // Mirror of the start check: end "07:00" with start "08:00" moves the start to
                // "07:00". Either way, start and end end up equal rather than reversed.
                if (EndTime < StartTime && string.IsNullOrEmpty(ValidateHoursMinutesString(StartTimeString)))
                {
                    // correct the StartTime to fix end error
                    StartTimeString = EndTimeString;
                }
            }
            return checkEndTimeString;
        }

        #endregion Validierung

        #endregion Überprüfungen
    }

    /// <summary>
    /// Adds to BaseModelData the abstract key that SpecialDay overrides and the free-text Comment
    /// shared by special days.
    /// </summary>
    public abstract class SpecialDayBase : BaseModelData
    {
        protected SpecialDayBase() { }

        /// <summary>
        /// The Key (DB-ID) in the DB-Table
        /// </summary>
        public abstract long ID { get; set; }

        /// <summary>
        /// Save and Update write a null Comment as a database NULL.
        /// </summary>
        public string Comment { get; set; }
    }
}
