using System;
using System.CodeDom;
using System.Xml.Serialization;
using WelleRex.Models.TachoDrive.InternalData;

namespace WelleRex.Models.SmartCard
{
  /// <summary>
  /// Anzahl der Ereignisse an einem bestimmten Tag
  /// </summary>
  public class EventType : ICloneable
  {
    /// <summary>
    /// Fahrer/Kontrolleur
    /// </summary>
    public byte steckplatz = default( byte );

    /// <summary>
    /// Status Fahrer
    /// </summary>
    public byte fahrerStatus = default( byte );

    /// <summary>
    /// Status Karte
    /// </summary>
    public byte kartenStatus = default( byte );

    /// <summary>
    /// aktuelle Tätigkeit
    /// </summary>
    public byte taetigkeit = default( byte );

    /// <summary>
    /// Zeit der Aktion
    /// </summary>
    public string zeit;

    #region ICloneable Members

    /// <summary>
    /// All fields are value types except zeit, which is an immutable string, so this copy is
    /// independent of the source.
    /// </summary>
    public object Clone( )
    {
      EventType eT = new EventType( );
      eT.steckplatz = this.steckplatz;
      eT.fahrerStatus = this.fahrerStatus;
      eT.kartenStatus = this.kartenStatus;
      eT.taetigkeit = this.taetigkeit;
      eT.zeit = this.zeit;
      return eT;
    }

    #endregion ICloneable Members
  }

}
