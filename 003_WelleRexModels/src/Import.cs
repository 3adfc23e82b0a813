/*
 * Records one card read-out in the Einlesung table, linked to a user through FK_IDBenutzer. Save
 * parses the three text timestamps, inserts them and then reads the highest IDEinlesung into
 * ImportID. DeleteRecs counts and then deletes a user's rows whose StartDZ lies before a given
 * day, and GetLastImportDate reads a user's latest EinleseDZ. All of them use the shared
 * BaseModelData.Database connection; Save and DeleteRecs close it when they finish, while
 * GetLastImportDate queries only if it is already open and closes it only on request.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Globalization;

namespace WelleRex.Models
{
	using NLog;
	using WelleRex.Models;

	public class Import : BaseModelData
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Set only by the CreateImport overload that takes an ID and by Save after a successful
		/// insert; otherwise it stays 0.
		/// </summary>
		public long ImportID { get; private set; }

		/// <summary>
		/// Datum und Uhrzeit der Kartenauslesung
		/// </summary>
		public string CardReadingDateTime { get; set; }

		/// <summary>
		/// Datum und Uhrzeit der ältesten Tätigkeit auf der Smartcard
		/// </summary>
		public string FirstActivityDateTime { get; set; }

		/// <summary>
		/// Datum und Uhrzeit der gültigsten Tätigkeit auf der Smartcard (nach Primärkopie und Dauer - im Zweifel nach Dauer)
		/// </summary>
		public string LastActivityDateTime { get; set; }

        /// <summary>
        /// Save sets this to false after a successful insert; no other code here sets it.
        /// </summary>
        public bool IsExist { get; set; }

        /// <summary>
        /// Leaves ImportID at 0 until Save reads it back from the database.
        /// </summary>
        public static Import CreateImport(string cardReadingDateTime, string firstActivityDateTime, string lastActivityDateTime)
        {
            return new Import()
            {
                CardReadingDateTime = cardReadingDateTime,
                FirstActivityDateTime = firstActivityDateTime,
                LastActivityDateTime = lastActivityDateTime
            };
        }

        public static Import CreateImport(long id, string cardReadingDateTime, string firstActivityDateTime, string lastActivityDateTime)
        {
            return new Import()
            {
                ImportID = id,
                CardReadingDateTime = cardReadingDateTime,
                FirstActivityDateTime = firstActivityDateTime,
                LastActivityDateTime = lastActivityDateTime
            };
        }

        /// <summary>
        /// Dates are parsed from "dd.MM.yyyy HH:mm[:ss]". A value that is empty or cannot be parsed
        /// is stored as DateTime.MinValue, with a warning, rather than rejected. Returns false only
        /// if there is no usable database or on an OLE DB error.
        /// </summary>
        public bool Save(int userID)
        {
            // The first format needs seconds and the second has none, so both "HH:mm:ss" and
            // "HH:mm" times are accepted; InvariantCulture keeps the parse independent of the
            // machine's regional settings.
            string[] eingabeFormat = { "dd.MM.yyyy HH:mm:ss", "dd.MM.yyyy HH:mm" };
            String cmdText = "INSERT INTO Einlesung (EinleseDZ, StartDZ, EndDZ, FK_IDBenutzer) VALUES (?, ?, ?, ?)";
            cmdText = cmdText.Replace(".", "/");

            OleDatabase db = BaseModelData.Database;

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
                using(OleDbCommand cmd = new OleDbCommand())
                {
                    cmd.Connection = db.Connection;
                    cmd.CommandText = cmdText;

                    // TryParseExact sets its out value to DateTime.MinValue on failure, so an
                    // unparsable value and an empty value both send MinValue.
                    DateTime cardReadingDateTime = DateTime.MinValue;
                    if(String.IsNullOrEmpty(this.CardReadingDateTime))
                    {
                        logger.Warn("CardReadingDateTime is empty");
                    }
                    else
                    {
						if(!DateTime.TryParseExact(this.CardReadingDateTime, eingabeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out cardReadingDateTime))
						{
							logger.Warn("Could not parse CardReadingDateTime: {0}", this.CardReadingDateTime);
						}
                    }

                    DateTime firstActivityDateTime = DateTime.MinValue;
                    if(String.IsNullOrEmpty(this.FirstActivityDateTime))
                    {
                        logger.Warn("FirstActivityDateTime is empty");
                    }
                    else
                    {
						if(!DateTime.TryParseExact(this.FirstActivityDateTime, eingabeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out firstActivityDateTime))
						{
							logger.Warn("Could not parse FirstActivityDateTime: {0}", this.FirstActivityDateTime);
						}
                    }

                    DateTime lastActivityDateTime = DateTime.MinValue;
                    if(String.IsNullOrEmpty(this.LastActivityDateTime))
                    {
                        logger.Warn("LastActivityDateTime is empty");
                    }
                    else
                    {
						if(!DateTime.TryParseExact(this.LastActivityDateTime, eingabeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out lastActivityDateTime))
						{
							logger.Warn("Could not parse LastActivityDateTime: {0}", this.LastActivityDateTime);
						}
                    }

                    // OLE DB binds by position, so these four must match the order of the INSERT
                    // column list.
                    cmd.Parameters.Add("@EinleseDZ", OleDbType.Date).Value = cardReadingDateTime;
                    cmd.Parameters.Add("@StartDZ", OleDbType.Date).Value = firstActivityDateTime;
                    cmd.Parameters.Add("@EndDZ", OleDbType.Date).Value = lastActivityDateTime;
                    cmd.Parameters.Add("@FK_IDBenutzer", OleDbType.BigInt).Value = userID;

                    try
                    {
                        // The connection is opened only when Closed or Broken and stays open for
                        // the MAX query that follows on the same command.
                        if(cmd.Connection.State == System.Data.ConnectionState.Closed || cmd.Connection.State == System.Data.ConnectionState.Broken)
                        {
                            logger.Trace("Connection closed");
                            cmd.Connection.Open();
                            logger.Trace("Connection open");
                        }
                        cmd.ExecuteNonQuery();
                        this.IsExist = false;
                    }
                    catch(OleDbException oex)
                    {
                        // Any OleDb error, 0x80004005 included, means the insert failed; the
                        // method returns false without reading MAX(IDEinlesung).
                        logger.Warn("SQL Query {0}", cmdText);
                        logger.Error(oex);
                        return false;
                    }
                    catch(Exception ex)
                    {
                        logger.Error(ex);
                        throw;
                    }

                    // Aktualisieren des IDEinlesung
                    try
                    {
                        // This takes the largest IDEinlesung in the whole table as the ID of the
                        // row just inserted, which holds only while no other insert lands between
                        // the two commands.
                        cmd.CommandText = "SELECT MAX (IDEinlesung) FROM Einlesung";
                        using(OleDbDataReader reader = cmd.ExecuteReader())
                        {
                            if(reader.Read())
                            {
                                // The value is converted to Int32 before it is stored in the long
                                // ImportID, so an ID above Int32.MaxValue makes Convert throw.
                                this.ImportID = Convert.ToInt32(reader.GetValue(0));
                            }
                            else
                            {
                                logger.Warn("Feld IDEinlesung konnte nicht ausgelesen werden {0}", cmd.CommandText);
                            }
                        }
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

            // Also reached when the MAX query returned no row; in that case ImportID keeps its
            // earlier value.
            return true;
        }

        /// <summary>
        /// Löscht alle Datensätze bis angegebenem Datum
        /// </summary>
        /// <param name="userID">Benutzer-ID</param>
        /// <param name="date">Bis zu diesem Datum (Zeitpunkt) werden alle Datensätze gelöscht</param>
        /// <returns>Anzahl gelöschter Datensätze</returns>
        public static int DeleteRecs(int userID, DateTime date)
        {
            // rowsAffected holds the count from the SELECT, and that count, not the DELETE result,
            // is what the method returns.
            String cmdText;
            int rowsAffected = 0;
            bool rowsExist = false;
            int s_RowsDeleted = 0;

            OleDatabase db = BaseModelData.Database;

            if(db == null)
            {
                logger.Warn("OleDB is null");
                // A missing or unusable database returns 0, the same as when nothing was deleted.
                return 0;
            }

            if(!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return 0;
            }

            try
            {
                s_RowsDeleted = 0;
                // DateSerial builds midnight at the start of the given day, so the time part of
                // date is ignored: a value at 15:00 still deletes only rows whose StartDZ lies
                // before that day began.
                String date_filter = string.Format("((Einlesung.StartDZ) < DateSerial({0},{1},{2}))", date.Year, date.Month, date.Day);
                // Zuerst prüfen, ob Datensätze zu löschen sind. Wenn ja, dann löschen.
                cmdText = string.Format("SELECT Count(*) FROM Einlesung WHERE Einlesung.FK_IDBenutzer = {0} AND {1}", userID, date_filter);
                using(OleDbCommand cmd = new OleDbCommand())
                {
                    cmd.Connection = db.Connection;
                    cmd.CommandText = cmdText;
                    try
                    {
                        if(cmd.Connection.State == System.Data.ConnectionState.Closed || cmd.Connection.State == System.Data.ConnectionState.Broken)
                        {
                            logger.Trace("Connection closed.");
                            cmd.Connection.Open();
                            logger.Trace("Connection open");
                        }
                        // A null result leaves rowsExist false, so no DELETE is attempted and 0 is
                        // returned.
                        object result = cmd.ExecuteScalar();
                        if(result != null) { rowsAffected = (int)result; rowsExist = true; }
                    }
                    catch(OleDbException)
                    {
                        throw;
                    }
                }

                // With a zero count the DELETE is skipped and the connection is opened only once.
                if(rowsExist && rowsAffected > 0)
                {
                    using(OleDbCommand cmd = new OleDbCommand())
                    {
                        // The filter is the same one the count used, so the count logged and
                        // returned describes the rows this statement removes.
                        cmdText = $"DELETE * FROM Einlesung WHERE Einlesung.FK_IDBenutzer = {userID} AND {date_filter}";
                        cmd.Connection = db.Connection;
                        cmd.CommandText = cmdText;
                        try
                        {
                            if(cmd.Connection.State == System.Data.ConnectionState.Closed || cmd.Connection.State == System.Data.ConnectionState.Broken)
                            {
                                logger.Trace("Connection closed");
                                cmd.Connection.Open();
                                logger.Trace("Connection open");
                            }
                            // The count is added only when the DELETE reports at least one row; a
                            // zero result returns 0 even if the count was positive.
                            if(cmd.ExecuteNonQuery() > 0)
                            {
                                rowsExist = true;
								s_RowsDeleted += rowsAffected;
								logger.Info("Alle Datensätze bis {0} gelöscht. Anzahl {1}", date.ToString(Base.ShortDatePattern), rowsAffected);
                            }
                        }
                        catch(OleDbException oex)
                        {
                            // An OleDbException from the DELETE is logged and not rethrown, so the
                            // method returns 0; one from the count is rethrown.
                            logger.Error(oex);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                logger.Error(ex);
                // Any exception that reaches here is rethrown after logging.
                s_RowsDeleted = 0;
                throw;
            }
            finally
            {
                if(db != null && db.Connection != null && db.Connection.State != System.Data.ConnectionState.Closed)
                {
                    db.Connection.Close();
                }
            }
            return s_RowsDeleted;
        }

		/// <summary>
		/// Leaves the connection open, matching closeDbConnection = false.
		/// </summary>
		public static DateTime GetLastImportDate(int userID)
		{
			return GetLastImportDate(userID, false);
		}

		/// <summary>
		/// Returns the default DateTime, equal to DateTime.MinValue, when the database is unusable,
		/// the connection is not already open, the user has no rows, or reading or parsing fails.
		/// </summary>
		public static DateTime GetLastImportDate(int userID, bool closeDbConnection)
		{
			DateTime dt = new DateTime();

			string importSql = $"SELECT Max(Einlesung.EinleseDZ) AS LastImportDate FROM Einlesung WHERE Einlesung.FK_IDBenutzer= {userID}";


			OleDatabase db = BaseModelData.Database;

			if(db == null)
			{
				logger.Warn("OleDB is null");
				return dt;
			}

			if(!db.IsValid)
			{
				logger.Warn("OleDB is not valid.");
				return dt;
			}

			try
			{
				// This method never opens the connection; if it is closed or missing, no query
				// runs and the default is returned.
				if(db.Connection != null && db.Connection.State == System.Data.ConnectionState.Open)
				{
					using(OleDbDataAdapter adapter = new OleDbDataAdapter(importSql, db.Connection))
					{
                        using(DataTable dataTable = new DataTable())
                        {
                            try
                            {
                                // MAX over no rows gives one row with a null value, so the IsNull
                                // check is what catches a user without imports.
                                if(adapter.Fill(dataTable) > 0 && dataTable.Rows.Count > 0 && !dataTable.Rows[0].IsNull("LastImportDate"))
                                {
                                    // The value goes through ToString and DateTime.Parse, both
                                    // using the current culture, so the text it produces parses
                                    // back in the same culture.
                                    return DateTime.Parse(dataTable.Rows[0]["LastImportDate"].ToString());
                                }
                            }
                            catch(Exception ex)
                            {
                                // Fill or parse errors are logged and swallowed, so callers see
                                // only the default DateTime.
                                logger.Error(ex);
                            }
                        }
                    }
				}
			}
			finally
			{
				// The connection is closed only when the caller asks for it, so a caller passing
				// false can run further queries on the same open connection.
				if(closeDbConnection && db != null && db.Connection != null && db.Connection.State != System.Data.ConnectionState.Closed)
				{
					db.Connection.Close();
				}
			}
			return dt;
		}
	}
}
