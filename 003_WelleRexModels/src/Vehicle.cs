/*
 * Vehicle holds one vehicle-usage record (block counter, odometer range, first and last use times,
 * registration nation and number, user key) and moves such records between memory and the OLE DB
 * database held in the shared Database object. The constructor runs Reset so every new instance
 * starts from fixed defaults, and Save writes an instance as one row of the Fahrzeug table. The
 * static methods read rows into new Vehicle objects gathered in a VehicleCollection, or delete
 * rows. Every database method first checks that Database is present and IsValid and returns a
 * sentinel (-1, 0 or null) instead of throwing. Most of them close the shared connection in a
 * finally block, so a caller that needs it open afterwards must reopen it or use the LoadVehicles
 * overload whose closeDbConnection is false.
 */
using System;
using System.Data;
using System.Data.OleDb;
using NLog;

namespace WelleRex.Models
{
    /// <summary>
    /// Contains a vehicle.
    /// </summary>
    /// Created on 04/07/2014 3:03 AM ;
    public class Vehicle : BaseModelData
    {
        #region Properties (14) 

        /// <summary>
        /// Database ID.
        /// </summary>
        public long ImportID { get; set; }

        /// <summary>
        /// Is a another vehicle used.
        /// </summary>
        public bool VuIsUsed { get; set; }

        /// <summary>
        /// data block counter
        /// </summary>
        public int VuDataBlockCounter { get; set; }

        /// <summary>
        /// odometer at beginning
        /// </summary>
        public long VuOdometerBegin { get; set; }

        /// <summary>
        /// odometer at end
        /// </summary>
        public long VuOdometerEnd { get; set; }

        /// <summary>
        /// first entry
        /// </summary>
        public DateTime VuFirstUse { get; set; }

        /// <summary>
        /// last entry
        /// </summary>
        public DateTime VuLastUse { get; set; }

        /// <summary>
        /// first entry
        /// </summary>
        public DateTime VuFirstUseLocal { get; set; }

        /// <summary>
        /// last entry
        /// </summary>
        public DateTime VuLastUseLocal { get; set; }

        /// <summary>
        /// Nation ID
        /// </summary>
        public int VuRegistrationNationCode { get; set; }

        /// <summary>
        /// country code of the nation which issued the license plate
        /// </summary>
        public string VuRegistrationNationShort { get; set; }

        /// <summary>
        /// character-set code of registration number
        /// </summary>
        public int VuCodePage { get; set; }

        /// <summary>
        /// registration number of the vehicle
        /// </summary>
        public string VuRegistrationNumber { get; set; }

        /// <summary>
        /// distance
        /// </summary>
        public int VuDistance { get; set; }

        /// <summary>
        /// is vehicle valid
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// vehicle withdrawal.
        /// </summary>
        public DateTime VuCardWithdrawalTime { get; set; }

        /// <summary>
        /// VuCardInserationTime
        /// </summary>
        public DateTime VuCardInserationTime { get; set; }

        /// <summary>
        /// User of vehicle
        /// </summary>
        public int FK_UserID { get; set; }

        #endregion Properties

        #region Constructor (1) 

        /// <summary>
        /// Standard Constructor
        /// </summary>
        /// Created on 07/24/2014 7:12 PM ;
        public Vehicle()
            : base()
        {
            // Reset gives the listed properties known starting values. ImportID,
            // VuCardWithdrawalTime and VuCardInserationTime are not touched there, so they keep
            // the language defaults: 0 and DateTime.MinValue.
            Reset();
        }  // public Vehicle(...) 

        #endregion Constructor

        #region Methods (4) 

        // Private Methods (1) 

