using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Threading;
using System.Linq;
using NLog;
using static System.String;
using WelleRex.Properties;

namespace WelleRex.Models.Directory
{
    /// <summary>
    /// simple class to work with directory entries
    /// </summary>  
    public abstract class BaseDirectory : Base
    {
        /// <summary>
        ///  supported file suffixes
        /// </summary>     
        public enum FileExtensions { TXT, BIN, XML }

        /// <summary>
        /// Names checked by IsValid; each must have a case in GetValidationError or it always
        /// counts as valid.
        /// </summary>
        protected readonly string[] ValidatedProperties = { "Path"};

        private List<FileExtensions> _fileExtensions;

        private static Logger logger = LogManager.GetCurrentClassLogger();

        public abstract string Path { get; set; }

        public BaseDirectory()
        {
           
        }

        /// <summary>
        /// simple class to work with directory entries
        /// </summary>      
        public BaseDirectory(string directoryPath)
        {
            // Only this constructor creates the extension list; after the parameterless one it
            // stays null and AddSupportedFileExtension silently does nothing.
            _fileExtensions = new List<FileExtensions>();
            // Path is abstract, so this calls the subclass setter before the subclass constructor
            // body runs; derived auto-properties accept that without extra state.
            Path = directoryPath;            
        }
        /// <summary>
        /// Gets or sets all directory entries, that startes with this string
        /// </summary>  
        public virtual string FilesStartsWith { get; set; }

        /// <summary>
        /// Gets all suppported file suffixes
        /// </summary>  
        public List<FileExtensions> SupportedFileExtensions => _fileExtensions;

        /// <summary>
        /// count all directory entries in the directory
        /// </summary>  
        public int CountAllFiles
        {
            get
            {
                var di = new System.IO.DirectoryInfo(Path);
                return di.GetFiles().Count();

            }
        }
        /// <summary>
        /// Gets all directory entries in the directory
        /// </summary>  
        public FileInfo[] Files
        {
            get
            {
                var di = new System.IO.DirectoryInfo(Path);
                return di.GetFiles();
            }
        }

        /// <summary>
        /// Each pattern lets 14 leading characters vary, matching the 14 characters that ToDateTime
        /// is told to skip via supressStartChars. A new list is built on every read, so callers may
        /// change it freely.
        /// </summary>
        public static List<string> CardDataFileFilter => new List<string>
            {
            "??????????????DriverCardData.bin",
            "??????????????DriverCardDataCid.bin",
            "??????????????DriverCardDataDid.bin",
            "??????????????DriverCardDataAct.bin",
            "??????????????DriverCardDataVec.bin",
        };
        /// <summary>
        /// Count all directory entries in the directory with a
        /// certain search pattern
        /// </summary>
        /// <param name="searchPattern">Defines a search pattern.</param>
        /// <returns type="int">Number of the found directory entries</returns>       
        public int CountFilesWithPattern(string searchPattern)
        {
            if (searchPattern == null)
                throw new ArgumentNullException("searchPattern is null");
            var di = new DirectoryInfo(Path);
            // Unlike Files and CountAllFiles, this searches subfolders too. GetFiles throws if
            // Path is missing.
            var files = di.GetFiles(searchPattern, SearchOption.AllDirectories);
            return files.Count();
        }

        /// <summary>
        /// Gets all directory entries in the directory older than a given point of time
        /// and with a certain search pattern
        /// </summary>
        /// <param name="date">Defines the starting point date:time</param>
        /// <param name="searchPattern">Defines a search pattern.</param>
        /// <returns>The found directory entries</returns>       
        public List<FileInfo> GetFileInfosWithPattern(DateTime date, string searchPattern)
        {
            return GetFileInfosWithPattern(date, searchPattern, null);
        }

