/*
 * Persists vehicle records in the VIN table through the shared OleDb connection from
 * BaseModelData.Database, and builds VIN objects from DDD file names or from table rows. GetId
 * looks up a vehicle by identification number and registration number through SearchRec; only when
 * that search returns 0 does it insert a row through AddRec, which also writes a VIN_History row.
 * Update rewrites state, dates, alias and the active flag of an existing row. LoadAll, GetByID and
 * CountByParam read the table. SearchRec, Update, LoadAll and CountByParam close the shared
 * connection in their finally blocks; AddRec does not.
 */
namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{
    #region Using Directives

    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.OleDb;
    using System.Data;
    using System.Linq;
    using NLog;
    using WelleRex.Models.TachoDrive.InternalData.DataTypes;

    #endregion

    /// <summary>
    /// Class VIN.
    /// </summary>
    public class VIN : DataClass
    {
        #region Private fields

        /// <summary>
        /// Static, so every VIN instance writes through the same class logger.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Starts as an empty list, so the getter returns null only if a caller assigns null.
        /// </summary>
        private List<string> _DDDFilenames = new List<string>();
        private string _alias = string.Empty;
        private string _description = string.Empty;

        #endregion

        #region Public fields

        /// <summary>
        /// Enum StateOfVehicle
        /// </summary>
        public enum StateOfVehicle
        {
            /// <summary>
            /// Stored as an integer in the StateID column. None (-1) is used by CountAll to mean
            /// "no state filter". In Update, only values greater than Replacement (that is,
            /// Inactive) write Active as false.
            /// </summary>
            Root = 0,
            Replacement = 1,
            Inactive = 2,
            None = -1
        }

        #endregion

        #region Properties

        /// <summary>
        /// Holds the ID_VIN key after LoadAll; Update uses it in its WHERE clause and
        /// VIN_HistoryEntries uses it to look up history rows.
        /// </summary>
        public long ID { get; set; }
        /// <summary>
        /// Gets or sets the begin date.
        /// </summary>
        /// <value>The begin date.</value>
        public DateTime BeginDate { get; set; }
        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        /// <value>The end date.</value>
        public DateTime EndDate { get; set; }
        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>The state.</value>
        public StateOfVehicle State { get; set; }
        /// <summary>
        /// Gets or sets the vehicle identification number.
        /// </summary>
        /// <value>The vehicle identification number.</value>
        public VehicleIdentificationNumber VehicleIdentificationNumber { get; set; }
        /// <summary>
        /// Gets or sets the registration number.
        /// </summary>
        /// <value>The registration number.</value>
        public DataTypes.VehicleRegistrationNumber VehicleRegistrationNumber { get; set; }
        /// <summary>
        /// Gets or sets the alias.
        /// </summary>
        /// <value>The alias.</value>
        public String Alias
        {
            get { return _alias; }
            set { _alias = value; }
        }
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }
        /// <summary>
        /// Gets a value indicating whether this instance is active.
        /// </summary>
        /// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
        public bool IsActive { get; set; }
        /// <summary>
        /// List of ddd files
        /// </summary>
        public List<String> DDDFilenames
        {
            get { return _DDDFilenames; }
            set
            {
                // Assigning the list that is already held does nothing; any other reference,
                // including null, replaces it.
                if (_DDDFilenames != value)
                {
                    _DDDFilenames = value;
                }
            }
        }

        /// <summary>
        /// Runs a database query on every read and keeps no cache. VIN_History.LoadAll returns null
        /// when no rows match, so this can be null rather than an empty list.
        /// </summary>
        public List<VIN_History> VIN_HistoryEntries
        {
            get
            {
                return VIN_History.GetByVinID(ID);
            }
        }

        public bool HasAlias
        {
            // Null and empty both count as no alias; a whitespace-only alias still counts as one.
            get { return !String.IsNullOrEmpty(Alias); }
        }

        #endregion

        #region Public methods

        /// <param name="dddFileName"></param>
        public static VIN CreateFromDDDFileName(string dddFileName)
        {
            // Passing nulls selects the defaults below: prefix "M" and separator '_'.
            return CreateFromDDDFileName(dddFileName, null, null);
        }
        /// <param name="dddFileName"></param>
        /// <param name="startsWith"></param>
        /// <param name="splitter"></param>
        public static VIN CreateFromDDDFileName(string dddFileName, string startsWith, char? splitter)
        {
            if (String.IsNullOrEmpty(dddFileName))
            {
                throw new ArgumentNullException("Parameter 'dddFileName' is null or empty");
            }
            if (null == splitter)
            {
                splitter = '_';
            }
            if (String.IsNullOrEmpty(startsWith))
            {
                startsWith = "M";
            }
            // The prefix check ignores case, so "m_..." matches the default "M". A name without
            // the separator is rejected here before splitting.
            if (!dddFileName.ToLower().StartsWith(startsWith.ToLower())
                || (!dddFileName.Contains((char)splitter)))
            {
                return null;
            }
            // Example: "M_a_b_AB123_VIN0001_c" splits into six parts; part 3 "AB123" becomes the
            // registration number and part 4 "VIN0001" becomes the identification number. Parts 0
            // to 2 and anything after part 4 are ignored, and fewer than five parts yield null.
            string[] parseFilename = dddFileName.Split((char)splitter);
            if (parseFilename.Length >= 5)
            {
                return new VIN
                {
                    VehicleRegistrationNumber = new DataTypes.VehicleRegistrationNumber
                    {
                        vehicleRegNumber = parseFilename[3].ToString().Trim()
                    },
                    VehicleIdentificationNumber = new VehicleIdentificationNumber
                    {
                        VehicleIdentificationNumberValue = parseFilename[4].ToString().Trim()
                    }
                };
            }
            return null;
        }
        public int GetId()
        {
            // Stays -1 only if reading the properties throws before SearchRec runs.
            var id = -1;
            try
            {
                var vehicleIdentificationNumber = VehicleIdentificationNumber.VehicleIdentificationNumberValue;
                var vehicleRegNumber = this.VehicleRegistrationNumber.vehicleRegNumber;

                // SearchRec returns the row ID when found, 0 when no row matches, and -1 when
                // there is no usable connection. Only 0 leads to an insert, so -1 is returned to
                // the caller unchanged.
                id = SearchRec(vehicleIdentificationNumber, vehicleRegNumber);

                if (id == 0)
                {
                    // The insert takes Description, Alias, BeginDate, EndDate, IsActive and State
                    // from this instance, and passes true so a history row is written.
                    id = AddRec(vehicleIdentificationNumber, vehicleRegNumber, true);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw (ex);
            }
            return id;
        }
        #endregion
        /// <summary>
        /// Looks up a row by the exact pair of identification number and registration number. It
        /// returns the first row's ID_VIN, 0 when nothing matches, or -1 when the database or its
        /// connection is missing.
        /// </summary>
        private int SearchRec(string vehicleIdentificationNumber, string vehicleRegNumber)
        {
            #region Variables

            string strQuery = string.Empty;
            int id = -1;

            var dbConnection = BaseModelData.Database;
            if (dbConnection == null)
            {
                logger.Warn("OleDB is null");
                return -1;
            }
            if (!dbConnection.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return -1;
            }
            #endregion
            try
            {
                // A missing connection returns the initial -1, not 0, so GetId does not try an
                // insert.
                if (dbConnection.Connection == null) { return id; }

                #region Search in OleDb

                // OleDb binds "?" placeholders by position, not by name, so the two parameters
                // below must be added in this order.
                strQuery = "SELECT ID_VIN, VehicleIdentificationNumber, VehicleRegNumber, Alias, Description, Active FROM VIN WHERE "
                                 + "((VehicleIdentificationNumber = ?) AND (VehicleRegNumber = ?));";

                using (OleDbCommand cmd = new OleDbCommand(strQuery, dbConnection.Connection))
                {
                    // Null becomes an empty string and NUL characters are stripped, so "AB\0\0" is
                    // searched as "AB".
                    cmd.Parameters.Add("@VehicleIdentificationNumber", OleDbType.VarChar).Value = (vehicleIdentificationNumber ?? string.Empty).Replace("\0", "");
                    cmd.Parameters.Add("@VehicleRegNumber", OleDbType.VarChar).Value = (vehicleRegNumber ?? string.Empty).Replace("\0", "");

                    using (OleDbDataAdapter da = new OleDbDataAdapter(cmd))
                    {
                        using (DataTable dtCustomers = new DataTable())
                        {
                            // If several rows share the same pair, only the first returned row's
                            // ID is used.
                            if (da.Fill(dtCustomers) > 0 && dtCustomers.Rows.Count > 0)
                            {
                                id = Convert.ToInt32(dtCustomers.Rows[0]["ID_VIN"]);
                            }
                            else
                            {
                                id = 0;
                            }
                        }
                    }
                }

                #endregion

            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw;
            }
            finally
            {
                // Runs on success and on exception, leaving the shared connection closed for the
                // next caller.
                if (dbConnection != null && dbConnection.Connection != null && dbConnection.Connection.State != ConnectionState.Closed)
                {
                    dbConnection.Connection.Close();
                }
            }
            return id;
        }
        /// <summary>
        /// Same insert as the three-argument overload, but no history row is written.
        /// </summary>
        private int AddRec(string vehicleIdentificationNumber, string vehicleRegNumber)
        {
            return AddRec(vehicleIdentificationNumber, vehicleRegNumber, false);
        }
        private int AddRec(string vehicleIdentificationNumber, string vehicleRegNumber, bool saveToHistory)
        {
            #region Variables

            string strQuery = string.Empty;
            int id = -1;

            var dbConnection = BaseModelData.Database;
            if (dbConnection == null)
            {
                logger.Warn("OleDB is null");
            }
            else if (!dbConnection.IsValid)
            {
                logger.Warn("OleDB is not valid.");
            }
            #endregion

            try
            {
                using (var cmd = new OleDbCommand())
                {
                    cmd.Connection = dbConnection.Connection;

                    #region Inserting data into dBase

                    // IsActive and State are written into the SQL text as literals, not as
                    // parameters. For an active Root vehicle the statement ends "VALUES (?, ?, ?,
                    // ?, ?, ?, 1, 0)", because Convert.ToByte(true) is 1 and Root is 0.
                    strQuery = "INSERT INTO VIN (VehicleIdentificationNumber, VehicleRegNumber, Description, Alias, BeginDate, EndDate, Active, StateID) VALUES (?, ?, ?, ?, ?, ?, "
                        + Convert.ToByte(IsActive) + ", "
                        + (int)State
                        + ")"
                        ;

                    // Strips NUL characters from the command text itself; the parameter values are
                    // cleaned separately below.
                    strQuery = strQuery.Replace("\0", "");

                    #endregion

                    cmd.CommandText = strQuery;
                    // The six parameters must follow the column order of the six placeholders:
                    // identification number, registration number, description, alias, begin date,
                    // end date.
                    cmd.Parameters.Add("@VehicleIdentificationNumber", OleDbType.VarChar).Value = (vehicleIdentificationNumber ?? string.Empty).Replace("\0", "");
                    cmd.Parameters.Add("@VehicleRegNumber", OleDbType.VarChar).Value = (vehicleRegNumber ?? string.Empty).Replace("\0", "");
                    cmd.Parameters.Add("@Description", OleDbType.VarChar).Value = (Description ?? string.Empty).Replace("\0", "");
                    cmd.Parameters.Add("@Alias", OleDbType.VarChar).Value = (Alias ?? string.Empty).Replace("\0", "");
                    cmd.Parameters.Add("@BeginDate", OleDbType.Date).Value = BeginDate;
                    cmd.Parameters.Add("@EndDate", OleDbType.Date).Value = EndDate;
                    try
                    {
                        cmd.ExecuteNonQuery();
                        #region Get new ID

                        // The out value from GetMaxID, called with the ID_VIN column of the VIN
                        // table, becomes the method's result and the key for the history row.
                        GetMaxID(cmd, out id, "ID_VIN", "VIN");

                        #endregion

                        // After add, we must be add to the history table
                        if (saveToHistory)
                        {
                            // The history row copies this instance's dates and state and links to
                            // the ID just obtained.
                            VIN_History vinHistory = VIN_History.Create(BeginDate, EndDate, State, id);
                            vinHistory.Save();
                        }
                    }
                    catch (OleDbException ex)
                    {
                        // For example:  violation of UNIQUE KEY constraint 'UQ__tmp_ms_x__656873775CF8201C'. Cannot insert duplicate key
                        if (ex.ErrorCode == -2147467259)
                        {
                            logger.Warn(ex, "Insert into VIN not executed (" + ex.ErrorCode + ")");
                        }
                        else
                        {
                            logger.Error(ex);
                            throw new Exception("VIN.AddRec", new Exception(ex.ErrorCode + " - " + ex.Message));
                        }
                        // Reached only for the error code logged as a warning, because every other
                        // code throws. The caller then receives -1, just as when no connection was
                        // available.
                        id = -1;
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex);
                        throw;
                    }
                }
            }
            finally
            {
            }
            return id;
        }
        /// <summary>
        /// Writes the row without adding a history entry.
        /// </summary>
        public int Update()
        {
            return Update(false);
        }
        public int Update(Boolean saveToHistory)
        {
            #region variable
            string strQuery;

            var dbConnection = BaseModelData.Database;
            if (dbConnection == null)
            {
                logger.Warn("OleDB is null");
                return -1;
            }
            if (!dbConnection.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return -1;
            }
            #endregion
            try
            {
                using (var cmd = new OleDbCommand())
                {
                    cmd.Connection = dbConnection.Connection;

                    #region Inserting data into dBase

                    // Six positional placeholders; the numbered trailing comments pair each one
                    // with its parameter below, and that order must be kept.
                    strQuery = "UPDATE VIN SET "
                        + "StateID = ?, " //1
                        + "EndDate = ?, " //2
                        + "BeginDate = ?, " //3
                        + "Alias = ?, " //4
                        + "Active = ? " + //5
                        "WHERE ID_VIN = ?";  //6

                    #endregion

                    cmd.CommandText = strQuery;
                    cmd.Parameters.Add("@StateID", OleDbType.Integer).Value = (int)State; //1
                    cmd.Parameters.Add("@EndDate", OleDbType.Date).Value = EndDate; //2
                    cmd.Parameters.Add("@BeginDate", OleDbType.Date).Value = BeginDate; //3
                    // Alias is sent as VarChar with a declared size of 100.
                    cmd.Parameters.Add("@Alias", OleDbType.VarChar, 100).Value = Alias; //4
                    // Active is derived from State, not from IsActive. Root, Replacement and None
                    // give true; Inactive gives false.
                    cmd.Parameters.Add("@Active", OleDbType.Boolean).Value = (State > StateOfVehicle.Replacement ? false : true); //5
                    // BigInt matches the long ID; a row with this ID_VIN must already exist,
                    // otherwise nothing is updated.
                    cmd.Parameters.Add("@ID", OleDbType.BigInt).Value = ID; //6

                    try
                    {
                        // Unlike the data-adapter reads, ExecuteNonQuery needs an open connection,
                        // so a closed or broken one is opened here first.
                        if (cmd.Connection.State == ConnectionState.Closed || cmd.Connection.State == ConnectionState.Broken)
                        {
                            logger.Trace("Connection closed");
                            cmd.Connection.Open();
                            logger.Trace("Connection open");
                        }

                        cmd.ExecuteNonQuery();

                        // The history entry is written only after the update succeeds, and it uses
                        // this instance's existing ID.
                        if (saveToHistory)
                        {
                            VIN_History vinHistory = VIN_History.Create(BeginDate, EndDate, State, ID);
                            vinHistory.Save();
                        }
                    }
                    catch (OleDbException ex)
                    {
                        if (ex.ErrorCode != -2147467259)
                        {
                            logger.Error(ex);
                        }
                        // Every OleDbException ends here with a result of 0 and is not rethrown;
                        // only codes other than the one tested are logged.
                        return 0;
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex);
                        throw;
                    }
                }
            }
            finally
            {
                if (dbConnection != null && dbConnection.Connection != null && dbConnection.Connection.State != ConnectionState.Closed)
                {
                    dbConnection.Connection.Close();
                }
            }
            // Results: 1 after the update runs, 0 after a database error, -1 when no usable
            // database is available.
            return 1;
        }
        #region SQL*Server

        /// <summary>
        /// Gets the by id.
        /// </summary>
        /// <param name="vinID">The vin id.</param>
        /// <returns>VIN.</returns>
        public static VIN GetByID(int vinID)
        {
            // Passes ignoreInactives as true, so a vehicle whose Active column is false is not
            // found and null is returned. An ID of 0 or less adds no ID filter, so the first
            // active row is returned.
            var listOfVins = LoadAll(true, vinID);
            var vin = !listOfVins.IsNullOrEmpty() ? listOfVins.FirstOrDefault() : null;
            return vin;
        }
        /// <summary>
        /// Gets the by id.
        /// </summary>
        /// <param name="vinID">The vin id.</param>
        /// <returns>VIN.</returns>
        public static VIN GetByID(int vinID, bool ignoreInactives)
        {
            // With ignoreInactives false, inactive rows can be returned as well.
            var listOfVins = LoadAll(ignoreInactives, vinID);
            var vin = !listOfVins.IsNullOrEmpty() ? listOfVins.FirstOrDefault() : null;
            return vin;
        }
        /// <summary>
        /// Loads all.
        /// </summary>
        /// <returns>List{VIN}.</returns>
        public static List<VIN> LoadAll()
        {
            // Includes inactive rows and applies no ID filter.
            return LoadAll(false);
        }
        /// <summary>
        /// Loads all.
        /// </summary>
        /// <param name="ignoreInactives">if set to <c>true</c> [ignore inactives].</param>
        /// <returns>List{VIN}.</returns>
        public static List<VIN> LoadAll(bool ignoreInactives)
        {
            return LoadAll(ignoreInactives, -1);
        }
        /// <summary>
        /// Loads all.
        /// </summary>
        /// <param name="ignoreInactives">if set to <c>true</c> [ignore inactives].</param>
        /// <returns>List{VIN}.</returns>
        public static List<VIN> LoadAll(bool ignoreInactives, bool isRemoveRegistrationNumbersSeperators)
        {
            return LoadAll(ignoreInactives, -1, isRemoveRegistrationNumbersSeperators);
        }

        /// <summary>
        /// Loads all.
        /// </summary>
        /// <param name="ignoreInactives">if set to <c>true</c> [ignore inactives].</param>
        /// <returns>List{VIN}.</returns>
        public static List<VIN> LoadAll(bool ignoreInactives, int vinID)
        {
            return LoadAll(ignoreInactives, vinID, false);
        }
        /// <summary>
        /// Reads rows from VIN into new VIN objects. It returns null, not an empty list, when the
        /// database is missing or invalid, the connection is null, or no rows match.
        /// </summary>
        public static List<VIN> LoadAll(bool ignoreInactives, int vinID, bool isRemoveRegistrationNumbersSeperators)
        {
            #region Variables

            string strQuery = string.Empty;

            var db = BaseModelData.Database;
            #endregion
            if (db == null)
            {
                logger.Warn("OleDB is null");
                return null;
            }
            if (!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return null;
            }
            try
            {
                if (db.Connection == null) { return null; }

                #region Reading data from dBase

                // Examples: ignoreInactives true with ID 7 gives "WHERE Active = true AND ID_VIN =
                // 7"; false with 7 gives " WHERE ID_VIN = 7"; false with -1 leaves the clause
                // empty, giving "SELECT * FROM VIN ;".
                var innerWhere = "";

                if (ignoreInactives)
                {
                    innerWhere += "WHERE Active = true";
                }
                // The ID is an int, so concatenating it into the SQL text can only add digits.
                if (vinID > 0)
                {
                    if (innerWhere.StartsWith("WHERE"))
                    {
                        innerWhere += " AND ID_VIN = " + vinID;
                    }
                    else
                    {
                        innerWhere = " WHERE ID_VIN = " + vinID;
                    }
                }
                strQuery = "SELECT * FROM VIN {0};";
                strQuery = String.Format(strQuery, innerWhere);
                using (var da = new OleDbDataAdapter(strQuery, db.Connection))
                {
                    using (DataTable dtCustomers = new DataTable())
                    {
                        // Fill opens and closes the connection itself when it finds it closed, so
                        // no explicit Open is needed here.
                        if (da.Fill(dtCustomers) > 0 && dtCustomers.Rows.Count > 0)
                        {
                            var ret = new List<VIN>();

                            VIN vin = null;
                            foreach (DataRow row in dtCustomers.Rows)
                            {
                                // Each text column is trimmed, and an Active value of DBNull
                                // becomes false. The dates are parsed from the row values' string
                                // form, so they depend on the current culture's date format.
                                vin = new VIN
                                {
                                    ID = Convert.ToInt64(row["ID_VIN"]),
                                    VehicleIdentificationNumber = new VehicleIdentificationNumber { VehicleIdentificationNumberValue = row["VehicleIdentificationNumber"].ToString().Trim() },
                                    VehicleRegistrationNumber = new DataTypes.VehicleRegistrationNumber { vehicleRegNumber = row["VehicleRegNumber"].ToString().Trim() },
                                    Alias = row["Alias"].ToString().Trim(),
                                    Description = row["Description"].ToString().Trim(),
                                    IsActive = (row["Active"] != DBNull.Value ? Convert.ToBoolean(row["Active"].ToString().Trim()) : false),
                                    BeginDate = Convert.ToDateTime(row["BeginDate"].ToString().Trim()),
                                    EndDate = Convert.ToDateTime(row["EndDate"].ToString().Trim()),
                                    State = (StateOfVehicle)(Convert.ToInt16(row["StateID"]))
                                };
                                // Removes spaces, hyphens and underscores from the registration
                                // number, so "AB-12 3_4" becomes "AB1234"; null or empty numbers
                                // are left as they are.
                                if (isRemoveRegistrationNumbersSeperators &&
                                    vin.VehicleRegistrationNumber != null &&
                                    !String.IsNullOrEmpty(vin.VehicleRegistrationNumber.vehicleRegNumber))
                                {
                                    vin.VehicleRegistrationNumber.vehicleRegNumber = vin.VehicleRegistrationNumber.vehicleRegNumber.Replace(" ", string.Empty);
                                    vin.VehicleRegistrationNumber.vehicleRegNumber = vin.VehicleRegistrationNumber.vehicleRegNumber.Replace("-", string.Empty);
                                    vin.VehicleRegistrationNumber.vehicleRegNumber = vin.VehicleRegistrationNumber.vehicleRegNumber.Replace("_", string.Empty);
                                }
                                ret.Add(vin);
                            }
                            return ret;
                        }
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw;
            }
            finally
            {
                if (db != null && db.Connection != null && db.Connection.State != ConnectionState.Closed)
                {
                    db.Connection.Close();
                }
            }
            // Reached when the query returns no rows.
            return null;
        }
        /// <summary>
        /// None adds no state filter and inactive rows are counted too, so this counts every row
        /// with a non-empty identification number.
        /// </summary>
        public static int CountAll()
        {
            return CountByParam(StateOfVehicle.None);
        }
        /// <param name="status"></param>
        public static int CountByParam(StateOfVehicle status)
        {
            return CountByParam(status, false);
        }
        /// <param name="status"></param>
        /// <param name="ignoreInactives"></param>
        public static int CountByParam(StateOfVehicle status, bool ignoreInactives)
        {
            #region variable
            string strQuery = string.Empty;

            var db = BaseModelData.Database;
            if (db == null)
            {
                logger.Warn("OleDB is null");
                return 0;
            }
            if (!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return 0;
            }
            #endregion
            try
            {
                if (db.Connection == null) { return 0; }

                #region Reading data from dBase

                var innerWhere = string.Empty;

                // Each condition starts with "AND" because the base query already has a WHERE
                // clause. For example, Inactive with ignoreInactives true gives "AND StateID = 2
                // AND Active = true".
                if (status != StateOfVehicle.None)
                {
                    innerWhere = "AND StateID = " + (int)status + " ";
                }
                if (ignoreInactives)
                {
                    innerWhere += "AND Active = true";
                }

                // COUNT on the column skips NULLs, and the WHERE condition also drops empty
                // strings, so only rows with a stored identification number are counted.
                strQuery = "SELECT COUNT(VehicleIdentificationNumber) AS NumbersOfVIN FROM VIN WHERE VehicleIdentificationNumber <> '' {0};";
                strQuery = String.Format(strQuery, innerWhere);
                using (var da = new OleDbDataAdapter(strQuery, db.Connection))
                {
                    using (DataTable dtCustomers = new DataTable())
                    {
                        if (da.Fill(dtCustomers) > 0 && dtCustomers.Rows.Count > 0)
                        {
                            // The single aggregate row is read by its NumbersOfVIN alias.
                            return Convert.ToInt32(dtCustomers.Rows[0]["NumbersOfVIN"].ToString().Trim());
                        }
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw;
            }
            finally
            {
                if (db != null && db.Connection != null && db.Connection.State != ConnectionState.Closed)
                {
                    db.Connection.Close();
                }
            }
            // Returned when the query yields no row; a missing or invalid database also returns 0,
            // so 0 does not distinguish these cases from an empty table.
            return 0;
        }
        #endregion
    }
}
