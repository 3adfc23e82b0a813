/*
 * Maps driver records between the Benutzer table of an OLE DB database and User objects, and
 * checks a given user against the drivers already stored. The lookup properties and static finders
 * all go through LoadCollection, which reads the whole table, builds one User per row and then
 * closes the shared connection, so each such access costs a full table read. Whether the table has
 * the extended columns is detected on each call and decides which columns are read, inserted or
 * updated. Save inserts a row and Update rewrites one by IDBenutzer, both with positional OleDb
 * parameters; each reopens a closed connection and closes it again when done. Several card checks
 * compare only the first 14 characters of the trimmed card number together with the date of birth.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using NLog;

namespace WelleRex.Models
{
    /// <summary>
    /// One instance holds the values of one Benutzer row; the static loaders build instances from
    /// rows, and Save and Update write an instance's properties back to the table.
    /// </summary>
    public class User : BaseModelData
    {
        // Felder
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Stays 0 for users that were not read from the database; while it is not positive, the ID
        /// getter looks the user up by card prefix and date of birth on every read. It is public so
        /// the CreateUser object initializers can set it directly.
        /// </summary>
        public int _id = 0;

        /// <summary>
        /// A fresh Guid is generated for each instance, loaded or new, and none of the queries here
        /// read or write it, so two loads of the same row give different values.
        /// </summary>
        private Guid id_GUID = Guid.NewGuid ();
        /// <summary>
        /// Defaults to true; within this class only the seventeen-argument CreateUser and
        /// LoadCollection change it.
        /// </summary>
        private bool _isActive = true;

        /// <summary>
        /// If any one of these column names is present, the Benutzer table is treated as having the
        /// extended columns. The readers then also read every Karten*, Active and IDFeiertagSchema
        /// column, so in that case the table must have all of them.
        /// </summary>
        private static readonly List<string> DatabaseFieldsPro = new List<string>()
        {
            "BeginDate",
            "EndDate",
            "StateID"
        };

        //Constructor
        public User()
        {}

        // Properties
        public Guid ID_GUID
        {
            get { return id_GUID; }
            private set { id_GUID = value; }    
        }

        ///<summary>
        ///Lastname of driver
        ///</summary>
        public string LastName { get; set; }

        /// <summary>
        /// Firstname of driver
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// Date of birth of driver
        /// </summary>
        public string DateOfBirth { get; set; }

        /// <summary>
        /// Read from and written to the Sprache column; ValidateProperties requires it together
        /// with the four identity strings.
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// Ausgabe Land des Fahrer-Zertifizierung Codierung
        /// </summary>
        public byte CardIssuingMemberState { get; set; }

        /// <summary>
        /// Ausgabe Staat-Name der Fahrer Zertifikat
        /// </summary>
        public string CardIssuingMemberStateName { get; set; }

        /// <summary>
        /// Nummer der Karte der Kontrollkarte gehalten
        /// Kartennummer der Fahrer Zertifikat
        /// </summary>
        public string CardNumber { get; set; }

        /// <summary>
        /// Ausgabe Amt-Name der Fahrer Zertifikat
        /// </summary>
        public string CardIssuingAuthorityName { get; set; }

        /// <summary>
        /// Datum der Ausgabe der Fahrer-Zertifizierung
        /// </summary>
        public DateTime CardIssueDate { get; set; }

        /// <summary>
        /// Gilt ab Datum des Fahrers Zertifikat
        /// </summary>
        public DateTime CardValidityBegin { get; set; }

        /// <summary>
        /// Ablaufdatum des Fahrer-Zertifizierung
        /// </summary>
        public DateTime CardExpiryDate { get; set; }

        /// <summary>
        /// Derived on every read from CardNumber and never stored. IsNewUser, HasNewCard, ID and
        /// GetStoredCardNumber use it to recognise the same card holder across differing full card
        /// numbers.
        /// </summary>
        public string CardIdentificationNumber 
        { 
            get
            {
                // Both null and empty give null, but a whitespace-only number passes this test and
                // becomes an empty string after trimming.
                if (string.IsNullOrEmpty(CardNumber))
                {
                    return null;
                }

                // Example: "ABCDEFGHIJKLMNOP" (16 characters) gives "ABCDEFGHIJKLMN"; " ABC12 "
                // gives "ABC12", because numbers of 14 or fewer characters are only trimmed.
                return CardNumber.Trim().Length >= 14 ? CardNumber.Trim().Substring(0, 14) : CardNumber.Trim();
            }
        }

        /// <summary>
        /// Filled only from tables that have the extended columns; otherwise loaded users keep
        /// default(DateTime) here and in EndDate.
        /// </summary>
        public DateTime BeginDate { get; set; }

        public DateTime EndDate { get; set; }

        /// <summary>
        /// Loaded as -1 when the table lacks the extended columns or the cell is empty. Save and
        /// Update write Active from this value rather than from IsActive.
        /// </summary>
        public int StateID { get; set; }

        /// <summary>
        /// Loaded as 1 when the table lacks the extended columns or IDFeiertagSchema is empty;
        /// users built by CreateUser overloads without this argument hold 0.
        /// </summary>
        public long HolidaySchemeID { get; set; }

        /// <summary>
        /// Null names concatenate as empty strings, so a user with neither name gives a single
        /// space.
        /// </summary>
        public string CompleteName
        {
            get { return FirstName + " " + LastName; }
        }

        /// <summary>
        /// Example: LastName "B" and FirstName "A" give "B, A".
        /// </summary>
        public string CompleteNameWithLastNameFirst
        {
            get
            {
                return LastName + ", " + FirstName;
            }
        }

        /// <summary>
        /// Recomputed on each read, so it follows later property changes.
        /// </summary>
        public bool IsValid
        {
            get { return ValidateProperties (); }
        }

        public bool IsActive
        {
            get
            {
                return _isActive;
            }

            set
            {
                _isActive = value;
            }
        }

        /// <summary>
        /// All four of CardNumber, LastName, FirstName and DateOfBirth must equal a stored row
        /// exactly, with case-sensitive string comparison. This is stricter than IsNewUser, which
        /// looks only at the card prefix and date of birth.
        /// </summary>
        public bool IsUserExist
        {
            get
            {
                // Both filter flags are false here, so invalid and inactive rows also count.
                // Stored values are trimmed while loading, so untrimmed values on this instance do
                // not match them.
                var persons = LoadCollection();

                // A missing or invalid database makes LoadCollection return null, and the user is
                // then reported as not existing.
                if (persons == null || !persons.Any())
                {
                    return false;
                }

                // Each step narrows the previous list, which gives the same result as a single
                // combined condition.
                var personsWithSerialMatch = persons.Where(userColl => userColl.CardNumber == CardNumber).ToList();
                var personsWithLastName = personsWithSerialMatch.Where(x => x.LastName == LastName).ToList();
                var personsWithFirstName = personsWithLastName.Where(x => x.FirstName == FirstName).ToList();
                var persnsWithDOB = personsWithFirstName.Where(x => x.DateOfBirth == DateOfBirth).ToList();
                return persnsWithDOB.Any();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is new user.
        /// </summary>
        /// <value><c>true</c> if this instance is new user; otherwise, <c>false</c>.</value>
        public bool IsNewUser
        {
            get
            {
                // Matches against all stored rows, including invalid and inactive ones.
                var userColl = LoadCollection();

                // An empty table and an unavailable database both report the user as new.
                if (userColl == null || !userColl.Any())
                {
                    return true;
                }

                // Example: stored card "ABCDEFGHIJKLMN01" and this card "ABCDEFGHIJKLMN02" with
                // the same date of birth share the prefix, so IsNewUser is false while HasNewCard
                // is true.
                var existingUser = userColl.Where(u => u.CardIdentificationNumber == CardIdentificationNumber &&
                                                                u.DateOfBirth == DateOfBirth);
                return !existingUser.Any();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has new card.
        /// </summary>
        /// <value><c>true</c> if this instance has new card; otherwise, <c>false</c>.</value>
        public bool HasNewCard
        {
            get
            {
                var userColl = LoadCollection();

                // With no stored rows, or no database, there is nothing for the card to differ
                // from, so the result is false.
                if (userColl == null || !userColl.Any())
                {
                    return false;
                }

                // True when a stored row has the same 14-character prefix and date of birth but a
                // different full card number. The single & evaluates all three comparisons, with
                // the same result as &&.
                var coll = userColl.Where(u => u.CardIdentificationNumber == CardIdentificationNumber &
                                                        u.CardNumber != CardNumber & u.DateOfBirth == DateOfBirth);
                return coll.Any();
            }
        }
        public bool CardNumberExist
        {
            get
            {
                // Compares only the full card number and ignores names and date of birth.
                var userColl = LoadCollection();

                if (userColl == null || !userColl.Any())
                {
                    return false;
                }
                // Loaded card numbers come from ToString on the cell, so an empty cell is stored
                // as an empty string; an instance whose CardNumber is empty therefore matches such
                // rows.
                var coll = userColl.Where(u => u.CardNumber == CardNumber);
                return coll.Any();
            }
        }
        /// <summary>
        /// Gets the ID.
        /// </summary>
        /// <value>The ID.</value>
        public int ID
        {
            get
            {
                // A positive _id is returned without touching the database; 0 or a negative value
                // triggers the lookup below on every read.
                if(_id > 0)
                { 
                    return _id;
                }

                var userColl = LoadCollection();

                if (userColl == null || !userColl.Any())
                {
                    return 0;
                }

                // The query is deferred, so Any and First below each run the filter over the
                // loaded collection; the first match in table order wins.
                var matchedUserId = from userColl_ in userColl.Where(u => u.CardIdentificationNumber == CardIdentificationNumber &
                                                                        u.DateOfBirth == DateOfBirth)
                                    select userColl_._id;
                if (!matchedUserId.Any())
                {
                    return 0;
                }
                int id = matchedUserId.First();

                // A negative stored id is reported as 0, the same value as "not found".
                return id < 0 ? 0 : id;
            }
            private set
            {
                if (_id != value)
                {
                    _id = value;
                }
            }
        }
         /// <summary>
         /// Counts rows whose card number, last name, first name and date of birth are all
         /// non-empty; Language is not checked. Empty cells load as empty strings, so those rows
         /// are excluded.
         /// </summary>
         public static int NumberOfStoredUser
        {
            get
            {
                // Includes invalid and inactive rows before the filter below, and returns 0 when
                // the database is unavailable.
                var persons = LoadCollection();
                if (persons == null || !persons.Any())
                {
                    return 0;
                }

                var personsWithSerialMatch = persons.Where(userColl => userColl.CardNumber != string.Empty & userColl.LastName != string.Empty & userColl.FirstName != string.Empty & userColl.DateOfBirth != string.Empty);
                return personsWithSerialMatch.Count ();
            }
        }
       
        /// <summary>
        /// Properties not passed keep their defaults: _id 0, HolidaySchemeID 0, StateID 0, IsActive
        /// true and default(DateTime) for every date. No values are checked; IsValid can be read
        /// afterwards.
        /// </summary>
        public static User CreateUser(string cardNumber, string lastName, string firstName, string dateOfBirth, string language)
        {
            return new User
            {
                CardNumber = cardNumber,
                LastName = lastName,
                FirstName = firstName,
                DateOfBirth = dateOfBirth,
                Language = language
            };
        }

        /// <summary>
        /// Setting _id makes the ID getter return it directly when it is positive, with no database
        /// lookup.
        /// </summary>
        public static User CreateUser(int id, string cardNumber, string lastName, string firstName, string dateOfBirth, string language)
        {
            return new User
            {
                _id = id,
                CardNumber = cardNumber,
                LastName = lastName,
                FirstName = firstName,
                DateOfBirth = dateOfBirth,
                Language = language
            };
        }

        /// <summary>
        /// StateID decides the Active value written by Save and Update; anything above 1 writes
        /// false.
        /// </summary>
        public static User CreateUser(string cardNumber, string lastName, string firstName, string dateOfBirth, string language, DateTime beginDate, DateTime endDate, int stateID)
        {
            return new User
            {
                CardNumber = cardNumber,
                LastName = lastName,
                FirstName = firstName,
                DateOfBirth = dateOfBirth,
                Language = language,
                BeginDate = beginDate,
                EndDate = endDate,
                StateID = stateID
            };
        }

        /// <summary>
        /// Same as the shorter overloads, plus the stored id and holiday scheme, as needed before
        /// Update so that the WHERE clause targets the right row.
        /// </summary>
        public static User CreateUser(int id, long holidaySchemeID, string cardNumber, string lastName, string firstName, string dateOfBirth, string language, DateTime beginDate, DateTime endDate, int stateID)
        {
            return new User
            {
                _id = id,
                HolidaySchemeID = holidaySchemeID,
                CardNumber = cardNumber,
                LastName = lastName,
                FirstName = firstName,
                DateOfBirth = dateOfBirth,
                Language = language,
                BeginDate = beginDate,
                EndDate = endDate,
                StateID = stateID
            };
        }

        /// <summary>
        /// Used by both loaders so that every column they read lands in a property; isActive is the
        /// only way to set IsActive through a factory.
        /// </summary>
        public static User CreateUser(int id, long holidaySchemeID, byte cardIssuingMemberState,
          string cardIssuingMemberStateName, string cardNumber, string cardIssuingAuthorityName, DateTime cardIssueDate, DateTime cardValidityBegin, DateTime cardExpiryDate,
          string lastName, string firstName, string dateOfBirth, string language, DateTime beginDate, DateTime endDate, int stateID, bool isActive)
        {
            return new User
            {
                _id = id,
                HolidaySchemeID = holidaySchemeID,
                CardIssuingMemberState = cardIssuingMemberState,
                CardIssuingMemberStateName = cardIssuingMemberStateName,
                CardNumber = cardNumber,
                CardIssuingAuthorityName = cardIssuingAuthorityName,
                CardIssueDate = cardIssueDate,
                CardValidityBegin = cardValidityBegin,
                CardExpiryDate = cardExpiryDate,
                LastName = lastName,
                FirstName = firstName,
                DateOfBirth = dateOfBirth,
                Language = language,
                BeginDate = beginDate,
                EndDate = endDate,
                StateID = stateID,
                IsActive = isActive,
            };
        }

        /// <summary>
        /// Returns the card number stored for the given user's card prefix and date of birth. When
        /// several rows match, the descending string sort picks the highest: "ABCDEFGHIJKLMN01" and
        /// "ABCDEFGHIJKLMN02" give "ABCDEFGHIJKLMN02".
        /// </summary>
        public static string GetStoredCardNumber(User user)
        {
            var userColl = LoadCollection();
            if (userColl == null || !userColl.Any())
            {
                return string.Empty;
            }

            var article = from t in
                              userColl.Where(u => u.CardIdentificationNumber == user.CardIdentificationNumber &&
                                              u.DateOfBirth == user.DateOfBirth)
                                              .OrderByDescending(u => u.CardNumber)
                          select t.CardNumber;
            // An empty string, not null, signals no match or an unavailable database.
            return article.Any () ? article.First () : string.Empty;
        }

        /// <summary>
        /// Returns the first row in table order with the given holiday scheme, or null when there
        /// is none or the database is unavailable.
        /// </summary>
        public static User GetUserByHolidaySchemeId(long holidaySchemeId)
        {
            var userColl = LoadCollection();
            if (userColl == null || userColl.Count() == 0)
            {
                return null;
            }

            // Deferred query; Count and First each enumerate it again.
            var user = userColl.Where(u => u.HolidaySchemeID == holidaySchemeId);
            if (user.Count() > 0)
            {
                return user.First();
            }
            return null;
        }

        /// <summary>
        /// Returns null rather than an empty list, both when no user has the scheme and when the
        /// database is unavailable.
        /// </summary>
        public static List<User> GetUsersByHolidaySchemeId(long holidaySchemeId)
        {
            var userColl = LoadCollection();
            if (userColl == null || !userColl.Any())
            {
                return null;
            }

            var user = userColl.Where(u => u.HolidaySchemeID == holidaySchemeId).ToArray();
            return user.Any() ? new List<User>(user) : null;
        }

        /// <summary>
        /// Loads every row, including invalid and inactive users.
        /// </summary>
        public static UserCollection LoadCollection()
        {
            return LoadCollection(false);
        }
        /// <summary>
        /// Keeps inactive users; ignoreInvalid alone drops rows that fail ValidateProperties.
        /// </summary>
        public static UserCollection LoadCollection(bool ignoreInvalid)
        {
            return LoadCollection(ignoreInvalid, false);
        }

        /// <summary>
        /// Reads the whole Benutzer table into a DataTable and converts each row into a User,
        /// skipping rows per the two flags. Returns null without an exception when the database is
        /// missing or invalid; a conversion error in any row is logged and rethrown, so callers
        /// never get a partial collection.
        /// </summary>
        public static UserCollection LoadCollection(bool ignoreInvalid, bool ignoreInactive)
        {
            // Selects all columns so that the extended columns are included when the table has
            // them.
            string sqlStatement = "SELECT Benutzer.* FROM Benutzer";
        
            // Database comes from the base class; a null or invalid handle is logged as a warning
            // and reported as a null collection.
            OleDatabase oleDB = Database;

            UserCollection userColl = null;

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

            bool haveProfessional;
            try
            {
                // DataAdapter.Fill opens a closed connection itself and restores its previous
                // state, so the close in the finally block matters for a connection that was
                // already open.
                using (var dataAdapter = new OleDbDataAdapter(sqlStatement, oleDB.Connection))
                using (var dataSet = new DataSet())
                {
                    dataAdapter.Fill(dataSet, "Benutzer");

                    using (var dt = dataSet.Tables["Benutzer"])
                    {
                        // Checked on the filled table's columns, so the detection follows the
                        // actual table of this call.
                        var proColumns = dt.Columns.Cast<DataColumn>().Where(col => DatabaseFieldsPro.Contains(col.ColumnName));

                        haveProfessional = proColumns.Any();

                        // Variables for MemberState later
                        int tmpStateID = -1;
                        // Used unchanged for every row when the extended columns are absent. When
                        // they are present, every one of these variables is reassigned for each
                        // row, so no value carries over from the previous row.
                        long tmpHolidaySchemaId = 1;

                        byte tmpCardInssuingMemberState = 0;

                        DateTime tmpBeginDate = new DateTime();
                        DateTime tmpEndDate = new DateTime();

                        DateTime tmpCardIssueDate = new DateTime();
                        DateTime tmpCardValidityBegin = new DateTime();
                        DateTime tmpCardExpiryDate = new DateTime();

                        string tmpCardIssuingMemberStateName = string.Empty;
                        string tmpCardIssuingAuthorityName = string.Empty;

                        // Created only after a successful Fill, so an empty table yields an empty
                        // collection rather than null.
                        userColl = new UserCollection();

                        foreach (var row in dt.Rows)
                        {
                            if (haveProfessional)
                            {
                                tmpCardIssuingMemberStateName = (((DataRow)row)["KartenAusgabeLandName"]).ToString().Trim();
                                tmpCardIssuingAuthorityName = (((DataRow)row)["KartenAusgabeAmt"]).ToString().Trim();

                                // An empty cell, including DBNull, becomes 0. A value that is not
                                // a number from 0 to 255 makes Convert.ToByte throw, which aborts
                                // the load through the outer catch.
                                tmpCardInssuingMemberState = !string.IsNullOrEmpty(
                                                            ((DataRow)row)["KartenAusgabeLandCode"].ToString().Trim()) ?
                                                             Convert.ToByte(((DataRow)row)["KartenAusgabeLandCode"].ToString().Trim()) : (byte)0;

                                // The DataRow indexer returns DBNull.Value, not null, for empty
                                // cells, so the null test always passes and the IsNullOrEmpty on
                                // the string maps empty cells to default(DateTime). Non-empty text
                                // is parsed by Convert.ToDateTime with the current culture. The
                                // four date assignments below follow the same pattern.
                                tmpCardIssueDate = ((DataRow)row)["KartenAusgabeDatum"] != null && !string.IsNullOrEmpty(
                                                   ((DataRow)row)["KartenAusgabeDatum"].ToString().Trim())
                                                   ? Convert.ToDateTime(((DataRow)row)["KartenAusgabeDatum"].ToString().Trim()) : default (DateTime);

                                tmpCardValidityBegin = ((DataRow)row)["KartenBeginnDatum"] != null && !string.IsNullOrEmpty(
                                                         ((DataRow)row)["KartenBeginnDatum"].ToString().Trim())
                                                         ? Convert.ToDateTime(((DataRow)row)["KartenBeginnDatum"].ToString().Trim()) : default (DateTime);

                                tmpCardExpiryDate = ((DataRow)row)["KartenAblaufDatum"] != null && !string.IsNullOrEmpty(
                                                    ((DataRow)row)["KartenAblaufDatum"].ToString().Trim())
                                                    ? Convert.ToDateTime(((DataRow)row)["KartenAblaufDatum"].ToString().Trim()) : default (DateTime);

                                tmpBeginDate = ((DataRow)row)["BeginDate"] != null && !string.IsNullOrEmpty(
                                               ((DataRow)row)["BeginDate"].ToString().Trim()) ?
                                               Convert.ToDateTime(((DataRow)row)["BeginDate"].ToString().Trim()) : default (DateTime);

                                tmpEndDate = ((DataRow)row)["EndDate"] != null && !string.IsNullOrEmpty(
                                             ((DataRow)row)["EndDate"].ToString().Trim())
                                             ? Convert.ToDateTime(((DataRow)row)["EndDate"].ToString().Trim()) : default (DateTime);

                                // Empty becomes -1; any other text is parsed as a 16-bit integer
                                // and throws when it is not numeric.
                                tmpStateID = string.IsNullOrEmpty(((DataRow)row)["StateID"].ToString().Trim()) ? -1 : 
                                            Convert.ToInt16(((DataRow)row)["StateID"].ToString().Trim());

                                // An empty IDFeiertagSchema falls back to scheme 1, the same value
                                // used for tables without the extended columns.
                                tmpHolidaySchemaId = !string.IsNullOrEmpty(((DataRow)row)["IDFeiertagSchema"].ToString().Trim()) ?
                                                    Convert.ToInt64(((DataRow)row)["IDFeiertagSchema"].ToString().Trim()) : 1;
                            }

                            // IDBenutzer is parsed as Int16, so ids above 32767 throw an
                            // OverflowException and abort the whole collection. Users start
                            // active here and the Active column below, when present, sets the state.
                            User user = CreateUser(
                              Convert.ToInt16(((DataRow)row)["IDBenutzer"].ToString().Trim()),
                              tmpHolidaySchemaId,
                              tmpCardInssuingMemberState,
                              tmpCardIssuingMemberStateName,
                              ((DataRow)row)["KartenNummer"].ToString().Trim(),
                              tmpCardIssuingAuthorityName,
                              tmpCardIssueDate,
                              tmpCardValidityBegin,
                              tmpCardExpiryDate,
                              ((DataRow)row)["Name"].ToString().Trim(),
                              ((DataRow)row)["Vorname"].ToString().Trim(),
                              ((DataRow)row)["Geburtstag"].ToString().Trim(),
                              ((DataRow)row)["Sprache"].ToString().Trim(),
                              tmpBeginDate,
                              tmpEndDate,
                              tmpStateID,
                              true);

                            if (user == null)
                            {
                                continue;
                            }
                            // Validity is checked before Active is read, so invalid rows are
                            // skipped without parsing Active.
                            if (ignoreInvalid && !user.IsValid)
                            {
                                continue;
                            }
                            // Without the extended columns, IsActive stays true for every row,
                            // as in LoadUserById.
                            if (haveProfessional)
                                user.IsActive = Convert.ToBoolean(((DataRow)row)["Active"].ToString().Trim());
                            // Runs after IsActive has been set from the Active column, so the
                            // filter sees the stored state.
                            if (ignoreInactive && !user.IsActive)
                            {
                                continue;
                            }
                            // Rows are added in table order, which the lookups that take the first
                            // match rely on.
                            userColl.Add(user);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is rethrown after logging, so one bad row aborts the load and the
                // caller gets the exception instead of a collection.
                logger.Error(ex);
                throw ex;
            }
            finally
            {
                // Runs after success and after a rethrown exception, but not after the early null
                // returns above. It closes the connection even if it was open before the call, so
                // callers that share the connection find it closed afterwards.
                if (oleDB != null && oleDB.Connection != null && oleDB.Connection.State != ConnectionState.Closed)
                {
                    oleDB.Connection.Close();
                }
            }

            return userColl;
        }

        /// <summary>
        /// Closes the connection after loading; use the two-argument overload to leave it as it is.
        /// </summary>
        public static User LoadUserById(int userID)
        {
            return LoadUserById(userID, true);
        }
        /// <summary>
        /// Returns the first row with the given IDBenutzer, or null when none exists or the
        /// database is unavailable. Unlike LoadCollection, failures to parse the id or Active are
        /// logged and the row is still returned with default values.
        /// </summary>
        public static User LoadUserById(int userID, bool closeDbConnection)
        {
            // userID is an int, so the concatenation always yields a numeric literal, e.g. 42
            // gives "SELECT Benutzer.* FROM Benutzer WHERE IDBenutzer = 42".
            string sqlStatement =
              "SELECT Benutzer.* FROM Benutzer WHERE IDBenutzer = " + userID;

            OleDatabase oleDB = Database;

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

            try
            {
                using (var dataAdapter = new OleDbDataAdapter(sqlStatement, oleDB.Connection))
                using (var dataSet = new DataSet())
                {
                    dataAdapter.Fill(dataSet, "Benutzer");
                    using (var dt = dataSet.Tables["Benutzer"])
                    {
                        var proColumns = dt.Columns.Cast<DataColumn>().Where(col => DatabaseFieldsPro.Contains(col.ColumnName));

                        var HaveProfessional = proColumns.Any();

                        // Variables for MemberState later
                        int tmpStateID = -1;
                        long tmpHolidaySchemaId = 1;

                        byte tmpCardInssuingMemberState = 0;

                        DateTime tmpBeginDate = new DateTime();
                        DateTime tmpEndDate = new DateTime();
                        DateTime tmpCardIssueDate = new DateTime();
                        DateTime tmpCardValidityBegin = new DateTime();
                        DateTime tmpCardExpiryDate = new DateTime();

                        string tmpCardIssuingMemberStateName = string.Empty;
                        string tmpCardIssuingAuthorityName = string.Empty;

                        // The loop returns on its first row, so only one row is ever converted.
                        foreach (var row in dt.Rows)
                        {
                            if (HaveProfessional)
                            {
                                tmpCardIssuingMemberStateName = (((DataRow)row)["KartenAusgabeLandName"]).ToString().Trim();
                                tmpCardIssuingAuthorityName = (((DataRow)row)["KartenAusgabeAmt"]).ToString().Trim();

                                tmpCardInssuingMemberState = !string.IsNullOrEmpty(
                                                            ((DataRow)row)["KartenAusgabeLandCode"].ToString().Trim()) ?
                                                             Convert.ToByte(((DataRow)row)["KartenAusgabeLandCode"].ToString().Trim()) : (byte)0;

                                tmpCardIssueDate = ((DataRow)row)["KartenAusgabeDatum"] != null && !string.IsNullOrEmpty(
                                                     ((DataRow)row)["KartenAusgabeDatum"].ToString().Trim())
                                                     ? Convert.ToDateTime(((DataRow)row)["KartenAusgabeDatum"].ToString().Trim()) : default (DateTime);

                                tmpCardValidityBegin = ((DataRow)row)["KartenBeginnDatum"] != null && !string.IsNullOrEmpty(
                                                      ((DataRow)row)["KartenBeginnDatum"].ToString().Trim())
                                                       ? Convert.ToDateTime(((DataRow)row)["KartenBeginnDatum"].ToString().Trim()) : default (DateTime);

                                tmpCardExpiryDate = ((DataRow)row)["KartenAblaufDatum"] != null && !string.IsNullOrEmpty(
                                                    ((DataRow)row)["KartenAblaufDatum"].ToString().Trim())
                                                    ? Convert.ToDateTime(((DataRow)row)["KartenAblaufDatum"].ToString().Trim()) : default (DateTime);

                                tmpBeginDate = ((DataRow)row)["BeginDate"] != null && !string.IsNullOrEmpty(
                                               ((DataRow)row)["BeginDate"].ToString().Trim()) ?
                                               Convert.ToDateTime(((DataRow)row)["BeginDate"].ToString().Trim()) : default (DateTime);

                                tmpEndDate = ((DataRow)row)["EndDate"] != null && !string.IsNullOrEmpty(
                                             ((DataRow)row)["EndDate"].ToString().Trim())
                                             ? Convert.ToDateTime(((DataRow)row)["EndDate"].ToString().Trim()) : default (DateTime);

                                tmpStateID = string.IsNullOrEmpty(((DataRow)row)["StateID"].ToString().Trim()) ? -1 :
                                             Convert.ToInt16(((DataRow)row)["StateID"].ToString().Trim());

                                tmpHolidaySchemaId = !string.IsNullOrEmpty(((DataRow)row)["IDFeiertagSchema"].ToString().Trim()) ?
                                                     Convert.ToInt64(((DataRow)row)["IDFeiertagSchema"].ToString().Trim()) : 1;
                            }

                            // These defaults remain when parsing fails: id 0 and active true.
                            int idBenutzer = 0;
                            bool activeState = true;
                            try
                            {
                                // If the id fails to parse, Active is not read and stays true; if
                                // only Active fails, the parsed id is kept. Either way the failure
                                // is logged and the row is still returned.
                                idBenutzer = Convert.ToInt16(((DataRow)row)["IDBenutzer"].ToString().Trim());
                                if (HaveProfessional)
                                    activeState = Convert.ToBoolean(((DataRow)row)["Active"].ToString().Trim());
                            }
                            catch (Exception ex)
                            {
                                logger.Error(ex);
                            }

                            User user = CreateUser(
                              idBenutzer,
                              tmpHolidaySchemaId,
                              tmpCardInssuingMemberState,
                              tmpCardIssuingMemberStateName,
                              ((DataRow)row)["KartenNummer"].ToString().Trim(),
                              tmpCardIssuingAuthorityName,
                              tmpCardIssueDate,
                              tmpCardValidityBegin,
                              tmpCardExpiryDate,
                              ((DataRow)row)["Name"].ToString().Trim(),
                              ((DataRow)row)["Vorname"].ToString().Trim(),
                              ((DataRow)row)["Geburtstag"].ToString().Trim(),
                              ((DataRow)row)["Sprache"].ToString().Trim(),
                              tmpBeginDate,
                              tmpEndDate,
                              tmpStateID,
                              activeState);

                            // Returning from inside the using blocks still disposes the table and
                            // adapter and runs the finally block.
                            return user;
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
                if (closeDbConnection && oleDB != null && oleDB.Connection != null && oleDB.Connection.State != ConnectionState.Closed)
                {
                    oleDB.Connection.Close();
                }
            }

            // Reached when the query returned no rows.
            return null;
        }

        /// <summary>
        /// Uses the default prefix "C" and separator '_'.
        /// </summary>
        public static User CreateFromDDDFileName(string dddFileName)
        {
            return CreateFromDDDFileName(dddFileName, null, null);
        }
        /// <summary>
        /// Creates an user based on a DDD file name of the form C_xxx_xxx_Firstname_Lastname_Cardnumber.ddd.
        /// </summary>
        /// <param name="dddFileName">The DDD file name.
        /// Has to start with driver identifier (default is "C") and contain the splitter (default is "_")</param>
        /// <param name="startsWith">Can be null => default "C"</param>
        /// <param name="splitter">Can be null => default "_"</param>
        /// <returns></returns>
        public static User CreateFromDDDFileName(string dddFileName, string startsWith, char? splitter)
        {
            // Null and empty both throw, but a whitespace-only name passes on and fails the prefix
            // check below.
            if (string.IsNullOrEmpty(dddFileName))
            {
                throw new ArgumentNullException("Parameter 'dddFileName' is null or empty");
            }

            // Splitter
            if (!splitter.HasValue)
            {
                // Without a splitter the default is '_'.
                splitter = '_';
            }

            // StartsWith
            if (string.IsNullOrEmpty(startsWith))
            {
                // A null or empty prefix falls back to "C"; the comparison below is
                // case-insensitive through ToLower on both sides.
                startsWith = "C";
            }

            // check if valid card file name
            if (!dddFileName.ToLower().StartsWith(startsWith.ToLower()) ||
              !dddFileName.Contains(splitter.Value))
            {
                return null;
            }

            // Extract valuable informations
            var splitted = dddFileName.Split(splitter.Value);
            // Example: "C_x_y_First_Last_Card.ddd" splits into six parts, giving FirstName
            // "First", LastName "Last" and CardNumber "Card.ddd", since the last segment keeps its
            // extension. Fewer than six parts give null and extra parts are ignored. DateOfBirth
            // and Language stay null.
            if (splitted.Length >= 6)
                return new User
                {
                    FirstName = splitted[3].Trim(),
                    LastName = splitted[4].Trim(),
                    CardNumber = splitted[5].Trim()
                };

            return null;
        }

        /// <summary>
        /// Updates this instance of driver in TIS.
        /// </summary>
        /// <returns>1 = updated.<br/>0 = not updated.<br/>-1 = database null or not valid.</returns>
        public int Update()
        {
             // Writes every property of this instance into the row with the matching IDBenutzer.
             // Returns 1 after the command runs, 0 on an OleDbException and -1 when the database
             // is missing or invalid; any other exception is logged and rethrown.
             bool HaveProfessional = false;
            OleDatabase oleDB = Database;

            if (oleDB == null)
            {
                logger.Warn("OleDB is null");
                return -1;
            }

            if (!oleDB.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return -1;
            }

            try
            {
                // Get Schema Details
                DataTable dt = oleDB.Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Columns,
                                     new object[] { null, null, "Benutzer", null });

                // In the OLE DB COLUMNS schema rowset, column 3 is COLUMN_NAME, so this loop
                // checks the table's column names against DatabaseFieldsPro and stops at the first
                // hit.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (!DatabaseFieldsPro.Contains((dt.Rows[i].ItemArray.GetValue(3).ToString()))) continue;

                    // we have professional fields
                    HaveProfessional = true;
                    break;
                }

                using (var cmd = new OleDbCommand())
                {
                    cmd.Connection = oleDB.Connection;

                    // OleDb binds ? placeholders by position and ignores parameter names. Because
                    // {0} sits before KartenNummer, the extended parameters must be added before
                    // the five base ones, and IDBenutzer must come last to match the WHERE clause.
                    var updateStatement = "UPDATE Benutzer SET {0}KartenNummer = ?, Name = ?, Vorname = ?, " +
                                                               "Geburtstag = ?, Sprache = ? WHERE IDBenutzer = ?";

                    if (HaveProfessional)
                    {
                        updateStatement = string.Format(updateStatement,
                          "IDFeiertagSchema = ?, StateID = ?, EndDate = ?, BeginDate = ?, KartenAusgabeLandCode = ?, KartenAusgabeLandName = ?, " +
                          "KartenAusgabeAmt = ?, KartenAusgabeDatum = ?, KartenBeginnDatum = ?, KartenAblaufDatum = ?, Active = ?, ");

                        // These eleven parameters follow exactly the order of the eleven columns
                        // in the format string above.
                        cmd.Parameters.Add("@IDFeiertagSchema", OleDbType.BigInt).Value = HolidaySchemeID;
                        cmd.Parameters.Add("@StateID", OleDbType.Integer).Value = StateID;
                        cmd.Parameters.Add("@EndDate", OleDbType.Date).Value = EndDate;
                        cmd.Parameters.Add("@BeginDate", OleDbType.Date).Value = BeginDate;
                        cmd.Parameters.Add("@KartenAusgabeLandCode", OleDbType.UnsignedTinyInt).Value = CardIssuingMemberState;
                        cmd.Parameters.Add("@KartenAusgabeLandName", OleDbType.VarChar, 100).Value = CardIssuingMemberStateName;
                        cmd.Parameters.Add("@KartenAusgabeAmt", OleDbType.VarChar, 40).Value = CardIssuingAuthorityName;
                        cmd.Parameters.Add("@KartenAusgabeDatum", OleDbType.Date).Value = CardIssueDate;
                        cmd.Parameters.Add("@KartenBeginnDatum", OleDbType.Date).Value = CardValidityBegin;
                        cmd.Parameters.Add("@KartenAblaufDatum", OleDbType.Date).Value = CardExpiryDate;
                        // Active is derived from StateID, not from IsActive: StateID 2 writes
                        // false, while 1, 0 or -1 write true.
                        cmd.Parameters.Add("@Active", OleDbType.Boolean).Value = StateID > 1 ? false : true;
                    }
                    else
                    {
                        // With an empty insert the statement updates only the five base columns.
                        updateStatement = string.Format(updateStatement,
                          string.Empty);
                    }

                    cmd.CommandText = updateStatement;

                    cmd.Parameters.Add("@KartenNummer", OleDbType.VarChar, 20).Value = CardNumber;
                    cmd.Parameters.Add("@Name", OleDbType.VarChar, 50).Value = LastName;
                    cmd.Parameters.Add("@Vorname", OleDbType.VarChar, 50).Value = FirstName;
                    cmd.Parameters.Add("@Geburtstag", OleDbType.VarChar, 50).Value = DateOfBirth;
                    cmd.Parameters.Add("@Sprache", OleDbType.VarChar, 20).Value = Language;
                    // Reading ID can call LoadCollection when _id is not positive, and
                    // LoadCollection closes the connection in its finally block; the open check
                    // below reopens it before the command runs.
                    cmd.Parameters.Add("@IDBenutzer", OleDbType.BigInt).Value = ID;

                    try
                    {
                        // A Broken connection is reopened as well as a Closed one.
                        if (cmd.Connection.State == ConnectionState.Closed || cmd.Connection.State == ConnectionState.Broken)
                        {
                            logger.Trace("Connection closed.");
                            cmd.Connection.Open();
                            logger.Trace("Connection open");
                        }
                        /* Aktuell werden Einträge nicht aktualisiert, wenn Werte nicht verändert wurden.
                         * Der cmd.ExecuteNonQuery(); ist nun in die try-catch-Bedingung gelagert,
                         * um den Rückggabewert "-2147467259" abfangen zu können.
                         */
                        cmd.ExecuteNonQuery();
                    }
                    catch (OleDbException ex)
                    {
                        // An OleDbException with this specific error code is not logged; any other
                        // code is logged. Both cases return 0 instead of throwing.
                        if (ex.ErrorCode == -2147467259)
                        {
                        }
                        else
                        {
                            logger.Error(ex);
                        }

                        return 0;
                    }
                    catch (Exception ex)
                    {
                        // Non-OleDb failures propagate to the caller after logging; the outer
                        // finally still closes the connection.
                        logger.Error(ex);
                        throw ex;
                    }
                }
            }
            finally
            {
                // oleDB cannot be null here, because the null case returned before the try block.
                if (oleDB.Connection != null && oleDB.Connection.State != ConnectionState.Closed)
                {
                    oleDB.Connection.Close();
                }
            }

            // Returns 1 whenever ExecuteNonQuery completed, even when no row matched the id, since
            // the affected-row count is not checked.
            return 1;
        }
        /// <summary>
        /// Saves this instance of driver into TIS.
        /// </summary>
        /// <returns>1 = added new row.<br/>0 = not added.<br/>-1 = database null or not valid.</returns>
        public int Save()
        {
            // Inserts this instance as a new row, using the same column detection and return codes
            // as Update. It does not check whether the user already exists; IsNewUser and the
            // other lookups answer that separately.
            bool HaveProfessional = false;
            OleDatabase oleDB = Database;

            if (oleDB == null)
            {
                logger.Warn("OleDB is null");
                return -1;
            }

            if (!oleDB.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return -1;
            }

            try
            {
                // Get Schema Details
                DataTable dt = oleDB.Connection.GetOleDbSchemaTable(OleDbSchemaGuid.Columns,
                                     new object[] { null, null, "Benutzer", null });

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (!DatabaseFieldsPro.Contains((dt.Rows[i].ItemArray.GetValue(3).ToString()))) continue;

                    // we have professional fields
                    HaveProfessional = true;
                    break;
                }

                using (var cmd = new OleDbCommand())
                {
                    cmd.Connection = oleDB.Connection;

                    // {0} takes the extended column names and {1} their placeholders: 11 extended
                    // plus 5 base columns give 16 positional parameters, and the add order below
                    // matches that column order.
                    var insertStatement = "INSERT INTO Benutzer ({0}KartenNummer, Name, Vorname, Geburtstag, Sprache) " +
                                                                   "VALUES ({1}?,?,?,?,?)";

                    if (HaveProfessional)
                    {
                        insertStatement = string.Format(insertStatement,
                          "IDFeiertagSchema, StateID, EndDate, BeginDate, " +
                          "KartenAusgabeLandCode, KartenAusgabeLandName, KartenAusgabeAmt, KartenAusgabeDatum, KartenBeginnDatum, KartenAblaufDatum, Active, ",
                                                 "?,?,?,?,?,?,?,?,?,?,?,");

                        cmd.Parameters.Add("@IDFeiertagSchema", OleDbType.BigInt).Value = HolidaySchemeID;
                        cmd.Parameters.Add("@StateID", OleDbType.Integer).Value = StateID;
                        cmd.Parameters.Add("@EndDate", OleDbType.Date).Value = EndDate;
                        cmd.Parameters.Add("@BeginDate", OleDbType.Date).Value = BeginDate;
                        cmd.Parameters.Add("@KartenAusgabeLandCode", OleDbType.UnsignedTinyInt).Value = CardIssuingMemberState;
                        cmd.Parameters.Add("@KartenAusgabeLandName", OleDbType.VarChar, 100).Value = CardIssuingMemberStateName;
                        cmd.Parameters.Add("@KartenAusgabeAmt", OleDbType.VarChar, 40).Value = CardIssuingAuthorityName;
                        cmd.Parameters.Add("@KartenAusgabeDatum", OleDbType.Date).Value = CardIssueDate;
                        cmd.Parameters.Add("@KartenBeginnDatum", OleDbType.Date).Value = CardValidityBegin;
                        cmd.Parameters.Add("@KartenAblaufDatum", OleDbType.Date).Value = CardExpiryDate;
                        // Same rule as in Update: StateID 1 or below writes true, anything above
                        // writes false.
                        cmd.Parameters.Add("@Active", OleDbType.Boolean).Value = StateID <= 1 ? true : false;
                    }
                    else
                    {
                        // A single space in both slots leaves only the five base columns and their
                        // five placeholders.
                        insertStatement = string.Format(insertStatement,
                          " ", " ");
                    }

                    cmd.CommandText = insertStatement;

                    // IDBenutzer is not supplied, and _id is not updated after the insert, so this
                    // instance's ID afterwards comes from the lookup by card prefix and date of
                    // birth.
                    cmd.Parameters.Add("@KartenNummer", OleDbType.VarChar, 20).Value = CardNumber;
                    cmd.Parameters.Add("@Name", OleDbType.VarChar, 50).Value = LastName;
                    cmd.Parameters.Add("@Vorname", OleDbType.VarChar, 50).Value = FirstName;
                    cmd.Parameters.Add("@Geburtstag", OleDbType.VarChar, 50).Value = DateOfBirth;
                    cmd.Parameters.Add("@Sprache", OleDbType.VarChar, 20).Value = Language;

                    try
                    {
                        if (cmd.Connection.State == ConnectionState.Closed || cmd.Connection.State == ConnectionState.Broken)
                        {
                            logger.Trace("Connection closed.");
                            cmd.Connection.Open();
                            logger.Trace("Connection open");
                        }
                        cmd.ExecuteNonQuery();
                        // Logged only after ExecuteNonQuery returned without an exception.
                        logger.Info("Neuer Benutzer {0} ({1})", this.CompleteName, this.CardNumber);
                    }
                    catch (OleDbException ex)
                    {
                        // Same handling as in Update: this specific code is not logged, while
                        // every other OleDbException is logged, and both return 0.
                        if (ex.ErrorCode == -2147467259)
                        {
                        }
                        else
                        {
                            logger.Error(ex);
                        }
                        return 0;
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
                // Closes the connection that was opened above, or that an earlier call left open.
                if (oleDB.Connection != null && oleDB.Connection.State != ConnectionState.Closed)
                {
                    oleDB.Connection.Close();
                }
            }

            // AddedNewRow
            return 1;
        }

        /// <summary>
        /// Backs IsValid and the ignoreInvalid filter of LoadCollection: false as soon as any of
        /// CardNumber, LastName, FirstName, DateOfBirth or Language is reported missing by
        /// Base.IsStringMissing. The card dates, holiday scheme and state are not checked.
        /// </summary>
        private bool ValidateProperties()
        {
            if (Base.IsStringMissing(CardNumber) || Base.IsStringMissing(LastName) ||
                Base.IsStringMissing(FirstName) || Base.IsStringMissing(DateOfBirth) ||
                Base.IsStringMissing(Language))
            {
                return false;
            }

            return true;
        }
    }
}