        /// <summary>
        /// Resets all properties to the default state.
        /// </summary>
        /// Created on 07/24/2014 7:12 PM ;
        private void Reset()
        {
            VuIsUsed = false;
            VuDataBlockCounter = 0;
            VuOdometerBegin = 0;
            VuOdometerEnd = 0;
            // The four time properties start at 1970-01-01 00:00 with DateTimeKind.Unspecified,
            // not at DateTime.MinValue. Save's ToLocalTime calls therefore get a concrete value to
            // shift even when nothing was loaded.
            VuFirstUse = new DateTime(1970, 1, 1, 0, 0, 0);
            VuLastUse = new DateTime(1970, 1, 1, 0, 0, 0);
            VuFirstUseLocal = new DateTime(1970, 1, 1, 0, 0, 0);
            VuLastUseLocal = new DateTime(1970, 1, 1, 0, 0, 0);
            VuRegistrationNationCode = 0;
            // The registration fields start as a single space instead of null. Save calls Trim on
            // them, so a default instance is stored with two empty strings and no
            // NullReferenceException.
            VuRegistrationNationShort = " ";
            VuCodePage = 0;
            VuRegistrationNumber = " ";
            VuDistance = 0;
            // A new vehicle counts as valid until a caller sets IsValid to false; nothing else in
            // this class changes it.
            IsValid = true;
            FK_UserID = 0;

        }  // private void Reset() 

        // Public Methods (3) 

        /// <summary>
        /// Saves an object to the database.
        /// </summary>
        /// <param name="importID">Database ID.</param>
        /// <returns>Database ID</returns>
        /// Created on 07/19/2012
        /// Changed on 07/20/2012 7:48 PM
        public int Save(int importID)
        {
            // _dbState starts at -1 and is changed only by the catch branches. A missing database,
            // an invalid database and a completed insert all return -1. Only the 0x80004005 error
            // code returns 0.
            Int32 _dbState = -1;
            string query;


            // Both guards return before a command is built, so nothing is logged beyond a warning
            // and no exception reaches the caller.
            if (Database == null)
            {
                logger.Warn("OleDB is null");
                return _dbState;
            }

            if (!Database.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return _dbState;
            }

            // The using block disposes only the command. The shared connection stays open after
            // Save, because this method never closes it.
            using (var mdbCommand = new OleDbCommand())
            {
                try
                {
                    mdbCommand.Connection = Database.Connection;
                    DateTime dateBeginUtc = VuFirstUse.ToLocalTime();
                    DateTime dateEndUtc = VuLastUse.ToLocalTime();

                    // Numbers and dates are joined into the SQL as quoted literals, using the
                    // current culture's ToString formatting. The two text columns are bound as
                    // positional ? parameters. The local-time columns get VuFirstUse.ToLocalTime()
                    // and VuLastUse.ToLocalTime(). An Unspecified value is treated as UTC there:
                    // with a UTC+2 zone, 10:00 is stored as 10:00 in DatumUTCBeginn and 12:00 in
                    // DatumLokalBeginn.
                    query = "INSERT INTO Fahrzeug (FK_IDEinlesung, BlockNummer, KmBeginn, KmEnde, "
                                    + "DatumUTCBeginn, DatumUTCEnde, DatumLokalBeginn, DatumLokalEnde, NationCode, NationShort, CodePage, Kennzeichen, FK_IDBenutzer) VALUES ("
                                    + "'" + importID + "', "
                                    + "'" + VuDataBlockCounter + "', "
                                    + "'" + VuOdometerBegin + "', "
                                    + "'" + VuOdometerEnd + "', "
                                    + "'" + VuFirstUse + "', "
                                    + "'" + VuLastUse + "', "
                                    + "'" + VuFirstUse.ToLocalTime() + "', "
                                    + "'" + VuLastUse.ToLocalTime() + "', "
                                    + " '" + VuRegistrationNationCode + "', "
                                    + "?, "
                                    + "'" + VuCodePage + "', "
                                    + "?, "
                                    + "'" + FK_UserID + "')";

                    mdbCommand.CommandText = query;
                    // OLE DB matches ? placeholders by position, not by name. These two parameters
                    // must stay in this order: NationShort first, then Kennzeichen. If a caller
                    // has set either property to null, Trim throws here before any database call.
                    mdbCommand.Parameters.AddWithValue("?", VuRegistrationNationShort.Trim());
                    mdbCommand.Parameters.AddWithValue("?", VuRegistrationNumber.Trim());

                    try
                    {
                        // The connection is opened only when it is Closed or Broken. A connection
                        // left open by an earlier call is reused as is.
                        if (mdbCommand.Connection.State == ConnectionState.Closed || mdbCommand.Connection.State == ConnectionState.Broken)
                        {
                            logger.Trace("Connection closed");
                            mdbCommand.Connection.Open();
                            logger.Trace("Connection open");
                        }

                        mdbCommand.ExecuteNonQuery();
                    }
                    catch (OleDbException ex)
                    {
                        // 0x80004005 (-2147467259) --> Die [ACE ISAM]-Engine (Indexed Sequential Access Method) kann keinen Säzatz finden, der der Beschreibung des Benutzers entspricht
                        if (ex.ErrorCode == unchecked((int)0x80004005))
                        {
                            // For this one error code, the failure is logged and Save returns 0
                            // without throwing, so the caller must check the return value to
                            // notice it.
                            logger.Error(ex);
                            _dbState = 0;
                            return _dbState;
                        }
                        else
                        {
                            logger.Error(ex);
                            // Every other OleDbException is replaced by a new Exception whose
                            // message is "OleIO.Save". Only the error code and message of the
                            // original survive, inside the inner exception's text.
                            throw new Exception("OleIO.Save", new Exception(ex.ErrorCode.ToString() + " - " + ex.Message));
                        }

                    }
                    catch (Exception ex)
                    {
                        // Failures that are not OleDbException, such as one raised while opening
                        // the connection, are logged and rethrown unchanged.
                        logger.Error(ex);
                        _dbState = 0;
                        throw;
                    }
                }
                finally
                {
                }
            }
            // The value reached here is still -1 unless a catch branch has changed it.
            return _dbState;
        }  // public int Save(...)

