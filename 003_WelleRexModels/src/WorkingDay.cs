/*
 * Stores and reads per-day records (date, day counter, distance) in the Arbeitstage table, and
 * filters every query by user through a join to Einlesung on FK_IDEinlesung. Every method gets its
 * connection from the static Database property. When that database is null or invalid, each method
 * returns a neutral value: an empty collection, DateTime.MinValue or 0. Most methods close the
 * connection in a finally block, so call order matters: GetFirstDate and GetLastDate only query a
 * connection that is already open, and otherwise return the default date. Save inserts one record,
 * and for one specific insert error it falls back to isZeroDistanceDay and updateZeroDistanceDay
 * to fill in the distance of an existing zero-distance day.
 */
using NLog;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace WelleRex.Models
{
	public class WorkingDay : BaseModelData
	{
		#region Properties
		/// <summary>
		/// Only the four-argument CreateWorkingDay can set this, because the setter is private;
		/// records from LoadWorkingDays keep the default 0.
		/// </summary>
		public long ImportID { get; private set; }

		public DateTime Date { get; set; }

		public int Counter { get; set; }

		public int Distance { get; set; }

        /// <summary>
        /// Save writes this to FK_IDBenutzer only when the table has that column; LoadWorkingDays
        /// never fills it.
        /// </summary>
        public int FK_UserID { get; set; }
		#endregion

        private static Logger logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Empty Constructor
		/// </summary>
		public WorkingDay()
		{ }

        /// <summary>
        /// Leaves ImportID and FK_UserID at 0; LoadWorkingDays builds its records with this
        /// overload.
        /// </summary>
        public static WorkingDay CreateWorkingDay(DateTime date, int counter, int distance)
        {
            WorkingDay wd = new WorkingDay();
            wd.Date = date;
            wd.Counter = counter;
            wd.Distance = distance;
            return wd;
        }

        public static WorkingDay CreateWorkingDay(long importId, DateTime date, int counter, int distance)
        {
            WorkingDay wd = new WorkingDay();
            wd.ImportID = importId;
            wd.Date = date;
            wd.Counter = counter;
            wd.Distance = distance;
            return wd;
        }

        /// <summary>
        /// Returns the user's records in ascending Datum order; only rows whose Einlesung row has
        /// the given FK_IDBenutzer pass the WHERE clause.
        /// </summary>
        public WorkingDayCollection LoadWorkingDays( int userID )
        {
            string sqlSelect = @"SELECT Arbeitstage.* FROM Arbeitstage " +
                                " LEFT JOIN " +
                                " Einlesung ON " +
                                " Arbeitstage.FK_IDEinlesung = Einlesung.IDEinlesung " +
                                " WHERE Einlesung.FK_IDBenutzer = " + userID + " ORDER BY Arbeitstage.Datum";

            WorkingDayCollection collection = new WorkingDayCollection();

            // checking first...
            OleDatabase db = Database;
            if ( db == null )
            {
                logger.Warn("OleDB is null");
                return collection;
            }
            if ( !db.IsValid )
            {
                logger.Warn("OleDB is not valid.");
                return collection;    // empty collection
            }

            try
            {
                // Unlike GetFirstDate, only a null connection aborts here; a closed connection is
                // fine because Fill opens it for the duration of the fill.
                if ( db.Connection == null ) return collection;
                using ( OleDbDataAdapter oleDb = new OleDbDataAdapter( sqlSelect, db.Connection))
                {
                    using ( DataSet dataSet = new DataSet() )
                    {
                        try
                        {
                            oleDb.Fill(dataSet, "Arbeitstage");
                            using( DataTable table = dataSet.Tables["Arbeitstage"] )
                            {
                                foreach (DataRow row in table.Rows)
                                {
                                    // Tageszaehler and Distanz go through their string form into
                                    // Convert.ToInt16, so a non-numeric value or one outside
                                    // -32768..32767 throws; the catch logs and rethrows it, and
                                    // the caller gets no partial collection.
                                    if ( row != null )
                                        collection.Add ( CreateWorkingDay( Convert.ToDateTime(row["Datum"]), Convert.ToInt16(row["Tageszaehler"].ToString().Trim()), Convert.ToInt16(row["Distanz"].ToString().Trim()) ) );
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex);
                            throw ex;
                        }
                    }
                }
            }
            finally
            {
                // Closes the connection whatever the outcome, so a later caller that needs an open
                // connection has to reopen it.
                if ( db != null && db.Connection != null && db.Connection.State != ConnectionState.Closed )
                    db.Connection.Close();
            }

            return collection;
        }

        /// <summary>
        /// Uses the ascending query and reads only the first row's Datum. It returns
        /// DateTime.MinValue when the database is missing or invalid, the connection is not already
        /// open, the user has no rows, or the query or the parse fails; such errors are logged, not
        /// thrown.
        /// </summary>
        public static DateTime GetFirstDate( int userID )
        {
            // Variables
            DateTime firstDate = new DateTime();

            string sqlSelect = @"SELECT Arbeitstage.* FROM Arbeitstage " +
                                " LEFT JOIN 	" +
                                " Einlesung ON " +
                                " Arbeitstage.FK_IDEinlesung = Einlesung.IDEinlesung " +
                                "WHERE Einlesung.FK_IDBenutzer = " + userID + " ORDER BY Arbeitstage.Datum";

            // checking first...
            OleDatabase db = Database;
            if ( db == null )
            {
                logger.Warn("OleDB is null");
                return firstDate;
            }
            if ( !db.IsValid )
            {
                logger.Warn("OleDB is not valid.");
                return firstDate;
            }

            try
            {
                // Requires a connection that is already open, because this method never opens one
                // itself; the finally block below closes it afterward.
                if ( db.Connection == null || db.Connection.State != ConnectionState.Open ) return firstDate;
                using ( OleDbDataAdapter oleDb = new OleDbDataAdapter( sqlSelect, db.Connection))
                {
                    using ( DataSet dataSet = new DataSet() )
                    {
                        try
                        {
                            oleDb.Fill(dataSet, "Arbeitstage");
                            using( DataTable table = dataSet.Tables["Arbeitstage"] )
                            {
                                // Rows are sorted by Datum ascending, so row 0 is the earliest
                                // day; Datum is parsed back from its string form under the current
                                // culture.
                                if ( table.Rows.Count > 0 )
                                    return DateTime.Parse( table.Rows[0]["Datum"].ToString() );
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex);
                        }
                    }
                }
            }
            finally
            {
                if ( db != null && db.Connection != null && db.Connection.State != ConnectionState.Closed )
                    db.Connection.Close();
            }

            return firstDate;
        }

        /// <summary>
        /// Leaves the connection open afterward, unlike GetFirstDate.
        /// </summary>
        public static DateTime GetLastDate( int userID )
        {
            return GetLastDate(userID, false);
        }

        /// <summary>
        /// Works like GetFirstDate but with descending order, so the first row is the latest day.
        /// closeDbConnection decides whether the finally block closes the connection, which lets
        /// callers run further queries on it.
        /// </summary>
        public static DateTime GetLastDate( int userID, bool closeDbConnection )
        {
            // Variables
            DateTime lastDate = new DateTime();

            string sqlSelect = @"SELECT Arbeitstage.* FROM Arbeitstage " +
                                " LEFT JOIN 	" +
                                " Einlesung ON " +
                                " Arbeitstage.FK_IDEinlesung = Einlesung.IDEinlesung " +
                                "WHERE Einlesung.FK_IDBenutzer = " + userID + " ORDER BY Arbeitstage.Datum DESC";

            // checking first...
            OleDatabase db = Database;
            if ( db == null )
            {
                logger.Warn("OleDB is null");
                return lastDate;
            }
            if ( !db.IsValid )
            {
                logger.Warn("OleDB is not valid.");
                return lastDate;
            }

            try
            {
                if ( db.Connection == null || db.Connection.State != ConnectionState.Open ) return lastDate;
                using ( OleDbDataAdapter oleDb = new OleDbDataAdapter( sqlSelect, db.Connection))
                {
                    using ( DataTable dataTable = new DataTable() )
                    {
                        try
                        {
                            // Fills a DataTable directly, with no DataSet; Fill returns the number
                            // of rows added, and zero rows fall through to the default date.
                            if ( oleDb.Fill(dataTable) > 0 )
                            {
                                if ( dataTable.Rows.Count > 0 )
                                    return DateTime.Parse( dataTable.Rows[0]["Datum"].ToString() );
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex);
                        }
                    }
                }
            }
            finally
            {
                if ( closeDbConnection && db != null && db.Connection != null && db.Connection.State != ConnectionState.Closed )
                    db.Connection.Close();
            }

            return lastDate;
        }

        /// <summary>
        /// Inserts this record under the given import ID and returns 1 on success and 0 otherwise.
        /// Failures are logged rather than thrown, except when the duplicate-day fallback itself
        /// throws.
        /// </summary>
        public int Save( int importID )
        {
            bool userIDExists = false;
            
            // checking first...
            OleDatabase db = Database;
            if ( db == null )
            {
                logger.Warn("OleDB is null");
                return 0;
            }
            if ( !db.IsValid )
            {
                logger.Warn("OleDB is not valid.");
                return 0;
            }

            try
            {
                // Check if we have FK_IDUser in Arbeitstage
                if ( db.Connection == null || db.Connection.State != ConnectionState.Open ) return 0;
                // The restriction array is {catalog, schema, table, column}, and column 3 of each
                // result row is COLUMN_NAME. The loop therefore checks whether Arbeitstage has
                // FK_IDBenutzer, so the insert works on tables with or without that column.
                DataTable dt = db.Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[]{ null, null, "Arbeitstage", null});
                for (var j = 0; j < dt.Rows.Count; j++)
                {
                    if ( dt.Rows[j].ItemArray.GetValue(3).ToString().Equals("FK_IDBenutzer") )
                    {
                        userIDExists = true;
                        break;
                    }
                }

                using (OleDbCommand cmd = new OleDbCommand())
                {
                    // {0} and {1} are filled in below; with the user column the text becomes
                    // "...Distanz,FK_IDBenutzer) VALUES (?,?,?,?,?)".
                    string strSql = ("INSERT INTO Arbeitstage (FK_IDEinlesung, Datum, Tageszaehler, Distanz{0}) VALUES (?,?,?,?{1})");

                    cmd.Connection = db.Connection;

                    // OleDb binds the ? placeholders by position, not by name, so these Add calls
                    // must stay in the order of the column list, with FK_IDBenutzer added last.
                    cmd.Parameters.Add("@FK_IDEinlesung", OleDbType.Integer).Value = importID;
                    cmd.Parameters.Add("@Datum", OleDbType.Date).Value = Base.ConvertDateTimeToShortDate(Date);
                    cmd.Parameters.Add("@Tageszaehler", OleDbType.Integer).Value = Counter;
                    cmd.Parameters.Add("@Distanz", OleDbType.Integer).Value = Distance;
     
                    if (userIDExists)
                    {
                        strSql = string.Format(strSql, ",FK_IDBenutzer", ",?");
                        cmd.Parameters.Add("@FK_IDBenutzer", OleDbType.Integer).Value = FK_UserID;
                    }
                    else
                    {
                        // Without the user column both placeholders become a single space, which
                        // leaves four columns matched to four parameters.
                        strSql = string.Format(strSql, " ", " ");
                    }
     
                    cmd.CommandText = strSql;

                    if ( cmd.Connection.State == ConnectionState.Closed || cmd.Connection.State == ConnectionState.Broken )
                    {
                        logger.Trace("Connection closed.");
                        cmd.Connection.Open();
                        logger.Trace("Connection open");
                    }

                    cmd.ExecuteNonQuery();
                }
            }
            catch (OleDbException ex)
            {
                // Only this error code leads to the distance fallback; any other OleDbException is
                // logged as a whole exception. The fallback updates only when the table has a user
                // column, the new distance is positive and the stored distance is 0 or less. The
                // helpers rethrow their errors, and because they run inside this catch block,
                // those errors leave Save uncaught.
                if (ex.ErrorCode == -2147467259)
                {
                    // This is important.
                    // The same WorkinDay could be loaded more then one time.
                    // For example - on one day, but two transponder have been used.
                    // In such case, we are modifying Distance in Arbeitstage table only, by using UPDATE statement.
                    if (userIDExists && Distance > 0 && isZeroDistanceDay(Date, FK_UserID))
                    {
                        updateZeroDistanceDay(Date, FK_UserID, Distance, importID);
                        logger.Info("Updated Distance at Day:" + Date + " with " + Distance + "Km.");
                    }
                    else
                    {
                        logger.Error(ex.Message);
                    }
                }
                else
                {
                    logger.Error(ex);
                }
                // Returns 0 even after a successful distance update, so the return value alone
                // cannot tell an update from a failure.
                return 0;
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Runs on the same connection and opens it if needed. If several rows match, ExecuteScalar
        /// reads only the first. A stored distance of 0 or less counts as zero-distance.
        /// </summary>
        private bool isZeroDistanceDay(DateTime date, int UserID)
        {
            OleDatabase db = Database;
            try
            {
                // The date literal is built in month/day/year order because Access #...# literals
                // read that order. With day first, 03/04 would match the wrong day. When no row
                // exists, ExecuteScalar returns null and the day does not count as zero-distance.
                string strSql = "SELECT Arbeitstage.Distanz FROM Arbeitstage WHERE Datum = #" + date.Month + "/" + date.Day + "/" + date.Year + "# AND FK_IDBenutzer = " + UserID;

                using (OleDbCommand command = new OleDbCommand())
                {
                    command.CommandText = strSql;
                    command.Connection = db.Connection;

                    if ( command.Connection.State != ConnectionState.Open )
                        command.Connection.Open();

                    object iDistance = command.ExecuteScalar();

                    if (iDistance == null)
                        return false;

                    // The scalar is converted through its string form, so a stored 0 gives true
                    // and a stored 12 gives false.
                    if (System.Convert.ToInt32(iDistance.ToString()) > 0)
                        return false;
                    else
                        return true;
                    
                }
            }
            catch (Exception ex)
            {
                
                Console.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Overwrites Distanz on every row for that user and day, using the same month/day/year
        /// literal as isZeroDistanceDay; errors are printed to the console and rethrown.
        /// </summary>
        private void updateZeroDistanceDay(DateTime date, int UserID, int Distance, int importID)
        {
            OleDatabase db = Database;
            try
            {
                string strSql = "UPDATE Arbeitstage SET Distanz = " + Distance + " WHERE Datum = #" + date.Month + "/" + date.Day + "/" + date.Year + "# AND FK_IDBenutzer = " + UserID;

                using (OleDbCommand command = new OleDbCommand())
                {
                    command.CommandText = strSql;
                    command.Connection = db.Connection;

                    if ( command.Connection.State != ConnectionState.Open )
                        command.Connection.Open();

                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {

                Console.WriteLine(ex);
                throw;
            }
        }
		#region DB
        /// <summary>
        /// Deletes the user's records dated strictly before date and returns the number counted
        /// beforehand, or 0 if there were none. Unlike the other methods, errors here are logged
        /// and rethrown.
        /// </summary>
        public static int DeleteRecs( int userID, DateTime date  )
        {
            string strSql;
            string strSqlParam;
            int recseffected = 0;
            int numberOfRecs = 0;
            bool ok = false;

            // checking first...
            OleDatabase localdb = Database;
            if ( localdb == null )
            {
                logger.Warn("OleDB is null");
                return 0;
            }
            if ( !localdb.IsValid )
            {
                logger.Warn("OleDB is not valid.");
                return 0;
            }

            try
            {
                // DateSerial builds the bound from year, month and day only, so the time of day in
                // date is ignored. For a date of 5 March, rows from 4 March and earlier are
                // deleted and rows from 5 March stay.
                strSqlParam = "((Arbeitstage.Datum) < DateSerial(" + date.Year + "," + date.Month + "," + date.Day + "))";
                strSql = " SELECT Count(*) FROM Arbeitstage " +
                            " LEFT JOIN " +
                            " Einlesung ON " +
                            " Arbeitstage.FK_IDEinlesung = Einlesung.IDEinlesung " +
                            "WHERE Einlesung.FK_IDBenutzer = " + userID + " AND " + strSqlParam;

                using (OleDbCommand cmd = new OleDbCommand())
                {
                    cmd.Connection = localdb.Connection;
                    cmd.CommandText = strSql;

                    try
                    {
                        if ( cmd.Connection.State == ConnectionState.Closed || cmd.Connection.State == ConnectionState.Broken )
                        {
                            logger.Trace("Connection closed.");
                            cmd.Connection.Open();
                            logger.Trace("Connection open.");
                        }

                        Object objResult = cmd.ExecuteScalar();

                        if ( objResult != null )
                        {
                            // The unboxing cast needs the scalar to be an int; any other type
                            // throws InvalidCastException, which the outer catch logs and
                            // rethrows.
                            numberOfRecs = (int) objResult;
                            ok = true;
                        }
                    }
                    catch (OleDbException e)
                    {
                        logger.Error(e);
                        throw;
                    }
                }

                // The delete runs only when the count is positive, so an empty range costs a
                // single query.
                if ( ok && numberOfRecs > 0 )
                {
                    using (OleDbCommand cmd = new OleDbCommand())
                    {
                        strSql = " DELETE Arbeitstage.* FROM Arbeitstage " +
                                    " LEFT JOIN " +
                                    " Einlesung ON " +
                                    " Arbeitstage.FK_IDEinlesung = Einlesung.IDEinlesung " +
                                    "WHERE Einlesung.FK_IDBenutzer = " + userID + " AND " + strSqlParam;

                        cmd.Connection = localdb.Connection;
                        cmd.CommandText = strSql;

                        try
                        {
                            if ( cmd.Connection.State == ConnectionState.Closed || cmd.Connection.State == ConnectionState.Broken )
                            {
                                logger.Trace("Connection closed.");
                                cmd.Connection.Open();
                                logger.Trace("Connection open");
                            }
                            
                            if( cmd.ExecuteNonQuery() > 0 )
                            {
                                ok = true;
                                // The returned count is the earlier SELECT count, not the result
                                // of ExecuteNonQuery; if the delete reports zero rows, 0 is
                                // returned.
                                recseffected += numberOfRecs;
                                logger.Info("Alle Datensätze bis {0} gelöscht. Anzahl {1}", date.ToString(Base.ShortDatePattern), numberOfRecs);
                            }
                        }
                        catch (OleDbException e)
                        {
                            logger.Error(e);
                            throw;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
                recseffected = 0;
                throw;
            }
            finally
            {
                // The connection is closed after a successful delete too.
                if ( localdb != null && localdb.Connection != null && localdb.Connection.State != ConnectionState.Closed )
                    localdb.Connection.Close();
            }
            return recseffected;
        }
		#endregion
    }

	/// <summary>
	/// An add-only wrapper over a List that yields records in the order they were added; for
	/// LoadWorkingDays that order is ascending Datum.
	/// </summary>
	public class WorkingDayCollection : IEnumerable<WorkingDay>
	{
		#region Member
		List<WorkingDay> workingDayCollection = new List<WorkingDay>();
		#endregion

		#region Methods
		public void Add ( WorkingDay workingDay )
		{
			workingDayCollection.Add(workingDay);
		}
		#endregion

		#region IEnumerable<WorkingDay> Members

		public IEnumerator<WorkingDay> GetEnumerator()
		{
			return this.workingDayCollection.GetEnumerator();
		}

		/// <summary>
		/// Non-generic enumeration forwards to the generic enumerator.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion
	}

}
