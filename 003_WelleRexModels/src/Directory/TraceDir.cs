namespace WelleRex.Models.Directory
{
    /// <summary>
    /// directory for trace files
    /// </summary>
    public class TraceDir: BaseDirectory
    {
        public TraceDir()
        {

        }
        /// <summary>
        /// directory for trace files
        /// </summary>
        /// <param name="directoryPath"></param>
        public TraceDir(string directoryPath)
        {
            // The extension list stays null, and added extensions are dropped.
            Path = directoryPath;
        }

        public override string Path { get; set; }
    }
}
