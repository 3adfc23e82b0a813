/*
 * Reads and writes rows of the Installation table through the Database object inherited from
 * BaseModelData. Each query method first checks that the database object, its validity flag and
 * its connection exist. It then fills a DataTable with an OleDbDataAdapter and reads only the
 * first row, and its finally block closes any connection left open. SaveEntry adds a row only for
 * a version code not yet stored. The static properties rerun their query on every read.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace WelleRex.Models.Program {

	/// <summary>
	/// Liefert für die Update-Prüfung den Eintrag des letzten Datums
	/// in der Installations-Tabelle / FahrerDB.mdb.
	/// </summary>
	public class Installation: BaseModelData
	{
		public DateTime Date { get; set; }
		public string Version { get; set; }
		public int VersionCode { get; set; }

		/// <summary>
		/// True only when LastInstallationDateEntry found a date; its default(DateTime) result for
		/// a missing database, an empty table or a failed query reads as false.
		/// </summary>
		public static bool IsDateEntry
		{
			get { return (LastInstallationDateEntry() == default(DateTime)) ? false : true; }
		}

		public static int MaxNbrOfUser
		{
			get { return LastNbrOfMaxUser(); }
		}

		public static Installation CreateInstallation(DateTime date, string version, int versionCode)
		{
			return new Installation() { Date = date, Version = version, VersionCode = versionCode };
		}

		/// <summary>
		/// Sorting Inst_Benutzer descending and taking row 0 yields the largest stored value.
		/// Returns -1 when the database object or its connection is missing or invalid, but 1 when
		/// the table is empty or when the query or int.Parse throws, because that catch swallows
		/// the exception without logging.
		/// </summary>
		private static int LastNbrOfMaxUser()
		{
			const string SQL = "SELECT Installation.Inst_Benutzer FROM Installation ORDER BY Inst_Benutzer DESC;";

			OleDatabase oleDB = Database;
			if (oleDB == null) {
				logger.Warn ("OleDB is null");
				return -1;
			}
			if (!oleDB.IsValid) {
				logger.Warn ("OleDB is not valid.");
				return -1;
			}

			try {
				if (oleDB.Connection == null) 
					return -1;

				using (var adapter = new OleDbDataAdapter (SQL, oleDB.Connection)) {
					using (var data = new DataTable ()) {
						adapter.Fill (data);

						if (data.Rows.Count > 0) {

							return int.Parse (data.Rows [0] ["Inst_Benutzer"].ToString ());
						}
					}
				}
			} catch (Exception) {
			} finally {
				// Fill opens a closed connection itself and restores its prior state, so this only
				// closes a connection that stayed open.
				if (oleDB != null && oleDB.Connection != null && oleDB.Connection.State != ConnectionState.Closed) {
					oleDB.Connection.Close ();
				}
			}

			return 1;
		}

		private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Same steps as LastNbrOfMaxUser, but every failure yields default(DateTime), and
		/// exceptions are logged instead of dropped.
		/// </summary>
		private static DateTime LastInstallationDateEntry()
		{
			const string SQL = "SELECT Installation.Inst_Datum FROM Installation ORDER BY Inst_Datum DESC;";

			DateTime lastDate;
			lastDate = default(DateTime);

			OleDatabase oleDB = Database;
			if (oleDB == null) {
				logger.Warn ("OleDB is null");
				return lastDate;
			}
			if (!oleDB.IsValid) {
				logger.Warn ("OleDB is not valid.");
				return lastDate;
			}

			try {
				if (oleDB.Connection == null)
					return lastDate;

				using (var adapter = new OleDbDataAdapter (SQL, oleDB.Connection)) {
					using (var data = new DataTable ()) {
						adapter.Fill (data);

						if (data.Rows.Count > 0) {

							return DateTime.Parse (data.Rows [0] ["Inst_Datum"].ToString ());
						}
					}
				}
			} catch (Exception ex) {
				logger.Error (ex);
			} finally {
				if (oleDB != null && oleDB.Connection != null && oleDB.Connection.State != ConnectionState.Closed) {
					oleDB.Connection.Close ();
				}
			}

			return lastDate;
		}

		/// <summary>
		/// A second call with the same versionCode finds the existing row, writes nothing and
		/// returns false. Database exceptions reach the caller after the connection is closed.
		/// </summary>
		public static bool SaveEntry(DateTime date, string version, int versionCode)
		{
			bool result = false;

			string selectSql = "SELECT Installation.* FROM Installation WHERE Installation.Inst_VersionCode = " + versionCode + ";";
			string sql = "INSERT INTO Installation (Inst_Datum, Inst_Version, Inst_VersionCode) Values(?, ?, ?)";

			OleDatabase oleDB = Database;
			if (oleDB == null) {
				logger.Warn ("OleDB is null");
				return result;
			}
			if (!oleDB.IsValid) {
				logger.Warn ("OleDB is not valid.");
				return result;
			}

			try {
				if (oleDB.Connection == null)
					return result;

				using (var selAdapter = new OleDbDataAdapter (selectSql, oleDB.Connection)) {
					using (var data = new DataTable ()) {
						selAdapter.Fill (data);

						if (data.Rows.Count.Equals (0)) {
							using (OleDbCommand commDb = new OleDbCommand ()) {
								commDb.Connection = oleDB.Connection;
								commDb.CommandText = sql;
								// OleDb binds "?" parameters by position, so these three calls
								// must follow the column order of the INSERT.
								commDb.Parameters.AddWithValue ("?", date.ToString ("yyyy-MM-dd HH:mm:ss"));
								commDb.Parameters.AddWithValue ("?", version);
								commDb.Parameters.AddWithValue ("?", versionCode);

								// The Fill above leaves the connection as it found it, usually
								// closed, so it is opened here before ExecuteNonQuery.
								if (commDb.Connection.State == ConnectionState.Closed || commDb.Connection.State == ConnectionState.Broken) {
									logger.Trace ("Connection closed");
									commDb.Connection.Open ();
									logger.Trace ("Connection opened");
								}

								commDb.ExecuteNonQuery ();
								result = true;
							}
						}
					}
				}
			} catch (Exception) {
				throw;
			} finally {
				if (oleDB != null && oleDB.Connection != null && oleDB.Connection.State != ConnectionState.Closed) {
					oleDB.Connection.Close ();
				}
			}

			return result;
		}

		/// <summary>
		/// Picks the highest Inst_Id, not the latest Inst_Datum. Returns null when the database is
		/// unavailable or no row exists, and a DBNull Inst_Version becomes a null Version.
		/// Exceptions are logged and rethrown.
		/// </summary>
		public static Installation LoadLastEntry()
		{
			const string SQL = "SELECT Installation.Inst_Id, Installation.Inst_Datum, Installation.Inst_Version, Installation.Inst_VersionCode FROM Installation ORDER BY Installation.Inst_Id DESC;";

			OleDatabase oleDB = Database;
			if (oleDB == null) {
				logger.Warn ("OleDB is null");
				return null;
			}
			if (!oleDB.IsValid) {
				logger.Warn ("OleDB is not valid.");
				return null;
			}

			try {
				if (oleDB.Connection == null)
					return null;

				using (var dataAdapter = new OleDbDataAdapter (SQL, oleDB.Connection)) {
					using (var dataTable = new DataTable ()) {
						if (dataAdapter.Fill (dataTable) > 0) {
							if (dataTable.Rows.Count > 0) {
								return CreateInstallation (DateTime.Parse (dataTable.Rows [0] ["Inst_Datum"].ToString ()),
									dataTable.Rows [0] ["Inst_Version"] as string, Convert.ToInt32 (dataTable.Rows [0] ["Inst_VersionCode"]));
							}
						}
					}
				}
			} catch (Exception ex) {
				logger.Error (ex);
				throw;
			} finally {
				if (oleDB != null && oleDB.Connection != null && oleDB.Connection.State != ConnectionState.Closed) {

					oleDB.Connection.Close ();
				}
			}

			return null;
		}
	}
}
