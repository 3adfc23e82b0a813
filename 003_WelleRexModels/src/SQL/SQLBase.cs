/*
 * Holds one OLE DB connection to a Jet database file and gives derived data-access classes shared
 * helpers: opening and closing the connection, counting and deleting table rows, reading a version
 * string, measuring the file and checking required fields. ConnectDB builds a Jet connection
 * string and replaces oleDbConn under a per-instance lock; every query helper then runs against
 * that field, so ConnectDB must run first. CompactDB and GetDBFileSize close the connection, work
 * on the file and reopen it through the abstract InitializeDB that derived classes supply. The
 * nested TableDefASC and TableDefXML classes are fixed-size field tables, and NullLenCheck reads
 * TableDefXML to reject empty required fields.
 */
using System.Windows;
namespace WelleRex.Models.SQL
{
    using System;
    using System.Data;

    using System.Data.OleDb;
    using System.IO;
    using System.Xml.Serialization;
    using System.Threading;

    public abstract class SQLBase
    {

        /// <summary>
        /// Gets or sets the db connection string.
        /// </summary>
        /// <value>The db connection string.</value>
        public static String DbConnectionString
        {
            // Static, so one value is shared by every SQLBase-derived instance.
            get;
            set;
        }

        /// <summary>
        /// Per-instance lock that ConnectDB holds while it replaces oleDbConn; two different
        /// instances never block each other on it.
        /// </summary>
        private readonly object lockObj = new object();
        /// <summary>
        /// Every query helper here uses this field; it stays null until ConnectDB succeeds, and the
        /// helpers do not open it themselves.
        /// </summary>
        public OleDbConnection oleDbConn = null;
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public SQLBase()
        {
        }

        #region "Public Functions"

        public bool GetNbrOfRecs(string tableName, ref int nbrOfRecs)
        {
            // Runs SELECT COUNT(*) on the open connection and writes the count to nbrOfRecs; any
            // failure, including a missing table or a null connection, is caught and gives false
            // with nbrOfRecs set to 0.
            bool result = true;
            int recCounter;
            OleDbCommand oleDbCmd = null;

            try
            {
                oleDbCmd = this.oleDbConn.CreateCommand();
                oleDbCmd.CommandText = "SELECT COUNT(*) FROM " + tableName;
                // The cast assumes the provider returns the count as a boxed Int32; any other type
                // throws InvalidCastException, which the catch turns into a false result.
                recCounter = (int)oleDbCmd.ExecuteScalar();

                nbrOfRecs = recCounter;
            }
            catch (Exception ex)
            {
                result = false;
                nbrOfRecs = 0;
            }
            return result;
        }

        public virtual String CheckVersion()
        {
            // Returns the trimmed Version column of the row with KeyID 1, or an empty string when
            // no such row exists or the query throws.
            String version = "";
            // Created outside the try, so a null oleDbConn throws NullReferenceException to the
            // caller instead of giving an empty string.
            OleDbCommand cmd = this.oleDbConn.CreateCommand();
            try
            {
                cmd.CommandText = "SELECT KeyID, Version, Checksum FROM Version WHERE KeyID = 1";
                OleDbDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    version = reader["Version"].ToString().Trim();
                }
                reader.Close();
            }
            catch (Exception ex)
            {
            }

            return version;
        }

