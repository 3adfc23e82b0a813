/*
 * Reads rows of the Taetigkeit table, joined to Einlesung through FK_IDEinlesung, into Activity
 * objects and writes them back through OleDb. Reads build SQL with DateSerial bounds on DZUTC_Copy
 * or DZLokal_Copy, chosen by the report time. They can pad empty days with the activity in force
 * before that day, or insert midnight entries through FillActivityCollection. Writes update the
 * copy columns of one or many rows, insert a card row or a user-added row, or delete rows by ID or
 * by date. Each database method takes the shared Database from BaseModelData and returns early
 * when it is null or not valid. Update, Delete, DeleteRecs, GetActivitiesDates and LoadActivities
 * close the connection in a finally block; the Save methods neither open nor close it and rely on
 * it already being open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using WelleRex.Properties;

namespace WelleRex.Models
{
    /// <summary>
    /// One activity entry with a card part (the *_Card columns) and an editable copy part (the
    /// *_Copy columns). Only TatArtID and CopyState raise OnPropertyChanged; every other property
    /// is a plain auto-property.
    /// </summary>
    public class Activity : BaseModelData
    {
        /// <summary>
        /// Shared by all instances and by the static loaders and delete methods.
        /// </summary>
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Filled from FK_IDEinlesung by LoadActivities through Convert.ToInt16, so an import ID
        /// above 32767 makes the load throw. SaveNewActivity writes it back as FK_IDEinlesung.
        /// </summary>
        public long ImportID { get; set; }

        /// <summary>
        /// Aktueller Wert des Datum-Feldes der Aktivität.
        /// </summary>
        public DateTime Datum { get; set; }

        /// <summary>
        /// Aktueller Wert des Zeit-Feldes der Aktivität.
        /// </summary>
        public DateTime Zeit { get; set; }

        /// <summary>
        /// Der Aktuelle Wert der Aktivität.
        /// </summary>
        public Base.ActivityStatus TatArt { get; set; }

        /// <summary>
        /// Local time minus UTC as read from a row. For example, DZLokal_Copy 10:30 and DZUTC_Copy
        /// 08:30 give 2 hours. Update and SaveNewActivity subtract it in Lokal mode to turn a local
        /// Zeit back into UTC.
        /// </summary>
        public TimeSpan TimeZoneOffset { get; set; }

        private int _tatArtID;

        /// <summary>
        /// Der Aktuelle Wert der Aktivität.
        /// </summary>
        public int TatArtID
        {
            get { return _tatArtID; }
            set
            {
                // Returning on an unchanged value keeps bound listeners from getting a
                // notification when nothing changed.
                if (_tatArtID == value) return;
                _tatArtID = value;
                OnPropertyChanged("TatArtID");
            }
        }

        /// <summary>
        /// Das aktuelle Zeitformat zu erstellung des Reportes
        /// </summary>
        public Base.ReportTime TimeFormat { get; set; }

        /// <summary>
        /// Der Wert des ActivityStatus vor der Bearbeitung.
        /// </summary>
        public Base.ActivityStatus TatArtOrgin { get; set; }

        /// <summary>
        /// Der Wert des ActivityStatus vor der Bearbeitung.
        /// </summary>
        public int TatArtOrginID { get; set; }

        /// <summary>
        /// Save writes this text into the FuehrungsStatus columns, which are typed Integer, so a
        /// non-empty value has to be numeric. An empty or null value is written as DBNull.
        /// </summary>
        public string FStat { get; set; }

        /// <summary>
        /// Filled from Kartenstatus_Copy on load. Save writes it to both Kartenstatus_Card and
        /// Kartenstatus_Copy.
        /// </summary>
        public byte KStat { get; set; }

        /// <summary>
        /// Follows the same rule as FStat for the Steckplatz columns: empty becomes DBNull,
        /// anything else must convert to an integer.
        /// </summary>
        public string Platz { get; set; }

        /// <summary>
        /// Key of the row (IDTaten) that Update and Delete target. LoadActivities sets it only when
        /// bCompleteActivities is false, so otherwise it stays 0 from Reset.
        /// </summary>
        public int RecID { get; set; }

        public TimeSpan Delta24 { get; set; }

        public TimeSpan Delta { get; set; }

        /// <summary>
        /// Tag, Monat and Jahr are copied from Zeit after loading, so they refer to the day in the
        /// chosen report time, not necessarily in UTC.
        /// </summary>
        public int Tag { get; set; }

        public int Monat { get; set; }

        public int Jahr { get; set; }

        /// <summary>
        /// The initial 4 never survives construction, because Reset sets CopyState to 0 through the
        /// setter and raises one CopyState notification.
        /// </summary>
        private int _copyState = 4;

        /// <summary>
        /// Stored in StateOfCopy. Update writes it as TinyInt, Save and SaveNewActivity as Integer.
        /// </summary>
        public int CopyState
        {
            get { return _copyState; }
            set
            {
                if (_copyState == value) return;
                _copyState = value;
                OnPropertyChanged("CopyState");
            }
        }

        public long OdoMeterValueMidnight { get; set; }

        /// <summary>
        /// Written to FK_IDBenutzer only when the Taetigkeit table actually has that column, which
        /// the Save methods check in the schema.
        /// </summary>
        public int FK_UserID { get; set; }

        /// <summary>
        /// Every write cuts this value to whole minutes. LoadActivities reads it only in the Pro
        /// edition and only when it is not DBNull.
        /// </summary>
        public DateTime LastModified { get; set; }

        public string Comment { get; set; }

        /// <summary>
        /// Read and written only when Base.IsPro is set; otherwise the column is not part of any
        /// SQL in this class.
        /// </summary>
        public int FK_SondertagArtID { get; set; }

        /// <summary>
        /// Of the *_Copy properties, only FStat_Copy and Platz_Copy are filled here, by
        /// LoadActivities. The date, TatArtID and KStat copies are not set by any method in this
        /// class.
        /// </summary>
        public DateTime DateUTC_Copy { get; set; }

        public DateTime DateLocal_Copy { get; set; }

        public byte TatArtID_Copy { get; set; }

        public string FStat_Copy { get; set; }

        public byte KStat_Copy { get; set; }

        public string Platz_Copy { get; set; }

        /// <summary>
        /// Backing list for ValidationStates, created on first read and then kept for the life of
        /// the instance.
        /// </summary>
        private List<ValidationState> _validationStates;

        /// <summary>
        /// The three selectable states in display order work, rest, standby, with IDs 2, 0 and 1.
        /// The ID, not the position, is what matches a TatArtID.
        /// </summary>
        public List<ValidationState> ValidationStates
        {
            get
            {
                return _validationStates ?? (_validationStates = new List<ValidationState>
                {
                    new ValidationState {ID = 2, Name = Resources.CaptionWork},
                    new ValidationState {ID = 0, Name = Resources.CaptionRest},
                    new ValidationState {ID = 1, Name = Resources.CaptionStandBy},
                });
            }
        }

        /// <summary>
        /// Runs Reset so every new instance starts from the same defined values, including
        /// CopyState 0 rather than the field initializer.
        /// </summary>
        public Activity()
        {
            Reset();
        }

        /// <summary>
        /// Sets rest status, empty strings and zero values. Loaders that skip DBNull columns, and
        /// the Save methods that test Comment, FStat or Platz for empty, therefore always see a
        /// defined value.
        /// </summary>
        private void Reset()
        {
            Datum = new DateTime();
            Zeit = new DateTime();
            TatArt = Base.ActivityStatus.Ruhe;
            FStat = string.Empty;
            KStat = 0;
            Platz = string.Empty;
            TatArt = Base.ActivityStatus.Ruhe;
            TatArtOrgin = Base.ActivityStatus.Ruhe;
            RecID = 0;
            Delta24 = new TimeSpan();
            Delta = new TimeSpan();
            Tag = 0;
            Monat = 0;
            Jahr = default(short);
            CopyState = 0;
            Comment = string.Empty;
            LastModified = new DateTime();
        }

        /// <summary>
        /// Aktualisiert den Datensatz in der Datenbank.
        /// </summary>
        public void Update()
        {
            // A missing or invalid database only logs a warning and returns, so the caller cannot
            // tell a skipped update from a successful one.
            var oleDB = Database;
            if (oleDB == null)
            {
                logger.Warn("OleDB is null");
                return;
            }
            if (!oleDB.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return;
            }

            try
            {
                // Writes only the editable columns (StateOfCopy, Taetigkeit_Copy and, in Pro,
                // comment, LastModified, special-day type and both copy times) of the row whose
                // IDTaten equals RecID.
                using (var command = new OleDbCommand())
                {
                    command.Connection = oleDB.Connection;
                    if (command.Connection == null)
                        logger.Warn("Connection is null");

                    try
                    {
                        logger.Trace("Execute update");
                        //wird im Lokale-Modus beim Update im Editfenster der Zeitwert offestbereinigt, wird er beim speichern mit der neuen Time um den Offsetwert UTC - LZ erhöht. Also hier die Zeit,die dann wieder beim speichern um den Wert EIns-UTC erhöht werden würde.
                        if (TimeFormat == Base.ReportTime.Lokal)
                        {
                            // Zeit itself is changed, so after the call the object holds UTC time.
                            // For example, local 10:00 with a 2-hour offset becomes 08:00. In UTC
                            // mode the value is used unchanged.
                            Zeit = Zeit - TimeZoneOffset;
                        }
                        // Only date, hour and minute are kept, which drops seconds and
                        // milliseconds, so 08:30:45 becomes 08:30.
                        DateTime dateForDwLokal = new DateTime(Zeit.Year, Zeit.Month, Zeit.Day, Zeit.Hour, Zeit.Minute, 0);
                        // OleDb binds ? placeholders by position, not by name. The Parameters.Add
                        // calls below must therefore follow the order of the ? marks: two base
                        // values, the five Pro values, and IDTaten last.
                        command.CommandText = "UPDATE Taetigkeit SET Taetigkeit.StateOfCopy = ?,Taetigkeit.Taetigkeit_Copy = ?";
                        if (Base.IsPro)
                        {
                            command.CommandText += ", Taetigkeit.Bemerkung = ?,Taetigkeit.LastModified = ?,Taetigkeit.FK_SondertagArtID = ?, Taetigkeit.DZUTC_Copy = ?, Taetigkeit.DZLokal_Copy = ? ";
                        }
                        command.CommandText += "WHERE (Taetigkeit.IDTaten = ?)";
                        command.Parameters.Add("@StateOfCopy", OleDbType.TinyInt).Value = CopyState;
                        // TatArtID is sent as TinyInt, so it has to fit the database's tiny
                        // integer column.
                        command.Parameters.Add("@Taetigkeit_Copy", OleDbType.TinyInt).Value = TatArtID;
                        if (Base.IsPro)
                        {
                            command.Parameters.Add("@Bemerkung", OleDbType.VarChar).Value = Comment;
                            // LastModified is cut to whole minutes, like the activity time.
                            command.Parameters.Add("@LastModified", OleDbType.Date).Value =
                                new DateTime(LastModified.Year, LastModified.Month, LastModified.Day, LastModified.Hour, LastModified.Minute, 0);
                            command.Parameters.Add("@FK_SondertagArtID", OleDbType.Integer).Value = FK_SondertagArtID;

                            // DZUTC_Copy receives the UTC minute value. ToLocalTime treats this
                            // DateTime of unspecified kind as UTC, so 08:30 on a machine at UTC+2
                            // stores 10:30 in DZLokal_Copy.
                            command.Parameters.Add("@DZUTC_Copy", OleDbType.Date).Value = dateForDwLokal;
                            command.Parameters.Add("@DZLokal_Copy", OleDbType.Date).Value = dateForDwLokal.ToLocalTime();
                        }
                        // Bound last because the WHERE clause holds the final placeholder.
                        command.Parameters.Add("@IDTaten", OleDbType.BigInt).Value = RecID;
                        logger.Trace("Execute Update. Command: {0}", command.CommandText);
                        try
                        {
                            // Opens the shared connection only when it is closed or broken; the
                            // outer finally closes it again in either case.
                            if (command.Connection != null && (command.Connection.State == ConnectionState.Closed || command.Connection.State == ConnectionState.Broken))
                            {
                                logger.Trace("Connection closed");
                                command.Connection.Open();
                                logger.Trace("Connection open");
                            }
                            // The affected-row count is not used, so an update that matches no row
                            // still counts as done.
                            if (command.ExecuteNonQuery() > 0)
                            {
                            }
                        }
                        catch (OleDbException ex)
                        {
                            // This HRESULT is the provider's generic error (E_FAIL). It is logged
                            // as a warning meaning the data was already imported, and every
                            // other OleDb error is logged as an error; both are then rethrown.
                            if (ex.ErrorCode == -2147467259)
                                logger.Warn("Daten bereits eingelesen");
                            else
                                logger.Error(ex);
                            // After logging, the exception passes to the outer catch, which logs
                            // it a second time and throws it on to the caller.
                            throw;
                        }
                        logger.Trace("Update completed");
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex);
                        throw ex;
                    }
                }
            }
            finally
            {
                // Closes the shared connection even if it was already open before Update was
                // called, so later callers must be ready to reopen it.
                if (oleDB.Connection != null && oleDB.Connection.State != ConnectionState.Closed)
                    oleDB.Connection.Close();
            }
        }

        /// <summary>
        /// Updates StateOfCopy and Taetigkeit_Copy for each row of the table, reading the columns
        /// by position: 0 is IDTaten, 1 StateOfCopy, 2 Taetigkeit_Copy. Returns true if at least
        /// one statement changed a row. An empty table, or a missing or invalid database, gives
        /// false.
        /// </summary>
        public bool Update(DataTable table)
        {
            bool result = false;
            var oleDB = Database;
            if (oleDB == null)
            {
                logger.Warn("OleDB is null");
                return false;
            }
            if (!oleDB.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return false;
            }

            try
            {
                using (var command = new OleDbCommand())
                {
                    command.Connection = oleDB.Connection;

                    try
                    {
                        // One command object is reused for all rows. An OleDb error on one row is
                        // only logged and the loop moves on to the next row.
                        foreach (DataRow row in table.Rows)
                        {
                            command.CommandText = "UPDATE Taetigkeit SET Taetigkeit.StateOfCopy = ?, Taetigkeit.Taetigkeit_Copy = ? WHERE (Taetigkeit.IDTaten = ?)";
                            // Clearing is required because the command is reused. Without it the
                            // parameters of earlier rows would pile up and shift the positional
                            // binding.
                            command.Parameters.Clear();
                            command.Parameters.AddWithValue("@StateOfCopy", row.ItemArray.GetValue(1));
                            command.Parameters.AddWithValue("@Taetigkeit_Copy", row.ItemArray.GetValue(2));
                            // AddWithValue infers the OleDb type from each cell's runtime type.
                            // IDTaten is added last so it binds to the WHERE placeholder.
                            command.Parameters.AddWithValue("@IDTaten", row.ItemArray.GetValue(0));
                            try
                            {
                                if (command.Connection.State == ConnectionState.Closed || command.Connection.State == ConnectionState.Broken)
                                {
                                    logger.Trace("Connection closed");
                                    command.Connection.Open();
                                    logger.Trace("Connection open");
                                }
                                if (command.ExecuteNonQuery() > 0)
                                {
                                    // Once set, a later failing row does not reset this flag, so
                                    // true means at least one row was written, not that all were.
                                    result = true;
                                }
                            }
                            catch (OleDbException ex)
                            {
                                // The generic provider error code is taken as data already
                                // imported and only warned about; any other OleDb error is logged
                                // as an error. In both cases the loop continues.
                                if (ex.ErrorCode == -2147467259)
                                    logger.Warn("Daten wurden bereits eingelesen");
                                else
                                    logger.Error(ex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any non-OleDb failure ends the whole loop and reports false, even if
                        // earlier rows were already written.
                        logger.Error(ex);
                        result = false;
                    }
                }
            }
            finally
            {
                if (oleDB.Connection != null && oleDB.Connection.State != ConnectionState.Closed)
                    oleDB.Connection.Close();
            }

            return result;
        }

        /// <summary>
        /// Lädt alle Aktivitätsdaten die sich in der Datenbank befindet.
        /// </summary>
        /// <param name="userID">Die Id des Benutzers.</param>
        /// <param name="reportTime"></param>
        /// <returns>Alle Aktivitäten die sich in der Datenbank befinden.</returns>
        public static ActivityCollection LoadActivities(int userID, Base.ReportTime reportTime)
        {
            // The default DateTime means no start bound, so all of the user's activities are
            // loaded. bCompleteActivities true leaves RecID at 0.
            return LoadActivities(userID, reportTime, new DateTime(), true);
        }

        /// <summary>
        /// Lädt alle Aktivitätsdaten die sich in der Datenbank befindet.
        /// </summary>
        /// <param name="userID">Die Id des Benutzers.</param>
        /// <param name="reportTime"></param>
        /// <param name="startDate">Lade Datensätze ab (ohne Uhrzeit)</param>
        /// <param name="bCompleteActivities">Ist bCompleteActivities = false, wird auch die RecID der Datensätze gesetzt.</param>
        /// <returns>Alle Aktivitäten die sich in der Datenbank befinden.</returns>
        public static ActivityCollection LoadActivities(int userID, Base.ReportTime reportTime, DateTime startDate, bool bCompleteActivities)
        {
            // Passes no end date, so there is no upper bound, no padding of empty days and no
            // midnight filling for a report.
            return LoadActivities(userID, reportTime, startDate, new DateTime(), bCompleteActivities, false);
        }
        /// <summary>
        /// The enum name of reportTime selects the column DZUTC_Copy or DZLokal_Copy, so only the
        /// UTC and Lokal values produce an existing column. Returns null when the database is
        /// missing or invalid, and rethrows query errors after logging them.
        /// </summary>
        public static ActivityCollection LoadActivities(int userID, Base.ReportTime reportTime, DateTime startDate, DateTime endDate, bool bCompleteActivities, bool bFillActivitiesToIntervall, bool isForReport=false)
        {
            var rapportTime = reportTime.ToString();

            // Speichert den Wert des Kartenstatus.
            byte bKartenStatus = 0;

            var activities = new ActivityCollection();
            var oleDB = Database;
            if (oleDB == null)
            {
                logger.Warn("OleDB is null");
                // Returns null, not an empty collection, so callers must check for null before
                // using the result.
                return null;
            }
            if (!oleDB.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return null;
            }

            /*
             * Problem: Das Abfragedatum ist realativ zur Lokalen-Zeiteinstellung. Die Datenbankabfrage richtet sich aber nach UTC-Zeit.
             * Lösungsansatz: Bei Auswahl von Startdatum '10.10.2016' ist in der Datenbank der Wert '10.10.16 00:00 Uhr' + '10.10.16 23:59 Uhr' ist lokal.
             * Wenn es in der Datenbank bereits (UTC) einen Eintrag am '10.10.16 00:00 Uhr' oder spätere Zeiten gibt wird dies ausgelesen. 
             * Am Tage wird aber die erste Aktivität der Nachbarreihe nicht ermittelt. 
            */

            var startDate1 = startDate.ToString("yyyy,MM,dd");
            var endDate1 = string.Empty;
            var reportStartDate = string.Empty;
            // {0} and {1} take the optional start and end conditions. The user ID is an int, so
            // concatenating it only ever adds digits. Rows come back ordered by the chosen time
            // column.
            var sqlStatement = "SELECT Taetigkeit.* FROM Taetigkeit  LEFT JOIN  Einlesung ON  Taetigkeit.FK_IDEinlesung = Einlesung.IDEinlesung WHERE Einlesung.FK_IDBenutzer = " + userID + " {0} {1} ORDER BY Taetigkeit.DZ" + rapportTime + "_Copy";
            // Both the Lokal and the UTC bounds use DateSerial, which gives midnight.

            if (startDate != default(DateTime))
            {
                // The yyyy,MM,dd format yields Access DateSerial arguments, for example
                // DateSerial(2016,10,10), so the bound is midnight of the start day.
                reportStartDate = "AND ((Taetigkeit.DZ" + rapportTime + "_Copy)>=DateSerial(" + startDate1 + "))";
            }

            if (endDate != default(DateTime))
            {
                // The end moves one day forward and the comparison is strict, so the whole end day
                // is included: an end on the 12th gives rows before midnight of the 13th. This
                // shifted endDate is also what the padding loop below counts to.
                endDate = endDate.AddDays(1);
                var endDate1Str = endDate.ToString("yyyy,MM,dd");

                endDate1 = "AND ((Taetigkeit.DZ" + rapportTime + "_Copy)< DateSerial(" + endDate1Str + "))";
            }

            // A bound that was not requested stays an empty string, so its placeholder simply
            // disappears from the SQL.
            sqlStatement = string.Format(sqlStatement, reportStartDate, endDate1);

            try
            {
                using (var da = new OleDbDataAdapter(sqlStatement, oleDB.Connection))
                {
                    using (var ds = new DataSet())
                    {
                        da.Fill(ds, "Taetigkeit");
                        using (var dt = ds.Tables["Taetigkeit"])
                        {
                            // Counted before any padding rows are added, so it reflects only rows
                            // that really exist in the database.
                            activities.CountOfDbEntries = dt.Rows.Count;

                            // Walks every day from startDate up to the shifted endDate. A start on
                            // the 10th and an end on the 12th give 3 days, i = 0..2. Without an
                            // end date the difference is negative and no day is visited.
                            if (bFillActivitiesToIntervall)
                            {
                                var tsDays = endDate - startDate;
                                var daysDifference = Convert.ToInt32(tsDays.TotalDays);

                                for (int i = 0; i < daysDifference; i++)
                                {
                                    var value1 = startDate.AddDays(i);
                                    var value2 = startDate.AddDays(i + 1);

                                    // DataTable.Select date literals go between # signs in
                                    // month/day/year order. The filter therefore selects the rows
                                    // inside one day, [value1, value2), independent of the current
                                    // culture.
                                    var filterExpression = "(DZ" + rapportTime + "_Copy >= #" + value1.Month + "/" + value1.Day + "/" + value1.Year + "#) ";
                                    filterExpression += "AND (DZ" + rapportTime + "_Copy < #" + value2.Month + "/" + value2.Day + "/" + value2.Year + "#)";

                                    var rowsToQuery = dt.Select(filterExpression);

                                    if (!bFillActivitiesToIntervall)
                                        continue;

                                    // A day without rows gets a synthetic row at midnight carrying
                                    // the activity in force before that day. Kartenstatus_Copy is
                                    // assigned between the two LoadPreviousActivity calls, so it
                                    // keeps the card status from the copy query and not the one
                                    // from the card query.
                                    if (rowsToQuery.Length == 0)
                                    {
                                        DataRow row = dt.NewRow();
                                        // The synthetic row uses import ID 1 and has no IDTaten
                                        // value. Its DZLokal_Copy is derived from the midnight
                                        // value through ToLocalTime, as in Update.
                                        row["FK_IDEinlesung"] = 1;
                                        row["DZUTC_Copy"] = value1;
                                        row["DZLokal_Copy"] = value1.ToLocalTime();
                                        row["Taetigkeit_Copy"] = LoadPreviousActivity(value1, ref bKartenStatus, false, (int)reportTime, userID, false).ToString();
                                        row["Kartenstatus_Copy"] = bKartenStatus;
                                        row["Taetigkeit_Card"] = LoadPreviousActivity(value1, ref bKartenStatus, true, (int)reportTime, userID, false).ToString();
                                        row["StateOfCopy"] = 0;
                                        dt.Rows.Add(row);
                                    }
                                }
                            }

                            // Padded rows were appended after the database rows. Selecting with an
                            // empty filter but a sort on the time column puts them back into
                            // chronological order.
                            var filter = string.Empty;
                            var sort = "DZ" + rapportTime + "_Copy";
                            var rows = dt.Select(filter, sort);
                            Activity activity = null;

                            foreach (DataRow row in rows)
                            {
                                activity = new Activity();

                                // The offset is taken per row, so rows stored under different
                                // daylight-saving offsets keep their own difference.
                                DateTime dateLocal = Convert.ToDateTime(row["DZLokal_Copy"]);
                                DateTime dateUtc = Convert.ToDateTime(row["DZUTC_Copy"]);
                                activity.TimeZoneOffset = dateLocal - dateUtc;

                                // Zeit holds the time in the requested report format, so in Lokal
                                // mode it is local time and Update later subtracts TimeZoneOffset.
                                activity.Zeit = Convert.ToDateTime(row["DZ" + rapportTime + "_Copy"]);
                                activity.KStat = Convert.ToByte(row["Kartenstatus_Copy"]);
                                // Convert accepts both the numbers from the database and the digit
                                // strings written into padded rows.
                                activity.TatArt = (Base.ActivityStatus)Convert.ToInt32(row["Taetigkeit_Copy"]);
                                activity.TatArtID = Convert.ToInt16(row["Taetigkeit_Copy"]);
                                //In Version 3 werden die Daten mit originalDatenDS für die Card > 0 gesetzt
                                activity.TatArtOrgin = (Base.ActivityStatus)Convert.ToInt32(row["Taetigkeit_Card"]);
                                activity.TimeFormat = reportTime;
                                // A DBNull StateOfCopy leaves CopyState at the 0 set by Reset.
                                if (!DBNull.Value.Equals(row["StateOfCopy"]))
                                    activity.CopyState = Convert.ToInt16(row["StateOfCopy"]);
                                // DBNull converts to an empty string here, so padded rows get
                                // empty slot and status texts.
                                activity.Platz_Copy = row["Steckplatz_Copy"].ToString();
                                activity.FStat_Copy = row["FuehrungsStatus_Copy"].ToString();
                                // The Pro columns are read only in the Pro edition, because
                                // reading a column the table lacks would throw.
                                if (Base.IsPro)
                                {
                                    if (!DBNull.Value.Equals(row["LastModified"]))
                                        activity.LastModified = Convert.ToDateTime(row["LastModified"]);
                                    if (!DBNull.Value.Equals(row["Bemerkung"]))
                                        activity.Comment = row["Bemerkung"].ToString();
                                    if (!DBNull.Value.Equals(row["FK_SondertagArtID"]))
                                        activity.FK_SondertagArtID = Convert.ToInt16(row["FK_SondertagArtID"]);
                                }
                                activity.ImportID = Convert.ToInt16(row["FK_IDEinlesung"]);

                                activity.Jahr = (short)activity.Zeit.Year;
                                activity.Monat = (short)activity.Zeit.Month;
                                activity.Tag = (short)activity.Zeit.Day;

                                /* auf false wird nur gesetzt, wenn die Datas komplett zum rebuild verwendet werden. 
                                 * Dann wird aber die LoadActivityCollection nicht mehr verwendet,sondern eine neue Methode
                                 * Wird auf false gesetzt,wird aber das RecID nur zurückgegben. In der Activity-Collection-Class wird es benötigt.
                                 */
                                if (!bCompleteActivities)
                                {
                                    // Only the rows from the database have IDTaten; padded rows
                                    // leave this cell as DBNull.
                                    activity.RecID = Convert.ToInt32(row["IDTaten"]);
                                }

                                activities.Add(activity);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                // Rethrowing keeps the original stack; the finally still closes the shared
                // connection first.
                throw;
            }
            finally
            {
                if (oleDB != null && oleDB.Connection != null && oleDB.Connection.State != ConnectionState.Closed)
                    oleDB.Connection.Close();
            }

            // For reports, the activity in force before startDate (copy value, not card value) is
            // passed on so FillActivityCollection can start the first day at midnight. This extra
            // query runs after the connection was closed, and the data adapter opens it for its
            // own use.
            return isForReport ? FillActivityCollection(activities, LoadPreviousActivity(startDate,ref bKartenStatus,false,(int)reportTime,userID,false)) : activities;
        }

        /// <summary>
        /// Prüft die geladenen Aktivitäten und erstellt für jeden neuen Tag die Aktivitätsanfangs- und Startwert.
        /// </summary>
        /// <param name="collection"></param>
        /// <param name="previousActivity"></param>
        /// <returns></returns>
        private static ActivityCollection FillActivityCollection(ActivityCollection collection,int previousActivity)
        {
            // An empty collection is returned as it is, so no midnight entries appear when there
            // are no activities.
            var firstActivity = collection.FirstOrDefault();
            if (firstActivity == null)
                return collection;

            // Tracks the last day seen and assumes the collection is sorted by Zeit, as
            // LoadActivities delivers it.
            var lastTime = firstActivity.Zeit.Date;

            var addActivities = new List<Activity>();

            // If the first activity starts after midnight, a midnight entry with the previous
            // activity is added. For example, a first entry at 06:15 gets a 00:00 entry of the
            // same day with previousActivity, which can be -1 when the database was unavailable.
            if (!lastTime.Equals(firstActivity.Zeit))
            {
                var firstAct = new Activity()
                {
                    Zeit = firstActivity.Zeit.Date,
                    TatArtID = previousActivity,
                    TatArt = (Base.ActivityStatus)previousActivity,
                };
                addActivities.Add(firstAct);
            }


            var i = 0;
            foreach (var item in collection)
            {
                // The first item is on lastTime's day, so this branch is reached only from index 1
                // onward and ElementAt(i-1) is always a valid index.
                if(!lastTime.Equals(item.Zeit.Date))
                {
                    // A midnight entry is added only when the day's first activity starts later.
                    if (!item.Zeit.Date.Equals(item.Zeit))
                    {
                        // The new midnight entry carries the TatArtID of the last activity of the
                        // previous day it saw. A gap of several days gets only one entry, on the
                        // day of the next activity: 22:00 on the 10th followed by 05:00 on the
                        // 12th adds 00:00 on the 12th only.
                        addActivities.Add(new Activity
                        {
                            Zeit = item.Zeit.Date,
                            TatArt = (Base.ActivityStatus)collection.ElementAt(i-1).TatArtID,
                            TatArtID = collection.ElementAt(i-1).TatArtID,
                        });
                    }
                    lastTime = item.Zeit.Date;
                }
                i++;
            }

            addActivities.AddRange(collection.ToList());
            // OrderBy is stable, so the merged list is chronological and the added entries sit
            // before the loaded entries.
            addActivities = addActivities.OrderBy(x => x.Zeit).ToList();

            // A fresh collection is returned, so CountOfDbEntries from the loaded collection is
            // not carried over.
            var resultCollection = new ActivityCollection();
            resultCollection.AddRange(addActivities);

            return resultCollection;
        }

        /// <summary>
        /// Lädt den Wert der vorhergehenden Aktivität.
        /// </summary>
        /// <param name="startDate">Das Startdatum</param>
        /// <param name="bKartenStatus"></param>
        /// <param name="isOrgin"></param>
        /// <param name="iRapportTimeValue"></param>
        /// <param name="userID"></param>
        /// <param name="closeDbConnection"></param>
        /// <returns></returns>
        static int LoadPreviousActivity(DateTime startDate, ref byte bKartenStatus,bool isOrgin,int iRapportTimeValue,int userID, bool closeDbConnection)
        {
            // Finds the row with the highest IDTaten among the user's rows dated before midnight
            // of startDate in the chosen time column. Returns its card or copy activity depending
            // on isOrgin, and writes its card status into bKartenStatus. The latest row is chosen
            // by ID, not by time.
            var iRecordCount = 0;
            var activity = 0;
            string timeCategory;

            var oleDB = Database;
            if (oleDB == null)
            {
                logger.Warn("OleDB is null");
                // -1 is the only result that signals an unavailable database; query failures and
                // empty results both give 0.
                return -1;
            }
            if (!oleDB.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return -1;
            }

            // Any value other than the two report times falls back to UTC.
            switch (iRapportTimeValue)
            {
                case (int)Base.ReportTime.UTC:
                    timeCategory = "UTC";
                    break;
                case (int)Base.ReportTime.Lokal:
                    timeCategory = "Lokal";
                    break;
                default:
                    timeCategory = "UTC";
                    break;
            }
            // Same DateSerial argument format as in LoadActivities, so the bound is midnight of
            // startDate.
            var startDate1 = startDate.ToString("yyyy,MM,dd");
            var sqlStatement = string.Empty;
            if (isOrgin)
            {
                // The card variant reads Taetigkeit_Card as LastTat. Apart from that column it
                // matches the copy query below, and both read card status and FuehrungsStatus from
                // the copy columns.
                sqlStatement =
                    "SELECT Taetigkeit.IDTaten AS ID, Taetigkeit.Taetigkeit_Card AS LastTat, Taetigkeit.DZUTC_Copy AS LastDZ, " +
                    "Taetigkeit.Kartenstatus_Copy AS LastKartenStatus, Taetigkeit.Steckplatz_Copy, Taetigkeit.FuehrungsStatus_Copy " +
                    "FROM Taetigkeit LEFT JOIN Einlesung ON Taetigkeit.FK_IDEinlesung = Einlesung.IDEinlesung " +
                    "WHERE Einlesung.FK_IDBenutzer = " + userID + " " +
                    "AND Taetigkeit.IDTaten = (SELECT MAX(Taetigkeit.IDTaten) FROM Taetigkeit " +
                    "LEFT JOIN  Einlesung ON Taetigkeit.FK_IDEinlesung = Einlesung.IDEinlesung " +
                    "WHERE Einlesung.FK_IDBenutzer = " + userID + " " +
                    "AND ((Taetigkeit.DZ" + timeCategory + "_Copy) < DateSerial(" + startDate1 + ")));";
            }
            else
            {
                sqlStatement =
                    "SELECT Taetigkeit.IDTaten AS ID, Taetigkeit.Taetigkeit_Copy AS LastTat, Taetigkeit.DZUTC_Copy AS LastDZ, " +
                    "Taetigkeit.Kartenstatus_Copy AS LastKartenStatus, Taetigkeit.Steckplatz_Copy, Taetigkeit.FuehrungsStatus_Copy " +
                    "FROM Taetigkeit LEFT JOIN Einlesung ON Taetigkeit.FK_IDEinlesung = Einlesung.IDEinlesung " +
                    "WHERE Einlesung.FK_IDBenutzer = " + userID + " " +
                    "AND Taetigkeit.IDTaten = (SELECT MAX(Taetigkeit.IDTaten) FROM Taetigkeit " +
                    "LEFT JOIN  Einlesung ON Taetigkeit.FK_IDEinlesung = Einlesung.IDEinlesung " +
                    "WHERE Einlesung.FK_IDBenutzer = " + userID + " " +
                    "AND ((Taetigkeit.DZ" + timeCategory + "_Copy) < DateSerial(" + startDate1 + ")));";
            }
            try
            {
                using (var da = new OleDbDataAdapter(sqlStatement, oleDB.Connection))
                {
                    using (var ds = new DataSet())
                    {
                        da.Fill(ds, "Taetigkeit");
                        using (var dt = ds.Tables["Taetigkeit"])
                        {
                            // The MAX subquery selects at most one IDTaten, so the loop normally
                            // runs once at most. If it ever ran more often, the last row would
                            // win.
                            foreach (DataRow row in dt.Rows)
                            {
                                activity = Convert.ToInt32(row["LastTat"]);
                                // bKartenStatus is set before the status check, so the caller gets
                                // the card status even when the activity is forced to 0.
                                bKartenStatus = Convert.ToByte(row["LastKartenStatus"]);
                                // A missing FuehrungsStatus is kept as null, so the rule below
                                // does not apply to it.
                                byte? fStatus = DBNull.Value.Equals(row["FuehrungsStatus_Copy"]) ? (byte?)null : Convert.ToByte(row["FuehrungsStatus_Copy"]);

                                // Card status 1 together with FuehrungsStatus 0 turns the result
                                // into 0, the ID that ValidationStates lists under the rest
                                // caption. A row with status 1 and FuehrungsStatus 2 keeps its
                                // LastTat.
                                if (bKartenStatus == 1 && fStatus == 0)
                                {
                                    activity = 0;
                                }
                                iRecordCount++;
                            }
                            if (iRecordCount == 0)
                            {
                                // No earlier row means rest (0) is assumed.
                                activity = 0;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                // A failed query is logged and treated as rest. bKartenStatus keeps whatever value
                // it had before the failing conversion.
                activity = 0;
            }
            finally
            {
                // The connection is closed only on request; every call in this class passes false.
                if (closeDbConnection && oleDB != null && oleDB.Connection != null && oleDB.Connection.State != ConnectionState.Closed)
                    oleDB.Connection.Close();
            }

            return activity;
        }

        /// <summary>
        /// Liest die Aktivitäten ohne den Zeitanteil raus.
        /// </summary>
        public static ActivityCollection GetActivitiesDates(DateTime startDate, DateTime endDate, Base.ReportTime reportTime, Base.ActivityStatus status)
        {
            // Without grouping, one entry is returned for each matching row.
            return GetActivitiesDates(startDate, endDate, reportTime, status, false);
        }



        /// <summary>
        /// Liest die Aktivitäten ohne den Zeitanteil raus.
        /// </summary>
        public static ActivityCollection GetActivitiesDates(DateTime startDate, DateTime endDate, Base.ReportTime reportTime, Base.ActivityStatus status, bool isGroupByDateTime)
        {
            // Returns, for rows whose Taetigkeit_Copy equals status, one Activity per row or per
            // year-month group, with Zeit on the first of that month. Unlike LoadActivities, the
            // query has no condition on the user. Returns null when the database is missing or
            // invalid.
            var rapportTime = reportTime.ToString();
            var endDate1 = string.Empty;
            var reportStartDate = string.Empty;
            var groupByStatement = string.Empty;

            var activities = new ActivityCollection();
            var oleDB = Database;
            if (oleDB == null)
            {
                logger.Warn("OleDB is null");
                return null;
            }
            if (!oleDB.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return null;
            }

            var startDate1 = startDate.ToString("yyyy,MM,dd");
            var sql = "SELECT DatePart('yyyy', [Taetigkeit.DZ" + rapportTime + "_Copy]) as Expr1, " +
                                     " DatePart('m', [Taetigkeit.DZ" + rapportTime + "_Copy]) as Expr2 " +
                                     "FROM Taetigkeit LEFT JOIN Einlesung ON Taetigkeit.FK_IDEinlesung = Einlesung.IDEinlesung " +
                                     "WHERE Taetigkeit.Taetigkeit_Copy = " + (int)status + " {0} {1} {2} ";

            // Bounds work as in LoadActivities: midnight of the start day inclusive, and the end
            // day inclusive through the shift to the next midnight.
            if (startDate != default(DateTime))
            {
                reportStartDate = "AND ((Taetigkeit.DZ" + rapportTime + "_Copy)>=DateSerial(" + startDate1 + "))";
            }

            if (endDate != default(DateTime))
            {
                endDate = endDate.AddDays(1);
                var endDate1Str = endDate.ToString("yyyy,MM,dd");
                endDate1 = "AND ((Taetigkeit.DZ" + rapportTime + "_Copy)< DateSerial(" + endDate1Str + "))";
            }

            // Grouping on year and month makes each month appear once. Three matching rows in one
            // month give three entries without grouping and a single entry on the 1st with
            // grouping.
            if (isGroupByDateTime)
            {
                groupByStatement = "GROUP BY DatePart('yyyy', [Taetigkeit.DZ" + rapportTime + "_Copy]),  DatePart('m', [Taetigkeit.DZ" + rapportTime + "_Copy])";
            }

            sql = string.Format(sql, reportStartDate, endDate1, groupByStatement);

            try
            {
                using (var da = new OleDbDataAdapter(sql, oleDB.Connection))
                {
                    using (var ds = new DataSet())
                    {
                        da.Fill(ds, "Taetigkeit");
                        using (var dt = ds.Tables["Taetigkeit"])
                        {
                            // With grouping this counts months, not database rows.
                            activities.CountOfDbEntries = dt.Rows.Count;

                            foreach (DataRow row in dt.Rows)
                            {
                                var activity = new Activity()
                                {
                                    Zeit = new DateTime(Convert.ToInt16(row["Expr1"]), Convert.ToInt16(row["Expr2"]), 1)
                                };

                                activity.Jahr = (short)activity.Zeit.Year;
                                activity.Monat = (short)activity.Zeit.Month;
                                activity.Tag = (short)activity.Zeit.Day;

                                activities.Add(activity);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                // Logged and thrown on; the finally block closes the connection before the
                // exception leaves.
                throw ex;
            }
            finally
            {
                if (oleDB.Connection != null && oleDB.Connection.State != ConnectionState.Closed)
                    oleDB.Connection.Close();
            }

            return activities;
        }


        /// <summary>
        /// Löscht den zugehörigen Datensatzes und gibt die Anzahl der gelöschten Records zurück.
        /// </summary>
        /// <returns></returns>
        public int Delete()
        {
            // Counts the rows with IDTaten = RecID first and deletes only if the count is
            // positive. Returns that count when the delete affected any row, otherwise 0.
            // Exceptions are not caught and propagate after the connection is closed.
            var cntFound = 0;
            var cntDeleted = 0;
            var rc = false;

            var oleDB = Database;
            if (oleDB == null)
            {
                logger.Warn("OleDB is null");
                return 0;
            }
            if (!oleDB.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return 0;
            }

            try
            {

                #region Count "records found"

                var sqlCmd =
                    "SELECT Count(*) FROM Taetigkeit " +
                    " LEFT JOIN  Einlesung ON  Taetigkeit.FK_IDEinlesung = Einlesung.IDEinlesung " +
                    "WHERE Taetigkeit.IDTaten = " + RecID;

                using (OleDbCommand command = new OleDbCommand())
                {
                    command.Connection = oleDB.Connection;
                    command.CommandText = sqlCmd;

                    // Opens the shared connection only if needed; the finally block closes it
                    // again afterwards.
                    if (command.Connection.State == ConnectionState.Closed || command.Connection.State == ConnectionState.Broken)
                    {
                        logger.Trace("Connection closed");
                        command.Connection.Open();
                        logger.Trace("Connection open");
                    }

                    var result = command.ExecuteScalar();

                    if (result != null)
                    {
                        // The unboxing cast requires the provider to return Count(*) as an Int32;
                        // any other numeric type would throw InvalidCastException.
                        cntFound = (int)result;
                        rc = true;
                    }
                }

                #endregion

                #region Records delete

                // With no matching row, no DELETE is sent and the method returns 0.
                if (rc && cntFound > 0)
                {
                    using (OleDbCommand command = new OleDbCommand())
                    {

                        sqlCmd =
                            "DELETE * FROM Taetigkeit " +
                            "Where IDTaten = " + RecID;
                        command.Connection = oleDB.Connection;
                        command.CommandText = sqlCmd;

                        if (command.Connection.State == ConnectionState.Closed || command.Connection.State == ConnectionState.Broken)
                        {
                            logger.Trace("Connection closed");
                            command.Connection.Open();
                            logger.Trace("Connection open");
                        }

                        // anzahl geloeschter Saetze
                        if (command.ExecuteNonQuery() > 0)
                        {
                            // Reports the pre-counted number rather than the affected-row count
                            // returned by ExecuteNonQuery.
                            cntDeleted += cntFound;
                            logger.Info("Datensatz mit IDTaten={0} gelöscht. Anzahl Recs: {1}", RecID, cntFound);
                        }
                    }
                }

                #endregion
            }
            finally
            {
                if (oleDB.Connection != null && oleDB.Connection.State != ConnectionState.Closed)
                    oleDB.Connection.Close();
            }

            return cntDeleted;
        }

        /// <summary>
        /// Löscht alle Datensätze bis zu des angegebenen Datumswertes.
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="date">Datensätze bis zu diesem Datum werden gelöscht.</param>
        /// <returns>Die Anzahl der gelöschten Records</returns>
        public static int DeleteRecs(int userID, DateTime date)
        {
            // Removes the user's rows whose DZUTC_Copy lies before midnight of the given day, so
            // rows on that day itself are kept. A date of the 15th at 14:00 deletes everything up
            // to the end of the 14th. Returns the counted number, or throws after logging.
            var cntFound = 0;
            var cntDeleted = 0;
            var rc = false;

            var oleDB = Database;
            if (oleDB == null)
            {
                logger.Warn("OleDB is null");
                return 0;
            }
            if (!oleDB.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return 0;
            }

            try
            {
                #region Count "records found"

                // Built from the numeric date parts, so the result does not depend on the date
                // format. The same condition is used for counting and for deleting, so both cover
                // the same rows.
                var condition = "((Taetigkeit.DZUTC_Copy) < DateSerial(" + date.Year + "," + date.Month + "," + date.Day + "))";

                var sqlCmd =
                    "SELECT Count(*) FROM Taetigkeit " +
                    " LEFT JOIN  Einlesung ON  Taetigkeit.FK_IDEinlesung = Einlesung.IDEinlesung " +
                    "WHERE Einlesung.FK_IDBenutzer = " + userID + " " +
                    "AND " + condition;

                using (OleDbCommand command = new OleDbCommand())
                {
                    command.Connection = oleDB.Connection;
                    command.CommandText = sqlCmd;

                    if (command.Connection.State == ConnectionState.Closed || command.Connection.State == ConnectionState.Broken)
                    {
                        logger.Trace("Connection closed");
                        command.Connection.Open();
                        logger.Trace("Connection open");
                    }

                    var result = command.ExecuteScalar();

                    if (result != null)
                    {
                        cntFound = (int)result;
                        rc = true;
                    }
                }

                #endregion
                #region Records delete

                // The count acts as a guard: zero matching rows means no DELETE and a result of 0.
                if (rc && cntFound > 0)
                {
                    using (OleDbCommand command = new OleDbCommand())
                    {
                        
                        // Access syntax: the join is needed because the user is identified only
                        // through Einlesung.FK_IDBenutzer.
                        sqlCmd =
                            "DELETE Taetigkeit.* FROM Taetigkeit " +
                            " LEFT JOIN  Einlesung ON  Taetigkeit.FK_IDEinlesung = Einlesung.IDEinlesung " +
                            "WHERE Einlesung.FK_IDBenutzer = " + userID + " " +
                            "AND " + condition;
                        command.Connection = oleDB.Connection;
                        command.CommandText = sqlCmd;

                        try
                        {
                            if (command.Connection.State == ConnectionState.Closed || command.Connection.State == ConnectionState.Broken)
                            {
                                logger.Trace("Connection closed");
                                command.Connection.Open();
                                logger.Trace("Connection open");
                            }

                            // anzahl geloeschter Saetze
                            if (command.ExecuteNonQuery() > 0)
                            {
                                rc = true;
                                cntDeleted += cntFound;
                                // The log line shows the date in Base.ShortDatePattern and the
                                // number counted earlier.
                                logger.Info("Tabelle Taetigkeit, alle Datensätze bis {0} gelöscht. Anzahl: {1}", date.ToString(Base.ShortDatePattern), cntFound);
                            }
                        }
                        catch (OleDbException ex)
                        {
                            logger.Error(ex);
                            throw;
                        }
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Any failure, including the OleDb error rethrown above, is logged again and
                // passed to the caller.
                logger.Error(ex);
                cntDeleted = 0;
                throw;
            }
            finally
            {
                if (oleDB.Connection != null && oleDB.Connection.State != ConnectionState.Closed)
                    oleDB.Connection.Close();
            }

            return cntDeleted;
        }

        /// <summary>
        /// Speichert die Aktivität in die Datenbank.
        /// </summary>
        /// <param name="importID"></param>
        public int Save(int importID)
        {
            // Inserts one activity read from a card, with the same values in the card and copy
            // columns. Returns 1 when ExecuteNonQuery ran and 0 when it threw. It does not open
            // the connection, and GetOleDbSchemaTable needs an open connection, so the caller must
            // open it first.
            var hasUserID = false;

            // The restriction array is catalog, schema, table, column, so this lists the columns
            // of Taetigkeit. Index 3 of each result row is the column name.
            var schemaTable = BaseModelData.Database.Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, "Taetigkeit", null });

            for (var j = 0; j < schemaTable.Rows.Count; j++)
            {
                if (schemaTable.Rows[j].ItemArray.GetValue(3).ToString() != "FK_IDBenutzer") continue;
                hasUserID = true;
                break;
            }

            // Joins the day of Datum with the hour and minute of Zeit and drops seconds: a Zeit of
            // 14:37:22 gives 14:37:00 on Datum's day. The result is stored as UTC.
            var dateTimeForDwUTC = new DateTime(Datum.Year, Datum.Month, Datum.Day, Zeit.Hour, Zeit.Minute, 0);
            // Despite its name this is LastModified cut to minutes; it is written only in the Pro
            // edition.
            var dateTimeForDwLokal = new DateTime(LastModified.Year, LastModified.Month, LastModified.Day, LastModified.Hour, LastModified.Minute, 0);


            using (var command = new OleDbCommand())
            {
                // {0} and {1} take the optional user column and its placeholder, so the user value
                // always sits at the end. The base list has 13 values and the Pro list has 16.
                var sqlExpression = "INSERT INTO Taetigkeit (FK_IDEinlesung, DZUTC_Card, Taetigkeit_Card, FuehrungsStatus_Card, Steckplatz_Card, Kartenstatus_Card, StateOfCopy, DZUTC_Copy, DZLokal_Copy, Taetigkeit_Copy, FuehrungsStatus_Copy, Steckplatz_Copy, Kartenstatus_Copy{0}) VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?{1})";

                if (Base.IsPro) sqlExpression = "INSERT INTO Taetigkeit (FK_IDEinlesung, DZUTC_Card, Taetigkeit_Card, FuehrungsStatus_Card, Steckplatz_Card, Kartenstatus_Card, StateOfCopy, DZUTC_Copy, DZLokal_Copy, Taetigkeit_Copy, FuehrungsStatus_Copy, Steckplatz_Copy, Kartenstatus_Copy, LastModified, Bemerkung, FK_SondertagArtID{0}) VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?{1})";

                command.Connection = BaseModelData.Database.Connection;

                // Parameters must be added in exactly the column order above, because OleDb binds
                // the ? marks by position.
                command.Parameters.Add("@FK_IDEinlesung", OleDbType.Integer).Value = importID;
                command.Parameters.Add("@DZUTC_Card", OleDbType.Date).Value = dateTimeForDwUTC;
                // TatArtOrginID goes to both Taetigkeit_Card and Taetigkeit_Copy, so the editable
                // copy starts equal to the card value; TatArtID is not used by this method.
                command.Parameters.Add("@Taetigkeit_Card", OleDbType.Integer).Value = TatArtOrginID;

                // Version 5.1 Nur die Werte schreiben, wenn sie aus der Karte kommen
                if (string.IsNullOrEmpty(FStat))
                    command.Parameters.Add("@FuehrungsStatus_Card", OleDbType.Integer).Value = DBNull.Value;
                else
                    command.Parameters.Add("@FuehrungsStatus_Card", OleDbType.Integer).Value = FStat;
                // Version 5.1 Nur die Werte schreiben, wenn sie aus der Karte kommen
                if (string.IsNullOrEmpty(Platz))
                    command.Parameters.Add("@Steckplatz_Card", OleDbType.Integer).Value = DBNull.Value;
                else
                    command.Parameters.Add("@Steckplatz_Card", OleDbType.Integer).Value = Platz;

                command.Parameters.Add("@Kartenstatus_Card", OleDbType.Integer).Value = KStat;

                command.Parameters.Add("@StateOfCopy", OleDbType.Integer).Value = CopyState;

                command.Parameters.Add("@DZUTC_Copy", OleDbType.Date).Value = dateTimeForDwUTC;
                // ToLocalTime treats the unspecified-kind value as UTC, so the local copy follows
                // the machine's time zone at save time.
                command.Parameters.Add("@DZLokal_Copy", OleDbType.Date).Value = dateTimeForDwUTC.ToLocalTime();

                command.Parameters.Add("@Taetigkeit_Copy", OleDbType.Integer).Value = TatArtOrginID;

                // Version 5.1 Nur die Werte schreiben, wenn sie aus der Karte kommen
                if (string.IsNullOrEmpty(FStat))
                    command.Parameters.Add("@FuehrungsStatus_Copy", OleDbType.Integer).Value = DBNull.Value;
                else
                    command.Parameters.Add("@FuehrungsStatus_Copy", OleDbType.Integer).Value = FStat;
                // Version 5.1 Nur die Werte schreiben, wenn sie aus der Karte kommen
                if (string.IsNullOrEmpty(Platz))
                    command.Parameters.Add("@Steckplatz_Copy", OleDbType.Integer).Value = DBNull.Value;
                else
                    command.Parameters.Add("@Steckplatz_Copy", OleDbType.Integer).Value = Platz;

                command.Parameters.Add("@Kartenstatus_Copy", OleDbType.Integer).Value = KStat;
                // The Pro values follow Kartenstatus_Copy, matching their position in the Pro
                // column list.
                if (Base.IsPro)
                {
                    command.Parameters.Add("@LastModified", OleDbType.Date).Value = dateTimeForDwLokal;
                    command.Parameters.Add("@Bemerkung", OleDbType.VarChar).Value = Comment;
                    command.Parameters.Add("@FK_SondertagArtID", OleDbType.Integer).Value = FK_SondertagArtID;
                }

                if (hasUserID)
                {
                    // The user column is appended last, together with the last parameter; without
                    // the column, both placeholders are replaced by blanks.
                    sqlExpression = string.Format(sqlExpression, ",FK_IDBenutzer", ",?");
                    command.Parameters.Add("@FK_IDBenutzer", OleDbType.Integer).Value = FK_UserID;
                }
                else
                {
                    sqlExpression = string.Format(sqlExpression, " ", " ");
                }
                try
                {
                    command.CommandText = sqlExpression;

                    // Runs on whatever state the connection has; a closed connection makes this
                    // throw, which the catch below turns into a return value of 0.
                    command.ExecuteNonQuery();
                }
                catch (OleDbException ex)
                {
                    // The generic provider error code is swallowed without a log entry, while
                    // other OleDb errors are logged. Both return 0, so a caller sees only inserted
                    // (1) or not inserted (0).
                    if (ex.ErrorCode != -2147467259)
                        logger.Error(ex);
                    return 0;
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                    return 0;
                }
            }
            return 1;
        }

        /// <summary>
        /// Speichert die neu hinzugefügte Aktivität in die Datenbank.
        /// </summary>
        public int SaveNewActivity()
        {
            // Inserts an activity added by the user, filling only the copy columns plus
            // DZUTC_Card; the other card columns are left out of the INSERT. Like Save, it needs
            // an already open connection and returns 1 or 0.
            var hasUserID = false;
            var schemaTable = BaseModelData.Database.Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, "Taetigkeit", null });
            for (var j = 0; j < schemaTable.Rows.Count; j++)
            {
                if (schemaTable.Rows[j].ItemArray.GetValue(3).ToString() != "FK_IDBenutzer") continue;
                hasUserID = true;
                break;
            }
            // Day from Datum, hour and minute from Zeit, seconds dropped.
            var dateTimeForDwUTC = new DateTime(Datum.Year, Datum.Month, Datum.Day, Zeit.Hour, Zeit.Minute, 0);
            if (TimeFormat == Base.ReportTime.Lokal)
            {
                // In Lokal mode the entered time is local, so the offset is subtracted. 10:00 with
                // a 2-hour offset is stored as 08:00 UTC. A new activity whose TimeZoneOffset was
                // never set subtracts zero.
                dateTimeForDwUTC = dateTimeForDwUTC - TimeZoneOffset;
            }
            var dateTimeForDwLokal = new DateTime(LastModified.Year, LastModified.Month, LastModified.Day, LastModified.Hour, LastModified.Minute, 0);

            using (var command = new OleDbCommand())
            {
                // The base list binds 6 values and the Pro list 9; the optional user column again
                // comes last.
                var sqlExpression = "INSERT INTO Taetigkeit (FK_IDEinlesung, DZUTC_Card, StateOfCopy, DZUTC_Copy, DZLokal_Copy, Taetigkeit_Copy{0}) VALUES (?,?,?,?,?,?{1})";
                if (Base.IsPro) sqlExpression = "INSERT INTO Taetigkeit (FK_IDEinlesung, DZUTC_Card, StateOfCopy, DZUTC_Copy, DZLokal_Copy, Taetigkeit_Copy, LastModified, Bemerkung,FK_SondertagArtID{0}) VALUES (?,?,?,?,?,?,?,?,?{1})";
                command.Connection = BaseModelData.Database.Connection;

                // Uses the ImportID property, whereas Save receives the import ID as a parameter.
                command.Parameters.Add("@FK_IDEinlesung", OleDbType.Integer).Value = ImportID;
                command.Parameters.Add("@DZUTC_Card", OleDbType.Date).Value = dateTimeForDwUTC;
                command.Parameters.Add("@StateOfCopy", OleDbType.Integer).Value = CopyState;
                command.Parameters.Add("@DZUTC_Copy", OleDbType.Date).Value = dateTimeForDwUTC;
                command.Parameters.Add("@DZLokal_Copy", OleDbType.Date).Value = dateTimeForDwUTC.ToLocalTime();

                // The copy activity comes from TatArtID, the value edited by the user, not from
                // TatArtOrginID.
                command.Parameters.Add("@Taetigkeit_Copy", OleDbType.Integer).Value = TatArtID;

                if (Base.IsPro)
                {
                    command.Parameters.Add("@LastModified", OleDbType.Date).Value = dateTimeForDwLokal;
                    // A null or empty comment is written as an empty string rather than as a null
                    // value.
                    if (string.IsNullOrEmpty(Comment))
                    {
                        command.Parameters.Add("@Bemerkung", OleDbType.VarChar).Value = "";
                    }
                    else
                    {
                        command.Parameters.Add("@Bemerkung", OleDbType.VarChar).Value = Comment;
                    }

                    command.Parameters.Add("@FK_SondertagArtID", OleDbType.Integer).Value = FK_SondertagArtID;
                }

                // Same schema-dependent user column as in Save, appended last so it matches the
                // final placeholder.
                if (hasUserID)
                {
                    sqlExpression = string.Format(sqlExpression, ",FK_IDBenutzer", ",?");
                    command.Parameters.Add("@FK_IDBenutzer", OleDbType.Integer).Value = FK_UserID;
                }
                else
                {
                    sqlExpression = string.Format(sqlExpression, " ", " ");
                }
                try
                {
                    command.CommandText = sqlExpression;
                    command.ExecuteNonQuery();
                }
                catch (OleDbException ex)
                {
                    // As in Save, the generic provider error is not logged, and every failure ends
                    // in 0.
                    if (ex.ErrorCode != -2147467259)
                        logger.Error(ex);
                    return 0;
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                    return 0;
                }
            }
            return 1;
        }
    }
}
