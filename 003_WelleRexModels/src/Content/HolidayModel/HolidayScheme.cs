/*
 * Holds a holiday scheme as a tree of countries, regions and communities, where each community
 * carries its years and each year its holiday days, and moves that tree between an XML file and
 * the database. ReadFromFile deserializes the tree and records the file path; Source turns that
 * path into the file name, and Save stores it as the Quelle column. Save inserts one
 * FeiertagSchema row per community and then stores that community's years and days. LoadScheme
 * rebuilds the tree from flat rows sorted by code, and Update rewrites the rows of one scheme ID.
 * Delete removes the day, year and schema rows of one ID. All database methods use the static
 * Database connection, and LoadScheme and Delete close it when they finish.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using NLog;

namespace WelleRex.Models.Content.HolidayModel
{
	///<summary>Default eines serialisierbaren CustomObjects.</summary>
	[XmlRoot("Feiertage", Namespace = "")]
	public class HolidayScheme : BaseModelData
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Version and HolidayCountries are the only members without XmlIgnore, so they alone are
		/// read from and written to the XML file, with each HolidayCountry as a Land element under
		/// the Feiertage root.
		/// </summary>
		public String Version { get; set; }
		
		[XmlElement("Land", typeof(HolidayCountry))]
		public List<HolidayCountry> HolidayCountries { get; set; }

		/// <summary>
		/// The backing fields start with defaults when the object is built: the default source
		/// text, an empty change and comment, and the construction time for both dates. LoadScheme
		/// overwrites them from the database rows.
		/// </summary>
		private String _source = "TF2-Pro";
		private String _change = "";
		private String _comment = "";
		private DateTime _createDate = DateTime.Now;
		private DateTime _changeDate = DateTime.Now;

		[XmlIgnore]
		public String SourcePath { get; set; }

		[XmlIgnore]
		public String Source
		{
			// A set SourcePath yields its file name part, e.g. a path ending in \ft.xml gives
			// ft.xml. A path ending in a separator has an empty file name and falls back to the
			// default text. The result is cached in _source, so with an empty SourcePath the last
			// derived value or the default is returned.
			get {
				if(!String.IsNullOrEmpty(SourcePath))
				{
					_source = Path.GetFileName(SourcePath);
					if(String.IsNullOrEmpty(_source))
					{
						_source = "TF2-Pro";
					}
				}
				return _source;
			}
		}

		[XmlIgnore]
		public Guid? ID_GUID { get; set; }

		[XmlIgnore]
		public Int64 ID { get; set; }

		[XmlIgnore]
		public DateTime CreateDate
		{
			get
			{
				return _createDate;
			}
			set
			{
				_createDate = value;
			}
		}

		[XmlIgnore]
		public DateTime ChangeDate
		{
			get
			{
				return _changeDate;
			}
			set
			{
				_changeDate = value;
			}
		}

		[XmlIgnore]
		public String Change
		{
			get
			{
				return _change;
			}
			set
			{
				_change = value;
			}
		}

		[XmlIgnore]
		public String Comment
		{
			get
			{
				return _comment;
			}
			set
			{
				_comment = value;
			}
		}

		#region Create Instance

		/// <summary>
		/// Assigns the given list itself as HolidayCountries; every other field keeps its default.
		/// </summary>
		public static HolidayScheme CreateInstance(string version, List<HolidayCountry> holidayCountries)
		{
			return new HolidayScheme()
			{
				Version = version,
				HolidayCountries = holidayCountries,
			};
		}

		#endregion

		#region WriteToFile / ReadFromFile

		/// <summary>Liest ein Object von einer Datei ein</summary>
		/// <param name="filePath"></param>
		/// <returns>HolidayScheme-Objekt</returns>
		public static HolidayScheme ReadFromFile(String filePath)
		{
			HolidayScheme holidayScheme = null;
			
			try
			{
				// A missing file becomes a FileNotFoundException carrying the path before any
				// serializer is built.
				if(!File.Exists(filePath))
				{
					throw new FileNotFoundException("Die Feiertagsdatei existiert nicht!", filePath);
				}

				XmlSerializer reader = new XmlSerializer(typeof(HolidayScheme));
				using(StreamReader file = new StreamReader(filePath))
				{
					holidayScheme = reader.Deserialize(file) as HolidayScheme;
				}

				// Recording the path makes Source return this file's name, which Save writes into
				// the Quelle column.
				holidayScheme.SourcePath = filePath;

			}
			catch(Exception ex)
			{
				throw ex;
			}
			return holidayScheme;
		}
		#endregion

		#region Database

		/// <summary>Speichert das HolidayScheme in der Datenbank</summary>
		/// <returns>
		/// 1 ... Schema wurde korrekt gespeichert<br/>
		/// -1 ... Fehler beim speichern des Schemas<br/>
		/// -2147467259 ... Fehler beim speichern des Schemas; evtl. Eintrag schon vorhanden.
		/// </returns>
		public int Save()
		{
			// One timestamp is taken for the whole run, so every inserted row gets the same
			// ErfasstDatum and ChangeDatum.
			DateTime now = DateTime.Now;
			// A single command is reused for every community; only its parameters change between
			// inserts.
			using(OleDbCommand sqlCommand = new OleDbCommand())
			{
				String sqlInsertString = "INSERT INTO FeiertagSchema (Version, LandName, RegionName, GemeindeName, ErfasstDatum, Quelle, ChangeDatum, Change, Bemerkung, LandCode, RegionCode, GemeindeCode, Bezeichnung) VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?)";
				sqlCommand.Connection = Database.Connection;

				// Each country, region and community level is walked with foreach, so
				// HolidayCountries and every nested HolidayRegions and HolidayComunities list must
				// be non-null.
				foreach(var holidayCountry in HolidayCountries)
				{
					foreach(var holidayRegion in holidayCountry.HolidayRegions)
					{
						foreach(var holidayCommunity in holidayRegion.HolidayComunities)
						{
							// OleDb binds the ? placeholders by position, not by name, so these
							// Add calls must stay in the same order as the column list of the
							// INSERT.
							sqlCommand.Parameters.Add("@Version", OleDbType.VarChar, 20).Value = Version.ToSQLString();
							sqlCommand.Parameters.Add("@LandName", OleDbType.VarChar, 50).Value = holidayCountry.NameDE;
							sqlCommand.Parameters.Add("@RegionName", OleDbType.VarChar, 50).Value = holidayRegion.NameDE;
							sqlCommand.Parameters.Add("@GemeindeName", OleDbType.VarChar, 50).Value = holidayCommunity.NameDE;
							sqlCommand.Parameters.Add("@ErfasstDatum", OleDbType.Date).Value = now;
							sqlCommand.Parameters.Add("@Quelle", OleDbType.VarChar, 100).Value = Source;
							sqlCommand.Parameters.Add("@ChangeDatum", OleDbType.Date).Value = now;
							sqlCommand.Parameters.Add("@Change", OleDbType.VarChar, 20).Value = String.Empty;
							sqlCommand.Parameters.Add("@Bemerkung", OleDbType.VarChar).Value = "TF2-Pro";
							sqlCommand.Parameters.Add("@LandCode", OleDbType.VarChar, 5).Value = holidayCountry.Code;
							sqlCommand.Parameters.Add("@RegionCode", OleDbType.VarChar, 5).Value = holidayRegion.Code;
							sqlCommand.Parameters.Add("@GemeindeCode", OleDbType.VarChar, 50).Value = holidayCommunity.Code;
							// A missing Description is built from the three codes, e.g. country
							// CH, region ZH and community 261 give CH_ZH_261. The value is also
							// kept on the in-memory community.
							if(String.IsNullOrEmpty(holidayCommunity.Description)) holidayCommunity.Description = holidayCountry.Code + "_" + holidayRegion.Code + "_" + holidayCommunity.Code;
							sqlCommand.Parameters.Add("@Bezeichnung", OleDbType.VarChar, 100).Value = holidayCommunity.Description;
						

							try
							{
								sqlCommand.CommandText = sqlInsertString;
								sqlCommand.ExecuteNonQuery();
								// Clearing after each insert stops the next community from
								// appending a second set of 13 parameters to this one.
								sqlCommand.Parameters.Clear();
								logger.Trace("Feiertagschema '{0}' wurde in der DB gespeichert. Source: {1}", holidayCommunity.Description, SourcePath);
							}
							catch(OleDbException oleEx)
							{
								// Every OleDbException ends the save with -2147467259; the error
								// code only decides whether it is logged. Nothing here removes
								// rows already inserted for earlier communities.
								if(oleEx.ErrorCode != -2147467259)
								{
									logger.Error(oleEx); //kommt evtl. vor, wenn mehrmals die selben Werte gespeichert werden sollen.
								}
								return -2147467259;
							}
							catch(Exception ex)
							{
								logger.Error(ex);
								return -1;
							}

							// The highest IDFeiertagSchema is taken as the ID of the row just
							// inserted and passed to each year's Save as its parent.
							Int64 holidaySchemeID = GetMaxID();
							foreach(var year in holidayCommunity.Years)
							{
								// Null and inactive years are not stored.
								if(year == null || !year.IsActive)
								{
									continue;
								}

								year.Save(holidaySchemeID);

								// A year with a null or empty day list also skips the
								// HolidayYear.GetMaxID lookup.
								if(year.HolidayDays == null || !(year.HolidayDays.Count > 0))
								{
									continue;
								}

								// As with the schema, the highest year ID is taken as the year
								// just saved and becomes the parent of its days.
								Int64 yearID = HolidayYear.GetMaxID();
								foreach(var holidayDay in year.HolidayDays)
								{
									if(holidayDay == null)
									{
										continue;
									}

									// Each day takes the scheme's ProgramLanguage before it is
									// saved.
									holidayDay.ProgramLanguage = ProgramLanguage;
									holidayDay.Save(yearID);
								}
							}
						}
					}
				}
			}
			// Reaching this point returns 1, including when the lists hold no community and
			// nothing is inserted.
			return 1;
		}

		/// <summary>
		/// Returns -1 when no row is read, and when the table is empty, which yields a row holding
		/// DBNull.
		/// </summary>
		public static Int64 GetMaxID()
		{
			using(OleDbCommand myComand = new OleDbCommand())
			{
				myComand.Connection = Database.Connection;
				myComand.CommandText = "SELECT MAX (IDFeiertagSchema) FROM FeiertagSchema";

				using(OleDbDataReader myReader = myComand.ExecuteReader())
				{
					// Convert.ToInt64 accepts whichever numeric type the provider returns for MAX.
					if(myReader.Read() && !myReader.IsDBNull(0))
					{
						return Convert.ToInt64(myReader.GetValue(0));
					}
					else
					{
						logger.Warn("Max Wert von IDFeiertagSchema konnte nicht ausgelesen werden. Command: {0}", myComand.CommandText);
					}
				}

				return -1;
			}
		}

		/// <summary>
		/// Loads with skipDefault set to false, so rows whose land code and version are both 0 are
		/// kept.
		/// </summary>
		public static HolidayScheme LoadScheme(Int32 idFeiertagschema, Int32 jahr, Boolean bLoadFTJ, Boolean bLoadFT)
		#region body
		{
			return HolidayScheme.LoadScheme(idFeiertagschema, jahr, bLoadFTJ, bLoadFT, false);
		}
		#endregion

		public static HolidayScheme LoadScheme(Int32 idFeiertagschema, Int32 jahr, Boolean bLoadFTJ, Boolean bLoadFT, Boolean skipDefault)
		{
			String sqlString = "SELECT FTS.IDFeiertagschema, FTS.Bezeichnung, FTS.Version, FTS.LandCode, FTS.RegionCode, FTS.GemeindeCode, FTS.LandName, FTS.RegionName, FTS.GemeindeName, FTS.ErfasstDatum, FTS.Quelle, FTS.ChangeDatum, FTS.Change, FTS.Bemerkung FROM FeiertagSchema AS FTS ";
			String sqlOrderby = "ORDER BY FTS.Bezeichnung, FTS.LandCode, FTS.RegionCode, FTS.GemeindeCode";
			String sqlWhere = "WHERE (";
			Boolean bFirstCondition = false;

			// A negative id adds no condition, so every schema row is read. Otherwise the id is
			// written into the SQL text as a number.
			if(idFeiertagschema >= 0)
			{
				sqlWhere += "(FTS.IDFeiertagschema=" + idFeiertagschema.ToString() + ")";
				bFirstCondition = true;
			}
			sqlWhere += ")";

			if(bFirstCondition) sqlString += sqlWhere;

			sqlString += sqlOrderby;

			// Returns null without querying when the shared database is missing or invalid.
			OleDatabase db = Database;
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

			HolidayScheme holidayScheme = null;
			try
			{
				using(OleDbDataAdapter myAdapter = new OleDbDataAdapter(sqlString, db.Connection))
				{
					using(DataSet myDataSet = new DataSet())
					{
						myAdapter.Fill(myDataSet, "HolidayScheme");
						using(DataTable dataTable = myDataSet.Tables["HolidayScheme"])
						{
							// Stands in for a missing date: default(DateTime), which equals
							// DateTime.MinValue.
							DateTime empty; empty = new DateTime();
							holidayScheme = new HolidayScheme();
							holidayScheme.HolidayCountries = new List<HolidayCountry>();

							HolidayRegion holidayRegion = null;
							HolidayCountry holidayCountry = null;
							HolidayComunity holidayComunity = null;

							List<HolidayYear> holidayYearCollection = null;

							String currentLandCode = String.Empty;
							String currentRegionCode = String.Empty;
							String currentGemeindeCode = String.Empty;
							String landCode = String.Empty;
							String regionCode = String.Empty;
							String gemeindeCode = String.Empty;

							// Rows are grouped by a control break over the sorted rows. A new
							// LandCode closes the open community, region and country and starts a
							// new country; a new RegionCode closes the community and region; a new
							// GemeindeCode closes the community. For rows (CH,ZH,1), (CH,ZH,2),
							// (CH,BE,1) this builds one country CH whose region ZH holds
							// communities 1 and 2 and whose region BE holds 1. Only neighbouring
							// rows merge, so a code that returns after other codes opens a new
							// node.
							foreach(DataRow row in dataTable.Rows)
							{
								// The scheme-level fields are overwritten on every row, so after
								// the loop they hold the values of the last row read, skipped rows
								// included.
								holidayScheme.ID = Convert.ToInt64(row["IDFeiertagSchema"].ToString().Trim());
								holidayScheme.Version = row["Version"].ToString().Trim();
								// Empty date text gives the empty value above; any other text goes
								// through Convert.ToDateTime, which parses with the current
								// culture.
								holidayScheme.CreateDate = row["ErfasstDatum"] != null && row["ErfasstDatum"].ToString().Trim().Length > 0 ? Convert.ToDateTime(row["ErfasstDatum"].ToString().Trim()) : empty;
								holidayScheme.ChangeDate = row["ChangeDatum"] != null && row["ChangeDatum"].ToString().Trim().Length > 0 ? Convert.ToDateTime(row["ChangeDatum"].ToString().Trim()) : empty;
								holidayScheme.SourcePath = row["Quelle"].ToString().Trim();
								holidayScheme.Change = row["Change"].ToString().Trim();
								holidayScheme.Comment = row["Bemerkung"].ToString().Trim();
 
								landCode = row["LandCode"].ToString().Trim();
								// With skipDefault, rows whose land code and version are both 0
								// are left out of the tree.
								if(skipDefault && landCode == "0" && holidayScheme.Version == "0")
								{
									continue;
								}

								if(landCode != currentLandCode)
								{
									if(holidayComunity != null)
									{
										if(holidayRegion.HolidayComunities == null) holidayRegion.HolidayComunities = new List<HolidayComunity>();
										holidayRegion.HolidayComunities.Add(holidayComunity);
										holidayComunity = null;
									}
									if(holidayRegion != null)
									{
										if(holidayCountry.HolidayRegions == null) holidayCountry.HolidayRegions = new List<HolidayRegion>();
										holidayCountry.HolidayRegions.Add(holidayRegion);
										holidayRegion = null;
									}
									if(holidayCountry != null)
									{
										holidayScheme.HolidayCountries.Add(holidayCountry);
										holidayCountry = null;
									}
									// Resetting the inner codes makes the next checks open a new
									// region and community, even when their codes match those
									// under the previous country.
									currentRegionCode = String.Empty;
									currentGemeindeCode = String.Empty;
									currentLandCode = landCode;
									// Every node gets ID_Scheme from the idFeiertagschema
									// argument, not from the row, so loading all schemes with a
									// negative id tags every node with that negative value. Update
									// later writes only nodes whose ID_Scheme matches its
									// argument.
									holidayCountry = new HolidayCountry()
									{
										Code = row["LandCode"].ToString().Trim(),
										NameDE = row["LandName"].ToString().Trim(),
										ID_Scheme = idFeiertagschema,
									};
								}

								regionCode = row["RegionCode"].ToString().Trim();
								if(holidayCountry != null && regionCode != currentRegionCode)
								{
									if(holidayComunity != null)
									{
										if(holidayRegion.HolidayComunities == null) holidayRegion.HolidayComunities = new List<HolidayComunity>();
										holidayRegion.HolidayComunities.Add(holidayComunity);
										holidayComunity = null;
									}
									if(holidayRegion != null)
									{
										if(holidayCountry.HolidayRegions == null) holidayCountry.HolidayRegions = new List<HolidayRegion>();
										holidayCountry.HolidayRegions.Add(holidayRegion);
										holidayRegion = null;
									}
									currentGemeindeCode = String.Empty;
									currentRegionCode = regionCode;
									holidayRegion = new HolidayRegion()
									{
										Code = row["RegionCode"].ToString().Trim(),
										NameDE = row["RegionName"].ToString().Trim(),
										ID_Scheme = idFeiertagschema,
									};
								}

								gemeindeCode = row["GemeindeCode"].ToString().Trim();
								if(holidayRegion != null && holidayCountry != null && gemeindeCode != currentGemeindeCode)
								{
									if(holidayComunity != null)
									{
										if(holidayRegion.HolidayComunities == null) holidayRegion.HolidayComunities = new List<HolidayComunity>();
										holidayRegion.HolidayComunities.Add(holidayComunity);
										holidayComunity = null;
									}
									currentGemeindeCode = gemeindeCode;
									holidayComunity = new HolidayComunity()
									{
										Code = row["GemeindeCode"].ToString().Trim(),
										NameDE = row["GemeindeName"].ToString().Trim(),
										Description = row["Bezeichnung"].ToString().Trim(),
										ID_Scheme = idFeiertagschema,
									};
								}

								if(holidayComunity != null)
								{
									// Years are loaded with the current row's ID and replace the
									// community's list on each row, so a community spread over
									// several rows keeps the years of its last row.
									holidayYearCollection = HolidayYear.LoadHolidayYear(holidayScheme.ID, jahr, bLoadFT);

									holidayComunity.Years = new ObservableCollection<HolidayYear>();

									foreach(var holidayYear in holidayYearCollection)
									{
										holidayComunity.Years.Add(holidayYear);
									}

									holidayYearCollection = null;
								}

							}
							// After the last row, the community, region and country still open are
							// attached in the same order a country change would use.
							if(holidayComunity != null)
							{
								if(holidayRegion.HolidayComunities == null) holidayRegion.HolidayComunities = new List<HolidayComunity>();
								holidayRegion.HolidayComunities.Add(holidayComunity);
								holidayComunity = null;
							}
							if(holidayRegion != null)
							{
								if(holidayCountry.HolidayRegions == null) holidayCountry.HolidayRegions = new List<HolidayRegion>();
								holidayCountry.HolidayRegions.Add(holidayRegion);
								holidayRegion = null;
							}
							if(holidayCountry != null)
							{
								holidayScheme.HolidayCountries.Add(holidayCountry);
								holidayCountry = null;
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
				// The shared connection is closed whenever it is left open, both after success and
				// after an exception.
				if(db != null && db.Connection != null && db.Connection.State != ConnectionState.Closed)
				{
					db.Connection.Close();
				}
			}
			// When no rows match, the result is a scheme with an empty country list.
			return holidayScheme;
		}

		/// <summary>
		/// Aktualisiert die Feiertagschema-Daten in der Datenbank
		/// </summary>
		/// <param name="idFeiertagSchema"></param>
		/// <returns>1...korrekt<br/>-1...fehlerhaft</returns>
		public int Update(Int64 idFeiertagSchema)
		{
			// Round-trips through a "dd.MM.yyyy HH:mm" string to drop seconds. Both directions use
			// the invariant culture, so the result does not depend on the machine's culture.
			DateTime now = DateTime.ParseExact(DateTime.Now.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture) + " " + DateTime.Now.ToString("HH:mm", CultureInfo.InvariantCulture), "dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture);
			using(OleDbCommand sqlCommand = new OleDbCommand())
			{
				String sqlUpdateString = @"UPDATE FeiertagSchema SET FeiertagSchema.Bezeichnung=?, FeiertagSchema.Version=?, FeiertagSchema.LandCode=?, FeiertagSchema.RegionCode=?, FeiertagSchema.GemeindeCode=?, FeiertagSchema.LandName=?, FeiertagSchema.RegionName=?, FeiertagSchema.GemeindeName=?, FeiertagSchema.ErfasstDatum=?, FeiertagSchema.Quelle=?, FeiertagSchema.ChangeDatum=?, FeiertagSchema.Change=?, FeiertagSchema.Bemerkung=? WHERE (FeiertagSchema.IDFeiertagschema=?)";
				// As in Save, one command is reused, and the parameters must follow the order of
				// the ? placeholders, with the ID for the WHERE clause last.
				sqlCommand.Connection = Database.Connection;

				foreach(var holidayCountry in HolidayCountries)
				{
					// Only nodes whose ID_Scheme equals the given ID are written, which matches
					// the tagging LoadScheme applies for that ID.
					if(holidayCountry.ID_Scheme != idFeiertagSchema) continue;
					foreach(var holidayRegion in holidayCountry.HolidayRegions)
					{
						if(holidayRegion.ID_Scheme != idFeiertagSchema) continue;
						foreach(var holidayComunity in holidayRegion.HolidayComunities)
						{
							if(holidayComunity.ID_Scheme != idFeiertagSchema) continue;

							if(String.IsNullOrEmpty(holidayComunity.Description)) holidayComunity.Description = holidayCountry.Code + "_" + holidayRegion.Code + "_" + holidayComunity.Code; ;
							sqlCommand.Parameters.Add("@Bezeichnung", OleDbType.VarChar, 100).Value = holidayComunity.Description;
							sqlCommand.Parameters.Add("@Version", OleDbType.VarChar, 20).Value = Version.ToSQLString();
							sqlCommand.Parameters.Add("@LandCode", OleDbType.VarChar, 5).Value = holidayCountry.Code;
							sqlCommand.Parameters.Add("@RegionCode", OleDbType.VarChar, 5).Value = holidayRegion.Code;
							sqlCommand.Parameters.Add("@GemeindeCode", OleDbType.VarChar, 50).Value = holidayComunity.Code;
							sqlCommand.Parameters.Add("@LandName", OleDbType.VarChar, 50).Value = holidayCountry.NameDE;
							sqlCommand.Parameters.Add("@RegionName", OleDbType.VarChar, 50).Value = holidayRegion.NameDE;
							sqlCommand.Parameters.Add("@GemeindeName", OleDbType.VarChar, 50).Value = holidayComunity.NameDE;
							// ErfasstDatum keeps the scheme's CreateDate, while ChangeDatum gets
							// the minute-rounded now. Change and Bemerkung come from the
							// properties rather than the fixed values Save uses.
							sqlCommand.Parameters.Add("@ErfasstDatum", OleDbType.Date).Value = CreateDate;
							sqlCommand.Parameters.Add("@Quelle", OleDbType.VarChar, 100).Value = Source;
							sqlCommand.Parameters.Add("@ChangeDatum", OleDbType.Date).Value = now;
							sqlCommand.Parameters.Add("@Change", OleDbType.VarChar, 20).Value = Change;
							sqlCommand.Parameters.Add("@Bemerkung", OleDbType.VarChar).Value = Comment;
							// The WHERE clause matches by schema ID alone, so every matching
							// community writes to the same rows, and the community visited last
							// sets the stored values.
							sqlCommand.Parameters.Add("@IDFeiertagschema", OleDbType.BigInt).Value = idFeiertagSchema;

							try
							{
								sqlCommand.CommandText = sqlUpdateString;
								sqlCommand.ExecuteNonQuery();
								sqlCommand.Parameters.Clear();
								logger.Info("ID Feiertagschema {0} in DB aktualisiert", idFeiertagSchema);
							}
							catch(OleDbException oleEx)
							{
								if(oleEx.ErrorCode != -2147467259)
								{
									logger.Error(oleEx); // evtl. vorkommendes Problem welches durch mehrmalige Eingaben der gleichen Werte Probleme bereitet
								}
								// Any OleDbException returns -1 here, unlike Save's code; the
								// error code only decides whether it is logged.
								return -1;
							}
							catch(Exception ex)
							{
								logger.Error(ex);
								return -1;
							}

							// Years are handled by state. An inactive year with an ID above 0 is
							// deleted, an active year with ID 0 is saved with its days, and all
							// others are left alone. E.g. IsActive false with ID 7 deletes year 7,
							// IsActive true with ID 0 inserts it, and IsActive true with ID 7
							// skips it.
							foreach(var year in holidayComunity.Years)
							{
								if(year == null)
								{
									continue;
								}

								if(!year.IsActive && year.ID > 0)
								{
									HolidayYear.Delete(year.ID);
									continue;
								}

								if(!year.IsActive || year.ID != 0)
								{
									continue;
								}

								year.Save(idFeiertagSchema);

								// Unlike Save, an empty day list still runs the GetMaxID lookup;
								// only a null list skips it.
								if(year.HolidayDays == null) continue;

								Int64 yearID = HolidayYear.GetMaxID();
								foreach(var holidayDay in year.HolidayDays)
								{
									if(holidayDay == null)
									{
										continue;
									}

									holidayDay.ProgramLanguage = ProgramLanguage;
									holidayDay.Save(yearID);
								}
							}
						}
					}
				}
			}
			return 1;
		}

		/// <summary>Löscht die Feiertage (Schema, Jahr und Tag) aus der Datenbank</summary>
		/// <param name="idFeiertagSchema">Schema-ID</param>
		/// <returns>True ...erfolgreich!</returns>
		public static Boolean Delete(Int64 idFeiertagSchema)
		{
			// Three statements run in child-first order: the days of the scheme's years, then the
			// years, then the schema row. The first two find their rows by joining to
			// FeiertagSchema, so deleting the schema row first would leave them unmatched.
			String sqlDeleteString = "DELETE Feiertag.* FROM FeiertagSchema INNER JOIN (FeiertagJahr INNER JOIN Feiertag ON FeiertagJahr.IDFeiertagJahr = Feiertag.IDFeiertagJahr) ON FeiertagSchema.IDFeiertagschema = FeiertagJahr.IDFeiertagSchema ";
			String sqlDeleteStringFt = "DELETE FeiertagJahr.* FROM FeiertagSchema INNER JOIN FeiertagJahr ON FeiertagSchema.IDFeiertagschema = FeiertagJahr.IDFeiertagSchema ";
			String sqlDeleteStringFts = "DELETE FeiertagSchema.* FROM FeiertagSchema ";
			String sqlWhere = "WHERE (";
			Boolean success = false;

			// A negative ID returns false before any SQL runs; otherwise the same WHERE clause
			// with the ID is appended to all three statements.
			if(idFeiertagSchema >= 0)
			{
				sqlWhere += "(FeiertagSchema.IDFeiertagschema=" + idFeiertagSchema.ToString() + ")";
				sqlWhere += ") ";
				sqlDeleteString += sqlWhere;
				sqlDeleteStringFt += sqlWhere;
				sqlDeleteStringFts += sqlWhere;
			}
			else
			{
				return false;
			}

			OleDatabase db = Database;
			if(db == null)
			{
				logger.Warn("OleDB is null");
				return false;
			}
			if(!db.IsValid)
			{
				logger.Warn("OleDB is not valid.");
				return false;
			}

			try
			{
				using(OleDbCommand myComand = new OleDbCommand())
				{
					myComand.Connection = db.Connection;
					myComand.CommandText = sqlDeleteString;
					// If a later statement throws, nothing here undoes the earlier ones; the
					// exception is logged and rethrown.
					myComand.ExecuteNonQuery();
					myComand.CommandText = sqlDeleteStringFt;
					myComand.ExecuteNonQuery();
					myComand.CommandText = sqlDeleteStringFts;
					myComand.ExecuteNonQuery();
					success = true;
				}
			}
			catch(Exception ex)
			{
				logger.Error(ex);
				throw ex;
			}
			finally
			{
				if(db != null && db.Connection != null && db.Connection.State != ConnectionState.Closed)
				{
					db.Connection.Close();
				}
			}
			return success;
		}

		#endregion

		/// <summary>
		/// Flattens every year of every community into one list sorted by Year, or returns null
		/// when no countries are set. The nested HolidayRegions, HolidayComunities and Years must
		/// be non-null, since the query enumerates each of them.
		/// </summary>
		public List<HolidayYear> GetYears()
		{
			if(HolidayCountries == null) return null;

			return
				(from country in HolidayCountries
				 from region in country.HolidayRegions
				 from community in region.HolidayComunities
				 from year in community.Years
				 orderby year.Year
				 select year).ToList();
		}
	}
}