        public bool ConnectDB(string fileName, string systemDB, string userID, string pwd)
        {
            // Closes any existing connection, builds a Jet 4.0 connection string and opens a new
            // OleDbConnection into oleDbConn; returns true once Open succeeds, and any failure
            // reaches the caller after the lock is released.
            bool returValue = false;
            bool withPassword = false;
            string strDbConn = string.Empty;

            try
            {
                // Entered inside the outer try so the finally below releases it on every path,
                // including when Open throws.
                Monitor.Enter(this.lockObj);
                try
                {
                    if (this.oleDbConn != null)
                    {
                        this.oleDbConn.Close();
                    }

                    // A null or empty pwd leaves withPassword false, so the string built below has
                    // no Password entry.
                    if (pwd != null)
                    {
                        if (pwd.Length > 0)
                        {
                            withPassword = true;
                            strDbConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + fileName + ";" +
                                        "Jet OLEDB:System Database=" + systemDB + ";User ID=" + userID + ";Password=" + pwd;
                        }
                    }

                    if (!withPassword)
                    {
                        strDbConn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + fileName + ";" +
                                    " User ID=" + userID + "; Jet OLEDB:System database=" + systemDB + ";";
                    }
                    // The previous connection object is not reused; a new one replaces it after
                    // the old one was closed above.
                    this.oleDbConn = new OleDbConnection();
                    this.oleDbConn.ConnectionString = strDbConn;
                    this.oleDbConn.Open();

                    if (this.oleDbConn != null)
                    {
                        returValue = true;
                    }
                    else
                    {
                        returValue = false;
                    }
                }
                finally
                {
                    Monitor.Exit(this.lockObj);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
            return returValue;
        }

        /// <summary>
        /// Closes the db.
        /// </summary>
        /// <returns></returns>
        public bool CloseDB()
        {
            // A null connection is skipped and counts as success; only an exception from Close
            // gives false.
            bool result = true;
            try
            {
                if (this.oleDbConn != null)
                {
                    this.oleDbConn.Close();
                }
            }
            catch (Exception ex)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Compact the database (Workaround routine to compact an MDB-File).
        /// </summary>
        /// <param name="databaseFile">MDB-File.</param>
        /// <returns></returns>
        protected bool CompactDB(string databaseFile)
        {
            bool result = true;
            Exception ex = null;

            // Each step runs before the && with result, so all three steps always run even when an
            // earlier one fails, and the result is true only if all three succeed. Example:
            // CloseDB true, compact false, InitializeDB true gives false.
            result = this.CloseDB() && result;
            result = this.CompactDB(databaseFile, ref ex) && result;
            result = this.InitializeDB() && result;

            return result;
        }

        public virtual bool CompactDB(string sourceFile, ref Exception ex)
        {
            // The default returns true without touching sourceFile or ex; derived classes can
            // override it.
            bool result = true;
            return result;
        }

        protected bool InitializeDB(string databaseFile)
        {
            bool result = false;
            return result;
        }

        /// <summary>
        /// Deletes the table.
        /// </summary>
        /// <param name="tblName">Name of the table.</param>
        public void DeleteTable(string tblName)
        {
            // DELETE with no WHERE removes every row but keeps the table; tblName goes into the
            // SQL text as given, and any exception reaches the caller.
            string SQLString = "DELETE FROM " + tblName + ";";
            OleDbCommand oleDbCmd = new OleDbCommand(SQLString, this.oleDbConn);
            oleDbCmd.CommandType = System.Data.CommandType.Text;
            try
            {
                oleDbCmd.ExecuteNonQuery();
            }
            catch (Exception exp)
            {
                throw;
            }
        }

        /// <summary>
        /// Get Database FileSize.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <param name="fileSize">File size.</param>
        /// <returns></returns>
        protected bool GetDBFileSize(string fileName, ref int fileSize)
        {
            bool result;
            if (File.Exists(fileName))
            {
                // The connection is closed before the file is opened read-only and reopened
                // through InitializeDB afterwards, so the size is read while this instance holds
                // no connection to the file.
                this.CloseDB();
                FileStream db = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                // Convert.ToInt32 throws OverflowException for a file longer than int.MaxValue
                // bytes.
                fileSize = Convert.ToInt32(db.Length);
                db.Close();
                this.InitializeDB();
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Checks that every required field holds data.
        /// </summary>
        /// <param name="tblInfo">The TBL info.</param>
        /// <returns></returns>
        protected bool NullLenCheck(ref TableDefXML tblInfo)
        {
            // Walks only the first idxUsed fields and stops at the first required one whose data
            // is empty. Example: idxUsed 3, fldSoll {true, false, true}, fldData {"A", "", ""}:
            // slot 0 passes, slot 1 is not required, slot 2 fails, so the result is false.
            bool result = true;
            int i = 0;

            while ((i < tblInfo.idxUsed) & result)
            {
                //This field is REQUIRED to have datas
                if (tblInfo.fldSoll[i])
                {
                    //Check if it is really empty       
                    if (tblInfo.fldData[i].Length == 0)
                    {
                        // Empty but required -> abort
                        result = false;
                    }
                }
                i++;
            }
            return result;
        }

        public string StrToSQL(string text)
        {
            // Doubles each single quote so the text can sit inside a quoted SQL literal, e.g. it's
            // becomes it''s; null gives an empty string.
            if (text != null)
            {
                return text.Replace("'", "''");
            }
            else
                return "";
        }
        #endregion



        #region "Sub Classes"

        public class TableDefASC
        {
            public const int MaxDbFields = 30;

            /// <summary>
            /// idxUsed counts the used slots out of MaxDbFields (30); the constructor fills all 30
            /// slots of every array with 0 or an empty string, so no slot is null.
            /// </summary>
            public int idxUsed;
            public string tableSrc;
            public string tableDst;
            public int[] posSrc = new int[MaxDbFields];
            public int[] lenSrc = new int[MaxDbFields];
            public string[] fldSrc = new string[MaxDbFields];
            public string[] fldDst = new string[MaxDbFields];

            /// <summary>
            /// Initializes a new instance of the class.
            /// </summary>
            public TableDefASC()
            {
                this.idxUsed = 0;
                this.tableSrc = "";
                this.tableDst = "";
                for (int i = 0; i < MaxDbFields; i++)
                {
                    this.posSrc[i] = 0;
                    this.lenSrc[i] = 0;
                    this.fldSrc[i] = "";
                    this.fldDst[i] = "";
                }
            }
        }

        public class TableDefXML
        {
            public const int MaxDbFields = 115;
            /// <summary>
            /// Up to 115 fields; NullLenCheck treats fldSoll as the required flag and fldData as
            /// the value for the first idxUsed slots.
            /// </summary>
            public int idxUsed;

            /// <summary>
            /// Two source names, both set to an empty string by the constructor.
            /// </summary>
            public string[] tableSrc = new string[2];
            public string tableDst;

            public string[] fldSrc = new string[MaxDbFields];
            public string[] fldDst = new string[MaxDbFields];
            public string[] fldData = new string[MaxDbFields];
            public bool[] fldSoll = new bool[MaxDbFields];

            public TableDefXML()
            {
                this.idxUsed = 0;
                this.tableSrc[0] = "";
                this.tableSrc[1] = "";
                this.tableDst = "";
                for (int i = 0; i < MaxDbFields; i++)
                {
                    this.fldSrc[i] = "";
                    this.fldDst[i] = "";
                    this.fldData[i] = "";
                    this.fldSoll[i] = false;
                }
            }
        }

        #endregion

        /// <summary>
        /// Derived classes supply compaction, opening and size lookup; CompactDB(string) and
        /// GetDBFileSize(string, ref int) call InitializeDB to reopen after closing.
        /// </summary>
        public abstract bool CompactDB();

        public abstract bool InitializeDB();

        public abstract bool GetDBFileSize(ref int fileSize);
    }
}
