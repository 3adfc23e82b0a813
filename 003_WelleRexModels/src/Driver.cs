/*
 * Maps a user with a validity period and state to the Benutzer table. Instances come from the
 * CreateDriver factories, from a file name split into parts, or from rows read by LoadCollection,
 * and Update and Save write one instance back through positional OLE DB parameters. Every database
 * method reads the shared BaseModelData.Database, returns a sentinel value when it is null or not
 * valid, and closes the connection in its finally block, so each call that reaches the database
 * leaves the connection closed.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Linq;
namespace WelleRex.Models
{
    using NLog;

    /// <summary>
    /// Adds BeginDate, EndDate and StateID to the inherited card number, names, birth date and
    /// language; these are the extra Benutzer columns that Update and Save write.
    /// </summary>
    public class Driver : User
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public Driver() { }

        /// <summary>
        /// Defaults to DateTime.MinValue when no factory or setter sets it, and that value is what
        /// Save and Update then write.
        /// </summary>
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }

        public int StateID { get; set; }

        /// <summary>
        /// Leaves the inherited ID at its default, which suits Save: the INSERT does not send an
        /// ID.
        /// </summary>
        public static Driver CreateDriver(string cardNumber, string lastName, string firstName, string dateOfBirth, string language, DateTime beginDate, DateTime endDate, int stateID)
        {
            return new Driver { CardNumber = cardNumber, LastName = lastName, FirstName = firstName, DateOfBirth = dateOfBirth, Language = language, BeginDate = beginDate, EndDate = endDate, StateID = stateID };
        }

        /// <summary>
        /// Sets the inherited _id directly; LoadCollection uses this overload so that a later
        /// Update targets the row it came from.
        /// </summary>
        public static Driver CreateDriver(int id, string cardNumber, string lastName, string firstName, string dateOfBirth, string language, DateTime beginDate, DateTime endDate, int stateID)
        {
            return new Driver { _id = id, CardNumber = cardNumber, LastName = lastName, FirstName = firstName, DateOfBirth = dateOfBirth, Language = language, BeginDate = beginDate, EndDate = endDate, StateID = stateID };
        }

        public static Driver CreateFromDDDFileName(string dddFileName)
        {
            // Uses the defaults of the full overload: prefix "C" and separator '_'.
            return CreateFromDDDFileName(dddFileName, null, null);
        }

        /// <summary>
        /// Returns null instead of throwing when the name does not fit the pattern; only a null or
        /// empty name throws.
        /// </summary>
        public static Driver CreateFromDDDFileName(string dddFileName, string startsWith, char? splitter)
        {
            if(String.IsNullOrEmpty(dddFileName))
            {
                throw new ArgumentNullException("Parameter 'dddFileName' is null or empty");
            }

            if(splitter == null)
            {
                splitter = '_';
            }

            if(String.IsNullOrEmpty(startsWith))
            {
                startsWith = "C";
            }

            // The prefix test ignores case because both sides are lowered, so "c..." also matches
            // the default "C".
            if(dddFileName.ToLower().StartsWith(startsWith.ToLower()) && dddFileName.Contains(splitter.Value))
            {

                // Example: "C_a_b_First_Last_Card" splits into six parts, giving FirstName
                // "First", LastName "Last" and CardNumber "Card"; parts after the sixth are
                // ignored, and any suffix joined to the sixth part stays in CardNumber.
                var splittedName = dddFileName.Split(splitter.Value);

                // Five or fewer parts give null, since indices 3 to 5 are read.
                if(splittedName.Length >= 6)
                {
                    return new Driver
                    {
                        FirstName = splittedName[3].ToString().Trim(),
                        LastName = splittedName[4].ToString().Trim(),
                        CardNumber = splittedName[5].ToString().Trim()
                    };
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null when the database is missing or not valid, and otherwise a collection that
        /// is empty when the table has no rows.
        /// </summary>
        public static DriverCollection LoadCollection()
        {
            string cmdText = String.Format("SELECT Benutzer.* FROM Benutzer");

            DriverCollection driverCollection = null;

            OleDatabase db = BaseModelData.Database;

            if(db == null)
            {
                logger.Warn("OleDB is null");
                return null;
            }

            if(!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return null;
            }

            try
            {
                // Fill opens a closed connection itself and restores its state afterwards; the
                // finally block still closes one that was already open.
                using(OleDbDataAdapter da = new OleDbDataAdapter(cmdText, db.Connection))
                {
                    using(var ds = new System.Data.DataSet())
                    {
                        da.Fill(ds, "Benutzer");

                        using(var dt = ds.Tables["Benutzer"])
                        {
                            driverCollection = new DriverCollection();
                            foreach(DataRow dr in dt.Rows)
                            {
                                // Each value goes through ToString and Convert; a null column
                                // becomes an empty string, which makes Convert.ToInt16 or
                                // Convert.ToDateTime throw, and the exception is logged and
                                // rethrown, so one bad row fails the whole load. IDs and states
                                // above 32767 also throw.
                                driverCollection.Add(
                                    CreateDriver(Convert.ToInt16(dr["IDBenutzer"].ToString().Trim()),
                                                    dr["KartenNummer"].ToString().Trim(),
                                                    dr["Name"].ToString().Trim(),
                                                    dr["Vorname"].ToString().Trim(),
                                                    dr["Geburtstag"].ToString().Trim(),
                                                    dr["Sprache"].ToString().Trim(),
                                                    Convert.ToDateTime(dr["BeginDate"].ToString().Trim()),
                                                    Convert.ToDateTime(dr["EndDate"].ToString().Trim()),
                                                    Convert.ToInt16(dr["StateID"].ToString().Trim())));
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                logger.Error(ex);
                throw ex;
            }
            finally
            {
                if(db != null && db.Connection != null && db.Connection.State != System.Data.ConnectionState.Closed)
                {
                    db.Connection.Close();
                }
            }

            return driverCollection;
        }

        /// <summary>
        /// Returns a base User, not a Driver, without the period and state columns; null when the
        /// database is unusable or no row has this ID.
        /// </summary>
        public static User LoadUserById(int userID)
        {
            string cmdText = String.Format("SELECT Benutzer.* FROM Benutzer WHERE IDBenutzer = {0}", userID);

            OleDatabase db = BaseModelData.Database;

            if(db == null)
            {
                logger.Warn("OleDB is null");
                return null;
            }

            if(!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return null;
            }

            try
            {
                using(OleDbDataAdapter da = new OleDbDataAdapter(cmdText, db.Connection))
                {
                    using(var ds = new System.Data.DataSet())
                    {
                        da.Fill(ds, "Benutzer");

                        using(var dt = ds.Tables["Benutzer"])
                        {
                            // Only the first row is used; the return inside the loop still runs
                            // the finally block that closes the connection.
                            foreach(DataRow dr in dt.Rows)
                            {
                                return User.CreateUser(Convert.ToInt16(dr["IDBenutzer"].ToString().Trim()),
                                                       dr["KartenNummer"].ToString().Trim(),
                                                       dr["Name"].ToString().Trim(),
                                                       dr["Vorname"].ToString().Trim(),
                                                       dr["Geburtstag"].ToString().Trim(),
                                                       dr["Sprache"].ToString().Trim());
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                logger.Error(ex);
                throw ex;
            }
            finally
            {
                if(db != null && db.Connection != null && db.Connection.State != System.Data.ConnectionState.Closed)
                {
                    db.Connection.Close();
                }
            }

            return null;
        }

        /// <summary>
        /// Returns -1 when the database is missing or not valid, 0 on an OleDbException and 1
        /// otherwise, including when no row matched the ID, because the row count of
        /// ExecuteNonQuery is not checked.
        /// </summary>
        public int Update()
        {
            String cmdText;

            OleDatabase db = BaseModelData.Database;

            if(db == null)
            {
                logger.Warn("OleDB is null");
                return -1;
            }

            if(!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return -1;
            }

            try
            {
                using(OleDbCommand cmd = new OleDbCommand())
                {
                    cmd.Connection = db.Connection;
                    // OLE DB binds the question marks by position, so the parameters below must be
                    // added in exactly this column order; their names are not used for matching.
                    cmdText = $"UPDATE Benutzer SET KartenNummer = ?, Name = ?, Vorname = ?, Geburtstag = ?, Sprache = ?, BeginDate = ?, EndDate = ?, StateID = ? WHERE IDBenutzer = ?";
                    cmd.CommandText = cmdText;
                    cmd.Parameters.Add("@KartenNummer", OleDbType.VarChar, 20).Value = CardNumber;
                    cmd.Parameters.Add("@Name", OleDbType.VarChar, 50).Value = LastName;
                    cmd.Parameters.Add("@Vorname", OleDbType.VarChar, 50).Value = FirstName;
                    cmd.Parameters.Add("@Geburtstag", OleDbType.VarChar, 50).Value = DateOfBirth;
                    cmd.Parameters.Add("@Sprache", OleDbType.VarChar, 20).Value = Language;
                    cmd.Parameters.Add("@BeginDate", OleDbType.Date).Value = BeginDate;
                    cmd.Parameters.Add("@EndDate", OleDbType.Date).Value = EndDate;
                    cmd.Parameters.Add("@StateID", OleDbType.Integer).Value = StateID;
                    // The ID goes last to fill the WHERE placeholder.
                    cmd.Parameters.Add("@IDBenutzer", OleDbType.BigInt).Value = ID;

                    try
                    {
                        // The connection is opened here only when it is Closed or Broken;
                        // otherwise the current open connection is used.
                        if(cmd.Connection.State == System.Data.ConnectionState.Closed || cmd.Connection.State == System.Data.ConnectionState.Broken)
                        {
                            logger.Trace("Connection closed.");
                            cmd.Connection.Open();
                            logger.Trace("Connection open");
                        }
                        cmd.ExecuteNonQuery();
                    }
                    catch(OleDbException oex)
                    {
                        // An OleDbException with this one error code is not logged; every
                        // OleDbException still returns 0.
                        if(oex.ErrorCode == unchecked((int)0x80004005))
                        {
                        }
                        else
                        {
                            logger.Error(oex);
                        }
                        // Returning from inside the using and try still disposes the command and
                        // closes the connection in the finally block.
                        return 0;
                    }
                    catch(Exception ex)
                    {
                        logger.Error(ex);
                        throw ex;
                    }
                }
            }
            finally
            {
                if(db != null && db.Connection != null && db.Connection.State != System.Data.ConnectionState.Closed)
                {
                    db.Connection.Close();
                }
            }

            return 1;
        }

        /// <summary>
        /// Inserts a new row and uses the same return codes as Update: -1 when the database is
        /// unusable, 0 on an OleDbException, 1 on success; the new row ID is not read back into
        /// this instance.
        /// </summary>
        public int Save()
        {
            String cmdText;

            OleDatabase db = BaseModelData.Database;

            if(db == null)
            {
                logger.Warn("OleDB is null");
                return -1;
            }
            if(!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return -1;
            }

            try
            {
                using(OleDbCommand cmd = new OleDbCommand())
                {
                    cmd.Connection = db.Connection;
                    Console.WriteLine("Reached Insert 1");
                    // The ID column is left out so the database assigns it; the eight parameters
                    // below follow this column order.
                    cmdText = $"INSERT INTO Benutzer (KartenNummer, Name, Vorname, Geburtstag, Sprache, BeginDate, EndDate, StateID) VALUES (?,?,?,?,?,?,?,?)";
                    cmd.CommandText = cmdText;
                    cmd.Parameters.Add("@KartenNummer", OleDbType.VarChar, 20).Value = CardNumber;
                    cmd.Parameters.Add("@Name", OleDbType.VarChar, 50).Value = LastName;
                    cmd.Parameters.Add("@Vorname", OleDbType.VarChar, 50).Value = FirstName;
                    cmd.Parameters.Add("@Geburtstag", OleDbType.VarChar, 50).Value = DateOfBirth;
                    cmd.Parameters.Add("@Sprache", OleDbType.VarChar, 20).Value = Language;
                    cmd.Parameters.Add("@BeginDate", OleDbType.Date).Value = BeginDate;
                    cmd.Parameters.Add("@EndDate", OleDbType.Date).Value = EndDate;
                    cmd.Parameters.Add("@StateID", OleDbType.Integer).Value = StateID;

                    try
                    {
                        if(cmd.Connection.State == System.Data.ConnectionState.Closed || cmd.Connection.State == System.Data.ConnectionState.Broken)
                        {
                            logger.Trace("Connection closed.");
                            cmd.Connection.Open();
                            logger.Trace("Connection open");
                        }
                        // The info log runs only when ExecuteNonQuery did not throw.
                        cmd.ExecuteNonQuery();
                        logger.Info("Speichert neuer Benutzer: {0} ({1})", this.CompleteName, this.CardNumber);
                    }
                    catch(OleDbException oex)
                    {
                        if(oex.ErrorCode == unchecked((int)0x80004005))
                        {
                        }
                        else
                        {
                            logger.Error(oex);
                        }
                        return 0;
                    }
                    catch(Exception ex)
                    {
                        logger.Error(ex);
                        throw ex;
                    }
                }
            }
            finally
            {
                if(db != null && db.Connection != null && db.Connection.State != System.Data.ConnectionState.Closed)
                {
                    db.Connection.Close();
                }
            }
            return 1;
        }

        /// <summary>
        /// Returns false when Base.IsStringMissing reports any of the five text values; the dates
        /// and StateID are not checked.
        /// </summary>
        private bool ValidateProperties()
        {
            if(Base.IsStringMissing(CardNumber) || Base.IsStringMissing(LastName) || Base.IsStringMissing(FirstName) || Base.IsStringMissing(DateOfBirth) || Base.IsStringMissing(Language))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
