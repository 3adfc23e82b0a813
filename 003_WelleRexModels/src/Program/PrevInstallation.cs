using System;
using System.Diagnostics;
using System.IO;

using WelleRex.Properties;

namespace WelleRex.Models.Program {
  
	/// <summary>
	/// Holt sich Daten der alten TachiFox Installation.
	/// </summary>
	public class PrevInstallation: BaseModelData
	{
		public string Version { get; set; }

		public string ProgramName { get; set; }
		public string ProgramFilePath { get; set; }
		public string Path { get; set; }

		public string DatabasePath { get; set; }
		public string DatabaseFilePath { get; set; }
		public string SystemDatabaseFilePath { get; set; }
		public string DatabaseFileName { get; set; }
		public string SystemDatabaseFileName { get; set; }

		/// <summary>
		/// Returns true, when program file path exists on HDD
		/// </summary>
		public bool IsProgramFileExist
		{
			get { return (!string.IsNullOrEmpty(ProgramFilePath) && File.Exists(ProgramFilePath)); }
		}

		/// <summary>
		/// Returns true, when database file path exists on HDD
		/// </summary>
		public bool IsDatabaseFileExist
		{
			get { return (!string.IsNullOrEmpty(DatabaseFilePath) && File.Exists(DatabaseFilePath)); }
		}

		/// <summary>
		/// Returns true, when system database file path exists on HDD
		/// </summary>
		public bool IsSystemDatabaseFileExist
		{
			get { return (!string.IsNullOrEmpty(SystemDatabaseFilePath) && File.Exists(SystemDatabaseFilePath)); }
		}

		/// <summary>
		/// Check given processes, if the given processes are running, which depend on database files.
		/// Returns true, when a process is running
		/// </summary>
		public bool IsProcessActive
		{
			get
			{
				// ProgramName must be a process name without ".exe"; a match for any user's
				// process counts.
				Process[] progProcess = Process.GetProcessesByName(ProgramName);
				if (progProcess.Length != 0) {
					return true;
				} else 
					return false;
			}
		}

		/// <summary>
		/// <param name="sFilepath">Pfad auf Datei</param>
		/// <param name="sCompareValue">zu vergleichender Wert, bspw: "1.3.19.0"</param> 
		/// </summary>
		public static int CompareFileVersion(string sFilepath, string sCompareValue)
		{
            int[] v1 = new int[4];
            int[] v2 = new int[4];
            int ret = 0;

			// holt Micro-Versions-Nummer aus Datei
            string v;
			string curVersion = string.Empty;

			try
            {
                FileVersionInfo FVI = FileVersionInfo.GetVersionInfo(sFilepath);
                curVersion = FVI.FileVersion.Trim();

				// holt Micro-Versions-Nummer aus Zeichenkette
				v = sCompareValue + ".0.0.0.0";
                for (int i = 0; i < 4; i++)
                {
                    v1[i] = Convert.ToInt32(v.Substring(0, v.IndexOf('.')));
                    v = v.Substring(v.IndexOf('.') + 1);
                }

                v = curVersion + ".0.0.0.0";
                for (int i = 0; i < 4; i++)
                {
                    v2[i] = Convert.ToInt32(v.Substring(0, v.IndexOf('.')));
                    v = v.Substring(v.IndexOf('.') + 1);
                }
                for (int i = 0; i < 4; i++)
                {
                    if (v1[i] > v2[i]) { ret = 1; break; }
                    if (v1[i] < v2[i]) { ret = 2; break; }
                    ret = 0;
                }
            }
            catch (Exception ex)
            {
                // Any error, such as a missing file or a part that is not a number, is wrapped and
                // thrown again.
                throw new Exception("Installation.CompareFileVersion", ex);
            }
			return ret;
		}

		public bool IsValid
		{
			get
			{
				// Both validated paths must pass; the first error stops the check.
				foreach (string property in ValidatedProperties) {
					if (GetValidationError(property) != null) {
						return false;
					}
				}
				return true;
			}
		}

		#region IDataErrorInfo members

		#region public method validation

		public override string GetValidationError(string propertyName)
		{
			if (Array.IndexOf(ValidatedProperties, propertyName) < 0) {
				return null;
			}

			string error = null;

			switch (propertyName) {
				case "DatabaseFilePath":
					error = ValidateDatabaseFilePath();
					break;

				case "SystemDatabaseFilePath":
					error = ValidateSystemDatabaseFilePath();
					break;

				default:
					System.Diagnostics.Debug.Fail("Unerwartete Eigenschaft soll validiert werden: " + propertyName);
					break;
			}

			// Dirty-Hack, damit man für jede einzelne Property einen Validierungsstatus bekommt.
			ErrorMessage = error;

			return error;
		}

		private string ValidateDatabaseFilePath()
		{
			// The path has to contain the expected file name, compared without regard to case;
			// existence is checked only after that.
			if (Base.IsStringMissing(DatabaseFilePath) || !HasDbExtension(DatabaseFilePath, DatabaseFileName)) {
				return string.Format(Resources.MsgValidationFilePathInvalid, DatabaseFilePath);
			} else if (!IsDatabaseFileExist) {
				return string.Format(Resources.MsgValidationFilePathNotExist, DatabaseFilePath);
			} 

			return null;
		}

		private string ValidateSystemDatabaseFilePath()
		{
			if (Base.IsStringMissing(SystemDatabaseFilePath) || !HasSysDbExtension(SystemDatabaseFilePath, SystemDatabaseFileName)) {
				return string.Format(Resources.MsgValidationFilePathInvalid, SystemDatabaseFilePath);
			} else if (!IsSystemDatabaseFileExist) {
				return string.Format(Resources.MsgValidationFilePathNotExist, SystemDatabaseFilePath);
			} 

			return null;
		}

		/// <summary>
		/// Prüfen, ob DateiPfad wirklich die Datenbank-Datei enthält
		/// </summary>
		/// <param name="dbFilePath">Datenbank-Dateipfad</param>
		public bool HasDbExtension(string dbFilePath, string db_database_name_prev)
		{
			// This is a substring test, so a name anywhere in the path also passes, not only at
			// its end.
			return (dbFilePath.ToLower().Contains(db_database_name_prev.ToLower()));
		}

		public bool HasSysDbExtension(string sysDbFilePath, string db_system_name_prev)
		{
			return (sysDbFilePath.ToLower().Contains(db_system_name_prev.ToLower()));
		}

		#endregion

		public override string this[string propertyName]
		{
			get { return GetValidationError(propertyName); }
		}

		#endregion

		protected readonly string[] DatabaseTables = { "Arbeitstage", "Inhaber", "Installation", "Taetigkeit", "Einlesung", "Fahrzeug" };

		private static readonly string[] ValidatedProperties = {"DatabaseFilePath", "SystemDatabaseFilePath"};
	}
}
