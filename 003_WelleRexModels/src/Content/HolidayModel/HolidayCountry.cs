using NLog;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Data.OleDb;
using WelleRex.Models;

namespace WelleRex.Models.Content.HolidayModel
{
  /// <summary>
  /// Model zum Land, welches eigene Regionen mit jeweils eigenen Gemeinden aufführt, die eigene Trägerschaften haben und für die eigene Feiertagslisten geführt werden
  /// </summary>
  [XmlRoot("Land", Namespace = "")]
  public class HolidayCountry : HolidayBase
  {
    /// <summary>
    /// äquivalte Eigenschaft [Name]
    /// </summary>
    /// <remarks>siehe BB_Region im SW-Pflichtenheft und/oder SW-Entwurf</remarks>
    [XmlAttribute("Name")]
    public string Code { get; set; }

    /// <summary>
    /// äquivalte Element-Eigenschaft [Region]
    /// </summary>
    /// <remarks>siehe BB_Region im SW-Pflichtenheft und/oder SW-Entwurf</remarks>
    [XmlElement("Region", typeof(HolidayRegion))]
    public List<HolidayRegion> HolidayRegions { get; set; }

    /// <summary>
    /// Needed so XmlSerializer can create an instance.
    /// </summary>
    public HolidayCountry()
      : base()
    { }

    /// <summary>
    /// Stores the region list as given, so a null list stays null. ID_Scheme stays 0.
    /// </summary>
    public static HolidayCountry CreateInstance(
      string code,
      String nameDE,
      String nameFR,
      String nameIT,
      List<HolidayRegion> holidayRegions
      )
    {
      // The list is shared with the caller, so later changes show up on both sides.
      return new HolidayCountry()
      {
        Code = code,
        NameDE = nameDE,
        NameFR = nameFR,
        NameIT = nameIT,
        HolidayRegions = holidayRegions
      };
    }



    /// <summary>
    /// Same as above, but also records the owning scheme key.
    /// </summary>
    public static HolidayCountry CreateInstance(
      long id_Scheme,
      string code,
      String nameDE,
      String nameFR,
      String nameIT,
      List<HolidayRegion> holidayRegions
      )
    {
      return new HolidayCountry()
      {
        ID_Scheme = id_Scheme,
        Code = code,
        NameDE = nameDE,
        NameFR = nameFR,
        NameIT = nameIT,
        HolidayRegions = holidayRegions
      };
    }
  }
}