        /// <summary>
        /// Gets all directory entries in the directory older than a given point of time
        /// and with a certain search pattern
        /// </summary>
        /// <param name="date">Defines the starting point date:time</param>
        /// <param name="supressStartChars">Suppress x chars at startring from file name</param>
        /// <param name="searchPattern">Defines a search pattern.</param>
        /// <returns>The found directory entries</returns>       
        public List<FileInfo> GetFileInfosWithPattern(DateTime date, string searchPattern, string supressStartChars)
        {
            if (searchPattern == null)
                throw new ArgumentNullException("searchPattern is null");
            var di = new DirectoryInfo(Path);
            var files = di.GetFiles(searchPattern, SearchOption.AllDirectories);
            IEnumerable<FileInfo> fiLL = null;
            if (files != null)
            {
                
                // Queries are deferred; the second replaces the first when a prefix to skip is
                // given, so only one is ever evaluated.
                fiLL = from f in files
                    where f.FullName.ToDateTime() < date
                    select f;
                if (!string.IsNullOrEmpty(supressStartChars))
                    fiLL = from f in files
                        where f.FullName.ToDateTime(supressStartChars) < date
                        select f;
                
                var list = new List<FileInfo>();
                foreach (var file in fiLL)
                {
                    list.Add(file);
                }
                files = list.ToArray();
            }
            // GetFiles never returns null, so the result is a list, possibly empty.
            var result = files?.ToList();
            return result;
        }

        /// <summary>
        /// Gets all directory entries in the directory from start date to end date
        /// and with a certain search pattern
        /// </summary>
        /// <param name="startDate">Defines the starting date point</param>
        /// <param name="endDate">Defines the ending date point</param>
        /// <param name="searchPattern">Defines a search pattern.</param>
        /// <returns>The found directory entries</returns>       
        public List<FileInfo> GetFileInfosWithPattern(DateTime startDate, DateTime endDate, string searchPattern)
        {

            return GetFileInfosWithPattern(startDate, endDate, searchPattern, null);
        }

        /// <summary>
        /// Gets all directory entries in the directory from start date to end date
        /// and with a certain search pattern
        /// </summary>
        /// <param name="supressStartChars">Suppress x chars at startring from file name</param>
        /// <param name="startDate">Defines the starting date point</param>
        /// <param name="endDate">Defines the ending date point</param>
        /// <param name="searchPattern">Defines a search pattern.</param>
        /// <returns>The found directory entries</returns>       
        public List<FileInfo> GetFileInfosWithPattern(DateTime startDate, DateTime endDate, string searchPattern, string supressStartChars)
        {
            if (searchPattern == null)
                throw new ArgumentNullException("searchPattern is null");
            var di = new DirectoryInfo(Path);
            var files = di.GetFiles(searchPattern, SearchOption.AllDirectories);
            IEnumerable<FileInfo> fiLL = null;
            if(files != null)
            {
                // Both bounds use .Date, so endDate's time of day is dropped. An end of 10 March
                // 14:00 keeps files parsed as 10 March 00:00 but drops any parsed later that day.
                fiLL = from f in files
                   where (f.FullName.ToDateTime() >= startDate.Date) &&
                         (f.FullName.ToDateTime() <= endDate.Date)
                   select f;
        
                if (!string.IsNullOrEmpty(supressStartChars))
                    fiLL = from f in files
                       where (f.FullName.ToDateTime(supressStartChars) >= startDate.Date) &&
                             (f.FullName.ToDateTime(supressStartChars) <= endDate.Date)
                       select f;
        
                var list = new List<FileInfo>();
                foreach (var file in fiLL)
                {
                    list.Add(file);
                }
                files = list.ToArray();
            }
            var result = files?.ToList();
            return result;
        }

        /// <summary>
        /// Gets all directory entries in the directory from start date to end date
        /// and with certain search patterns
        /// </summary>
        /// <param name="startDate">Defines the starting point date:time</param>
        /// <param name="endDate">Defines the ending point date:time</param>
        /// <param name="searchPatterns">Defines a search pattern.</param>
        /// <returns>The found directory entries</returns>       
        public List<FileInfo> GetFileInfosWithPattern(DateTime startDate, DateTime endDate, List<string> searchPatterns)
        {
            return GetFileInfosWithPattern(startDate: startDate,  endDate: endDate, searchPatterns: searchPatterns, supressStartChars: null);
        }

