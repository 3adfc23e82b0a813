namespace TachiFox.GUI.ViewData.Menu
{
    /// <summary>
    /// Ein Regelwerk (Zeitmodell) im Menü; CommandParameter ist sein Wert in den Einstellungen.
    /// </summary>
    public class TimeModelMenuItem : BaseMenuItem
    {
        public TimeModelMenuItem(string header, string commandParameter)
        {
            Header = header;
            CommandParameter = commandParameter;
        }
    }
}
