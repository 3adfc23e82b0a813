namespace WPFControls
{
    /// <summary>
    /// Die Schaltflächen einer Meldung. Ok ist ein zweiter Name für OK.
    /// </summary>
    public enum WPFMessageBoxButtons
    {
        OK,
        Ok = OK,
        OKCancel,
        YesNo
    }

    /// <summary>
    /// Das Bild einer Meldung (Images/*.png dieser Bibliothek).
    /// </summary>
    public enum WPFMessageBoxImage
    {
        None,
        Alert,
        Error,
        Exclamation,
        Info,
        Information,
        OK,
        Quest,
        Question,
        Success,
        Warning
    }

    /// <summary>
    /// Die Schaltfläche, mit der eine Meldung geschlossen wurde; None, solange keine gewählt ist.
    /// </summary>
    public enum WPFMessageBoxResult
    {
        None,
        OK,
        Cancel,
        Yes,
        No
    }
}
