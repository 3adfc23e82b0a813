namespace WelleRex.Models.Directory
{
    /// <summary>
    /// directory which contains datas from card..
    /// </summary>
    public class CardArchiv : BaseDirectory
    {
        public CardArchiv()
        {

        }
        /// <summary>
        ///  directory which contains datas from card..
        /// </summary>
        /// <param name="directoryPath"></param>
        public CardArchiv(string directoryPath)
        {
            // Base constructor without a path runs, so the supported-extensions list stays null
            // here.
            Path = directoryPath;
        }
        public override string Path { get; set; }
    }

    /// <summary>
    /// directory which contains datas from card, but these aren't used..
    /// </summary>
    public class CardUnUsed : BaseDirectory
    {
        public CardUnUsed()
        {

        }
        /// <summary>
        /// directory which contains datas from card, but these aren't used..
        /// </summary>
        /// <param name="directoryPath"></param>
        public CardUnUsed(string directoryPath)
        {
            // As in CardArchiv, the supported-extensions list is not created by this constructor.
            Path = directoryPath;
        }
        public override string Path { get; set; }
    }

    /// <summary>
    /// directory which contains datas from card
    /// </summary>
    public class FromCard : BaseDirectory
    {
        public FromCard()
        {

        }
        public FromCard(string directoryPath)
        {
            Path = directoryPath;
        }
        public override string Path { get; set; }
    }
}
