/*
 * Wraps an OLE DB connection to a database file through a TalriTro.Win.Lib.SQLAppli object, whose
 * oleDbConn is the connection every member uses. Set the four settings DataDB, SystemDB, DBUser
 * and DBUserPassword, directly or via CreateOleDatabase, before calling Open or reading
 * Connection. Connect builds the SQLAppli from those settings once and then reuses it while its
 * connection string is non-empty. Open, Close and the Connection getter maintain three status
 * flags, and TableSchema and TablesWithContent read table metadata and contents through
 * Connection. The validation members check that both paths name existing files and that the
 * credentials are not blank.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;

namespace WelleRex.Models
{
    public class OleDatabase : Base
    {
        /// <summary>
        /// Created by Connect on first use and reused afterwards; its oleDbConn is the single
        /// connection behind Open, Close, Connection and the schema properties.
        /// </summary>
        private TalriTro.Win.Lib.SQLAppli _sqlAppli = null;
        /// <summary>
        /// Set true by a successful Open; Close does not reset it, so once true it stays true for
        /// this instance.
        /// </summary>
        private bool _isDbConnectionAvailable = false;
        /// <summary>
        /// Open and Close flip this flag and the Closed flag together, and the Connection getter
        /// also writes Opened from Open's result; TablesWithContent closes the connection without
        /// touching either flag.
        /// </summary>
        private bool _isDbConnectionOpened = false;
        private bool _isDbConnectionClosed = false;

        public OleDatabase()
        { }

        /// <summary>
        /// Only stores the four settings; it neither validates them nor connects.
        /// </summary>
        public static OleDatabase CreateOleDatabase(string databasePath, string systemDatabasePath, string databaseUsername, string databasePassword)
        {
            return new OleDatabase
                       {
                           DataDB = databasePath,
                           SystemDB = systemDatabasePath,
                           DBUser = databaseUsername,
                           DBUserPassword = databasePassword
                       };
        }

        /// <summary>
        /// Returns 0 both when the table is absent from the schema and when the count query yields
        /// no row, so a missing table and an empty one look alike. GetSchema needs the connection
        /// to be open already.
        /// </summary>
        public static int CountEntriesOfTable(OleDbConnection connection, string tableName)
        {
            // The brackets let names with spaces work, e.g. My Table gives SELECT COUNT(*) AS
            // Total FROM [My Table].
            var strSQL = "SELECT COUNT(*) AS Total FROM [" + tableName + "]";

            DataTable dtSchema = connection.GetSchema("tables");

            // A row matches when any of its column values equals tableName exactly; the object
            // comparison is case-sensitive, so "orders" does not find "Orders".
            var rows = from myRow in dtSchema.Rows.Cast<DataRow>()
                       where myRow.ItemArray.Contains(tableName)
                       select myRow;

            if ((rows != null) &&
                (rows.Count() > 0))
            {
                using (var uservalidation = new OleDbDataAdapter(strSQL, connection))
                {
                    using (var uservalidationtable = new DataTable())
                    {
                        // COUNT(*) returns one row, so Fill reports 1 and the Total cell is read;
                        // the value passes through ToString before conversion.
                        if ((uservalidation.Fill(uservalidationtable) > 0) &&
                            (uservalidationtable.Rows.Count > 0))
                        {
                            return System.Convert.ToInt32(uservalidationtable.Rows[0]["Total"].ToString());
                        }
                        else
                        {
                            return 0;
                        }
                    }
                }
            }
            else
            {
                return 0;
            }
        }

        #region "Allgemeine Methoden

        /// <summary>
        /// Builds the SQLAppli only when none exists or its connection string is empty, then opens
        /// the connection if it is closed. Returns true only when this call created the SQLAppli
        /// and ConnectDB succeeded; every exception, including the one for a failed ConnectDB,
        /// reaches the caller.
        /// </summary>
        private bool Connect()
        {
            bool retValue = false;

            try
            {
                if ((_sqlAppli == null) ||
                   (String.IsNullOrEmpty(_sqlAppli.oleDbConn.ConnectionString)))
                {
                    _sqlAppli = new TalriTro.Win.Lib.SQLAppli(DataDB);
                    retValue = _sqlAppli.ConnectDB(DataDB, SystemDB, DBUser, DBUserPassword);

                    if (!retValue)
                    {
                        // The inner exception carries the database path, so the caller can see
                        // which file failed.
                        throw new Exception("Fehler beim Versuch eine Verbindung zur Datenbank herzustellen",
                                            new Exception("Datenbank: " + DataDB));
                    }
                }

                // Reached on both the new and the reused path, so the connection is left open
                // whenever no exception occurs.
                if (_sqlAppli.oleDbConn.State == System.Data.ConnectionState.Closed)
                {
                    _sqlAppli.oleDbConn.Open();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return retValue;
        }

        /// <summary>
        /// Open the connection to the database and signalise that DB is opened
        /// </summary>
        /// <returns>True, if operation is ok, else false</returns>
        public bool Open()
        {
            // On a first call Connect creates and opens the connection, so the State check below
            // sees Open, the else branch sets the flags, and the method returns true at the end.
            // Any exception, including one thrown by Connect, becomes false and leaves the flags
            // as they were.
            try 
	        {
                if ((_sqlAppli == null) ||
                    (_sqlAppli.oleDbConn == null))
                {
                    if (!Connect())
                    {
                        return false;
                    }
                }

                // Opens only when not already open, e.g. after Close; the flags change only after
                // Open succeeds.
                if (_sqlAppli.oleDbConn.State != System.Data.ConnectionState.Open)
                {
                    _sqlAppli.oleDbConn.Open();
                    _isDbConnectionOpened = true;

                    //2015.09.09 db available, is maned situation
                    _isDbConnectionAvailable = true;
                    _isDbConnectionClosed = false;

                    return true;
                }
                else
                {
                    //Problemfall aufgetreten:
                    //Connection ist offen aber wurde nie geschlossen
                    //deswegen der Flag auf offen setzen
                    _isDbConnectionOpened = true;
                    _isDbConnectionAvailable = true;
                    _isDbConnectionClosed = false;
                }
            }
            catch (OleDbException oleExc)
            {
                // This specific error code and all other OleDb errors return false.
                if (oleExc.ErrorCode == -2147217843)
                {
                    string db = _sqlAppli.oleDbConn.DataSource;
                    return false;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Close the connection to the database and signalise that DB ist closed
        /// </summary>
        public void Close()
        {
            // Exceptions are swallowed, so calling Close before any connection exists (_sqlAppli
            // still null) does nothing and leaves the flags unchanged.
            try
            {
                _sqlAppli.oleDbConn.Close();
                _isDbConnectionClosed = true;
                _isDbConnectionOpened = false;
            }
            catch (Exception)
            {
            }

        }

        #endregion "Allgemeine Methoden

        #region "Eigenschaften

        /// <summary>
        /// Get the active Connection to the Database
        /// if Connection is closed, the connection will also be opened
        /// </summary>
        public OleDbConnection Connection
        {
            // Connects on first access and reopens whenever the connection is found Closed, so
            // each read may open it. An exception from Connect leaves the getter; a failed Open
            // only sets the Opened flag to false, and the connection is returned in whatever state
            // it is in.
            get
            {
                if ((_sqlAppli == null) ||
                    (_sqlAppli.oleDbConn == null))
                {
                    if (Connect())
                        _isDbConnectionOpened = this.Open();
                }

                if (_sqlAppli.oleDbConn.State == System.Data.ConnectionState.Closed)
                {
                    _isDbConnectionOpened = this.Open();
                }

                return _sqlAppli.oleDbConn;
            }
        }

        public List<DataRow> TableSchema
        {
            // Keeps rows where some column equals "TABLE" and none equals "SYSTEM TABLE", so views
            // and system tables from the OLE DB tables schema are left out. Each read builds a new
            // list.
            get
            {
                if (Connection == null)
                {
                    return new List<DataRow>();
                }

                if (Connection.State == System.Data.ConnectionState.Closed)
                {
                    Connection.Open();
                }

                var DBSchema = from myRow in Connection.GetSchema("tables").Rows.Cast<DataRow>()
                               where myRow.ItemArray.Contains("TABLE") &&
                                     !myRow.ItemArray.Contains("SYSTEM TABLE")
                               select myRow;

                if (DBSchema == null)
                {
                    return new List<DataRow>();
                }

                return new List<DataRow>(DBSchema);
            }
        }

        public List<DataTable> TablesWithContent
        {
            // Loads every listed table completely into its own DataTable named after the table.
            // The connection is closed at the end even when a fill throws; that close bypasses
            // Close, so the status flags keep their values.
            get
            {
                string strSelect = "SELECT * FROM [{0}]";
                var retValue = new List<DataTable>();
                var tables = this.TableSchema;

                try
                {
                    string tableName = string.Empty;
                    foreach (DataRow mySchema in tables)
                    {
                        // A row with fewer than three columns ends the whole loop, not just that
                        // row.
                        if (mySchema.ItemArray.Count() < 3)
                        {
                            break;
                        }

                        // Index 2 is read as the table name, the third column of the OLE DB tables
                        // schema.
                        tableName = mySchema.ItemArray[2].ToString();

                        // Names containing "lock" in any letter case are skipped, e.g. "UserLock"
                        // or "LOCKS".
                        if (!tableName.ToLower().Contains("lock"))
                        {
                            var strSql = String.Format(strSelect, tableName);

                            using (var uservalidation = new OleDbDataAdapter(strSql, Connection))
                            {
                                using (var uservalidationtable = new DataTable(tableName))
                                {
                                    uservalidation.Fill(uservalidationtable);
                                    retValue.Add(uservalidationtable);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Reading Connection here reopens a closed connection before the state test,
                    // so the test normally sees it open and then closes it.
                    if ((Connection != null) &&
                        (Connection != null) &&
                        (Connection.State != ConnectionState.Closed))
                    {
                        Connection.Close();
                    }
                }

                return retValue;
            }
        }

        public bool IsDbConnectionAvailable
        {
            get { return _isDbConnectionAvailable; }
        }

        public bool IsDbConnectionOpened
        {
            get { return _isDbConnectionOpened; }
        }

        public bool IsDbConnectionClosed
        {
            get { return _isDbConnectionClosed; }
        }
        /// <summary>
        /// Passed to the SQLAppli constructor and, together with SystemDB, DBUser and
        /// DBUserPassword, to ConnectDB. A later change is not applied while the existing SQLAppli
        /// keeps a non-empty connection string.
        /// </summary>
        public string DataDB { get; set; }

        public string SystemDB { get; set; }

        public string DBUser { get; set; }

        public string DBUserPassword { get; set; }

        #endregion "Eigenschaften

        #region "Validierungskram

        #region "Definitionen zur Validierung

        /// <summary>
        /// Names the properties IsValid checks; a name without a matching case in
        /// GetValidationError would count as valid.
        /// </summary>
        private static readonly string[] ValidatedProperties =
            new string[]
                {
                    "DataDB",
                    "SystemDB",
                    "DBUser",
                    "DBUserPassword",
                };

        #region "ReadOnly Prop's

        /// <summary>
        /// All stops at the first property with an error, so ErrorMessage ends as that error, or as
        /// null when all four pass.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // ReSharper disable AccessToModifiedClosure
                return ValidatedProperties.All(p => GetValidationError(p) == null);
                // ReSharper restore AccessToModifiedClosure
            }
        }

        #endregion "ReadOnly Prop's

        /// <summary>
        /// Unknown names return null and also clear ErrorMessage, because it is assigned on every
        /// call.
        /// </summary>
        public override string GetValidationError(string propertyName)
        {
            string error = null;

            switch (propertyName)
            {
                case "DataDB":
                    error = ValidateDataDB();
                    break;

                case "SystemDB":
                    error = ValidateSystemDB();
                    break;

                case "DBUser":
                    error = ValidateDBUser();
                    break;

                case "DBUserPassword":
                    error = ValidateDBUserPwd();
                    break;
            }

            ErrorMessage = error;
            return error;
        }

        /// <summary>
        /// Blank or whitespace-only paths fail first; otherwise File.Exists must find a file, which
        /// is false for a directory or an unreachable path.
        /// </summary>
        private string ValidateDataDB()
        {
            if ((String.IsNullOrEmpty(DataDB)) ||
                (DataDB.Trim() == String.Empty))
            {
                return "DB-Path: " + Properties.Resources.Path_IsNullOrEmpty;
            }
            else if (!File.Exists(DataDB))
            {
                return "DB-Path: " + Properties.Resources.Path_NotExist;
            }

            return null;
        }

        /// <summary>
        /// Same rules as ValidateDataDB, applied to the system database path.
        /// </summary>
        private string ValidateSystemDB()
        {
            if ((String.IsNullOrEmpty(SystemDB)) ||
                (SystemDB.Trim() == String.Empty))
            {
                return "DB-SYS-Path: " + Properties.Resources.Path_IsNullOrEmpty;
            }
            else if (!File.Exists(SystemDB))
            {
                return "DB-SYS-Path: " + Properties.Resources.Path_NotExist;
            }

            return null;
        }

        /// <summary>
        /// Whitespace-only names count as missing; the password check below uses the same blank
        /// test.
        /// </summary>
        private string ValidateDBUser()
        {
            if ((String.IsNullOrEmpty(DBUser)) ||
                (DBUser.Trim() == String.Empty))
            {
                return "DB-Username is missing";
            }

            return null;
        }

        private string ValidateDBUserPwd()
        {
            if ((String.IsNullOrEmpty(DBUserPassword)) ||
                (DBUserPassword.Trim() == String.Empty))
            {
                return "DB-PWD is missing";
            }

            return null;
        }

        /// <summary>
        /// Gives per-property errors by name, with the same ErrorMessage side effect as
        /// GetValidationError.
        /// </summary>
        public override string this[string propertyName]
        {
            get { return GetValidationError(propertyName); }
        }

        #endregion "Definitionen zur Validierung

        #endregion "Validierungskram

    }
}
