using NLog;
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.Data.OleDb;
using WelleRex.Models;

namespace WelleRex.Models.Content.HolidayModel
{
  /// <summary>
  /// Model zur Darsttellung einer Gemeinde, die eine eigene Trägerschaft stellt und für die eine Feiertagsliste geführt wird
  /// </summary>
  [XmlRoot("Gemeinde", Namespace = "")]
  public class HolidayComunity : HolidayBase
  {

    /// <summary>
    /// äquivalte Eigenschaft [Name]
    /// </summary>
    /// <remarks>siehe BB_Region im SW-Pflichtenheft und/oder SW-Entwurf</remarks>
    [XmlAttribute("Name")]
    public String Code { get; set; }

    /// <summary>
    /// äquivalte Element-Eigenschaft [Bezeichnung]
    /// </summary>
    /// <remarks>siehe BB_Region im SW-Pflichtenheft und/oder SW-Entwurf</remarks>
    [XmlElement("Jahr", typeof(HolidayYear))]
    public ObservableCollection<HolidayYear> Years { get; set; }

    /// <summary>
    /// äquivalte Eigenschaft [Bemerkung]
    /// </summary>
    /// <remarks>siehe BB_Region im SW-Pflichtenheft und/oder SW-Entwurf</remarks>
    [XmlElement("Bezeichnung")]
    public String Description { get; set; }



    /// <summary>
    /// Needed so XmlSerializer can create an instance.
    /// </summary>
    public HolidayComunity()
      : base()
    { }

    /// <summary>
    /// Leaves ID_Scheme at 0. Years is stored as given, so null years stay null and nothing is
    /// copied.
    /// </summary>
    public static HolidayComunity CreateInstance(
      String code,
      String nameDE,
      String nameFR,
      String nameIT,
      String description,
      ObservableCollection<HolidayYear> years
      )
    {
      // The years collection is shared with the caller, not copied.
      return new HolidayComunity()
      {
        Code = code,
        NameDE = nameDE,
        NameFR = nameFR,
        NameIT = nameIT,
        Description = description,
        Years = years
      };
    }


    /// <summary>
    /// Same as above, but also records the owning scheme key.
    /// </summary>
    public static HolidayComunity CreateInstance(
      long id_scheme,
      String code,
      String nameDE,
      String nameFR,
      String nameIT,
      String description,
      ObservableCollection<HolidayYear> years
      )
    {
      return new HolidayComunity()
      {
        ID_Scheme = id_scheme,
        Code = code,
        NameDE = nameDE,
        NameFR = nameFR,
        NameIT = nameIT,
        Description = description,
        Years = years
      };
    }
  }
}
