/*
 * Derives the program's storage folder layout from one root, UserStoragePath, and stores path
 * settings in the HKLM registry. The root defaults to a program-named folder under
 * CommonApplicationData, and the setter adds a trailing backslash. The Data folder and every
 * subfolder property are concatenated from the root on each read, so they follow root changes at
 * once. GetValidationError filters names by ValidatedProperties and then checks only the case
 * matching REG_HKLM_SUBKEY_VALUE_NAME_USERPATH, while IsValid gates HasMappedDrive and
 * SaveUserPathToRegistry. Static helpers write registry values, read the installation path,
 * convert strings to ints and create directories.
 */
using System;
using System.IO;
using System.Linq;
using System.Management;
using WelleRex.Models.Directory;

namespace WelleRex.Models
{
    public class Paths : BaseModelData
    {
        /// <summary>
        /// The field initializer of _defaultUserStoragePath has already run, so its placeholder is
        /// filled here with the program name from the resources; CreatePaths uses this constructor.
        /// </summary>
        [Obsolete("Veraltet, die Überlagerung verwenden", false)]
        public Paths()
        {
            _defaultUserStoragePath = String.Format(_defaultUserStoragePath, Properties.Resources.ProgramNameInternal);
            _userStoragePath = _defaultUserStoragePath;
        }

        public Paths(string programName)
        {
            // Fills the {0} placeholder with programName. The default then becomes
            // CommonApplicationData\AlriVio\<programName>\, and UserStoragePath starts out equal
            // to it.
            _defaultUserStoragePath = String.Format(_defaultUserStoragePath, programName);
            _userStoragePath = _defaultUserStoragePath;
        }

        #region "Const Definitionen

        /// <summary>
        /// Subfolder names relative to the Data folder; PDF\SRC is nested inside PDF.
        /// </summary>
        public static readonly string[] SubFolderNames = new string[]
                                          {
                                              "FromCard","CardArchiv","CardUnUsed","ToSupport","Trace", "Database","PDF","PDF\\SRC"
                                          };

        #endregion "Const Definitionen

        #region "Definitionen"

        #region "Eigenschaften
        #region "Multi-Client (Streaming)

        private string _userStoragePath = string.Empty;
        /// <summary>
        /// Holds a {0} placeholder until a constructor formats it; ValidateUserStoragePath accepts
        /// this exact value even when the folder does not exist yet.
        /// </summary>
        private string _defaultUserStoragePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\AlriVio\\{0}\\";
        public string UserStoragePath
        {
            get { return _userStoragePath; }
            // Assigning the value already stored is ignored. Otherwise a trailing backslash is
            // appended, e.g. D:\Share becomes D:\Share\, while null or empty is stored unchanged.
            set
            {
                if (_userStoragePath == value)
                    return;

                _userStoragePath = value;

                if ((!String.IsNullOrEmpty(_userStoragePath)) &&
                    (!_userStoragePath.EndsWith("\\")))
                {
                    _userStoragePath += "\\";
                }
            }
        }

        public string DataPath
        {
            // With the root D:\Share\ this gives D:\Share\Data\, and DataBasePath gives
            // D:\Share\Data\Database\; an empty root yields the relative path Data\.
            get {return UserStoragePath + "Data\\"; }
        }

        public string DataBasePath
        {
            get {return DataPath+"Database\\"; }
        }

        public string DataBaseBackupPath
        {
            get {return DataPath+"DatabaseBackup\\"; }
        }

        public string FromCardPath
        {
            get {return DataPath+"FromCard\\"; }
        }

        public string CardArchivPath
        {
            get {return DataPath+"CardArchiv\\"; }
        }

        public string CardUnUsedPath
        {
            get {return DataPath+"CardUnUsed\\"; }
        }

        public string ToSupportPath
        {
            get {return DataPath+"ToSupport\\"; }
        }

        public string TracePath
        {
            get { return DataPath + "Trace\\"; }
        }

        public string PDFPath
        {
            get { return DataPath + "PDF\\"; }
        }

        #endregion "Multi-Client (Streaming)
        #region "Download-Key

        public string DownloadKeyArchivPath
        {
            get { return  DataPath+"DownloadKeyArchiv\\"; }
        }

        public string DownloadKeyConfigFilesPath
        {
            get { return DataPath + "DownloadKeyConfig\\"; }
        }

        /// <summary>
        /// Unlike the other paths, it is stored as given rather than derived from DataPath.
        /// </summary>
        public string DownloadKeyBackupPath { get; set; }

        #endregion "Download-Key

        #region "Feiertage

