#region Using

using System;
using System.Linq;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using JRO;
using NLog;

#endregion

namespace WelleRex.Models.SQL
{
    /// <summary>
    /// Data access helpers over the shared BaseModelData.Database connection; every path that opens
    /// it closes it again in a finally block.
    /// </summary>
    public class OleIO : BaseModelData
    {
        #region Properties

        private static Logger logger = LogManager.GetCurrentClassLogger();

        #endregion

        public static string EscapeString(string stringToEscape)
        {
            // Null and empty input are returned unchanged. Doubling quotes turns O'Neil into
            // O''Neil so the value can sit inside a single-quoted SQL literal.
            if (String.IsNullOrEmpty(stringToEscape)) return stringToEscape;
            return stringToEscape.Replace("'", "''");
        }

        #region execute command

        /// <summary>
        /// executes sql command with either a scalar or numeric result value. also returns false if any error occured
        /// </summary>
        /// <param name="sqlCmd">query, if it ends with Count(), the returned value is the number of affected records, otherwise it is the number of 
        ///     all records returned by the query</param>
        /// <returns></returns>
        private bool ExecuteCmdScalar(string sqlCmd, ref int recs)
        {
            bool isOK = false;

            //check for valid data base
            OleDatabase oleDB = BaseModelData.Database;
            if (oleDB == null)
            {
                logger.Warn("OleDB ist null");
                return false;
            }

            if (oleDB.IsValid == false)
            {
                logger.Warn("OleDB ist nicht valid");
                return false;
            }

            // The finally block closes the shared connection after every call, so each caller must
            // expect it closed afterwards.
            try
            {
                using (OleDbCommand oleCmd = new OleDbCommand())
                {
                    oleCmd.Connection = oleDB.Connection;
                    //
                    // Load OleCmd with SQL String
                    //
                    oleCmd.CommandText = sqlCmd;
                    try
                    {
                        recs = 0;
                        // ExecuteScalar returns the first column of the first row; the cast to int
                        // throws if that column is not an Int32, and that lands in the catch as a
                        // false result.
                        object result = oleCmd.ExecuteScalar();
                        // A query that yields no rows gives null, which leaves recs at 0 and still
                        // counts as success.
                        if (result != null)
                        {
                            recs = (int)result;
                        }
                        isOK = true;
                    }
                    catch (OleDbException)
                    {
                        recs = 0;
                        isOK = false;
                    }
                    catch (Exception)
                    {
                        recs = 0;
                        isOK = false;
                    }
                }
            }
            finally
            {
                // Closing only when not already closed avoids acting on a connection another step
                // has shut.
                if (oleDB != null && oleDB.Connection != null && oleDB.Connection.State != ConnectionState.Closed)
                {
                    oleDB.Connection.Close();
                }
            }
            return isOK;
        }

        /// <summary>
        /// executes sql command. also returns false if any error occurred
        /// </summary>
        /// <param name="sqlCmd">query</param>
        /// <returns></returns>
        private bool ExecuteCmdNonQuery(string sqlCmd)
        {
            // The command is handed to the overload, which attaches the shared connection before
            // executing.
            OleDbCommand oleCmd = new OleDbCommand();
            oleCmd.CommandText = sqlCmd;
            return ExecuteCmdNonQuery(oleCmd);
        }

        /// <summary>
        /// executes sql command. also returns false if any error occurred
        /// </summary>
        /// <param name="sqlCmd">query</param>
        /// <returns></returns>
        private bool ExecuteCmdNonQuery(OleDbCommand cmd)
        {
            bool isOK = false;

            //check for valid data base
            OleDatabase oleDB = BaseModelData.Database;
            if (oleDB == null)
            {
                logger.Warn("OleDB is null");
                return false;
            }

            if (oleDB.IsValid == false)
            {
                logger.Warn("OleDB is not valid.");
                return false;
            }

            try
            {
                cmd.Connection = oleDB.Connection;
                //
                // Call ExecuteNonQuery to send command
                //
                try
                {
                    // Any failure, provider or otherwise, is swallowed and reported only through
                    // the false return value.
                    cmd.ExecuteNonQuery();
                    isOK = true;
                }
                catch (OleDbException)
                {
                    isOK = false;
                }
                catch (Exception)
                {
                    isOK = false;
                }
            }
            finally
            {
                if (oleDB != null && oleDB.Connection != null && oleDB.Connection.State != ConnectionState.Closed)
                {
                    oleDB.Connection.Close();
                }
            }
            return isOK;
        }
        #endregion

