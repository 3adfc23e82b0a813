/*
 * Treats a removable drive as a tachograph download stick and answers questions about the files on
 * it. GetByName looks up a removable drive, copies its properties into a new TachoDrive by
 * reflection, and then builds every path property from DriveLetter. Instances made with the public
 * constructor get only DeviceID, so their paths stay null. The file queries first call IsValid,
 * which checks five named properties, and then scan the DOWNLOAD folder for .DDD files. The
 * configuration methods copy a chosen .cng file to the drive root as TDCONFIG.CNG, create a marker
 * file, or delete leftovers before first use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using WelleRex.Models.TachoDrive.InternalData.VehicleUnit;
using WelleRex.OS.IO;
using VIN = WelleRex.Models.TachoDrive.InternalData.VehicleUnit.VIN;

namespace WelleRex.Models.TachoDrive
{
    /// <summary>
    /// Represents all data necessary for the tachograph software.
    /// </summary>
    public class TachoDrive : RemovableDrive
    {
        // Definitions
        public const string DownloadFolderName = "DOWNLOAD";
        /// <summary>
        /// This extension is joined into every search pattern after a "*", for example "C*.DDD".
        /// </summary>
        public const string DownloadFileExtension = ".DDD";
        public static readonly string[] DownloadFileExtensions = new string[] { DownloadFileExtension };

        /// <summary>
        /// Every configuration copy goes to DriveLetter\TDCONFIG.CNG and overwrites any existing
        /// file there.
        /// </summary>
        public const string ConfigFileName = "TDCONFIG.CNG";
        public const string ConfigBySolmeniaFileName = "SOLMENIA.CONFIG";

        public const string ConfiguratorFolderName = "Configurator";
        public const string TempDownloadFileName = "TMP.DAT";

        // Definitions for validation
        private static readonly string[] ValidationProperties = new string[] 
        {
            "DriveLetter",
            "DriveID",
            "DriveName",
            "FreeSpace",
            "TotalSpace"
        };

        // Internal
        public enum DDDFileNameBegin
        {
            /// <summary>
            /// Each value is a character code. Callers cast it back to char to build a file-name
            /// prefix, so Driver gives the pattern "C*.DDD".
            /// </summary>
            Driver = 'C', // 0x43
            Vehicle = 'M', // 0x4D
            System = 'S', // 0x53
        }

        /// <summary>
        /// Used only by ConvertToTachoDrive, which skips the driveName check; DeviceID then comes
        /// from the property mapping.
        /// </summary>
        private TachoDrive()
        {
        }

        /// <summary>
        /// Create an instance of <see cref="TachoDrive"/>
        /// </summary>
        /// <param name="driveName"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public TachoDrive(string driveName)
        {
            // An empty name is rejected with the same ArgumentNullException as a null one.
            if (string.IsNullOrEmpty(driveName))
            {
                throw new ArgumentNullException("Parameter 'driveName' is null or empty");
            }

            DeviceID = driveName;
        }

        public string ConfiguratorPath { get; set; }

        public string DownloadPath { get; set; }
        public string DownloadPathCard { get; set; }
        public string DownloadPathTacho { get; set; }
        public string DownloadPathOne { get; set; }

        public string ConfigFilePath { get; set; }
        public string ConfigSolmeniaFilePath { get; set; }
        public string TempDownloadFilePath { get; set; }
		public string BackupPath
        {
            get
            {
                // The value is read from the registry on every get; nothing here caches it.
                return RegistryProvider.GetValueFromHKLMSubKeyEntry("SOFTWARE\\\\Solmenia\\\\TachiFox\\\\Pro", $"UserBackupPath");
            }
        }

        /// <summary>
        /// Checks if the are files stored on drive.
        /// </summary>
        /// <returns></returns>
        public bool HasDownloadFiles()
        {
            // An invalid drive counts as having no files, so an exception from a null DownloadPath
            // never arises here.
            if (!IsValid())
            {
                return false;
            }

            List<string> fileNames = GetDownloadFiles();

            if (fileNames is null
                || !(fileNames.Count > 0))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Check is the sdtick has config file to configure driver from TachiFox.
        /// </summary>
        public bool IsSolmeniaConfigFileExist
        {
            get
            {
                // File.Exists returns false for a null path, so a drive built without GetByName
                // reports no marker file.
                return File.Exists(ConfigSolmeniaFilePath);
            }
        }

        /// <summary>
        /// Get amount of files stored on drive.
        /// </summary>
        /// <returns></returns>
        public long CountDownloadFiles()
        {
            // A null list, which means an invalid drive, and an empty list both count as 0.
            List<string> fileNames = GetDownloadFiles();

            if (fileNames is null
                || !(fileNames.Count > 0))
            {
                return 0;
            }

            return fileNames.Count;
        }

        /// <summary>
        /// Get filenames stored on drive.
        /// </summary>
        /// <returns></returns>
        public List<string> GetDownloadFiles()
        {
            return GetDownloadFiles(null);
        }

        /// <summary>
        /// Get filenames stored on drive, which begins with value of parameter 'startsWith'
        /// </summary>
        /// <returns></returns>
        public List<string> GetDownloadFiles(string startsWith)
        {
            if (!IsValid())
            {
                // The result is null, not an empty list, so callers must check for null before
                // using it.
                return null;
            }

            if (string.IsNullOrEmpty(startsWith))
            {
                // A null prefix becomes empty, so the pattern is just "*.DDD".
                startsWith = string.Empty;
            }

            var downloadFiles = new List<string>();
            string downloadPath = DownloadPath;
            var downloadPathTacho = Path.Combine(downloadPath, "TACHO");
            // When DOWNLOAD\TACHO exists, only that folder is searched and files in the DOWNLOAD
            // root are ignored. Neither folder is searched recursively.
            if (System.IO.Directory.Exists(downloadPathTacho)) downloadPath = downloadPathTacho;
            downloadFiles.AddRange(System.IO.Directory.GetFiles(downloadPath, startsWith + "*" + DownloadFileExtension));

            return downloadFiles;
        }

        /// <summary>
        /// Check if all Properties has an entry
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            // IsValid reflects over all public properties of TachoDrive, including inherited ones,
            // and keeps only those named in ValidationProperties. A listed name that no property
            // has is silently skipped.
            PropertyInfo[] tachoDrivePropertyInfos = typeof(TachoDrive).GetProperties();
            IEnumerable<PropertyInfo> checkProperties = tachoDrivePropertyInfos.Where(p => ValidationProperties.Contains(p.Name));
            foreach (var checkProperty in checkProperties)
            {
                if (checkProperty is null)
                {
                    continue;
                }

                // Check if string empty or null
                if (checkProperty.PropertyType == typeof(string))
                {
                    if (string.IsNullOrEmpty(checkProperty.GetValue(this, null) as string))
                    {
                        return false;
                    }
                }
                else // Check if empty or null
                {
                    // A value-type property is boxed to a non-null object, so it always passes
                    // this check; only null reference values fail.
                    if (checkProperty.GetValue(this, null) == null)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public List<User> GetDriversFromDrive()
        {
            return GetDriversFromDrive(false);
        }

        public List<User> GetDriversFromDrive(bool showOnlyNew)
        {
            List<User> drivers = new List<User>();

            // HasDownloadFiles may find files in DOWNLOAD\TACHO, but the search below looks only
            // in the DOWNLOAD root itself.
            if (!IsValid()
                || !HasDownloadFiles())
            {
                return drivers;
            }

            string[] driverFileList = System.IO.Directory.GetFiles(DownloadPath, $"{((char)DDDFileNameBegin.Driver).ToString()}*{DownloadFileExtension}");
            foreach (string driverFileFileName in driverFileList)
            {
                if (string.IsNullOrEmpty(driverFileFileName))
                {
                    continue;
                }

                // The file name without its extension is parsed into a user. Files that don't
                // parse give null and are skipped. When two files share a card number, the first
                // one returned by GetFiles wins.
                User user = User.CreateFromDDDFileName(Path.GetFileNameWithoutExtension(driverFileFileName));
                if (user is null
                    // User already added
                    || drivers.Exists(u => u.CardIdentificationNumber == user.CardIdentificationNumber))
                {
                    continue;
                }

                // With showOnlyNew set, only users whose IsNewUser is true are kept; duplicates
                // have already been removed above.
                if (showOnlyNew)
                {
                    if (!user.IsNewUser)
                    {
                        continue;
                    }
                }

                drivers.Add(user);
            }

            return drivers;
        }

        /// <summary>
        /// Lists the vehicle files, parses a VIN from each name, and keeps one entry per
        /// registration number and VIN pair. Each entry gets all matching .DDD files, sorted and
        /// without duplicates.
        /// </summary>
        public List<VIN> GetVehiclesFromDrive(bool showOnlyNew)
        {
            List<VIN> vehicles = new List<VIN>();
            List<string> driverFileList = new List<string>();

            if (!IsValid()
                || !HasDownloadFiles())
            {
                return vehicles;
            }

            string downloadPath = DownloadPath;
            var downloadPathTacho = Path.Combine(downloadPath, "TACHO");
            // The listing uses the same TACHO-over-root rule as GetDownloadFiles.
            if (System.IO.Directory.Exists(downloadPathTacho)) downloadPath = downloadPathTacho;
            driverFileList.AddRange(System.IO.Directory.GetFiles(downloadPath, $"{((char)DDDFileNameBegin.Vehicle).ToString()}*{DownloadFileExtension}"));
            if (driverFileList != null && driverFileList.Count>0) {
                // Sorting by the full path string fixes which file's parsed VIN becomes the kept
                // entry when several files share a pair.
                driverFileList = driverFileList.OrderBy(f => f.ToString()).ToList();
            }
            foreach (VIN vehicle in driverFileList.Where(t => !string.IsNullOrEmpty(t)).Select(t => VIN.CreateFromDDDFileName(Path.GetFileNameWithoutExtension(t))).Where(vehicle => vehicle != null))
            {
                List<string> driverFileVINList = new List<string>();
                // The per-vehicle pattern puts wildcards around the registration number and the
                // VIN, for example "M*REG*VIN*.DDD". Any file whose name contains both, in that
                // order, is matched.
                driverFileVINList.AddRange(System.IO.Directory.GetFiles(DownloadPath, $"{((char)DDDFileNameBegin.Vehicle).ToString()}*{vehicle.VehicleRegistrationNumber.vehicleRegNumber}*{vehicle.VehicleIdentificationNumber.VehicleIdentificationNumberValue}*{DownloadFileExtension}"));
                // DownloadPathTacho is the path that GetByName sets. When that folder is missing,
                // the DOWNLOAD root is searched a second time, so each root file appears twice
                // until Distinct below removes the copy.
                if (System.IO.Directory.Exists(DownloadPathTacho))
                {
                    driverFileVINList.AddRange(System.IO.Directory.GetFiles(DownloadPathTacho, $"{((char)DDDFileNameBegin.Vehicle).ToString()}*{vehicle.VehicleRegistrationNumber.vehicleRegNumber}*{vehicle.VehicleIdentificationNumber.VehicleIdentificationNumberValue}*{DownloadFileExtension}"));
                }
                else
                {
                    driverFileVINList.AddRange(System.IO.Directory.GetFiles(DownloadPath, $"{((char)DDDFileNameBegin.Vehicle).ToString()}*{vehicle.VehicleRegistrationNumber.vehicleRegNumber}*{vehicle.VehicleIdentificationNumber.VehicleIdentificationNumberValue}*{DownloadFileExtension}"));
                }

                if (driverFileVINList != null && driverFileVINList.Count>0) {
                    driverFileVINList = driverFileVINList.Distinct().OrderBy(f => f.ToString()).ToList();

                }
                // Vehicle already added
                if (!vehicles.Exists(v => v.VehicleRegistrationNumber.vehicleRegNumber == vehicle.VehicleRegistrationNumber.vehicleRegNumber
                    && v.VehicleIdentificationNumber.VehicleIdentificationNumberValue == vehicle.VehicleIdentificationNumber.VehicleIdentificationNumberValue))
                {
                    vehicle.DDDFilenames.AddRange(driverFileVINList);
                    vehicles.Add(vehicle);
                }
            }

            return vehicles;
        }

        public bool SetConfigFile(string downloadKeyConfigFilesPath, int idx)
        {
            if (string.IsNullOrEmpty(downloadKeyConfigFilesPath) || !System.IO.Directory.Exists(downloadKeyConfigFilesPath))
            {
                throw new DirectoryNotFoundException($"Path '{downloadKeyConfigFilesPath}' not exist");
            }
            // Takes the first top-level file named "{idx}_*.cng"; for idx 3, "3_week.cng" would
            // match.
            string srcFile = System.IO.Directory.GetFiles(downloadKeyConfigFilesPath, $"{idx}_*.cng", SearchOption.TopDirectoryOnly).FirstOrDefault();

            if (string.IsNullOrEmpty(srcFile))
            {
                throw new FileNotFoundException($"File '{srcFile}' not found");
            }

            // Get filename from Source 
            string destinationFile = Path.GetFileName(srcFile);
            // Replace Source filename with TDConfigFileName 
            destinationFile = DriveLetter + @"\" + destinationFile.Replace(destinationFile, ConfigFileName);

            // Copy backup as new TD config file
            File.Copy(srcFile, destinationFile, true);

            // Exceptions from File.Copy propagate from this overload, unlike
            // SetConfigurationFileOnStick, which returns false.
            return true;
        }

        public bool SetConfigFile(string downloadKeyConfigFilesPath, ConfigFile configuration)
        {
            if (string.IsNullOrEmpty(downloadKeyConfigFilesPath) || !System.IO.Directory.Exists(downloadKeyConfigFilesPath))
            {
                throw new DirectoryNotFoundException($"Path '{downloadKeyConfigFilesPath}' not exist");
            }
            // Without a drive name no per-drive folder can be built, so the method returns false
            // instead of throwing.
            if (string.IsNullOrEmpty(DriveName)) return false;
            // The base path is joined by plain concatenation, so it must end with a separator. For
            // example, "C:\Keys\" plus "STICK1" and LastWeek gives
            // "C:\Keys\STICK1\7d_TDCONFIG.CNG".
            downloadKeyConfigFilesPath = downloadKeyConfigFilesPath + DriveName + "\\";
            string srcFile = downloadKeyConfigFilesPath;
            switch (configuration)
            {
                case ConfigFile.LastWeek:
                    srcFile = srcFile + "7d_TDCONFIG.CNG";
                    break;
                case ConfigFile.LastTwoWeeks:
                    srcFile = srcFile + "14d_TDCONFIG.CNG";
                    break;
                case ConfigFile.LastThreeWeeks:
                    srcFile = srcFile + "21d_TDCONFIG.CNG";
                    break;
                case ConfigFile.LastFourWeeks:
                    srcFile = srcFile + "28d_TDCONFIG.CNG";
                    break;
                case ConfigFile.LastMonth:
                    srcFile = srcFile + "31d_TDCONFIG.CNG";
                    break;
                case ConfigFile.LastThreeMonths:
                    srcFile = srcFile + "93d_TDCONFIG.CNG";
                    break;
                case ConfigFile.LastSixMonths:
                    srcFile = srcFile + "186d_TDCONFIG.CNG";
                    break;
                case ConfigFile.LastYear:
                    srcFile = srcFile + "365d_TDCONFIG.CNG";
                    break;
                case ConfigFile.LastTwoYears:
                    srcFile = srcFile + "730d_TDCONFIG.CNG";
                    break;
                case ConfigFile.All:
                    srcFile = srcFile + "all_TDCONFIG.CNG";
                    break;
                // Any other enum value falls back to the last-download configuration file.
                default:
                    srcFile = srcFile + "lastdownload_TDCONFIG.CNG";
                    break;
            }
            if (string.IsNullOrEmpty(srcFile))
            {
                throw new FileNotFoundException($"File '{srcFile}' not found");
            }
            // The source file's existence isn't checked here; a missing file makes the copy fail,
            // and that failure comes back as false.
            return SetConfigurationFileOnStick(srcFile);
        }

        public bool SetConfigurationFileOnStick(string configurationFile)
        {
            // Every exception from building the path or copying is swallowed, so false is the only
            // failure signal.
            bool success = false;
            try
            {
                // Get filename from Source 
                string destinationFile = Path.GetFileName(configurationFile);
                // Replace Source filename with TDConfigFileName 
                destinationFile = DriveLetter + @"\" + destinationFile.Replace(destinationFile, ConfigFileName);

                // Copy TD config to drive
                File.Copy(configurationFile, destinationFile, true);
                success = true;
            }
            catch (Exception)
            {
            }

            return success;
        }

        public bool SetConfigSolmeniaFile()
        {
            // Creates an empty marker file in the drive root; IsSolmeniaConfigFileExist only
            // checks that it exists.
            string configSolmeniaFilePath = DriveLetter + @"\" + ConfigBySolmeniaFileName;
            // An existing marker is left untouched. A creation error throws instead of returning
            // false, so the method only ever returns true.
            if (!File.Exists(configSolmeniaFilePath))
            {
                using (File.Create(configSolmeniaFilePath))
                {
                }
            }

            return true;
        }

        /// <summary>
        /// Stops at the first failed deletion, so if the Configurator folder can't be removed,
        /// TMP.DAT is not attempted. It returns true when there was nothing to delete.
        /// </summary>
        public bool CleanUpForFirstUse()
        {
            // Remove folder 'Configurator'
            if (!string.IsNullOrEmpty(ConfiguratorPath) && System.IO.Directory.Exists(ConfiguratorPath))
            {
                try
                {
                    System.IO.Directory.Delete(ConfiguratorPath, recursive: true);
                }
                catch (Exception)
                {
                    return false;
                }
            }

            // Remove file 'TMP.DAT'
            if (!string.IsNullOrEmpty(TempDownloadFilePath) && File.Exists(TempDownloadFilePath))
            {
                try
                {
                    File.Delete(TempDownloadFilePath);
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Return <see cref="TachoDrive"/> bases on given Value
        /// </summary>
        /// <param name="tachoDriveNames"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static TachoDrive GetByName(string[] tachoDriveNames)
        {
            // A null array makes Any throw its own ArgumentNullException; an empty array reaches
            // the explicit throw.
            if (!tachoDriveNames.Any())
            {
                throw new ArgumentNullException("Parameter 'tachoDriveName' is null");
            }

            // If the lookup finds no drive and returns null, ConvertToTachoDrive throws instead of
            // returning null.
            RemovableDrive removeableDrive = RemovableDriveHelper.GetRemovableDriveByDriveName(tachoDriveNames);

            TachoDrive tachoDrive = ConvertToTachoDrive(removeableDrive);
            if (tachoDrive == null)
            {
                return null;
            }

            // Download folder exists
            tachoDrive.DownloadPath = tachoDrive.DriveLetter + @"\" + DownloadFolderName;
            // These are only composed strings; nothing checks that the folders exist.
            // DownloadPathOne is identical to DownloadPath.
            tachoDrive.DownloadPathCard = tachoDrive.DriveLetter + @"\" + DownloadFolderName + @"\Card";
            tachoDrive.DownloadPathTacho = tachoDrive.DriveLetter + @"\" + DownloadFolderName + @"\Tacho";
            tachoDrive.DownloadPathOne = tachoDrive.DriveLetter + @"\" + DownloadFolderName;

            // Config from TD created
            tachoDrive.ConfigFilePath = tachoDrive.DriveLetter + @"\" + ConfigFileName;

            // Configuration from TachiFox created
            tachoDrive.ConfigSolmeniaFilePath = tachoDrive.DriveLetter + @"\" + ConfigBySolmeniaFileName;

            // Configurator folder exists
            tachoDrive.ConfiguratorPath = tachoDrive.DriveLetter + @"\" + ConfiguratorFolderName;

            // TMP.DAT created
            tachoDrive.TempDownloadFilePath = tachoDrive.DriveLetter + @"\" + DownloadFolderName + @"\" + TempDownloadFileName;

            return tachoDrive;
        }

        /// <param name="removeableDrive"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static TachoDrive ConvertToTachoDrive(RemovableDrive removeableDrive)
        {
            if (removeableDrive is null)
            {
                throw new ArgumentNullException("Parameter 'removeableDrive' is null");
            }

            // TachoDrive derives from RemovableDrive, so every public RemovableDrive property also
            // exists on the target by name.
            Type modelType = typeof(RemovableDrive);
            Type targetType = typeof(TachoDrive);

            // Define properties for mapping models
            PropertyInfo[] modelPropertyInfos = modelType.GetProperties();
            PropertyInfo[] targetPropertyInfos = targetType.GetProperties();
            IEnumerable<PropertyInfo> sourceProperties = modelPropertyInfos.Where(prop => targetPropertyInfos.Select(p => p.Name).Contains(prop.Name));

            TachoDrive tachoDrive = new TachoDrive();

            // Mapping models
            foreach (var prop in sourceProperties)
            {
                if (prop is null
                    || !prop.CanWrite)
                {
                    continue;
                }
                // ChangeType to the property's own type keeps the value as it is, and a null
                // passes through for reference-type properties. Read-only properties were skipped
                // above.
                prop.SetValue(tachoDrive, Convert.ChangeType(prop.GetValue(removeableDrive, null), prop.PropertyType), null);
            }

            return tachoDrive;
        }
    }
}