        /// <summary>
        /// Gets all directory entries in the directory from start date to end date
        /// and with certain search patterns
        /// </summary>
        /// <param name="startDate">Defines the starting point date:time</param>
        /// <param name="endDate">Defines the ending point date:time</param>
        /// <param name="searchPatterns">Defines a search pattern.</param>
        /// <param name="supressStartChars">Don't check x chars at start</param>
        /// <returns>The found directory entries</returns>       
        public List<FileInfo> GetFileInfosWithPattern(DateTime startDate, DateTime endDate, List<string> searchPatterns, string supressStartChars)
        {
            if (searchPatterns == null)
                throw new ArgumentNullException("searchPatterns is null");
            var fileInfoList = new List<FileInfo>();
            foreach (var pattern in searchPatterns)
            {
                // A file matching several patterns is added once per pattern, so duplicates are
                // possible.
                fileInfoList.AddRange(GetFileInfosWithPattern(startDate, endDate, pattern, supressStartChars));
            }
            return fileInfoList;
        }

        /// <summary>
        /// Gets the paths of all directory entries in the directory from start date to end date
        /// and with certain search patterns
        /// </summary>
        /// <param name="startDate">Defines the starting point date:time</param>
        /// <param name="endDate">Defines the ending point date:time</param>
        /// <param name="searchPatterns">Defines a search pattern as stirng list with only file extension or full search patter.</param>
        /// <returns>The paths of the found directory entries</returns>       
        public List<string> GetFilesWithPattern(DateTime startDate, DateTime endDate, List<string> searchPatterns)
        {
            return GetFilesWithPattern(startDate, endDate, searchPatterns, null);
        }

        /// <summary>
        /// Gets the paths of all directory entries in the directory from start date to end date
        /// and with certain search patterns
        /// </summary>
        /// <param name="startDate">Defines the starting point date:time</param>
        /// <param name="endDate">Defines the ending point date:time</param>
        /// <param name="searchPatterns">Defines a search pattern as stirng list with only file extension or full search patter.</param>
        /// <param name="supressStartChars">Don't check x chars at start</param>
        /// <returns>The paths of the found directory entries</returns>       
        public List<string> GetFilesWithPattern(DateTime startDate, DateTime endDate, List<string> searchPatterns, string supressStartChars)
        {
            if (searchPatterns == null)
                throw new ArgumentNullException("searchPatterns is null");
            var filePaths = new List<string>();
            List<FileInfo> fileInfoList = null;
            foreach (var pattern in searchPatterns)
            {
                fileInfoList = GetFileInfosWithPattern(startDate, endDate, pattern, supressStartChars);
                foreach (var file in fileInfoList)
                {
                    filePaths.Add(file.FullName);
                }
            }
            return filePaths;
        }

        /// <summary>
        /// Gets the paths of all directory entries in the directory from start date to end date
        /// and with certain search patterns
        /// </summary>
        /// <param name="startDate">Defines the starting point date:time</param>
        /// <param name="endDate">Defines the ending point date:time</param>
        /// <param name="searchPatterns">Defines a serach pattern with value "supressStartChars:Extension", 
        /// e.g. "??????????????:*.BIN". 
        /// The starting ??????????????  sets the parameter "supressStartChars" and tels the method to 
        /// ignore the first 14 chars from a stirng intepreting this as a date.</param>
        /// <returns>The paths of the found directory entries</returns>       
        public List<string> GetFilesWithPattern(DateTime startDate, DateTime endDate, Dictionary<string,string> searchPatterns)
        {
            if (searchPatterns == null)
                throw new ArgumentNullException("searchPatterns is null");
            var filePaths = new List<string>();
            List<FileInfo> fileInfoList = null;
            foreach (var pattern in searchPatterns)
            {
                // Each key is the prefix to skip when parsing the date and each value is the
                // search pattern. For example "??????????????" → "*.BIN" skips 14 characters.
                fileInfoList = GetFileInfosWithPattern(startDate, endDate, pattern.Value, pattern.Key);
                foreach (var file in fileInfoList)
                {
                    filePaths.Add(file.FullName);
                }
            }
            return filePaths;
        }

        /// <summary>
        /// adds a new file suffix to the collection of the supported ones
        /// </summary>
        /// <param name="extension">New file suffix</param>
        public void AddSupportedFileExtension(FileExtensions extension)
        {
            _fileExtensions?.Add(extension);
        }
        /// <summary>
        /// Deletes the directory entries and the directory
        /// </summary>
        public void Delete()
        {
            if (IsValid)
            {
                // Files are deleted one by one first so that each deletion is logged. Failures are
                // logged and skipped, and DeleteDirectory then retries what is left.
                string[] files = System.IO.Directory.GetFiles(Path, "*", System.IO.SearchOption.AllDirectories);
                if (files !=null && files.Length !=0)
                {
                        foreach (var t in files)
                            DeleteOldFile(t);
                  
                }
                DeleteDirectory(Path);
            }
            else
            {
                 // This also throws when Path is empty, not only when the folder is missing.
                 throw new DirectoryNotFoundException("Directory not found: " + Path);
            }
        }

