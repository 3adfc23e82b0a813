/*
 * Directory of downloaded key files: both constructors set the "M_" file-name prefix, and a static
 * filter supplies the "M*.DDD" search pattern.
 */
using System.Collections.Generic;

namespace WelleRex.Models.Directory
{
    /// <summary>
    /// directory with downloaded keys
    /// </summary>
    public class DownloadKeyArchiv : BaseDirectory
    {
        public DownloadKeyArchiv()
        {
            FilesStartsWith = "M_";
        }
        /// <summary>
        /// directory with downloaded keys
        /// </summary>
        /// <param name="directoryPath"></param>
        public DownloadKeyArchiv(string directoryPath)
        {
            // The base parameterless constructor runs here, so the extension list stays null and
            // AddSupportedFileExtension adds nothing.
            Path = directoryPath;
            FilesStartsWith = "M_";
        }
        public override string Path { get; set; }

        public override string FilesStartsWith { get => base.FilesStartsWith; set => base.FilesStartsWith = value; }

        /// <summary>
        /// Each read returns a new list, so callers may change it freely.
        /// </summary>
        public static List<string> FileFilter => new List<string>()
        {
              @"M*.DDD"
        };
    }
}
