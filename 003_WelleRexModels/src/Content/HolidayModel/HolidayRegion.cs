/*
 * Maps one Region element of the holiday XML, which sits between a Land and its Gemeinde entries.
 * Code is read from the Name attribute, and each child Gemeinde element becomes a HolidayComunity
 * in HolidayComunities. The class only holds data and has no database access.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Data.OleDb;
using WelleRex.Models;

namespace WelleRex.Models.Content.HolidayModel
{
  [XmlRoot("Region", Namespace = "")]
  public class HolidayRegion : HolidayBase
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
    [XmlElement("Gemeinde", typeof(HolidayComunity))]
    public List<HolidayComunity> HolidayComunities { get; set; }

    /// <summary>
    /// XmlSerializer needs a public parameterless constructor to create instances during
    /// deserialization.
    /// </summary>
    public HolidayRegion()
      : base()
    { }

    /// <summary>
    /// The list is stored as given, not copied, so later changes the caller makes to it show up in
    /// the region.
    /// </summary>
    public static HolidayRegion CreateInstance(
      String code,
      String nameDE,
      String nameFR,
      String nameIT,
      List<HolidayComunity> holidayComunities
      )
    {
      return new HolidayRegion()
      {
        Code = code,
        NameDE = nameDE,
        NameFR = nameFR,
        NameIT = nameIT,
        HolidayComunities = holidayComunities
      };
    }

    /// <summary>
    /// Same as the factory above, but it also sets ID_Scheme, which XmlSerializer ignores.
    /// </summary>
    public static HolidayRegion CreateInstance(
      long id_Scheme,
      String code,
      String nameDE,
      String nameFR,
      String nameIT,
      List<HolidayComunity> holidayComunities
      )
    {
      return new HolidayRegion()
      {
        ID_Scheme = id_Scheme,
        Code = code,
        NameDE = nameDE,
        NameFR = nameFR,
        NameIT = nameIT,
        HolidayComunities = holidayComunities
      };
    }
  }
}
