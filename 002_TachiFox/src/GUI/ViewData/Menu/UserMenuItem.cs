namespace TachiFox.GUI.ViewData.Menu
{
    /// <summary>
    /// Ein Fahrer im Menü; CommandParameter ist seine ID.
    /// </summary>
    public class UserMenuItem : BaseMenuItem
    {
        public UserMenuItem(string header, string commandParameter)
        {
            Header = header;
            CommandParameter = commandParameter;
        }
    }
}