        /// <summary>
        /// Searches and deletes all records prior to the date. This search will delete all dependent data.
        /// </summary>
        /// <param name="userID">User ID.</param>
        /// <param name="date">
        /// Prior to this date, all records will be deleted.
        /// </param>
        /// <returns>
        /// Number of deleted records; 0 if nothing was deleted.
        /// </returns>
        /// Created on 31.12.2012, 14:06 Uhr
        public static int DeleteRecs(int userID, DateTime date)
        {
            // DeleteRecs works in two steps. First it counts the matching Fahrzeug rows for the
            // user, then it runs the DELETE only when that count is positive. The number returned
            // is the count from the first step, not the row count reported by the DELETE.
            string query;
            int recordCount = 0;
            bool isCountExecuted = false;
            Int32 _dbState = 0;

            // Unlike Save, a missing or invalid database returns 0 here, which is the same value
            // as "nothing deleted".
            if (Database == null)
            {
                logger.Warn("OleDB is null");
                return 0;
            }

            if (!Database.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return 0;
            }

            try
            {
                _dbState = 0;
                // DateSerial gets only year, month and day, so the time of day in date is dropped.
                // For 2013-03-05 15:30 the filter becomes DatumUTCBeginn < DateSerial(2013,3,5),
                // and rows beginning at any time on 5 March are kept.
                var strWhere = "((Fahrzeug.DatumUTCBeginn) < DateSerial(" + date.Year + "," + date.Month + "," + date.Day + "))";

                // The join is a LEFT JOIN, but the WHERE clause tests Einlesung.FK_IDBenutzer.
                // Fahrzeug rows without a matching Einlesung row have NULL there, fail the test,
                // and are neither counted nor deleted.
                query = "SELECT Count(*) FROM Fahrzeug LEFT JOIN  Einlesung ON Fahrzeug.FK_IDEinlesung = Einlesung.IDEinlesung "
                        + "WHERE Einlesung.FK_IDBenutzer = " + userID + " AND " + strWhere;

                // Anzahl feststellen
                using (var mdbCommand = new OleDbCommand())
                {
                    mdbCommand.Connection = Database.Connection;
                    mdbCommand.CommandText = query;

                    try
                    {
                        if (mdbCommand.Connection.State == ConnectionState.Closed || mdbCommand.Connection.State == ConnectionState.Broken)
                        {
                            logger.Trace("Connection closed");
                            mdbCommand.Connection.Open();
                            logger.Trace("Connection open");
                        }

                        var result = mdbCommand.ExecuteScalar();
                        if (result != null)
                        {
                            // The unboxing cast requires the scalar to be exactly an Int32. Any
                            // other type throws InvalidCastException, which the outer catch logs
                            // and rethrows.
                            recordCount = (Int32)result;
                            isCountExecuted = true;
                        }
                    }
                    catch (OleDbException ex)
                    {
                        logger.Error(ex);
                        throw new Exception("Vehicle.DeleteRecs - SELECT", new Exception(ex.ErrorCode.ToString() + " - " + ex.Message));
                    }
                }

                // With a count of 0, or when the scalar was null, no DELETE is sent and the method
                // returns 0.
                if (isCountExecuted && recordCount > 0)
                {
                    using (var mdbCommand = new OleDbCommand())
                    {
                        query = "DELETE Fahrzeug.* FROM Fahrzeug  LEFT JOIN  Einlesung ON "
                                + " Fahrzeug.FK_IDEinlesung = Einlesung.IDEinlesung WHERE Einlesung.FK_IDBenutzer = " + userID + " AND " + strWhere;

                        mdbCommand.Connection = Database.Connection;
                        mdbCommand.CommandText = query;

                        try
                        {
                            if (mdbCommand.Connection.State == ConnectionState.Closed || mdbCommand.Connection.State == ConnectionState.Broken)
                            {
                                logger.Trace("Connection closed");
                                mdbCommand.Connection.Open();
                                logger.Trace("Connection open");
                            }

                            // The count is credited only if the DELETE reports at least one
                            // affected row. With a count of 12 and 12 deleted rows, _dbState goes
                            // from 0 to 12. If the DELETE affects no rows, 0 is returned even
                            // though 12 were counted.
                            if (mdbCommand.ExecuteNonQuery() > 0)
                            {
                                isCountExecuted = true;

                                // Anzahl zusammenzählen , falls zusätzlich Importmerkmalen gelöscht wurden
                                _dbState += recordCount;

                                logger.Trace("Alle Datensätze bis {0} gelöscht. Anzahl: {1}", date.ToString(Base.ShortDatePattern), recordCount);
                            }
                        }
                        catch (OleDbException ex)
                        {
                            logger.Error(ex);
                            throw new Exception("Vehicle.DeleteRecs - Delete", new Exception(ex.ErrorCode.ToString() + " - " + ex.Message));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions wrapped in the inner catch blocks arrive here and are logged a second
                // time before being rethrown.
                logger.Error(ex);
                _dbState = 0;
                throw;
            }
            finally
            {
                // The shared connection is closed on every path, including when another caller had
                // opened it before this method ran.
                if (Database != null && Database.Connection != null && Database.Connection.State != ConnectionState.Closed)
                {
                    Database.Connection.Close();
                }
            }

            return _dbState;
        } // public static int DeleteRecs(int, DateTime)

        /// <summary>
        /// Loads one day (TachoFile) vehicles from the database.
        /// </summary>
        /// <param name="userID">User ID.</param>
        /// <param name="date">DateTime which will be loaded.</param>
        /// <param name="reportTime">UTC or Local time</param>
        /// <returns>Vehicles</returns>
        /// Created on 08/22/2012 6:36 AM
        /// Changed on 08/22/2012 6:36 AM
        public static VehicleCollection LoadVehicles(int userID, DateTime date, Base.ReportTime reportTime)
        {
            // Start and end are the same date, and the range check below is inclusive on both
            // ends, so exactly that working day is loaded.
            return LoadVehicles(userID, date, date, reportTime);
        }

        /// <summary>
        /// Loads selected days (TachoFile) vehicles from the database.
        /// </summary>
        /// <param name="userID">User ID.</param>
        /// <param name="startDate">Start DateTime which will be loaded.</param>
        /// <param name="endDate">End DateTime which will be loaded.</param>
        /// <param name="reportTime">UTC or Local time</param>
        /// <returns>Vehicles</returns>
        /// Created on 04.01.2013, 12:59 Uhr
        /// Changed on 15.01.2013
        public static VehicleCollection LoadVehicles(int userID, DateTime startDate, DateTime endDate, Base.ReportTime reportTime)
        {
            // Passing null as plateNumber adds no Kennzeichen condition, so every vehicle of the
            // user in the range is returned.
            return LoadVehicles(userID, startDate, endDate, reportTime, null);
        }

        /// <summary>
        /// Loads selected days (TachoFile) vehicles from the database.
        /// </summary>
        /// <param name="userID">User ID.</param>
        /// <param name="startDate">Start DateTime which will be loaded.</param>
        /// <param name="endDate">End DateTime which will be loaded.</param>
        /// <param name="reportTime">UTC or Local time</param>
        /// <param name="plateNumber">Plate number with nation code (De B123456). If null there will be no filter.</param>
        /// <returns>Vehicles</returns>
        /// Created on 12/27/2012 8:23 PM
        /// Changed on 08/20/2012 10:53 PM
        public static VehicleCollection LoadVehicles(int userID, DateTime startDate, DateTime endDate, Base.ReportTime reportTime, string plateNumber)
        {
            // The query joins the vehicle view with Einlesung and Arbeitstage on both the day and
            // the import key. It filters by user and by an inclusive date range, and optionally by
            // plate number. Each result row becomes one new Vehicle added to the returned
            // collection.
            Vehicle vehicle = null;
            var vehicleCollection = new VehicleCollection();

            // The enum member's name becomes part of the column names read later.
            // Base.ReportTime.Lokal selects DatumLokalBeginn and DatumLokalEnde. Any member whose
            // name has no matching Datum…Beginn column makes the row lookup throw
            // ArgumentException.
            var strFieldNameStart = reportTime.ToString();

            // The format yields text such as 2013,01,04, which fills DateSerial(2013,01,04) as
            // three arguments. The time of day is dropped, so endDate includes that whole day.
            var strStartDate = startDate.ToString("yyyy,MM,dd");
            var strEndDate = endDate.ToString("yyyy,MM,dd");

            // Here a missing or invalid database yields null, whereas a query with no matching
            // rows yields an empty collection. Callers have to handle both cases.
            if (Database == null)
            {
                logger.Warn("OleDB is null");
                return null;
            }

            if (!Database.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return null;
            }

            try
            {
                var additionalQuery = String.Empty;
                if (plateNumber != null)
                {
                    additionalQuery = "AND qryFahrzeug.Kennzeichen = ?";
                }

                var query = "SELECT Arbeitstage.Distanz, Einlesung.FK_IDBenutzer, Arbeitstage.Datum AS Dat1, qryFahrzeug.IDFahrzeug, qryFahrzeug.FK_IDEinlesung, "
                            + "qryFahrzeug.BlockNummer, qryFahrzeug.KmBeginn, qryFahrzeug.KmEnde, qryFahrzeug.DatumUTCBeginn, qryFahrzeug.DatumUTCEnde, "
                            + "qryFahrzeug.DatumLokalBeginn, qryFahrzeug.DatumLokalEnde, qryFahrzeug.NationCode, qryFahrzeug.NationShort, qryFahrzeug.CodePage, qryFahrzeug.Kennzeichen "
                            + "FROM qryFahrzeug INNER JOIN "
                            + "(Einlesung INNER JOIN Arbeitstage ON Einlesung.IDEinlesung = "
                            + "Arbeitstage.FK_IDEinlesung) ON (Arbeitstage.Datum = qryFahrzeug.Datum) "
                            + "AND (qryFahrzeug.FK_IDEinlesung = Arbeitstage.FK_IDEinlesung) WHERE "
                            + "(((Einlesung.FK_IDBenutzer)=" + userID + ") AND ((Arbeitstage.Datum)>=DateSerial(" + strStartDate + ") "
                            + "AND (Arbeitstage.Datum)<=DateSerial(" + strEndDate + "))" + additionalQuery + ");";

                // For Lokal, the whole statement is rebuilt against qryFahrzeugLocal, and the
                // query text built above is discarded. The plate filter is rebuilt as well, so
                // that it names the same view.
                if (reportTime == Base.ReportTime.Lokal)
                {
                    additionalQuery = String.Empty;
                    if (plateNumber != null)
                    {
                        additionalQuery = "AND qryFahrzeugLocal.Kennzeichen = ?";
                    }

                    query = "SELECT Arbeitstage.Distanz, Einlesung.FK_IDBenutzer, Arbeitstage.Datum AS Dat1, qryFahrzeugLocal.IDFahrzeug, "
                            + "qryFahrzeugLocal.FK_IDEinlesung, qryFahrzeugLocal.BlockNummer, qryFahrzeugLocal.KmBeginn, qryFahrzeugLocal.KmEnde, "
                            + "qryFahrzeugLocal.DatumUTCBeginn, qryFahrzeugLocal.DatumUTCEnde, qryFahrzeugLocal.DatumLokalBeginn, "
                            + "qryFahrzeugLocal.DatumLokalEnde, qryFahrzeugLocal.NationCode, qryFahrzeugLocal.NationShort, "
                            + "qryFahrzeugLocal.CodePage, qryFahrzeugLocal.Kennzeichen FROM qryFahrzeugLocal INNER JOIN "
                            + "(Einlesung INNER JOIN Arbeitstage ON Einlesung.IDEinlesung = "
                            + "Arbeitstage.FK_IDEinlesung) ON (Arbeitstage.Datum = qryFahrzeugLocal.Datum) "
                            + "AND (qryFahrzeugLocal.FK_IDEinlesung = Arbeitstage.FK_IDEinlesung) WHERE "
                            + "(((Einlesung.FK_IDBenutzer)=" + userID + ") AND ((Arbeitstage.Datum)>=DateSerial(" + strStartDate + ") "
                            + "AND (Arbeitstage.Datum)<=DateSerial(" + strEndDate + "))" + additionalQuery + ");";
                }

                try
                {
                    // OleDbDataAdapter.Fill opens the connection itself when it is closed, and
                    // closes it again after filling, so no explicit Open is needed here. The plate
                    // is compared to Kennzeichen with plain equality.
                    using (var oleDaAdapter = new OleDbDataAdapter(query, Database.Connection))
                    {
                        if (plateNumber != null)
                        {
                            oleDaAdapter.SelectCommand.Parameters.AddWithValue("?", plateNumber);
                        }

                        using (var dataTable = new DataTable())
                        {
                            oleDaAdapter.Fill(dataTable);
                            dataTable.TableName = "Fahrzeug";

                            foreach (DataRow row in dataTable.Rows)
                            {
                                {
                                    vehicle = new Vehicle();
                                    // Values are read as trimmed strings and converted. A DBNull
                                    // becomes an empty string, which makes Convert throw
                                    // FormatException and aborts the whole load. Only distance,
                                    // odometer, first and last use, and registration are filled.
                                    // Other properties keep their Reset defaults, so FK_UserID
                                    // stays 0.
                                    vehicle.VuDistance = Convert.ToInt32(row["Distanz"].ToString().Trim());
                                    vehicle.VuOdometerBegin = Convert.ToInt32(row["KmBeginn"].ToString().Trim());
                                    vehicle.VuOdometerEnd = Convert.ToInt32(row["KmEnde"].ToString().Trim());

                                    // VuFirstUse and VuLastUse receive either the UTC or the local
                                    // columns, depending on reportTime. Their meaning therefore
                                    // follows the argument, and VuFirstUseLocal and VuLastUseLocal
                                    // keep their 1970 defaults.
                                    vehicle.VuFirstUse = Convert.ToDateTime(row["Datum" + strFieldNameStart + "Beginn"].ToString().Trim());
                                    vehicle.VuLastUse = Convert.ToDateTime(row["Datum" + strFieldNameStart + "Ende"].ToString().Trim());

                                    vehicle.VuRegistrationNationShort = row["NationShort"].ToString().Trim();
                                    vehicle.VuRegistrationNumber = row["Kennzeichen"].ToString().Trim();

                                    vehicleCollection.Add(vehicle);
                                }
                            }
                        }
                    }

                }
                catch (Exception)
                {
                    throw;
                }
            }

            catch (Exception ex)
            {
                // The failure is logged once and rethrown. The finally block below still closes
                // the shared connection.
                logger.Error(ex);
                throw;
            }
            finally
            {
                if (Database != null && Database.Connection != null && Database.Connection.State != ConnectionState.Closed)
                {
                    Database.Connection.Close();
                }
            }

            return vehicleCollection;
        }  // public static VehicleCollection LoadVehicles(...) 

        /// <summary>
        /// This overload forwards with closeDbConnection set to true, so it behaves like the
        /// user-specific load regarding the connection.
        /// </summary>
        public static VehicleCollection LoadVehicles(DateTime startDate, DateTime endDate, Base.ReportTime reportTime, string plateNumber)
        {
            return LoadVehicles(startDate, endDate, reportTime, plateNumber, true);
        }

        /// <summary>
        /// There is no user filter, and the FROM clause always names qryFahrzeug, even for Lokal.
        /// reportTime only chooses which of the view's date columns are copied into VuFirstUse and
        /// VuLastUse.
        /// </summary>
        public static VehicleCollection LoadVehicles(DateTime startDate, DateTime endDate, Base.ReportTime reportTime, string plateNumber, bool closeDbConnection)
        {
            Vehicle vehicle = null;
            var vehicleCollection = new VehicleCollection();

            var strFieldNameStart = reportTime.ToString();

            var strStartDate = startDate.ToString("yyyy,MM,dd");
            var strEndDate = endDate.ToString("yyyy,MM,dd");

            if (Database == null)
            {
                logger.Warn("OleDB is null");
                return null;
            }

            if (!Database.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return null;
            }

            try
            {
                var additionalQuery = String.Empty;
                if (plateNumber != null)
                {
                    // This condition names qryFahrzeug for every reportTime, matching the single
                    // view this overload queries.
                    additionalQuery = "AND qryFahrzeug.Kennzeichen = ?";
                }

                var query = "SELECT Arbeitstage.Distanz, Einlesung.FK_IDBenutzer, Arbeitstage.Datum AS Dat1, qryFahrzeug.IDFahrzeug, qryFahrzeug.FK_IDEinlesung, "
                            + "qryFahrzeug.BlockNummer, qryFahrzeug.KmBeginn, qryFahrzeug.KmEnde, qryFahrzeug.DatumUTCBeginn, qryFahrzeug.DatumUTCEnde, "
                            + "qryFahrzeug.DatumLokalBeginn, qryFahrzeug.DatumLokalEnde, qryFahrzeug.NationCode, qryFahrzeug.NationShort, qryFahrzeug.CodePage, qryFahrzeug.Kennzeichen "
                            + "FROM qryFahrzeug INNER JOIN "
                            + "(Einlesung INNER JOIN Arbeitstage ON Einlesung.IDEinlesung = "
                            + "Arbeitstage.FK_IDEinlesung) ON (Arbeitstage.Datum = qryFahrzeug.Datum) "
                            + "AND (qryFahrzeug.FK_IDEinlesung = Arbeitstage.FK_IDEinlesung) WHERE "
                            + "((Arbeitstage.Datum)>=DateSerial(" + strStartDate + ") "
                            + "AND (Arbeitstage.Datum)<=DateSerial(" + strEndDate + "))" + additionalQuery + ";";

                try
                {
                    using (var oleDaAdapter = new OleDbDataAdapter(query, Database.Connection))
                    {
                        if (plateNumber != null)
                        {
                            oleDaAdapter.SelectCommand.Parameters.AddWithValue("?", plateNumber);
                        }

                        using (var dataTable = new DataTable())
                        {
                            oleDaAdapter.Fill(dataTable);
                            dataTable.TableName = "Fahrzeug";

                            foreach (DataRow row in dataTable.Rows)
                            {
                                {
                                    vehicle = new Vehicle();
                                    vehicle.VuDistance = Convert.ToInt32(row["Distanz"].ToString().Trim());
                                    vehicle.VuOdometerBegin = Convert.ToInt32(row["KmBeginn"].ToString().Trim());
                                    vehicle.VuOdometerEnd = Convert.ToInt32(row["KmEnde"].ToString().Trim());

                                    vehicle.VuFirstUse = Convert.ToDateTime(row["Datum" + strFieldNameStart + "Beginn"].ToString().Trim());
                                    vehicle.VuLastUse = Convert.ToDateTime(row["Datum" + strFieldNameStart + "Ende"].ToString().Trim());

                                    vehicle.VuRegistrationNationShort = row["NationShort"].ToString().Trim();
                                    vehicle.VuRegistrationNumber = row["Kennzeichen"].ToString().Trim();
                                    // Unlike the user-specific load, the owning user's key is
                                    // copied. Convert.ToInt16 throws OverflowException for IDs
                                    // above 32767, and that aborts the whole load.
                                    vehicle.FK_UserID = Convert.ToInt16(row["FK_IDBenutzer"].ToString().Trim());

                                    vehicleCollection.Add(vehicle);
                                }
                            }
                        }
                    }

                }
                catch (Exception)
                {
                    throw;
                }
            }

            catch (Exception ex)
            {
                logger.Error(ex);
                throw;
            }
            finally
            {
                // With closeDbConnection false, the connection is left in whatever state Fill left
                // it. This lets a caller run several loads on one connection it opened itself.
                if (closeDbConnection && Database != null && Database.Connection != null && Database.Connection.State != ConnectionState.Closed)
                {
                    Database.Connection.Close();
                }
            }

            return vehicleCollection;
        }  // public static VehicleCollection LoadVehicles(...) 

        /// <summary>
        /// This overload forwards false, so plate numbers are returned exactly as stored, apart
        /// from trimming.
        /// </summary>
        public static VehicleCollection GetVehicleRegistrationNumbers()
        {
            return GetVehicleRegistrationNumbers(false);
        }

        /// <summary>
        /// Each result row is one distinct NationShort and Kennzeichen pair from all Fahrzeug rows,
        /// sorted by nation and then by plate. Only those two properties are filled on each
        /// returned Vehicle.
        /// </summary>
        public static VehicleCollection GetVehicleRegistrationNumbers(bool isRemoveRegistrationNumbersSeperators)
        {
            Vehicle vehicle = null;
            VehicleCollection vehicleCollection = new VehicleCollection();

            if (Database == null)
            {
                logger.Warn("OleDB is null");
                return null;
            }

            if (!Database.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return null;
            }

            try
            {
                // The CRLFs and spaces inside the SQL text are whitespace to the database and do
                // not change the result.
                string query = "SELECT Fahrzeug.NationShort, Fahrzeug.Kennzeichen\r\n                          FROM Fahrzeug\r\n                          GROUP BY Fahrzeug.NationShort, Fahrzeug.Kennzeichen\r\n                          ORDER BY Fahrzeug.NationShort, Fahrzeug.Kennzeichen;";

                try
                {
                    using (var oleDaAdapter = new OleDbDataAdapter(query, Database.Connection))
                    {
                        using (var dataTable = new DataTable())
                        {
                            oleDaAdapter.Fill(dataTable);
                            dataTable.TableName = "Fahrzeug";

                            foreach (DataRow row in dataTable.Rows)
                            {
                                {
                                    vehicle = new Vehicle();
                                    vehicle.VuRegistrationNationShort = row["NationShort"].ToString().Trim();
                                    vehicle.VuRegistrationNumber = row["Kennzeichen"].ToString().Trim();
                                    // Only spaces, hyphens and underscores are removed: "B-AB 123"
                                    // becomes "BAB123". Two stored plates that differ only in
                                    // separators, such as "B-AB 1" and "B AB-1", both become
                                    // "BAB1". Both stay in the collection, because this step does
                                    // not remove duplicates.
                                    if (isRemoveRegistrationNumbersSeperators)
                                    {
                                        vehicle.VuRegistrationNumber = vehicle.VuRegistrationNumber.Replace(" ", String.Empty);
                                        vehicle.VuRegistrationNumber = vehicle.VuRegistrationNumber.Replace("-", String.Empty);
                                        vehicle.VuRegistrationNumber = vehicle.VuRegistrationNumber.Replace("_", String.Empty);
                                    }

                                    vehicleCollection.Add(vehicle);
                                }
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    // The inner and outer catch blocks both log before rethrowing, so one failure
                    // is written to the log twice.
                    logger.Error(ex);
                    throw;
                }
            }

            catch (Exception ex)
            {
                logger.Error(ex);
                throw;
            }
            finally
            {
                if (Database != null && Database.Connection != null && Database.Connection.State != ConnectionState.Closed)
                {
                    Database.Connection.Close();
                }
            }

            return vehicleCollection;
        }  // public static VehicleCollection GetVehicleRegistrationNumbers(...) 

        #endregion Methods

        #region Private Variables (1)

        /// <summary>
        /// The logger is static. It is shared by every instance's Save call and by all the static
        /// methods, and is named through NLog after the current class.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        #endregion Variables

    } // public class Vehicle 
}  // namespace WelleRex.Models