        public static void CompactAccessDB()
        {
			//holt die Datenbank - Einstellungen
			OleDatabase OleDB = BaseModelData.Database;
			//Hole ConnectionString - Object.
            string connectionString = OleDB.Connection.ConnectionString;
			//Wenn Connection offen, dann schließen.
			if (OleDB.Connection.State == ConnectionState.Open)
            {
                // The database file must not be held open while it is copied and compacted.
                OleDB.Close();
            }
			//setzt das Kennwort für die Datenbank.
            if (!connectionString.Contains("Password=") && connectionString.EndsWith("User ID=" + OleDB.DBUser + ";"))
            {
                // The password is appended only when the string has none and ends with the user
                // entry, so it is never added twice.
                connectionString += "Password=" + OleDB.DBUserPassword;
            }
            CompactAccessDB(connectionString, OleDB.DataDB);
        }

        public static void CompactAccessDB(string connectionString, string mdbFilename)
        {
            // Order matters: copy to .bak, compact into tempdb.mdb, delete the original, rename
            // the compacted copy, then move the .bak into Backup. A failure midway is only logged,
            // and the .bak copy stays beside the database.
            try
            { 
                // create a backup of the db
                File.Copy(mdbFilename, mdbFilename.Substring(0, mdbFilename.LastIndexOf('.') + 1) + "bak", true);

                // compact database
                JRO.JetEngine jro = new JetEngineClass();
                // The target file must not exist yet, or the compaction fails; it is written as
                // tempdb.mdb in the database folder. Engine Type 5 selects the Jet 4.0 file
                // format.
                jro.CompactDatabase(connectionString,
                                    "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + mdbFilename.Substring(0, mdbFilename.LastIndexOf('\\') + 1) + "tempdb.mdb;Jet OLEDB:Engine Type=5");
                // replace the original file with the compacted copy
                File.Delete(mdbFilename);
                // For C:\Data\db.mdb the compacted C:\Data\tempdb.mdb becomes C:\Data\db.mdb
                // again, and the backup goes to C:\Data\Backup\2024.01.31_12.00.00.bak.
                File.Move(mdbFilename.Substring(0, mdbFilename.LastIndexOf('\\') + 1) + "tempdb.mdb", mdbFilename);
                // move backup in backupdir
                string backupPath = mdbFilename.Substring(0, mdbFilename.LastIndexOf('\\') + 1) + @"Backup\" + DateTime.Now.ToString("yyyy.MM.dd_HH.mm.ss") + ".bak";
                if (!System.IO.Directory.Exists(backupPath.Substring(0, backupPath.LastIndexOf("\\"))))
                {
                    System.IO.Directory.CreateDirectory(backupPath.Substring(0, backupPath.LastIndexOf("\\")));
                }

                // The timestamp in the name keeps backups from overwriting each other unless two
                // runs fall in the same second.
                File.Move(mdbFilename.Substring(0, mdbFilename.LastIndexOf('.') + 1) + "bak", backupPath);

                CleanupBackup(backupPath);
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                logger.Error(ex);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            finally
            {
            }
        }

        // keeps max 5 backups in Backup folder of data base
        private static void CleanupBackup(string BackupPath)
        {
            // If errors in DB activities folder should not be deleted
            if (new WelleRex.Models.TachoDrive.InternalData.VehicleUnit.PRDT_Activities().ErrorsInDb() == false)
            {
                // Backups are not pruned when the database reports errors, so older copies stay
                // available.
                DirectoryInfo directoryInfo = new DirectoryInfo(BackupPath.Substring(0, BackupPath.LastIndexOf('\\')));
                // The count covers every file in the folder, not only .bak files, but only .bak
                // files are deleted; with 7 files the two oldest backups go.
                int numberOfFiles = directoryInfo.GetFiles().Length;
                
                // list of backups sorted by oldest to newest file
                foreach (FileInfo file in directoryInfo.GetFiles("*.bak").OrderBy(x => x.CreationTime))
                {
                    if (numberOfFiles > 5)
                    {
                        file.Delete();
                        numberOfFiles--;
                    }
                }
            }
        }


        /// <summary>
        /// prüft ob der übergebene Wert existiert und in der Datenbank verzeichnet ist
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public static bool IsDatabaseVersionValid(string sValue, string dbTable)
        {
            string currentDbVersion = "";
            // Callers that don't need the stored version use a throwaway variable.
            return IsDatabaseVersionValid(sValue, dbTable, ref currentDbVersion);
        }
		
		
		/// <summary>
		/// prüft ob der übergebene Wert existiert und in der Datenbank verzeichnet ist ##### ACHTUNG: Siehe delcaration, Hash wird dazu genutzt um upgrade vom 3er / 4er auf die Version 5 zu prüfen #####
		/// </summary>
		/// <param name="sValue">Hash</param>
		/// <param name="dbTable">Name der Tabellen die geprüft werden soll</param>
		/// <returns></returns>
        public static bool IsDatabaseVersionValid(string sValue, string dbTable, ref string currentDbVersion)
        {
            bool result = false;
            DataTable dTable = null;
            OleDbDataAdapter oleAdap = null;
            currentDbVersion = "";

            // Missing input is treated as an invalid version rather than an error.
            if (string.IsNullOrEmpty(sValue) || string.IsNullOrEmpty(dbTable))
            {
                return false;
            }

            //Prüft ob die Datenbankverbindung existiert. Bejahendenfalls ist die Verbindung gültig.
            OleDatabase oleDB = BaseModelData.Database;
            if (oleDB == null)
            {
                logger.Warn("OleDB is null");
                return false;
            }
            if (oleDB.IsValid == false)
            {
                logger.Warn("OleDB is not valid.");
                return false;
            }

            TalriTro.Win.Lib.SHA1_MD5Hash oHash = new TalriTro.Win.Lib.SHA1_MD5Hash();
            // Rows are looked up by the upper-case MD5 hash of the value, and the stored version
            // must then equal the plain value exactly.
            string hash = oHash.HashString(sValue, 1);
            hash = hash.Trim().ToUpper();

            try
            {
	            #region Hole Version aus Datenbank und vergleiche sie mit übergebener Version.
                    const string VR_VERSION = "VR_Version";
					const string VR_HASH = "VR_Hashschluessel";
					
                    // The hash is passed as a positional parameter, but the table name is joined
                    // into the SQL text directly.
                    string query = "SELECT " + VR_VERSION + " FROM " + dbTable + " WHERE " + VR_HASH + " = ?";

                    using (oleAdap = new OleDbDataAdapter(query, oleDB.Connection))
                    {
                        oleAdap.SelectCommand.Parameters.AddWithValue("?", hash);
                        using (dTable = new DataTable())
                        {
                            oleAdap.Fill(dTable);
                            foreach (DataRow dRow in dTable.Rows)
                            {
                                // When no row matches, currentDbVersion holds the last row read,
                                // or stays empty if there were no rows.
                                currentDbVersion = dRow[VR_VERSION].ToString().Trim();
                                if (sValue == currentDbVersion)
                                {
                                    result = true;
                                    break;
                                }
                            }
                        }
                    }
	            #endregion
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                // Unlike the execute helpers, errors here are logged and rethrown.
                throw;
            }
            finally
            {
                if (oleDB != null && oleDB.Connection != null && oleDB.Connection.State != ConnectionState.Closed)
                {
                    oleDB.Connection.Close();
                }
            }
            return result;
        }
    }
}
