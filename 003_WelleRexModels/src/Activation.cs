/*
 * Holds the data of one software activation (owner, address, installation id, user, parameter and
 * serial number) and checks it in two stages. First, each field in ValidatedProperties is checked
 * on its own through GetValidationError, and each check also stores its result in ErrorMessage.
 * Second, once all fields pass, ValidateActivation compares the data against the attached
 * ProgramInstance and against a code recomputed by CreateActivationCode, and caches the outcome in
 * _isActivationValid. Load reads the first qualifying row of the Inhaber table into a new instance
 * and derives its ProgramInstance. Save writes the row back, but only when the activation check
 * passes.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Text.RegularExpressions;

using TalriTro.All.Lib;
using TalriTro.Win.Lib;

namespace WelleRex.Models
{
    /// <summary>
    /// Validation model with an indexer and GetValidationError overrides; the base class supplies
    /// ErrorMessage, Database and the Base helpers used throughout.
    /// </summary>
    public class Activation : BaseModelData
    {
        /// <summary>
        /// Cached result of the last ValidateActivation run that got past its empty-input check;
        /// stays false until one run succeeds.
        /// </summary>
        private bool _isActivationValid = false;

        /// <summary>
        /// Shared by static and instance members, including Load and CreateActivationCode.
        /// </summary>
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();


        #region Konstruktor
        public Activation()
        {
            // Instances made this way, including those from CreateActivation and Load, start with
            // the default TachiFox program; Load replaces it afterwards.
            Program = Models.Program.ProgramInstance.CreateDefaultByName(Models.Program.ProgramInstance.Names.TachiFox);
        }


        public Activation(Program.ProgramInstance program)
        {
            // Program must never be null, because ValidateActivation reads VersionCode, Name and
            // ProdID from it.
            if (program is null)
            {
                throw new ArgumentNullException("Paramter 'program' is null!");
            }
            Program = program;
        }
        #endregion


        #region Eigenschaften (Public)
        public string SerialNumber { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string Installation { get; set; }
        public string Parameter { get; set; }
        public string PostalCode { get; set; }
        public string User { get; set; }
        public string Email { get; set; }
        public string EmailConfirm { get; set; }


        public string FirstName { get; set; }
        public string LastName { get; set; }

        public string Language { get; set; }
        public bool IsNewsLetter { get; set; }


        /// <summary>
        /// Liefert true, wenn alle zu prüfenden Eigenschaften gültig sind.
        /// </summary>
        public bool IsValid
        {
            // Stops at the first failing property in ValidatedProperties order, so afterwards
            // ErrorMessage holds that property's message; if every property passes, the last call
            // leaves ErrorMessage null.
            get
            {
                // Alle Eigenschaften durchgehen und prüfen ...
                foreach (var property in ValidatedProperties)
                {
                    // GetValidationError returns null for "no error", so any non-null message
                    // means the property is invalid.
                    if (GetValidationError(property) != null)
                        return false;
                }

                return true;
            }
        }


        public Program.ProgramInstance Program { get; set; }


        public string CompanyName { get; set; }
        #endregion


        #region Eigenschaften (Abgeleitet)

        /// <summary>
        /// Returns ValidateActivation's message when all fields pass, otherwise the generic invalid
        /// message with the installation inserted; it also updates _isActivationValid as a side
        /// effect.
        /// </summary>
        public string ActivationResult
        {
            get
            {
                // ValidateActivation returns null when any of its four inputs is missing, so this
                // getter can yield null in that case.
                if (IsValid)
                {
                    return ValidateActivation(Installation, User, Parameter, SerialNumber);
                }
                return string.Format(Properties.Resources.MsgValidationActivationInvalid, Installation);
            }
        }

        /// <summary>
        /// Recomputes the check only when IsValid holds; otherwise it returns whatever the last
        /// successful-or-failed ValidateActivation run left in the field.
        /// </summary>
        public bool IsActivationValid
        {
            get
            {
                if (IsValid)
                {
                    // Aktivierung ableiten, notwendig um Variablen initialisieren zu können.
                    ValidateActivation(Installation, User, Parameter, SerialNumber);
                }
                return _isActivationValid;
            }
        }
        #endregion


        #region Eigenschaften (Indexer)
        /// <summary>
        /// Supports data binding by property name; names outside ValidatedProperties, such as
        /// Country or Language, always yield null.
        /// </summary>
        public override string this[string propertyName] 
        { 
            get { return GetValidationError(propertyName); }
        }
        #endregion


        #region Methoden (Public abstract)

        /// <summary>
        /// Dispatches to one Validate method per property and returns its message, or null when the
        /// value is acceptable.
        /// </summary>
        public override string GetValidationError(string propertyName)
        {
            // Filters out properties that are never validated, so the switch below only sees names
            // listed in ValidatedProperties.
            if (Array.IndexOf(ValidatedProperties, propertyName) < 0)
                return null;

            // Ergebnis (Fehlermeldung) initialisieren
            string result = null;

            switch (propertyName)
            {
                case nameof(SerialNumber):
                    result = ValidateSerialNumber();
                    break;
                // In the Pro edition the name fields are not required, so both name cases leave
                // result null.
                case nameof(LastName):
                    if (!Base.IsPro)
                        result = ValidateLastName();
                    break;
                case nameof(FirstName):
                    if (!Base.IsPro)
                        result = ValidateFirstName();
                    break;
                case nameof(City):
                    result = ValidateCity();
                    break;
                case nameof(Installation):
                    result = ValidateInstallation();
                    break;
                case nameof(Parameter):
                    result = ValidateParameter();
                    break;
                case nameof(PostalCode):
                    result = ValidatePostalCode();
                    break;
                case nameof(User):
                    result = ValidateUser();
                    break;
                case nameof(Email):
                    result = ValidateEmail();
                    break;
                case nameof(EmailConfirm):
                    result = ValidateEmailConfirm();
                    break;

                // Every name in ValidatedProperties has a case, so this branch is reached only if
                // the array grows without a matching case.
                default:
                    Debug.Fail("Unerwartete Activation-Eigenschaft soll validiert werden: " + propertyName);
                    break;
            }

            // Every call overwrites ErrorMessage, including with null when the property is valid.
            ErrorMessage = result;

            // Ergebnis (Fehlermeldung) uebergeben
            return result;
        }
        #endregion


        #region Methoden (Validierung)

        /// <summary>
        /// The installation may contain digits and '-' only; for example "12-345" passes and "12a"
        /// fails.
        /// </summary>
        private string ValidateInstallation()
        {
            if (Base.IsStringMissing(Installation))
            {
                return Properties.Resources.MsgValidationInstallationEmpty;
            }
            else if (!IsStringNumeric(Installation, '-'))
            {
                return Properties.Resources.MsgValidationInstallationInvalid;
            }
            return null;
        }


        private string ValidateUser()
        {
            if (Base.IsStringMissing(User))
            {
                return Properties.Resources.MsgValidationUserEmpty;
            }
            return null;
        }


        /// <summary>
        /// The parameter must consist of digits only; spaces or a sign make it invalid.
        /// </summary>
        private string ValidateParameter()
        {
            if (Base.IsStringMissing(Parameter))
            {
                return string.Format(Properties.Resources.MsgValidationParamEmpty, Parameter);
            }
            else if (!IsStringNumeric(Parameter))
            {
                return string.Format(Properties.Resources.MsgValidationParamInvalid, Parameter);
            }
            return null;
        }


        /// <summary>
        /// Only presence is checked here; whether the serial number is correct is decided in
        /// ValidateActivation.
        /// </summary>
        private string ValidateSerialNumber()
        {
            if (Base.IsStringMissing(SerialNumber))
            {
                return Properties.Resources.MsgValidationCodeEmpty;
            }
            return null;
        }


        /// <summary>
        /// The postal code must be digits only, so a code with letters or a space is rejected.
        /// </summary>
        private string ValidatePostalCode()
        {
            if (Base.IsStringMissing(PostalCode))
            {
                return Properties.Resources.MsgValidationZipEmpty;
            }
            else if (!IsStringNumeric(PostalCode))
            {
                return Properties.Resources.MsgValidationZipInvalid;
            }
            return null;
        }


        private string ValidateCity()
        {
            if (Base.IsStringMissing(City))
            {
                return Properties.Resources.MsgValidationCityEmpty;
            }
            return null;
        }

        private string ValidateEmail()
        {
            if (Base.IsStringMissing(Email))
            {
                return Properties.Resources.MsgValidationEmailEmpty;
            }
            else if (!IsValidEmailAddress(Email))
            {
                return Properties.Resources.MsgValidationEmailInvalid;
            }
            return null;
        }


        /// <summary>
        /// The comparison with Email runs only when Email is present, so a missing Email is
        /// reported by its own rule and not as a mismatch here.
        /// </summary>
        private string ValidateEmailConfirm()
        {
            if (Base.IsStringMissing(EmailConfirm))
            {
                return Properties.Resources.MsgValidationEmailConfirmEmpty;
            }
            else if (!IsValidEmailAddress(EmailConfirm))
            {
                return Properties.Resources.MsgValidationEmailConfirmInvalid;
            }
            else if ((!Base.IsStringMissing(Email)) && (!IsStringEqual(Email, EmailConfirm)))
            {
                return Properties.Resources.MsgValidationEmailConfirmWrong;
            }
            return null;
        }


        /// <summary>
        /// Checks in order the parameter against the program's version code, the user against the
        /// program name, the installation prefix against the product id, and finally the serial
        /// number against the recomputed code; the first failure sets the cache to false and
        /// returns the invalid message.
        /// </summary>
        private string ValidateActivation(string installation, string user, string parameter, string serialNumber)
        {
            if (Base.IsStringMissing(installation) ||
                Base.IsStringMissing(user) ||
                Base.IsStringMissing(parameter) ||
                Base.IsStringMissing(serialNumber))
            {
                // Leaves _isActivationValid untouched, so callers keep the previous result.
                return null;
            }

            try
            {
                // The version check runs only when the parameter is all digits; Convert.ToInt16
                // throws for values above 32767, which the catch below turns into the error
                // message.
                if (!Base.IsStringMissing(parameter) && IsStringNumeric(parameter))
                {
                    if (Convert.ToInt16(parameter.Trim()) != (int)Program.VersionCode)
                    {
                        _isActivationValid = false;
                        return string.Format(Properties.Resources.MsgValidationActivationInvalid, installation);
                    }
                }

                if (!Base.IsStringMissing(user))
                {
                    // Exact, case-sensitive comparison of the trimmed user with Program.Name.
                    if (user.Trim() != Program.Name)
                    {
                        _isActivationValid = false;
                        return string.Format(Properties.Resources.MsgValidationActivationInvalid, installation);
                    }
                }

                if (!Base.IsStringMissing(installation))
                {
                    // Compares against the decimal text of the product id; if that value were 12,
                    // "12-345" would pass and "34-12" would fail.
                    if (!installation.Trim().StartsWith(((int)Program.ProdID).ToString()))
                    {
                        _isActivationValid = false;
                        return string.Format(Properties.Resources.MsgValidationActivationInvalid, installation);
                    }
                }

                // CreateActivationCode returns null for empty inputs and an empty string when
                // hashing throws; both are treated as invalid below.
                string activationCode = CreateActivationCode(installation, user, parameter);

                if (Base.IsStringMissing(activationCode))
                {
                    _isActivationValid = false;
                    return string.Format(Properties.Resources.MsgValidationActivationInvalid, installation);
                }

                // The code is upper-cased but the stored serial number is not, so the serial must
                // already be in upper case to match.
                if (serialNumber != activationCode.ToUpper())
                {
                    _isActivationValid = false;
                    return string.Format(Properties.Resources.MsgValidationActivationInvalid, installation);
                }

                // Only this path sets the cache to true.
                _isActivationValid = true;
                return Properties.Resources.MsgValidationActivationValid;
            }
            catch (Exception exception)
            {
                // Any exception, such as an overflow during conversion, counts as an invalid
                // activation and returns the exception text in the message.
                _isActivationValid = false;
                return string.Format(Properties.Resources.MsgValidationActivationError,exception.ToString());
            }
        }


        /// <summary>
        /// A first name containing any digit, for example "Anna2", is rejected.
        /// </summary>
        private string ValidateFirstName()
        {
            if (Base.IsStringMissing(FirstName))
            {
                return Properties.Resources.MsgValidationFirstNameEmpty;
            }
            else if (IsStringContainsNumeric(FirstName))
            {
                return Properties.Resources.MsgValidationFirstNameInvalid;
            }
            return null;
        }


        /// <summary>
        /// Same rule as for the first name: required, and no digits allowed.
        /// </summary>
        private string ValidateLastName()
        {
            if (Base.IsStringMissing(LastName))
            {
                return Properties.Resources.MsgValidationLastNameEmpty;
            }
            else if (IsStringContainsNumeric(LastName))
            {
                return Properties.Resources.MsgValidationLastNameInvalid;
            }
            return null;
        }
        #endregion


        #region Methoden (Hilfsmethoden)

        /// <summary>
        /// Legt sämtliche für die Prüfung notwendigen Eigenschaften fest.
        /// </summary>
        private static readonly string[] ValidatedProperties =
        {
            nameof(SerialNumber),
            nameof(City),
            nameof(Installation),
            nameof(Parameter),
            nameof(PostalCode),
            nameof(User),
            nameof(Email),
            nameof(EmailConfirm),
            nameof(FirstName),
            nameof(LastName)
        };


        private static bool IsStringEqual(string value, string compareValue)
        {
            // Case Sensitive ==> Compare
            if (value.CompareTo(compareValue) != 0)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Passing '\0' as the ignored character means no normal character is skipped.
        /// </summary>
        private static bool IsStringNumeric(string value)
        {
            return IsStringNumeric(value, '\0');
        }


        /// <summary>
        /// Tests each character separately with int.TryParse, so only the digits 0 to 9 pass; a
        /// null or empty string counts as numeric.
        /// </summary>
        private static bool IsStringNumeric(string value, char ignoreChar)
        {
            bool result = true;
            int i = 0;
            if (!string.IsNullOrEmpty(value))
            {
                for (int j = 0; j < value.Length; j++)
                {
                    if (value[j] != ignoreChar)
                    {
                        // Stops at the first non-digit character; for example "12-3" with
                        // ignoreChar '-' returns true, while "12.3" returns false.
                        result = int.TryParse(value[j].ToString(), out i);
                        if (!result)
                        {
                            return result;
                        }
                    }
                }
            }
            return result;
        }


        private static bool IsStringContainsNumeric(string value)
        {
            return IsStringContainsNumeric(value, '\0');
        }


        /// <summary>
        /// Mirror of IsStringNumeric: returns true at the first digit found, and false for null,
        /// empty or digit-free strings.
        /// </summary>
        private static bool IsStringContainsNumeric(string value, char ignoreChar)
        {
            bool result = false;
            int i = 0;
            if (!string.IsNullOrEmpty(value))
            {
                for (int j = 0; j < value.Length; j++)
                {
                    if (value[j] != ignoreChar)
                    {
                        // Zahl gefunden ==> return true
                        // Zahl nicht gefunden ==> return false
                        result = int.TryParse(value[j].ToString(), out i);
                        if (result)
                        {
                            return result;
                        }
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Prüft eine E-Mail-Adresse.
        /// </summary>
        private static bool IsValidEmailAddress(string email)
        {
            // A missing address is invalid before the pattern is applied.
            if (Base.IsStringMissing(email))
            {
                return false;
            }

            // Allows a quoted local part or an unquoted one with no leading, trailing or doubled
            // dots (German umlauts and some accented letters allowed), and a domain that starts
            // and ends with a letter or digit and ends in a dot followed by letters.
            string regEx = @"^(?!\.)(""([^""\r\\]|\\[""\r\\])*""|" +
                @"([-a-zöäüÖÄÜèéà0-9!#$%&'*+/=?^_`{|}~]|(?<!\.)\.)*)(?<!\.)" +
                @"@[a-z0-9][\w\.-]*[a-z0-9]\.[a-z][a-z\.]*[a-z]$";
            // IgnoreCase lets the lower-case ranges in the pattern also accept upper-case letters.
            return Regex.IsMatch(email, regEx, RegexOptions.IgnoreCase);
        }
        #endregion


        #region Methoden (Static)

        /// <summary>
        /// Builds an instance with the default program; CompanyName and Program must be set
        /// separately, as Load does.
        /// </summary>
        public static Activation CreateActivation(
            string installation,
            string user,
            string parameter,
            string serialNumber,
            string firstName,
            string lastName,
            string email,
            string emailConfirm,
            string postalCode,
            string city,
            string country,
            string language,
            bool isNewsletter)
        {
            return new Activation
            {
                Installation = installation,
                User = user,
                Parameter = parameter,
                SerialNumber = serialNumber,
                FirstName = firstName,
                LastName = lastName,
                Email = email,
                EmailConfirm = emailConfirm,
                PostalCode = postalCode,
                City = city,
                Country = country,
                Language = language,
                IsNewsLetter = isNewsletter
            };
        }


        /// <summary>
        /// Returns null if any input is null or empty, an empty string if hashing throws, and
        /// otherwise the hash text computed from installation, upper-cased user and parameter.
        /// </summary>
        public static string CreateActivationCode(string installation, string user, string parameter)
        {
            string result = string.Empty;

            if (string.IsNullOrEmpty(installation) ||
                string.IsNullOrEmpty(user) ||
				string.IsNullOrEmpty(parameter))
            {
                return null;
            }
            else
            {
                try
                {
                    SHA1_MD5Hash sHA1_MD5Hash = new SHA1_MD5Hash();
                    LizenzverwaltungsKey lizenzverwaltungsKey = new LizenzverwaltungsKey();

                    // Hashwert aus SHA1 und MD5 mit dem Key aktivieren  
                    string basicData = installation + user.ToUpper() + parameter;

                    // The user is upper-cased before hashing, so users that differ only in case
                    // produce the same code.
                    result = sHA1_MD5Hash.CryptHashComplete(basicData, 0, Aes.KeySize.Bits256, lizenzverwaltungsKey.getDrivercardKey());
                }
                catch (Exception e)
                {
                    logger.Warn("Fehler beim erstellen des Freischaltcodes.");
                    logger.Error(e);
                }

                // The exception is logged but not rethrown; callers see only the empty string.
                return result;
            }
        }


        /// <summary>
        /// Returns null when there is no usable database or connection, or no matching row;
        /// database errors are logged and rethrown.
        /// </summary>
        public static Activation Load()
        {
            Activation activation = null;

            string sql = string.Empty;

            // Database comes from the base class and is shared; the finally block below closes its
            // connection even though this method did not open it.
            OleDatabase oleDB = Database;
            if (oleDB is null)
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
                // Wenn keine Verbindung da ist, nichts tun
                if (oleDB.Connection == null)
                {
                    return null;
                }

                // Only rows with non-empty user, parameter and serial number are read, and only
                // the first row returned is used; the {0} slot adds the CompanyName column in the
                // Pro edition.
                sql = "SELECT InstOk, Name, Vorname, Sprache, Installation, Postleitzahl, Ort, Land, Email, Newsletter, UserName, Parameter, SerialNumber {0}"
                      + "FROM Inhaber WHERE (UserName <> '' AND Parameter <> '' AND SerialNumber <> '');";
                sql = Base.IsPro
                    ? string.Format(sql, ", CompanyName ")
                    : string.Format(sql, "");

                using (OleDbDataAdapter da = new OleDbDataAdapter(sql, oleDB.Connection))
                {
                    using (DataTable dt = new DataTable())
                    {
                        int recordCount = 0;
                        recordCount = da.Fill(dt);
                        if (recordCount > 0 && dt.Rows.Count > 0)
                        {
                            // DBNull values become null through the "as string" casts; Email fills
                            // both Email and EmailConfirm, so a loaded record always passes the
                            // confirmation check.
                            activation = CreateActivation(
                                dt.Rows[0]["Installation"] != null ? dt.Rows[0]["Installation"] as string : null,
                                dt.Rows[0]["UserName"] != null ? dt.Rows[0]["UserName"] as string : null,
                                dt.Rows[0]["Parameter"] != null ? dt.Rows[0]["Parameter"] as string : null,
                                dt.Rows[0]["SerialNumber"] != null ? dt.Rows[0]["SerialNumber"] as string : null,
                                dt.Rows[0]["Vorname"] != null ? dt.Rows[0]["Vorname"] as string : null,
                                dt.Rows[0]["Name"] != null ? dt.Rows[0]["Name"] as string : null,
                                dt.Rows[0]["Email"] != null ? dt.Rows[0]["Email"] as string : null,
                                dt.Rows[0]["Email"] != null ? dt.Rows[0]["Email"] as string : null,
                                dt.Rows[0]["Postleitzahl"] != null ? dt.Rows[0]["Postleitzahl"] as string : null,
                                dt.Rows[0]["Ort"] != null ? dt.Rows[0]["Ort"] as string : null,
                                dt.Rows[0]["Land"] != null ? dt.Rows[0]["Land"] as string : null,
                                dt.Rows[0]["Sprache"] != null ? dt.Rows[0]["Sprache"] as string : null,
                                dt.Rows[0]["Newsletter"] != null && dt.Rows[0]["Newsletter"] != DBNull.Value ? Convert.ToBoolean(dt.Rows[0]["Newsletter"]) : false);

                            if (activation != null)
                            {
                                // The program is rebuilt from the stored data so that a later
                                // ValidateActivation compares against the stored values and not
                                // the default program.
                                Program.ProgramInstance newProgram = new Program.ProgramInstance();

                                // UserName
                                if (!string.IsNullOrEmpty(activation.User))
                                {
                                    newProgram.Name = activation.User.Trim();
                                }

                                // Parameter
                                if (!string.IsNullOrEmpty(activation.Parameter) &&
                                    Enum.IsDefined(typeof(Program.ProgramInstance.VersionsCode), $"VC{activation.Parameter.Trim()}"))
                                {
                                    // Accepted only if "VC" plus the trimmed parameter is a
                                    // defined enum name, so a parameter of "20" maps to VC20 only
                                    // when that member exists.
                                    newProgram.VersionCode = (Program.ProgramInstance.VersionsCode)Convert.ToInt16(activation.Parameter.Trim());
                                }
                                else
                                {
                                    // Fallback when the parameter is empty or names no known
                                    // version code.
                                    newProgram.VersionCode = Models.Program.ProgramInstance.VersionsCode.VC20;
                                }

                                // Username
                                if (!string.IsNullOrEmpty(activation.User) && Enum.IsDefined(typeof(Program.ProgramInstance.ProductID), activation.User.Trim()))
                                {
                                    // Enum.IsDefined is case-sensitive, so Parse is reached only
                                    // for an exact name, even though it is called with ignoreCase.
                                    newProgram.ProdID = (Program.ProgramInstance.ProductID)Enum.Parse(typeof(Program.ProgramInstance.ProductID), activation.User.Trim(), true);
                                }
                                else
                                {
                                    newProgram.ProdID = Models.Program.ProgramInstance.ProductID.TachiFox;
                                }

                                activation.Program = newProgram;

                                if (Base.IsPro)
                                {
                                    // The column exists only in the Pro query, so reading it
                                    // outside Pro would fail.
                                    activation.CompanyName = dt.Rows[0]["CompanyName"] != null ? dt.Rows[0]["CompanyName"] as string : null;
                                }
                            }
                        }
                    }
                }
                logger.Trace("Freischaltung wurde aus der DB abgefragt");
            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown, so callers must handle it; the null
                // assignment has no effect on the caller.
                logger.Error(ex);
                activation = null;
                throw;
            }
            finally
            {
                // Runs on every path, so the shared connection is closed after each load.
                if (oleDB?.Connection != null && oleDB.Connection.State != System.Data.ConnectionState.Closed)
                {
                    oleDB.Connection.Close();
                }
            }

            return activation;
        }


        /// <summary>
        /// Writes the activation to the fixed Inhaber row with IDInhaber = 1; returns false without
        /// writing when the database is missing or invalid, the activation check fails, or the
        /// shared connection is not already open.
        /// </summary>
        public bool Save()
        {
            bool ret = false;
            string sql = string.Empty;

            OleDatabase oleDB = Database;
            if (oleDB is null)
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
                // Reading IsActivationValid re-runs both validation stages, so Save never writes
                // data that fails the recomputed code check.
                if (IsActivationValid)
                {
                    // Wenn die Freischaltung gültig ist die DB aktualisieren
                    if ((oleDB.Connection != null) && (oleDB.Connection.State == System.Data.ConnectionState.Open))
                    {
                        // OleDb binds "?" placeholders by position, so the parameters below must
                        // be added in exactly this column order, with CompanyName last to match
                        // the {0} slot before WHERE.
                        sql = "UPDATE Inhaber SET InstOk = ?, Name = ?, Vorname = ?, Sprache = ?, Installation = ?, Postleitzahl = ?, Ort = ?, Land = ?, Email = ?, Newsletter = ?, UserName = ?, Parameter = ?, SerialNumber = ?{0} "
                              + "WHERE (IDInhaber = 1);";
                        using (OleDbCommand cmd = new OleDbCommand())
                        {
                            sql = Base.IsPro
                                ? string.Format(sql, ", CompanyName = ?")
                                : string.Format(sql, "");

                            cmd.CommandText = sql;
                            // Stores 1 when all validated properties pass and 0 otherwise.
                            cmd.Parameters.Add("@InstOk", OleDbType.TinyInt).Value = Convert.ToByte(IsValid);
                            cmd.Parameters.Add("@Name", OleDbType.VarChar, 50).Value = LastName.ToSQLString();
                            cmd.Parameters.Add("@Vorname", OleDbType.VarChar, 50).Value = FirstName.ToSQLString();
                            cmd.Parameters.Add("@Sprache", OleDbType.VarChar, 25).Value = Language.ToSQLString();
                            cmd.Parameters.Add("@Installation", OleDbType.VarChar, 50).Value = Installation;
                            cmd.Parameters.Add("@Postleitzahl", OleDbType.VarChar, 10).Value = PostalCode;
                            cmd.Parameters.Add("@Ort", OleDbType.VarChar, 50).Value = City.ToSQLString();
                            cmd.Parameters.Add("@Land", OleDbType.VarChar, 50).Value = Country.ToSQLString();
                            cmd.Parameters.Add("@Email", OleDbType.VarChar, 50).Value = Email.ToSQLString();
                            cmd.Parameters.Add("@Newsletter", OleDbType.TinyInt).Value = Convert.ToByte(IsNewsLetter);
                            cmd.Parameters.Add("@UserName", OleDbType.VarChar, 20).Value = User.ToSQLString();
                            cmd.Parameters.Add("@Parameter", OleDbType.VarChar, 20).Value = Parameter.ToSQLString();
                            cmd.Parameters.Add("@SerialNumber", OleDbType.VarChar, 50).Value = SerialNumber.ToSQLString();

                            if (Base.IsPro)
                            {
                                cmd.Parameters.Add("@CompanyName", OleDbType.VarChar, 50).Value = CompanyName.ToSQLString();
                            }

                            cmd.Connection = oleDB.Connection;

                            if (cmd.Connection.State == System.Data.ConnectionState.Closed
                                || cmd.Connection.State == System.Data.ConnectionState.Broken)
                            {
                                logger.Trace("Connection closed.");
                                cmd.Connection.Open();
                                logger.Trace("Connection open");
                            }

                            logger.Trace("Command: {0}", cmd.CommandText);
                            // The number of affected rows is not checked, so Save returns true
                            // even if no row with IDInhaber = 1 exists.
                            cmd.ExecuteNonQuery();
                        }

                        ret = true;
                        logger.Info("Freischaltung {0} wurde in der DB gespeichert", Installation);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Warn("Fehler beim Speichern der Freischaltung {0}", Installation);
                logger.Error(ex);
                ret = false;
                // Rethrown after logging, so callers see the exception rather than the false
                // result.
                throw;
            }
            finally
            {
                // Closes the shared connection after every save attempt, including failures.
                if (oleDB?.Connection != null && oleDB.Connection.State != System.Data.ConnectionState.Closed)
                {
                    oleDB.Connection.Close();
                }
            }

            return ret;
        }
        #endregion
    }
}
