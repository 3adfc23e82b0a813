using System;
using System.Xml;
using System.Xml.Serialization;
using WelleRex;
using WelleRex.Models;

namespace WelleRex.Models.Content.HolidayModel
{
  /// <summary>
  /// Model-Basisklasse zum Thema der Jahresabhängigkeit der Feiertage und Trägerschaft
  /// </summary>
  public abstract class HolidayBase : BaseModelData
  {

    #region public, readOnly properties

    /// <summary>
    /// äquivalte Eigenschaft [Name]
    /// </summary>
    /// <remarks>siehe BB_Regionszuordnungen im SW-Pflichtenheft und/oder SW-Entwurf</remarks>
    [XmlIgnore]
    public virtual string DisplayName { get; set; }

    /// <summary>
    /// äquivlalente Eigenschaft [_Name1]
    /// </summary>
    /// <remarks>siehe BB_Region im SW-Pflichtenheft und/oder SW-Entwurf</remarks>
    [XmlElement("Name1")]
    public string NameDE { get; set; }

    /// <summary>
    /// äquivlalente Eigenschaft [Name2]
    /// </summary>
    /// <remarks>siehe BB_Region im SW-Pflichtenheft und/oder SW-Entwurf</remarks>
    [XmlElement("Name2")]
    public string NameFR { get; set; }

    /// <summary>
    /// äquivlalente Eigenschaft [Name3]
    /// </summary>
    /// <remarks>siehe BB_Region im SW-Pflichtenheft und/oder SW-Entwurf</remarks>
    [XmlElement("Name3")]
    public string NameIT { get; set; }

    /// <summary>
    /// äquivlalente Eigenschaft [ID_GUID]
    /// </summary>
    /// <remarks>siehe BB_Region im SW-Pflichtenheft und/oder SW-Entwurf</remarks>
    [XmlIgnore]
    public Guid? ID_GUID { get; set; }

    /// <summary>
    /// The database key of the row; 0 until it is loaded or set.
    /// </summary>
    [XmlIgnore]
    public long ID { get; set; }

    /// <summary>
    /// Nullable, so null means no scheme GUID has been assigned.
    /// </summary>
    [XmlIgnore]
    public Guid? ID_Scheme_GUID { get; set; }

    /// <summary>
    /// Key of the owning holiday scheme; it stays 0 when created without it.
    /// </summary>
    [XmlIgnore]
    public long ID_Scheme { get; set; }

    #endregion
  }
}
