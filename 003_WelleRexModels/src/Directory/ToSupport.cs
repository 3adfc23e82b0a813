namespace WelleRex.Models.Directory
{
    /// <summary>
    /// (Selecteted) data which must be send to support..
    /// </summary>
    public sealed class ToSupport : BaseDirectory
    {
        public ToSupport()
        {

        }
        /// <summary>
        /// (Selecteted) data which must be send to support..
        /// </summary>
        /// <param name="directoryPath"></param>
        public ToSupport(string directoryPath)
        {
            // The extension list stays null, so AddSupportedFileExtension has no effect.
            Path = directoryPath;
        }
        public override string Path { get; set; }
    }
}
