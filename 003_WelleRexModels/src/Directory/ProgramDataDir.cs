namespace WelleRex.Models.Directory
{
    /// <summary>
    /// the directory, where the program data are located..
    /// </summary>
    public sealed class ProgramDataDir : BaseDirectory
    {
        public ProgramDataDir()
        {

        }
        /// <summary>
        ///  directory, where the program data are located..
        /// </summary>
        /// <param name="directoryPath"></param>
        public ProgramDataDir(string directoryPath)
        {
            // The extension list stays null, so AddSupportedFileExtension does nothing for this
            // type.
            Path = directoryPath;
        }
        public override string Path { get; set; }
    }
}