        /// <summary>
        /// Holiday content lives under Data\Content\Holidays\, with Public\ and Public\Archiv\
        /// below it.
        /// </summary>
        public string HolidaysContentPath
        {
            get { return DataPath + "Content\\Holidays\\"; }
        }

        public string PublicHolidaysContentPath
        {
            get { return DataPath + "Content\\Holidays\\Public\\"; }
        }

        public string PublicHolidaysContentArchivPath
        {
            get { return DataPath + "Content\\Holidays\\Public\\Archiv\\"; }
        }

        #endregion "Feiertage

        #endregion "Eigenschaften

        #region "ReadOnly Properties

        /// <summary>
        /// False whenever any validated property has an error; only then is the root passed to
        /// Directory.BaseDirectory.IsUNCPath.
        /// </summary>
        public bool HasMappedDrive
        {
            get
            {
                if (!IsValid)
                    return false;
                return Directory.BaseDirectory.IsUNCPath(UserStoragePath);
            }
        }
        #endregion "ReadOnly Properties

        #region "Vars

        #region "Validate Properties
        /// <summary>
        /// Only names in this list reach the switch in GetValidationError; a listed name without a
        /// matching case there passes as valid.
        /// </summary>
        private static readonly string[] ValidatedProperties = new[]
            {
                "UserStoragePath",
                "DataPath",
                "DataBasePath",
                "FromCardPath",
                "TracePath",
                "CardArchiv",
                "CardUnUsedPath",
                "ToSupport",
                "PDFPath"
            };
        #endregion "Validate Properties

        #endregion "Vars

        #endregion "Definitionen

        #region "Methoden

        #region "Registry

        /// <summary>
        /// Writes nothing and returns false when IsValid fails. Otherwise it creates the HKLM
        /// subkey if missing and stores UserStoragePath as a string value. Registry exceptions are
        /// rethrown unchanged, so true means the write completed.
        /// </summary>
        public bool SaveUserPathToRegistry(string reg_hklm_default_subkey)
        {
            try
            {
                if (!IsValid)
                    return false;

                if (!RegistryProvider.IsHKLMSubKeyEntry(reg_hklm_default_subkey))
                {
                    RegistryProvider.CreateHKLMSubKeyEntry(reg_hklm_default_subkey);
                }

                RegistryProvider.SetValueToHKLMSubKeyEntry(reg_hklm_default_subkey,
                                                           REG_HKLM_SUBKEY_VALUE_NAME_USERPATH,
                                                           UserStoragePath,
                                                           Microsoft.Win32.RegistryValueKind.String);
            }
            catch (Exception)
            {
                throw;
            }
            return true;
        }

        /// <summary>
        /// Same create-then-write order as SaveUserPathToRegistry, but for any value name and path
        /// and with no validation.
        /// </summary>
        public static bool SavePathToRegistry(string reg_hklm_default_subkey, string reg_hklm_subkey_value_name_path, string path)
        {
            try
            {
                if (!RegistryProvider.IsHKLMSubKeyEntry(reg_hklm_default_subkey))
                {
                    RegistryProvider.CreateHKLMSubKeyEntry(reg_hklm_default_subkey);
                }

                RegistryProvider.SetValueToHKLMSubKeyEntry(reg_hklm_default_subkey,
                                                           reg_hklm_subkey_value_name_path,
                                                           path,
                                                           Microsoft.Win32.RegistryValueKind.String);
            }
            catch (Exception)
            {
                throw;
            }
            return true;
        }

        /// <summary>
        /// Reads the value named REG_HKLM_SUBKEY_VALUE_NAME_PROGPATH under the given subkey.
        /// </summary>
        public static string InstallationPath(string reg_hklm_default_subkey)
        {
            return RegistryProvider.GetValueFromHKLMSubKeyEntry(reg_hklm_default_subkey, REG_HKLM_SUBKEY_VALUE_NAME_PROGPATH);
        }
        
        #endregion "Registry

        #region "Static Methods

        /// <summary>
        /// Goes through the parameterless constructor, so the default root uses the resource
        /// program name; the setter then normalizes the given root.
        /// </summary>
        public static Paths CreatePaths(string userStoragePath)
        {
            return new Paths { UserStoragePath = userStoragePath };
        }

        /// <summary>
        /// Returns errVal for text Convert.ToInt32 rejects, such as "12a" or "99999999999" (too
        /// large for Int32); a null string gives 0, not errVal.
        /// </summary>
        public static int StringToInt32(string line, int errVal)
        {
            try
            {
                return Convert.ToInt32(line);
            }
            catch
            {
                return errVal;
            }
        }

