/*
 * Reads and writes rows in an OLE DB database through the connection held by
 * BaseModelData.Database: Cards rows as DBCard, Imports rows as CardImport, plus a CREATE TABLE
 * helper and a delete on Arbeitstage. Every public method first checks that the database exists
 * and is valid. CreateTableIfNotExists and DeleteWrongArbeitstage open a closed connection and
 * leave it open, and the load methods rely on Fill to open and close it. SaveCard, isEntryInDb and
 * SaveCardImport act only on a connection that is already open, and they close it when they
 * finish. Load methods swallow errors and return lists; the save and lookup methods log and
 * rethrow.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;

namespace WelleRex.Models.SmartCard
{
    /// <summary>
    /// All methods go through the static BaseModelData.Database and its single Connection, so
    /// whether that connection is left open by one call decides whether SaveCard, isEntryInDb and
    /// SaveCardImport do anything on the next.
    /// </summary>
    public class CardDBManager : BaseModelData
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger(); 

        #region CreateTableIfNotExists

        /// <summary>
        /// Runs a CREATE TABLE built from the two arguments and returns true only if it executes
        /// without an OleDbException. Any OleDbException yields false, while other exception types
        /// propagate to the caller. The connection is opened if needed and left open.
        /// </summary>
        public bool CreateTableIfNotExists(string tableName, string columns)
        {
            List<DBCard> cards = new List<DBCard>();
            // Both arguments are pasted verbatim into the statement, so columns must already be a
            // valid column-definition list; e.g. tableName "Imports" and columns "ID INT, FileName
            // TEXT" give CREATE TABLE Imports(ID INT, FileName TEXT).
            string _cmdText = string.Format("CREATE TABLE {0}({1})", tableName, columns);
            // Each guard logs a warning and returns false before any command is created.
            OleDatabase db = BaseModelData.Database;
            if (db == null)
            {
                logger.Warn("DB is null");
                return false;
            }
            if (!db.IsValid)
            {
                logger.Warn("DB is invalid");
                return false;
            }
            if (db.Connection == null)
            {
                logger.Warn("Connection is null");
                return false;
            }

            try
            {
                using (OleDbCommand cmd = new OleDbCommand())
                {
                    cmd.CommandText = _cmdText;
                    cmd.Connection = db.Connection;
                    // The command shares the database's connection, so it is opened here when
                    // closed or broken, and it stays open after the method returns.
                    if (cmd.Connection.State == ConnectionState.Closed || cmd.Connection.State == ConnectionState.Broken)
                    {
                        logger.Trace("Connection closed.");
                        cmd.Connection.Open();
                        logger.Trace("Connection open");
                    }

                    logger.Trace("Command: {0}", cmd.CommandText);

                    // The affected-row count is not checked; reaching the return without an
                    // exception is what makes the result true.
                    int ret = cmd.ExecuteNonQuery();
                    return true;
                }
            }
            catch (OleDbException ex)
            {
                // The exception is logged once for every error in its collection whose SQLState is
                // neither of the two listed values. An exception carrying only those states is
                // therefore silent, and one with several other errors is logged several times. The
                // method returns false in every one of these cases.
                foreach (object item in ex.Errors)
                {
                    OleDbError err = item as OleDbError;
                    if (err != null)
                    {
                        if (err.SQLState == "3010" || err.SQLState == "3012")
                        { continue; }
                    }
                    logger.Error(ex);
                }
            }

            return false;
        }
        #endregion

        #region LoadCards

        /// <summary>
        /// Returns every row of Cards as a DBCard. On a missing or invalid database, a null
        /// connection or any exception, the list comes back empty, or holding only the rows built
        /// before the failure, but never null.
        /// </summary>
        public IEnumerable<DBCard> LoadCards()
        {
            List<DBCard> cards = new List<DBCard>();
            string _cmdText = string.Empty;
            // Each of the three guards logs a warning and returns the still-empty list.
            OleDatabase db = BaseModelData.Database;
            if (db == null)
            {
                logger.Warn("DB is null");
                return cards;
            }
            if (!db.IsValid)
            {
                logger.Warn("DB is invalid");
                return cards;
            }
            if (db.Connection == null)
            {
                logger.Warn("Connection is null");
                return cards;
            }

            // These column names are the ones the row indexer reads below; a name absent from the
            // result makes that indexer throw, which the catch turns into a short or empty list.
            _cmdText = "SELECT "
                                + "CardChipIC, "
                                + "CardNumber, "
                                + "CardIssuingMemberState, "
                                + "CardIssuingAuthorityName, "
                                + "CardIssueDate, "
                                + "CardValidityBegin, "
                                + "CardExpiryDate, "
                                + "CompanyName, "
                                + "CompanyAddress, "
                                + "CardHolderPreferredLanguage "
                          + "FROM "
                                + "Cards";

            try
            {
                // Fill opens the connection itself when it is closed and restores the closed state
                // afterwards, which is why no explicit Open is needed here.
                using (OleDbDataAdapter adapter = new OleDbDataAdapter(_cmdText, db.Connection))
                {
                    using (DataTable dt = new DataTable())
                    {
                        int rows = adapter.Fill(dt);
                        // Both counts guard against an empty table; with zero rows, the list is
                        // returned empty.
                        if (rows > 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                foreach (DataRow dr in dt.Rows)
                                {
                                    // The as casts turn DBNull into null. They also give null for
                                    // any value whose stored type differs from the target type,
                                    // e.g. a boxed short read as int? becomes null.
                                    DBCard card = new DBCard()
                                    {
                                        CardChipIC = dr["CardChipIC"] as string,
                                        CardNumber = dr["CardNumber"] as string,
                                        CardIssuingMemberState = (dr["CardIssuingMemberState"] as Nullable<int>),
                                        CardIssuingAuthorityName = dr["CardIssuingAuthorityName"] as string,
                                        CardIssueDate = (dr["CardIssueDate"] as Nullable<DateTime>),
                                        CardValidityBegin = (dr["CardValidityBegin"] as Nullable<DateTime>),
                                        CardExpiryDate = (dr["CardExpiryDate"] as Nullable<DateTime>),
                                        CompanyName = dr["CompanyName"] as string,
                                        CompanyAddress = dr["CompanyAddress"] as string,
                                        CardHolderPreferredLanguage = dr["CardHolderPreferredLanguage"] as string
                                    };

                                    cards.Add(card);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a missing column in a row, is logged and swallowed, so
                // the caller cannot tell an error from an empty table.
                logger.Error(ex);
            }

            return cards;

        }


        #endregion

        #region SaveCard

        /// <summary>
        /// Inserts one DBCard into Cards and returns true on success. It writes only when the
        /// shared connection is already open; if the connection is null or closed, nothing is
        /// written and false is returned. Failures are logged and rethrown, and once past the two
        /// guards, the connection is closed on exit.
        /// </summary>
        public bool SaveCard(DBCard card)
        {
            bool success = false;

            string _cmdText = string.Empty;
            OleDatabase db = BaseModelData.Database;

            if (db == null)
            {
                logger.Warn("OleDB is null");
                return false;
            }
            if (!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return false;
            }
            try
            {
                // The insert is built and run only inside these checks; a null or non-open
                // connection goes straight to the finally block, and the method returns false.
                if (db.Connection != null)
                {
                    if (db.Connection.State == ConnectionState.Open)
                    {
                        Console.WriteLine("----- card chip IC: " + card.CardChipIC);
                        _cmdText = "INSERT INTO Cards ("
                                        + "CardChipIC, "
                                        + "CardNumber, "
                                        + "CardIssuingMemberState, "
                                        + "CardIssuingAuthorityName, "
                                        + "CardIssueDate, "
                                        + "CardValidityBegin, "
                                        + "CardExpiryDate, "
                                        + "CompanyName, "
                                        + "CompanyAddress, "
                                        + "CardHolderPreferredLanguage"
                                       + ") VALUES ("
                                       + "@CardChipIC, "
                                       + "@CardNumber, "
                                       + "@CardIssuingMemberState, "
                                       + "@CardIssuingAuthorityName, "
                                       + "@CardIssueDate, "
                                       + "@CardValidityBegin, "
                                       + "@CardExpiryDate, "
                                       + "@CompanyName, "
                                       + "@CompanyAddress, "
                                       + "@CardHolderPreferredLanguage)";

                        using (OleDbCommand cmd = new OleDbCommand())
                        {
                            cmd.CommandText = _cmdText;
                            // OLE DB binds parameters by position, not by name, so the Add calls
                            // must stay in the same order as the placeholders in the VALUES list.
                            cmd.Parameters.Add("@CardChipIC", OleDbType.VarChar).Value = card.CardChipIC;
                            cmd.Parameters.Add("@CardNumber", OleDbType.VarChar).Value = card.CardNumber;
                            // A null nullable value is stored in the parameter as DBNull.Value.
                            cmd.Parameters.Add("@CardIssuingMemberState", OleDbType.TinyInt).Value = (object)card.CardIssuingMemberState ?? DBNull.Value;
                            cmd.Parameters.Add("@CardIssuingAuthorityName", OleDbType.VarChar).Value = card.CardIssuingAuthorityName;
                            // The three dates get the same null-to-DBNull conversion as the member
                            // state; the string parameters are passed as they are.
                            cmd.Parameters.Add("@CardIssueDate", OleDbType.Date).Value = (object)card.CardIssueDate ?? DBNull.Value;
                            cmd.Parameters.Add("@CardValidityBegin", OleDbType.Date).Value = (object)card.CardValidityBegin ?? DBNull.Value;
                            cmd.Parameters.Add("@CardExpiryDate", OleDbType.Date).Value = (object)card.CardExpiryDate ?? DBNull.Value;
                            // Company name and address are declared with a size of 50; the other
                            // text parameters carry no size.
                            cmd.Parameters.Add("@CompanyName", OleDbType.VarChar, 50).Value = card.CompanyName;
                            cmd.Parameters.Add("@CompanyAddress", OleDbType.VarChar, 50).Value = card.CompanyAddress;
                            cmd.Parameters.Add("@CardHolderPreferredLanguage", OleDbType.VarChar).Value = card.CardHolderPreferredLanguage;

                            cmd.Connection = db.Connection;
                            if (cmd.Connection.State == ConnectionState.Closed || cmd.Connection.State == ConnectionState.Broken)
                            {
                                logger.Trace("Connection closed.");
                                cmd.Connection.Open();
                                logger.Trace("Connection open");
                            }

                            logger.Trace("Command: {0}", cmd.CommandText);

                            int ret = cmd.ExecuteNonQuery();
                        }

                        // success is set only after ExecuteNonQuery has returned, and the row
                        // count it gave is not inspected.
                        success = true;
                        logger.Info("Freischaltung {0} wurde in der DB gespeichert", card);

                    }   
                }
            }
            catch (Exception ex)
            {
                // After logging, the exception is rethrown, so callers see the failure rather than
                // a false return; the finally block still closes the connection as the stack
                // unwinds.
                Console.WriteLine("----- ERROR SQL: " + ex);
                logger.Warn("Fehler beim Speichern der Freischaltung {0}", card);
                logger.Error(ex);
                success = false;
                throw;
            }
            finally
            {
                // Closing here leaves the shared connection closed, so a following SaveCard,
                // SaveCardImport or isEntryInDb call finds it not open and writes or finds nothing
                // until something reopens it.
                if (db != null)
                {
                    if (db.Connection != null && db.Connection.State != ConnectionState.Closed)
                    {
                        db.Connection.Close();
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Reports whether Cards holds at least one row with the given chip IC, using COUNT(*). It
        /// returns false when the database is missing or invalid, when the connection is null or
        /// not already open, or when no row matches. Query errors are printed to debug output and
        /// rethrown, and the connection is closed afterwards.
        /// </summary>
        public static bool isEntryInDb(string CardChipIC)
        {
            string _cmdText = string.Empty;
            OleDatabase db = BaseModelData.Database;
            bool result = false;
            int checkEntry = 0;

            if (db == null)
            {
                logger.Warn("OleDB is null");
                return false;
            }
            if (!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return false;
            }
            try
            {
                if (db.Connection != null)
                {
                    // When the connection is not open, checkEntry stays 0, so the result is false
                    // exactly as if no row matched.
                    if (db.Connection.State == ConnectionState.Open)
                    {
                        _cmdText = "SELECT COUNT(*) FROM Cards WHERE CardChipIC = @CardChipIC";

                        using (OleDbCommand cmd = new OleDbCommand())
                        {
                            cmd.CommandText = _cmdText;
                            // A null argument is sent as an empty string, so it matches rows whose
                            // CardChipIC is empty text, not rows where it is NULL.
                            cmd.Parameters.Add("@CardChipIC", OleDbType.VarChar).Value = (object)CardChipIC ?? string.Empty;
                            cmd.Connection = db.Connection;
                            if (cmd.Connection.State == ConnectionState.Closed || cmd.Connection.State == ConnectionState.Broken)
                            {
                                logger.Trace("Connection closed.");
                                cmd.Connection.Open();
                                logger.Trace("Connection open");
                            }

                            logger.Trace("Command: {0}", cmd.CommandText);

                            // The scalar is cast straight to int; e.g. two matching rows give
                            // checkEntry 2, so result becomes true below.
                            checkEntry = (int)cmd.ExecuteScalar();
                        }
                    }

                    if (checkEntry != 0)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // The debug print is the only record of the failure here before it is rethrown;
                // the finally block then closes the connection.
                Debug.Print(ex.ToString());
                result = false;
                throw;
            }
            finally
            {
                if (db != null)
                {
                    if (db.Connection != null && db.Connection.State != ConnectionState.Closed)
                    {
                        db.Connection.Close();
                    }
                }
            }
            return result;
        }

        #endregion

        #region LoadCardImports

        /// <summary>
        /// Reads every Imports row into a CardImport, with the same empty-on-failure behaviour and
        /// Fill-managed connection as LoadCards.
        /// </summary>
        public IEnumerable<CardImport> LoadCardImports()
        {
            List<CardImport> cards = new List<CardImport>();
            string _cmdText = string.Empty;
            OleDatabase db = BaseModelData.Database;
            if (db == null)
            {
                logger.Warn("DB is null");
                return cards;
            }
            if (!db.IsValid)
            {
                logger.Warn("DB is invalid");
                return cards;
            }
            if (db.Connection == null)
            {
                logger.Warn("Connection is null");
                return cards;
            }

            // The table column is TiStamp, which is mapped to the TimeStamp property below.
            _cmdText = "SELECT CardNumber, TiStamp, NumberOfRecords, FileName FROM Imports";

            try
            {
                using (OleDbDataAdapter adapter = new OleDbDataAdapter(_cmdText, db.Connection))
                {
                    using (DataTable dt = new DataTable())
                    {
                        int rows = adapter.Fill(dt);
                        if (rows > 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                foreach (DataRow dr in dt.Rows)
                                {
                                    CardImport card = new CardImport()
                                    {
                                        CardNumber = dr["CardNumber"] as string,
                                        TimeStamp = dr["TiStamp"] as DateTime?,
                                        NumberOfRecords = dr["NumberOfRecords"] as int?,
                                        FileName = dr["FileName"] as string
                                    };
                                    cards.Add(card);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return cards;
        }

        /// <summary>
        /// Returns a list with at most one entry: the Imports row with the highest ID for the given
        /// card number. A null card number is searched as empty text, and failures yield an empty
        /// list.
        /// </summary>
        public IEnumerable<CardImport> LoadLastCardImport(string cardNumber)
        {
            List<CardImport> cards = new List<CardImport>();
            string _cmdText = string.Empty;
            OleDatabase db = BaseModelData.Database;
            if (db == null)
            {
                logger.Warn("DB is null");
                return cards;
            }
            if (!db.IsValid)
            {
                logger.Warn("DB is invalid");
                return cards;
            }
            if (db.Connection == null)
            {
                logger.Warn("Connection is null");
                return cards;
            }

            // TOP 1 with ORDER BY ID DESC keeps only the row with the largest ID; e.g. rows with
            // IDs 4, 9 and 7 for the same number return just the one with ID 9.
            _cmdText = "SELECT TOP 1 CardNumber, TiStamp, NumberOfRecords, FileName FROM Imports WHERE CardNumber=@CardNumber ORDER BY ID DESC ";

            try
            {
                using (OleDbDataAdapter adapter = new OleDbDataAdapter(_cmdText, db.Connection))
                {
                    // The parameter is attached to the adapter's select command before Fill, so it
                    // is bound when Fill runs the query.
                    adapter.SelectCommand.Parameters.Add("@CardNumber", OleDbType.VarChar).Value = (object)cardNumber ?? string.Empty;
                    using (DataTable dt = new DataTable())
                    {
                        int rows = adapter.Fill(dt);
                        if (rows > 0)
                        {
                            if (dt.Rows.Count > 0)
                            {
                                foreach (DataRow dr in dt.Rows)
                                {
                                    CardImport card = new CardImport()
                                    {
                                        CardNumber = dr["CardNumber"] as string,
                                        TimeStamp = dr["TiStamp"] as DateTime?,
                                        NumberOfRecords = dr["NumberOfRecords"] as int?,
                                        FileName = dr["FileName"] as string
                                    };
                                    cards.Add(card);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return cards;
        }


        /// <summary>
        /// Inserts one CardImport into Imports. Like SaveCard, it writes only when the shared
        /// connection is already open, returns false without writing otherwise, logs and rethrows
        /// failures, and closes the connection on exit.
        /// </summary>
        public bool SaveCardImport(CardImport cardImport)
        {
            bool success = false;

            string _cmdText = string.Empty;
            OleDatabase db = BaseModelData.Database;

            if (db == null)
            {
                logger.Warn("OleDB is null");
                return false;
            }
            if (!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return false;
            }
            try
            {
                if (db.Connection != null)
                {
                    if (db.Connection.State == ConnectionState.Open)
                    {
                        _cmdText = "INSERT INTO Imports ("
                                    + "CardNumber, "
                                    + "TiStamp, "
                                    + "NumberOfRecords, "
                                    + "FileName"
                                   + ") VALUES ("
                                   + "@CardNumber, "
                                   + "@TiStamp, "
                                   + "@NumberOfRecords, "
                                   + "@FileName)";

                        using (OleDbCommand cmd = new OleDbCommand())
                        {
                            cmd.CommandText = _cmdText;
                            // Parameters are bound by position, so their order must match the
                            // VALUES placeholders.
                            cmd.Parameters.Add("@CardNumber", OleDbType.VarChar).Value = cardImport.CardNumber;
                            cmd.Parameters.Add("@TiStamp", OleDbType.Date).Value = cardImport.TimeStamp;
                            cmd.Parameters.Add("@NumberOfRecords", OleDbType.BigInt).Value = cardImport.NumberOfRecords;
                            cmd.Parameters.Add("@FileName", OleDbType.VarChar).Value = cardImport.FileName;

                            cmd.Connection = db.Connection;
                            if (cmd.Connection.State == ConnectionState.Closed || cmd.Connection.State == ConnectionState.Broken)
                            {
                                logger.Trace("Connection closed.");
                                cmd.Connection.Open();
                                logger.Trace("Connection open");
                            }

                            logger.Trace("Command: {0}", cmd.CommandText);

                            int ret = cmd.ExecuteNonQuery();
                        }

                        success = true;
                        logger.Info("Freischaltung {0} wurde in der DB gespeichert", cardImport);

                    }
                }
            }
            catch (Exception ex)
            {
                logger.Warn("Fehler beim Speichern der Freischaltung {0}", cardImport);
                logger.Error(ex);
                success = false;
                throw;
            }
            finally
            {
                // The connection is closed on every exit path past the guards, successful or not,
                // leaving it closed for the next caller.
                if (db != null)
                {
                    if (db.Connection != null && db.Connection.State != ConnectionState.Closed)
                    {
                        db.Connection.Close();
                    }
                }
            }
            return success;
        }
        #endregion

        #region DeleteWrongArbeitstage

        /// <summary>
        /// Deletes every Arbeitstage row whose Datum equals the date literal in the command, and
        /// returns true when the statement runs. Error and connection handling match
        /// CreateTableIfNotExists.
        /// </summary>
        public bool DeleteWrongArbeitstage()
        {
            // The # delimiters mark a date literal in the database's own SQL dialect rather than
            // standard SQL.
            string _cmdText = "DELETE FROM Arbeitstage WHERE Datum = #1/1/1970#";
            OleDatabase db = BaseModelData.Database;
            if (db == null)
            {
                logger.Warn("DB is null");
                return false;
            }
            if (!db.IsValid)
            {
                logger.Warn("DB is invalid");
                return false;
            }
            if (db.Connection == null)
            {
                logger.Warn("Connection is null");
                return false;
            }

            try
            {
                using (OleDbCommand cmd = new OleDbCommand())
                {
                    cmd.CommandText = _cmdText;
                    cmd.Connection = db.Connection;
                    if (cmd.Connection.State == ConnectionState.Closed || cmd.Connection.State == ConnectionState.Broken)
                    {
                        logger.Trace("Connection closed.");
                        cmd.Connection.Open();
                        logger.Trace("Connection open");
                    }

                    logger.Trace("Command: {0}", cmd.CommandText);

                    // The deleted-row count is ignored; true means only that the statement ran,
                    // including when no row matched.
                    int ret = cmd.ExecuteNonQuery();
                    return true;
                }
            }
            catch (OleDbException ex)
            {
                // Same filtered logging as CreateTableIfNotExists: errors with either listed
                // SQLState are skipped, every other error logs the whole exception once, and false
                // is returned.
                foreach (object item in ex.Errors)
                {
                    OleDbError err = item as OleDbError;
                    if (err != null)
                    {
                        if (err.SQLState == "3010" || err.SQLState == "3012")
                        { continue; }
                    }
                    logger.Error(ex);
                }
            }

            return false;
        }
        #endregion
    }
}
