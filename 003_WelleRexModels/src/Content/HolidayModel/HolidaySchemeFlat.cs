/*
 * Maps rows of the FeiertagSchema table to HolidaySchemeFlat objects and back through the shared
 * OleDb connection in BaseModelData.Database. LoadScheme builds objects from rows and can pull the
 * related HolidayYear records. Save inserts a row and then saves its years and their days, Update
 * rewrites a row by ID, and Delete removes a scheme together with its FeiertagJahr and Feiertag
 * rows. Save and Update bind values by position to '?' placeholders, so parameter order must
 * follow the column lists. HolidaySchemeFlatCollection holds the loaded schemes and can map IDs to
 * descriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NLog;	
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Globalization;
using System.Linq;
using System.ComponentModel;

namespace WelleRex.Models.Content.HolidayModel
{
    public class HolidaySchemeFlat : HolidayBase
    {
        #region Fields
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Default used when no source is given; CreateInstance overwrites it with the passed
        /// value, even null.
        /// </summary>
        private string _source = "TF2-Pro";
        private string _change = "";
        private string _comment = "";
        private string _description = "";

        /// <summary>
        /// Both dates default to the moment the object is constructed; LoadScheme replaces them
        /// with the parsed column values.
        /// </summary>
        private DateTime _createDate = DateTime.Now;
        private DateTime _changeDate = DateTime.Now;
        #endregion


        #region Properties
        public string Version { get; set; }
        /// <summary>
        /// Null or empty means Save writes only the scheme row.
        /// </summary>
        public List<HolidayYear> HolidayYears { get; set; }
        public string Source { get { return _source; } set { _source = value; } }
        #region from XML-File
        public Guid? ID_GUID { get; set; }
        #endregion from XML-File

        /// <summary>
        /// Filled by LoadScheme from IDFeiertagschema; Save does not write it, because the INSERT
        /// leaves out the key column.
        /// </summary>
        public long ID { get; set; }
        public string CountryCode { get; set; }
        public string RegionCode { get; set; }

        public string ComunityCode { get; set; }
        public string CountryName { get; set; }
        public string RegionName { get; set; }
        public string ComunityName { get; set; }
        public DateTime CreateDate { get { return _createDate; } set { _createDate = value; } }
        public DateTime ChangeDate { get { return _changeDate; } set { _changeDate = value; } }
        public string Change { get { return _change; } set { _change = value; } }

        public string Comment { get { return _comment; } set { _comment = value; } }
        public string Description { get { return _description; } set { _description = value; } }
        #endregion

        #region Constructors
        /// <summary>
        /// Builds a scheme without Description and years, so Description stays empty and
        /// HolidayYears stays null until set; Save would then derive the description from the
        /// codes.
        /// </summary>
        public static HolidaySchemeFlat CreateInstance(long id, string version, string countryCode, string countryName,
            string regionCode, string regionName, string comunityCode, string comunityName,
            DateTime createDate, DateTime changeDate, string source, string change, string comment)
        {
            return new HolidaySchemeFlat()
            {
                ID = id,
                Version = version,
                CountryCode = countryCode,
                CountryName = countryName,
                RegionCode = regionCode,
                RegionName = regionName,
                ComunityCode = comunityCode,
                ComunityName = comunityName,
                CreateDate = createDate,
                ChangeDate = changeDate,
                Source = source,
                Change = change,
                Comment = comment
            };
        }

        /// <summary>
        /// Same as the shorter overload plus Description and HolidayYears; LoadScheme uses this one
        /// and passes null years when it is not asked to load them.
        /// </summary>
        public static HolidaySchemeFlat CreateInstance(long id, string description, string version, string countryCode, string countryName,
            string regionCode, string regionName, string comunityCode, string comunityName, 
            DateTime createDate, DateTime changeDate, string source, string change, string comment, 
            List<HolidayYear> holidayYears)
        {
            return new HolidaySchemeFlat()
            {
                ID = id,
                Description = description,
                Version = version,
                CountryCode = countryCode,
                CountryName = countryName,
                RegionCode = regionCode,
                RegionName = regionName,
                ComunityCode = comunityCode,
                ComunityName = comunityName,
                CreateDate = createDate,
                ChangeDate = changeDate,
                Source = source,
                Change = change,
                Comment = comment,
                HolidayYears = holidayYears
            };
        }
        #endregion

        #region Static methods
        /// <summary>
        /// Returns the largest IDFeiertagSchema, or -1 when the table is empty (MAX yields DBNull)
        /// or no row could be read. Save calls this right after its INSERT to find the new scheme's
        /// key.
        /// </summary>
        public static long GetMaxID()
        {
            using (OleDbCommand command = new OleDbCommand())
            {
                command.Connection = BaseModelData.Database.Connection;
                command.CommandText = "SELECT MAX (IDFeiertagSchema) FROM FeiertagSchema";

                using (OleDbDataReader dataReader = command.ExecuteReader())
                {
                    if (dataReader.Read())
                    {
                        object valObj = dataReader.GetValue(0);
                        if (!DBNull.Value.Equals(valObj)) return Convert.ToInt64(valObj);
                    }
                    else
                    {
                        logger.Trace("Max Wert von IDFeiertagSchema konnte nicht ausgelesen werden. Command: {0}", command.CommandText);
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Counts FeiertagSchema rows; returns -1 when the reader yields no row or a DBNull value.
        /// </summary>
        public static long GetNbrOfDbItems()
        {
            using (OleDbCommand command = new OleDbCommand())
            {
                command.Connection = BaseModelData.Database.Connection;
                command.CommandText = "SELECT  COUNT (IDFeiertagSchema) FROM FeiertagSchema";

                using (OleDbDataReader dataReader = command.ExecuteReader())
                {
                    if (dataReader.Read())
                    {
                        object valObj = dataReader.GetValue(0);
                        if (!DBNull.Value.Equals(valObj)) return Convert.ToInt64(valObj);
                    }
                    else
                    {
                        logger.Trace("Die Anz. der Einträge aus der FeiertagSchema-Tabelle konnte nicht abgefragt werden. Command: {0}", command.CommandText);
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Alle eintretenden Fehler werden selbstständig mit einem Logger (Nlog) behandelt.
        /// Tritt ein Fehler auf, so kommt eine Ausnahme zustande.
        /// Der Calling Code muss diese Ausnahmen behandeln oder bricht.
        /// </summary>
        /// <returns>1:    Was gespeichert wurde</returns>
        public int Save()
        {
			using (OleDbCommand command = new OleDbCommand())
            {
                // The thirteen '?' placeholders are bound by position, not by the '@' names, so
                // the Parameters.Add calls below must follow this column order exactly.
                string sql = @"INSERT INTO FeiertagSchema (Version, LandName, RegionName, GemeindeName, ErfasstDatum, Quelle, ChangeDatum, Change, Bemerkung, LandCode, RegionCode, GemeindeCode, Bezeichnung)" +
                    " VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?)";
                command.Connection = BaseModelData.Database.Connection;

                command.Parameters.Add("@Version", OleDbType.VarChar, 20).Value = Version.ToSQLString();
                command.Parameters.Add("@LandName", OleDbType.VarChar, 50).Value = CountryName;
                command.Parameters.Add("@RegionName", OleDbType.VarChar, 50).Value = RegionName;
                command.Parameters.Add("@GemeindeName", OleDbType.VarChar, 50).Value = ComunityName;

                command.Parameters.Add("@ErfasstDatum", OleDbType.Date).Value = CreateDate;

                command.Parameters.Add("@Quelle", OleDbType.VarChar, 100).Value = Source;
                command.Parameters.Add("@ChangeDatum", OleDbType.Date).Value = ChangeDate;
                command.Parameters.Add("@Change", OleDbType.VarChar, 20).Value = Change;
                command.Parameters.Add("@Bemerkung", OleDbType.VarChar).Value = Comment;


                command.Parameters.Add("@LandCode", OleDbType.VarChar, 5).Value = CountryCode;
                command.Parameters.Add("@RegionCode", OleDbType.VarChar, 5).Value = RegionCode;
                command.Parameters.Add("@GemeindeCode", OleDbType.VarChar, 5).Value = ComunityCode;
                // Derived before the last parameter is added; for example, CountryCode "CH",
                // RegionCode "ZH" and a null ComunityCode give "CH_ZH_". The value is stored on
                // the object, so it remains after Save.
                if (string.IsNullOrEmpty(Description))
                {
                    Description = this.CountryCode + "_" + this.RegionCode + "_" + ComunityCode;
                }
                command.Parameters.Add("@Bezeichnung", OleDbType.VarChar, 100).Value = Description;
                
                // The try covers only the scheme INSERT: failures here are logged and turned into
                // -1, while exceptions thrown by the year and day saves below reach the caller.
                try
                {
                    command.CommandText = sql;
                    command.ExecuteNonQuery();
                    command.Parameters.Clear();

					logger.Trace("FeiertagSchema '{0}' wurde in der DB gespeichert. Source: {1}", Description, Source);
                }
                catch (OleDbException oleDBEx)
                {
                    // OleDb errors with this particular ErrorCode are not logged, but like all
                    // other failures they still return -1 before any year is saved.
                    if (oleDBEx.ErrorCode != -2147467259)
                        logger.Error(oleDBEx);

                    return -1;
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                    return -1;
                }


                if (HolidayYears != null && HolidayYears.Count > 0)
                {
					// The newest scheme is taken to be the one with the highest ID, and that ID
					// becomes the parent key for every year saved below.
					long maxId = GetMaxID();

                    foreach (HolidayYear holidayYear in HolidayYears)
                    {
                        // Null entries in the list are skipped rather than saved.
                        if (holidayYear == null) continue;
						holidayYear.Save(maxId);//Die FeiertagJahr-Tabelle muss die FeiertagSchema-Tabelle Id-mäßig zugeordnet werden.

                        if (holidayYear.HolidayDays != null && holidayYear.HolidayDays.Count > 0)
                        {
                            // Read after the year's Save, so the highest ID reported by
                            // HolidayYear.GetMaxID is used as the parent key of all of this year's
                            // days.
                            long maxYearId = HolidayYear.GetMaxID();

                            foreach (HolidayDay holidayDay in holidayYear.HolidayDays)
                            {
                                if (holidayDay == null) continue;
                                // A non-empty DisplayName fills NameDE or NameFR, whichever
                                // matches this scheme's ProgramLanguage, but never overwrites a
                                // name that is already non-null; any other language leaves both
                                // names unchanged.
                                if(!string.IsNullOrEmpty(holidayDay.DisplayName))
                                {
                                    switch(this.ProgramLanguage) 
                                    {
                                        case Base.Language.DE:
                                            if(holidayDay.NameDE == null)
                                            {
                                                holidayDay.NameDE = holidayDay.DisplayName;
                                            }
                                            break;
                                        case Base.Language.FR:
                                            if(holidayDay.NameFR == null)
                                            {
                                                holidayDay.NameFR = holidayDay.DisplayName;
                                            }
                                            break;
                                    }
                                }
                                // Each day receives the scheme's language before its own Save.
                                holidayDay.ProgramLanguage = this.ProgramLanguage;
                                holidayDay.Save(maxYearId);//Alles holidaydays gehören der aktuellen Jahrtabelle.
                            }


                        }
                    }
                }
            }

            // 1 means the scheme row was inserted; the results of the year and day saves are not
            // checked.
            return 1;
        }
        #endregion

        #region LoadScheme(int idFeiertagschema, int jahr, bool bLoadFTJ, bool bLoadFT)
        /// <summary>
        /// Loads one scheme when idFeiertagschema is 0 or more, otherwise all schemes, ordered by
        /// Bezeichnung and the three codes. With bLoadFTJ set, each scheme also gets its years for
        /// jahr, with bLoadFT passed on. Returns null when the database is missing or invalid, and
        /// an empty collection when no row matches.
        /// </summary>
        public static HolidaySchemeFlatCollection LoadScheme(int idFeiertagschema, int jahr, bool bLoadFTJ, bool bLoadFT)
        {
            string sql = 
            "SELECT FTS.IDFeiertagschema, FTS.Bezeichnung, FTS.Version, FTS.LandCode, FTS.RegionCode, FTS.GemeindeCode, " +
            "FTS.LandName, FTS.RegionName, FTS.GemeindeName, FTS.ErfasstDatum, FTS.Quelle, FTS.ChangeDatum, FTS.Change, " +
            "FTS.Bemerkung " + 
                "FROM FeiertagSchema AS FTS ";
            string sql_END = "ORDER BY FTS.Bezeichnung, FTS.LandCode, FTS.RegionCode, FTS.GemeindeCode";

            string sql_WHERE = "WHERE (";
            bool bWhereHasValues = false;

            // Example: id 5 yields "WHERE ((FTS.IDFeiertagschema=5))"; a negative id leaves
            // bWhereHasValues false, so the WHERE part is dropped and every scheme is read.
            if (idFeiertagschema >= 0)
            {
                sql_WHERE += "(FTS.IDFeiertagschema=" + idFeiertagschema.ToString() + ")";
                bWhereHasValues = true;
            }

            sql_WHERE += ")";

            if (bWhereHasValues)
                sql += sql_WHERE;

            sql += sql_END;

            OleDatabase database = BaseModelData.Database;
            if (database == null)
            {
                logger.Warn("OleDB is null");
                return null;
            }
            if (!database.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return null;
            }

            HolidaySchemeFlat holidaySchemeIDMatch = null;
            HolidaySchemeFlatCollection holidaySchemeFlats = null;

            try
            {
                // The adapter runs the SELECT on the shared connection, and the rows land in a
                // table named "HolidayScheme" inside the DataSet.
                using (OleDbDataAdapter holidayAdapter = new OleDbDataAdapter(sql, database.Connection))
                {
                    using (DataSet holidaySet = new DataSet())
                    {
                        holidayAdapter.Fill(holidaySet, "HolidayScheme");
                        using (DataTable holidayTable = holidaySet.Tables["HolidayScheme"])
                        {
                            holidaySchemeFlats = new HolidaySchemeFlatCollection();
                            foreach (DataRow holidayRow in holidayTable.Rows)
                            {
                                // A date that is DBNull (its ToString is empty), blank or
                                // unparseable stays at DateTime.MinValue instead of failing the
                                // row.
                                DateTime erfasstDatum = new DateTime();
                                if (holidayRow["ErfasstDatum"] != null && holidayRow["ErfasstDatum"].ToString().Trim().Length > 0)
                                {
                                    string dateString = holidayRow["ErfasstDatum"].ToString().Trim();
                                    if (string.IsNullOrEmpty(dateString))
                                    {
                                        logger.Warn("ErfasstDatum is empty");
                                    }
                                    else
                                    {
                                        // When the column holds a DateTime, ToString and TryParse
                                        // both use the current culture, so the value round-trips;
                                        // a failed parse is only logged.
                                        bool isDateParsed = DateTime.TryParse(dateString, CultureInfo.CurrentCulture, DateTimeStyles.None, out erfasstDatum);
                                        if(!isDateParsed)
                                        {
                                            logger.Warn("Could not parse ErfasstDatum: {0}", dateString);
                                        }
                                    }                                  

                                }

                                DateTime changeDatum = new DateTime();
                                if (holidayRow["ChangeDatum"] != null && holidayRow["ChangeDatum"].ToString().Trim().Length > 0)
                                {
                                    string dateString = holidayRow["ChangeDatum"].ToString().Trim();
                                    if (string.IsNullOrEmpty(dateString))
                                    {
                                        logger.Warn("ChangeDatum is empty");
                                    }
                                    else
                                    {
                                        bool isDateParsed = DateTime.TryParse(dateString, CultureInfo.CurrentCulture, DateTimeStyles.None, out changeDatum);
                                        if(!isDateParsed)
                                        {
                                            logger.Warn("Could not parse ChangeDatum: {0}", dateString);
                                        }
                                    }                                      
                                }

                                // Every column is read as trimmed text: the ID goes through
                                // Convert.ToInt64, and Version comes from the column named by
                                // REG_HKLM_SUBKEY_VALUE_NAME_VERSION. With bLoadFTJ set,
                                // HolidayYear.LoadHolidayYear is called once per row with the
                                // scheme ID, jahr and bLoadFT; otherwise HolidayYears stays null.
                                holidaySchemeIDMatch = CreateInstance(Convert.ToInt64(holidayRow["IDFeiertagschema"].ToString().Trim()),
                                    holidayRow["Bezeichnung"].ToString().Trim(),
                                    holidayRow[REG_HKLM_SUBKEY_VALUE_NAME_VERSION].ToString().Trim(),
                                    holidayRow["LandCode"].ToString().Trim(), holidayRow["LandName"].ToString().Trim(),
                                    holidayRow["RegionCode"].ToString().Trim(), holidayRow["RegionName"].ToString().Trim(),
                                    holidayRow["GemeindeCode"].ToString().Trim(), holidayRow["GemeindeName"].ToString().Trim(),
                                    erfasstDatum, changeDatum, holidayRow["Quelle"].ToString().Trim(), holidayRow["Change"].ToString().Trim(),
                                    holidayRow["Bemerkung"].ToString().Trim(),
                                    bLoadFTJ
                                        ? HolidayYear.LoadHolidayYear(Convert.ToInt64(holidayRow["IDFeiertagSchema"].ToString().Trim()),
                                                                                    jahr, bLoadFT, false)
                                        : null);

                                holidaySchemeFlats.Add(holidaySchemeIDMatch);
                            }
                        }
                    }                                        
                }

            }
            catch (Exception ex)
            {
                // Errors are logged and rethrown, so the caller sees the exception and gets no
                // partial collection.
                logger.Error(ex);
                throw ex;
            }
            finally
            {
                // Runs on success and failure alike, so after LoadScheme returns or throws, the
                // shared connection in BaseModelData.Database is closed for later users as well.
                if (database != null && database.Connection != null && database.Connection.State != ConnectionState.Closed)
                    database.Connection.Close();
            }

            return holidaySchemeFlats;
        }
        #endregion LoadScheme(int idFeiertagschema, int jahr, bool bLoadFTJ, bool bLoadFT)

        #region Update()
        /// <summary>
        /// Overwrites every column, including ErfasstDatum, of the row whose IDFeiertagschema
        /// equals idFeiertagSchema, using this object's values; the object's own ID is not used.
        /// Returns 1 once the statement has run, even if no row matched, and -1 on failure.
        /// </summary>
        public int Update(long idFeiertagSchema)
        {
            using (OleDbCommand command = new OleDbCommand())
            {
                string sql = "UPDATE FeiertagSchema SET " +
                    "FeiertagSchema.Bezeichnung=?, FeiertagSchema.Version=?, FeiertagSchema.LandCode=?, " +
                    "FeiertagSchema.RegionCode=?, FeiertagSchema.GemeindeCode=?, FeiertagSchema.LandName=?, " +
                    "FeiertagSchema.RegionName=?, FeiertagSchema.GemeindeName=?, FeiertagSchema.ErfasstDatum=?, " +
                    "FeiertagSchema.Quelle=?, FeiertagSchema.ChangeDatum=?, FeiertagSchema.Change=?, FeiertagSchema.Bemerkung=? " +
                        "WHERE (FeiertagSchema.IDFeiertagschema=?)";

                command.Connection = BaseModelData.Database.Connection;
                // Same description default as in Save, and it is also stored on the object.
                if (string.IsNullOrEmpty(Description))
                {
                    Description = this.CountryCode + "_" + this.RegionCode + "_" + ComunityCode;
                }
                // Bound by position: thirteen SET values in the order of the SET list, then the ID
                // for the WHERE clause.
                command.Parameters.Add("@Bezeichnung", OleDbType.VarChar, 100).Value = Description;
                command.Parameters.Add("@Version", OleDbType.VarChar, 20).Value = Version.ToSQLString();
                command.Parameters.Add("@LandCode", OleDbType.VarChar, 5).Value = CountryCode;
                command.Parameters.Add("@RegionCode", OleDbType.VarChar, 5).Value = RegionCode;
                command.Parameters.Add("@GemeindeCode", OleDbType.VarChar, 5).Value = ComunityCode;

                command.Parameters.Add("@LandName", OleDbType.VarChar, 50).Value = CountryName;
                command.Parameters.Add("@RegionName", OleDbType.VarChar, 50).Value = RegionName;
                command.Parameters.Add("@GemeindeName", OleDbType.VarChar, 50).Value = ComunityName;
                command.Parameters.Add("@ErfasstDatum", OleDbType.Date).Value = CreateDate;
                command.Parameters.Add("@Quelle", OleDbType.VarChar, 100).Value = Source;
                command.Parameters.Add("@ChangeDatum", OleDbType.Date).Value = ChangeDate;
                command.Parameters.Add("@Change", OleDbType.VarChar, 20).Value = Change;
                command.Parameters.Add("@Bemerkung", OleDbType.VarChar).Value = Comment;


                command.Parameters.Add("@IDFeiertagschema", OleDbType.BigInt).Value = idFeiertagSchema;

                try
                {
                    command.CommandText = sql;
                    command.ExecuteNonQuery();
                    command.Parameters.Clear();
                    logger.Trace("ID Feiertagschema {0} in DB aktualisiert", idFeiertagSchema);

                    return 1;
                }
                catch (OleDbException oleDBEx)
                {
                    // Same ErrorCode filter as in Save: that code returns -1 without logging.
                    if (oleDBEx.ErrorCode != -2147467259)
                        logger.Error(oleDBEx);

                    return -1;
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                    return -1;
                }
            }
        }
        #endregion

		#region Delete(long idFeiertagSchema)
		/// <summary>
		/// Removes a scheme with its FeiertagJahr and Feiertag rows through three joined DELETE
		/// statements that share one WHERE clause. A negative ID returns false before anything is
		/// executed, so no unfiltered delete can happen. Errors are logged and rethrown.
		/// </summary>
		public static bool Delete(long idFeiertagSchema)
		{


			// Deletes the Feiertag rows whose FeiertagJahr belongs to the scheme; the joins tie
			// the days to the scheme ID used in the WHERE clause.
			string sqlFeiertag = "DELETE Feiertag.* " +
					  "FROM FeiertagSchema INNER JOIN (FeiertagJahr INNER JOIN Feiertag ON FeiertagJahr.IDFeiertagJahr = Feiertag.IDFeiertagJahr) ON FeiertagSchema.IDFeiertagschema = FeiertagJahr.IDFeiertagSchema ";

			string sqlFeiertagJahr =
					"DELETE FeiertagJahr.* " +
					"FROM FeiertagSchema INNER JOIN FeiertagJahr ON FeiertagSchema.IDFeiertagschema = FeiertagJahr.IDFeiertagSchema ";

			string sqlFeiertagSchema = "DELETE FeiertagSchema.* " +
						"FROM FeiertagSchema ";

			string sqlWHERE = "WHERE (";
			if (idFeiertagSchema >= 0)
				sqlWHERE += "(FeiertagSchema.IDFeiertagschema=" + idFeiertagSchema.ToString() + ")";
			else
				//wird auf jedenfall nicht zugästzlich gelöscht
				//Er hätte sonst neben diesem Schema noch weitere Schemata gelöscht
				//eine Zurückhaltungsmaßmnahme
				return false;

			sqlWHERE += ") ";

			// Example: ID 7 appends "WHERE ((FeiertagSchema.IDFeiertagschema=7)) " to all three
			// statements.
			sqlFeiertag += sqlWHERE;
			sqlFeiertagJahr += sqlWHERE;
			sqlFeiertagSchema += sqlWHERE;

			OleDatabase database = BaseModelData.Database;
			if (database == null)
			{
				logger.Warn("OleDB is null");
				return false;
			}
			if (!database.IsValid)
			{
				logger.Warn("OleDB is not valid.");
				return false;
			}

			//zuerst alle Feiertage löschen (wie FTJ-Löschung)
			bool bFeiertag = false;
			bool bFTJtable = false;
			bool bFSTable = false;
			// Order matters: days first, then years, then the scheme. This way no child row is
			// left pointing at a deleted parent, and the join through FeiertagJahr still finds the
			// days before their years are removed.
			try
			{
				using (OleDbCommand command = new OleDbCommand())
				{
					command.Connection = database.Connection;
					command.CommandText = sqlFeiertag;
					command.ExecuteNonQuery();
					bFeiertag = true;

					command.CommandText = sqlFeiertagJahr;
					command.ExecuteNonQuery();
					bFTJtable = true;

					command.CommandText = sqlFeiertagSchema;
					command.ExecuteNonQuery();
					bFSTable = true;
				}
			}
			catch (Exception ex)
			{
				logger.Error(ex);
				throw ex;
			}
			finally
			{
				// As in LoadScheme, the shared connection is closed whether the deletes succeeded
				// or threw.
				if (database != null && database.Connection != null && database.Connection.State != ConnectionState.Closed)
					database.Connection.Close();
			}

			// Without an exception all three flags are set, so a normal return is true; failures
			// surface as rethrown exceptions instead.
			return bFeiertag && bFTJtable && bFSTable;
		}
		#endregion Delete(long idFeiertagSchema)
	}

	/// <summary>
	/// Thin wrapper over a list that keeps insertion order, which for LoadScheme is the SQL ORDER
	/// BY order.
	/// </summary>
	public class HolidaySchemeFlatCollection : IEnumerable<HolidaySchemeFlat>
	{
		#region Fields
		private List<HolidaySchemeFlat> _schemeCollection = new List<HolidaySchemeFlat>();
		#endregion Fields  

		public void Add(HolidaySchemeFlat scheme)
		{
			_schemeCollection.Add(scheme);
		}

		/// <summary>
		/// Maps each scheme's ID to its Description. An empty collection gives an empty dictionary,
		/// and two schemes with the same ID make Dictionary.Add throw ArgumentException.
		/// </summary>
		public Dictionary<long, string> GetSchemeKeyPairs()
		{
			Dictionary<long, string> keyPairs = new Dictionary<long,string>();

			if (_schemeCollection != null && _schemeCollection.Count > 0)
			{
				foreach (HolidaySchemeFlat scheme in _schemeCollection)
				{
					keyPairs.Add(scheme.ID, scheme.Description);
				}
			}

			return keyPairs;
		}

		public IEnumerator<HolidaySchemeFlat> GetEnumerator()
		{
			return _schemeCollection.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
