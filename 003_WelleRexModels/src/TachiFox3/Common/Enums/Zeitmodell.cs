namespace TachiFox3.Common.Enums
{
    /// <summary>
    /// Regelwerk, nach dem die Arbeits- und Ruhezeiten geprüft werden (Wert in den Einstellungen "TimeModel").
    /// </summary>
    public enum Zeitmodell
    {
        ARVGB2008 = 1,
        EU2006 = 2,
        ARVGB1995 = 3
    }
}