        /// <summary>
        /// -1 marks failure, so a parsed "-1" cannot be told apart from bad input.
        /// </summary>
        public static int StringToInt32(string line)
        {
            return StringToInt32(line, -1);
        }

        #region "Verzeichnisse

        /// <summary>
        /// Test if it's possible, to create a directory
        /// </summary>
        /// <param name="newDir">the new directory</param>
        /// <returns>true if successfully else false</returns>
        public static bool CreateDir(string newDir)
        {
            // Trailing backslashes are removed first, e.g. C:\Data\Trace\ becomes C:\Data\Trace.
            // An existing directory returns true at once. Otherwise DirectoryInfo.Create builds
            // any missing parents, and a fresh DirectoryInfo rechecks existence because the first
            // instance has already read Exists. Exceptions from Create or from an invalid path are
            // not caught.
            const char dl = '\\';

            bool newDirOk = false;

            newDir = newDir.TrimEnd(dl);
            var tempDir = new DirectoryInfo(newDir);
            if (!tempDir.Exists)
            {
                tempDir.Create();
                // impossible to go forward without verifying if directory has been created!!!
                var tempDir1 = new DirectoryInfo(newDir);
                newDirOk = tempDir1.Exists;
            }
            else
            {
                newDirOk = true;
            }
            return (newDirOk);
        }

        #endregion "Verzeichnisse

        #endregion "Static Methods

        #region "Validate-Methoden

        /// <summary>
        /// Names outside ValidatedProperties return null and leave ErrorMessage untouched. A listed
        /// name overwrites ErrorMessage with its result, which is null for every listed name except
        /// the one matching REG_HKLM_SUBKEY_VALUE_NAME_USERPATH.
        /// </summary>
        public override string GetValidationError(string propertyName)
        {
            if (Array.IndexOf(ValidatedProperties, propertyName) < 0)
                return null;

            string error = null;

            switch (propertyName)
            {
                case REG_HKLM_SUBKEY_VALUE_NAME_USERPATH:
                    error = ValidateUserStoragePath();
                    break;

            }

            ErrorMessage = error;
            return error;
        }

        /// <summary>
        /// Fails when the root is missing, or when its folder does not exist and the root differs
        /// from the default, so an unchanged default root passes before the folder is created.
        /// </summary>
        private string ValidateUserStoragePath()
        {
            if (IsStringMissing(UserStoragePath))
            {
                return Properties.Resources.MsgValidationUserStoragePathEmpty;
            }
            if (!IsPathExist(UserStoragePath) && UserStoragePath != _defaultUserStoragePath)
            {
                return Properties.Resources.MsgValidationUserStoragePathInvalid;
            }

            return null;
        }

        /// <summary>
        /// This and the following path checks each return their resource message when IsPathExist
        /// reports the derived folder missing, and null otherwise.
        /// </summary>
        private string ValidateDataPath()
        {
            if (!IsPathExist(DataPath))
            {
                return Properties.Resources.MsgValidationDataPathNotExist;
            }

            return null;
        }
        
        private string ValidateDataBasePath()
        {
            if (!IsPathExist(DataBasePath))
            {
                return Properties.Resources.MsgValidationDataBasePathNotExist;
            }

            return null;
        }

        private string ValidateFromCardPath()
        {
            if (!IsPathExist(FromCardPath))
            {
                return Properties.Resources.MsgValidationFromCardPathNotExist;
            }

            return null;
        }

        private string ValidateCardArchivPath()
        {
            if (!IsPathExist(CardArchivPath))
            {
                return Properties.Resources.MsgValidationCardArchivPathNotExist;
            }

            return null;
        }

        private string ValidateCardUnUsedPath()
        {
            if (!IsPathExist(CardUnUsedPath))
            {
                return Properties.Resources.MsgValidationCardUnUsedPathNotExist;
            }

            return null;
        }

        private string ValidateToSupportPath()
        {
            if (!IsPathExist(ToSupportPath))
            {
                return Properties.Resources.MsgValidationToSupportPathNotExist;
            }

            return null;
        }

        private string ValidateTracePath()
        {
            if (!IsPathExist(TracePath))
            {
                return Properties.Resources.MsgValidationTracePathNotExist;
            }

            return null;
        }

        /// <summary>
        /// All stops at the first name with an error, so ErrorMessage then holds that message.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return ValidatedProperties.All(p => GetValidationError(p) == null);
            }
        }

        /// <summary>
        /// Per-name lookup that behaves exactly like GetValidationError, including its ErrorMessage
        /// update.
        /// </summary>
        public override string this[string propertyName]
        {
            get { return GetValidationError(propertyName); }
        }

        #endregion "Validate-Methoden
        #endregion "Methoden
    }
}
