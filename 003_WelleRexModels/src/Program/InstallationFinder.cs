/*
 * Finds the install folder of a program from names in the Windows registry and derives the
 * expected database file paths under it. Set the Searched properties, usually through
 * CreateInstance, before calling FindPrevInstallation. It returns a PrevInstallation that carries
 * the program file, its file version and the database folder and file paths. The registry lookup
 * runs again on every IsRegistryEntry read and every FindPrevInstallation call.
 */
using System;
using System.Diagnostics;
using System.IO;

using Microsoft.Win32;

namespace WelleRex.Models.Program
{
	public class InstallationFinder
	{
		public string SearchedVersion { get; set; }
		public string SearchedProgramName { get; set; }
		public string SearchedDatabaseName { get; set; }
		public string SearchedSystemDatabaseName { get; set; }

		/// <summary>
		/// Returns true, when registry has a source of installer
		/// </summary>
		public bool IsRegistryEntry
		{
			get { return (!string.IsNullOrEmpty(GetProgFilePathFromRegistry())); }
		}

		public PrevInstallation FindPrevInstallation()
		{
			string programFilePath = GetProgFilePathFromRegistry();
			string version = GetVersionFromFile(programFilePath);

			if (string.IsNullOrEmpty(programFilePath)) {
				return null;
			}

			// Keeps everything up to and including the last backslash: "a\b\Prog.exe" gives "a\b\"
			// and databases under "a\b\Data\Database\". A path without a backslash gives an empty
			// folder.
			string programPath = programFilePath.Substring(0, programFilePath.LastIndexOf("\\") + 1);
			string dbFilePath = programPath + "Data\\Database\\";
			string dbSystemFilePath = programPath + "Data\\Database\\" + SearchedSystemDatabaseName;
			string databaseFilePath = programPath + "Data\\Database\\" + SearchedDatabaseName;

			return new PrevInstallation() {
				ProgramName = SearchedProgramName,
				Version = version,
				ProgramFilePath = programFilePath,
				Path = programPath,
				DatabasePath = dbFilePath,
				DatabaseFilePath = databaseFilePath,
				SystemDatabaseFilePath = dbSystemFilePath,
				DatabaseFileName = SearchedDatabaseName,
				SystemDatabaseFileName = SearchedSystemDatabaseName
			};
		}

		/// <summary>
		/// Find installation path of 'TachiFoxPro.exe'
		/// contained in registry informations
		/// registry set his source path of installer: 'Installer'
		/// </summary>
		/// <returns>null, when installation path was not found</returns>
		private string GetProgFilePathFromRegistry()
		{
			try {

				// Subkey names here hold file paths with '|' in place of '\'. The first name
				// containing SearchedProgramName + ".exe" (case-sensitive) is turned back into a
				// path, e.g. "a|b|Prog.exe" becomes "a\b\Prog.exe". The method returns null when
				// the key is missing and an empty string when nothing matches.
				RegistryKey rkApp = Registry.ClassesRoot.OpenSubKey("Installer\\Assemblies\\");
				if (rkApp == null)
					return null;

				string[] list = rkApp.GetSubKeyNames();
				rkApp.Close();

				string programFile = string.Empty;
				for (int i = 0; i < list.Length; i++) {
					if (list[i].Contains(SearchedProgramName + ".exe")) {

						programFile = list[i].Replace("|", "\\").ToString();
						i = list.Length;
						break;
					}
				}
				return programFile;
			}

			catch (Exception ex) {
				throw (ex);
			}
		}

		public static InstallationFinder CreateInstance(string searchedVersion, string searchedProgramName, string searchedDatabaseName, string searchedSystemDatabaseName)
		{
			return new InstallationFinder() {
				SearchedVersion = searchedVersion,
				SearchedProgramName = searchedProgramName,
				SearchedDatabaseName = searchedDatabaseName,
				SearchedSystemDatabaseName = searchedSystemDatabaseName
			};
		}

		/// <summary>
		/// Liefert aus den Informationsfeldern, das in der Datei enthaltene Versionsfeld.
		/// </summary>
		private static string GetVersionFromFile(string progFilePath)
		{
			// Returns an empty string when the path is null, empty or not an existing file, so
			// FindPrevInstallation can call it before its own empty-path check.
			string sVersion = string.Empty;

			if (File.Exists(progFilePath)) {
				// Holt aktuelle Datei-Versionen
				FileVersionInfo FVI = FileVersionInfo.GetVersionInfo(progFilePath);
				string curVersion = FVI.FileVersion.Trim();
				sVersion = curVersion;
			}

			return sVersion;
		}

	}
}
