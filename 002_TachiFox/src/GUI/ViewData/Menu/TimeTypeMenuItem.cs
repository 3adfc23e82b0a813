namespace TachiFox.GUI.ViewData.Menu
{
    /// <summary>
    /// Die Zeitanzeige (UTC oder Lokalzeit) im Menü; CommandParameter ist ihr Wert in den Einstellungen.
    /// </summary>
    public class TimeTypeMenuItem : BaseMenuItem
    {
        public TimeTypeMenuItem(string header, string commandParameter)
        {
            Header = header;
            CommandParameter = commandParameter;
        }
    }
}