        public static void DeleteDirectory(String path)
        {
            try
            {
                var subdirectoryEntries = System.IO.Directory.GetFiles(path);
                var subdirectories = System.IO.Directory.GetDirectories(path);
                foreach (var subdirectoryEntry in subdirectoryEntries)
                {
                    // Clearing read-only and other attributes first, because File.Delete fails on
                    // read-only files.
                    File.SetAttributes(subdirectoryEntry, FileAttributes.Normal);
                    File.Delete(subdirectoryEntry);
                }
                foreach( var subdirectory in subdirectories)
                {
                    DeleteDirectory(subdirectory);
                }
                
                // Non-recursive delete; it succeeds only after the loops above have emptied the
                // folder.
                System.IO.Directory.Delete(path, false);
            }
            catch (IOException)
            {
                // Yields the time slice once so that a handle released just now can close, then
                // retries once. A second IOException reaches the caller.
                Thread.Sleep(0);
                System.IO.Directory.Delete(path, false);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Creates the directory
        /// </summary>
        public void Create()
        {
                     
            if (Path == null || Path.Length == 0)
                throw new DirectoryNotFoundException("Directory not found: " + Path);
            Paths.CreateDir(Path);
        }

        /// <summary>
        /// Count files from a give point of time
        /// and with a certain search pattern
        /// </summary>
        /// <param name="start">Defines the starting point date:time</param>
        /// <param name="end">Defines the ending point date:time</param>
        /// <param name="sourcePath">Directory to search in</param>
        /// <param name="filter">Defines a search pattern.</param>
        /// <returns type="int">Number of the found directory entries</returns>
        public static int CountFilesFromPathWithPattern(DateTime start, DateTime end, string sourcePath, string filter)
        {
            string filename = "";
            var dt = new DateTime(2100, 1, 1);
            string fileName = "";
            
            try
            {
                string[] Dateien;
                // This searches the top level only, unlike the instance pattern methods.
                Dateien = System.IO.Directory.GetFiles(sourcePath, filter);
                var count = 0;
                int pos;
                foreach (string file1 in Dateien)
                {
                    filename = file1;
                    pos = file1.LastIndexOf('\\') + 1;
                    fileName = file1.Substring(pos, file1.Length - pos);
                    // The date is parsed from the full path, not from fileName. fileName is
                    // computed but not used.
                    dt = filename.ToDateTime();
                    // Unlike GetFileInfosWithPattern, the bounds here keep their time of day, and
                    // both are inclusive.
                    if (dt >= start && dt <= end)
                    {
                        count = count + 1;
                    }
                }
                return count;
            }
            catch (IOException ioe)
            {
                throw ioe;
            }
        }
        /// <summary>
        ///  checks, if it is a UNC path
        /// </summary>
        /// <param name="dir">Directory name</param>
        /// <returns type="bool">checks, if it is a UNC path</returns>
        public static bool IsUNCPath(string dir)
        {
            if (string.IsNullOrEmpty(dir))
                throw new ArgumentNullException("Parameter 'dir' is null or empty");
            var sUNCPath = GetUniversalName(dir);
            if (IsNullOrEmpty(sUNCPath))
                return false;
            // Any leading backslash counts, including a rooted path without a drive.
            return sUNCPath.StartsWith(@"\") ? true : false;
        }
        /// <summary>
        /// gets the universal name => UNC
        /// </summary>
        /// <param name="dir">Directory name</param>
        /// <returns type="string">gets the universal name => UNC</returns>
        public static string GetUniversalName(string dir)
        {
            if (IsNullOrEmpty(dir))
                throw new ArgumentNullException("Parameter 'dir' is null or empty");
            // A colon after index 1, such as "C:" not at the start, leaves the path unchanged. A
            // drive path like "X:\..." has its colon at index 1 and goes on to the lookup.
            if (dir.IndexOf(":") > 1)
                return dir;
            // A path that already starts with a backslash is taken as UNC or rooted and returned
            // as is.
            if (dir.StartsWith(@"\"))
                return dir;
            // Takes the drive part, for example "X:". Backslashes and quotes are escaped so the
            // value stays inside the quoted WQL literal.
            var localName = dir.Substring(0, 2).Replace("\\", "\\\\").Replace("'", "\\'");
            var oWMIObject = new ManagementObjectSearcher("SELECT RemoteName FROM win32_NetworkConnection WHERE LocalName = '" + localName + "'");
            try
            {
                // Only the first matching connection is used. The rest of the path after the drive
                // is appended, so "X:\data" becomes "\\server\share\data".
                foreach (ManagementObject oReturn in oWMIObject.Get())
                {
                    var sUNCPath = oReturn["RemoteName"] as string;
                    sUNCPath += dir.Substring(2);
                    return sUNCPath;
                }
            }
            catch (ManagementException)
            {
            }
            // Null means a local or unmapped drive, or a failed WMI query. IsUNCPath treats this
            // as false.
            return null;
        }

        /// <summary>
        /// checks, if the directory is writable
        /// </summary>
        /// <param name="dir">Directory name</param>
        /// <returns type="bool">checks, if the directory is writable</returns>
        public static bool IsWriteAccess(string dir)
        {
            bool vflag = false;
            if (IsNullOrEmpty(dir))
                throw new ArgumentNullException("Parameter 'dir' is null or empty");
            if (!System.IO.Directory.Exists(dir))
                return false;
            try
            {
                if (!dir.EndsWith(@"\"))
                    dir += @"\";
                // Write access is proved by really creating, writing and deleting a file. Any
                // existing check.bin there is overwritten and then removed.
                using (FileStream vFs = File.Create(dir + "check.bin"))
                {
                    vFs.WriteByte(0x01);                    
                }
                File.Delete(dir + "check.bin");
                vflag = true;
            }
            catch (Exception)
            {
                vflag = false;
            }
            return vflag;
        }

        public virtual int DeleteOldFiles(DateTime date, string filter)
        {
            string filename = "";
            var dt = new DateTime(2100, 1, 1);
            var count = 0;
            try
            {
                 string[] Dateien;
                // This covers the top level only. An IOException from the listing stops the loop,
                // and count then holds the deletions made so far.
                Dateien = System.IO.Directory.GetFiles(Path, filter);
                int pos;
                foreach (string file1 in Dateien)
                {
                    filename = file1;
                    pos = file1.LastIndexOf('\\') + 1;                    
                    dt = filename.ToDateTime();
                    // The count includes files whose deletion failed, because DeleteOldFile only
                    // logs the error.
                    if (dt < date)
                    {
                        DeleteOldFile(file1);
                        count = count + 1;
                    }
                }
            }
            catch (IOException e)
            {
                logger.Warn("Fehler beim Löschen von {0}", filename);
                logger.Error(e);
            }
            return count;
        }

        public virtual void DeleteOldFile(string filename)
        {
            try
            {
                File.Delete(filename);
                logger.Info("Datei {0} gelöscht", filename);
            }
            catch (IOException e)
            {
                logger.Warn("Fehler beim Löschen von {0}", filename);
                logger.Error(e);
            }
            catch (UnauthorizedAccessException e)
            {
                logger.Warn("Fehler beim Löschen von {0}", filename);
                logger.Error(e);
            }
        }
        public bool IsValid
        {
            get
            {
                // IsValid is true only when every listed property returns null. An empty string
                // also counts as an error.
                foreach (string property in ValidatedProperties)
                    if (GetValidationError(property) != null)
                        return false;
                return true;
            }
        }

        private string GetValidationError(string property)
        {
            string error = string.Empty;
            if (property == null)
                return error;
            switch (property)
            {
                case "Path":
                    error = ValidatePath(Path);
                    // As a side effect, every validation stores its result in ErrorMessage,
                    // including null on success.
                    ErrorMessage = error;
                    break;
                default:
                    break;
            }
            return error;
        }
        private string ValidatePath(string path)
        {
            if (IsStringMissing(path))
                return Resources.Path_IsNullOrEmpty; 
            // This checks that the path exists at the time of the call. The folder can still
            // disappear before it is used.
            if (!System.IO.Directory.Exists(path))
                return Resources.Path_NotExist; 
            return null;
        }

    }
}
