/*
 * Shared base for the week, month and year exports. It holds the data source a subclass draws from
 * (a user or a preloaded activity collection), the period and the time model ID, and a fixed
 * seven-column table header. CreateARVInstance copies each activity into the time-model calculator
 * picked by ID, and WeekExport later asks that calculator for per-day totals. FormatTime renders a
 * span as total hours and minutes.
 */
using WelleRex.Models.ARV;
using static WelleRex.Models.Base;
using WelleRex.Models.Export.ExportModel;

namespace WelleRex.Models.Export
{
  public abstract class BaseExport
  {
    protected User _currentUser;
    protected ActivityCollection _currentCollection;
    protected ARVBase _arv;

    public BaseExport()
    {
      // Columns are the date, then drive, standby and work, each followed by its " R" column.
      // ExportBuilder writes row cells in this same order, so the two lists must stay in step.
      System.Collections.Generic.List<string> headers = new System.Collections.Generic.List<string>()
      {
        Properties.Resources.Date,
        Properties.Resources.CaptionDrive,
        Properties.Resources.CaptionDrive + " R",        
        Properties.Resources.CaptionStandBy,
        Properties.Resources.CaptionStandBy + " R",
        Properties.Resources.CaptionWork,
        Properties.Resources.CaptionWork + " R",
      };

      Header = ExportTableHeader.CreateInstance(headers);
    }

    public ExportTableHeader Header { get; set; }

    public int TimeModelID { get; protected set; }
    public System.DateTime StartDate { get; protected set; }
    public System.DateTime EndDate { get; protected set; }
    public Base.ReportTime ReportTime { get; protected set; }

    public static WelleRex.Models.ARV.ARVBase CreateARVInstance(int timeModelID, ActivityCollection activities)
    {
      if (activities == null)
      {
        return null;
      }

      ARVBase arv = null;

      // ID 1 maps to ARV2008, 2 to EU2006 and 3 to ARV1995. Any other ID creates no calculator.
      switch (timeModelID)
      {
        case 1:
          arv = new ARV2008();
          break;

        case 2:
          arv = new EU2006();
          break;

        case 3:
          arv = new ARV1995();
          break;
      }

      int i = 0;
      // Activities are copied in enumeration order into tatTab slots 0, 1, 2 and so on, so tatTab
      // must hold at least as many entries as the collection.
      foreach (Activity act in activities)
      {
        arv.tatTab[i].time = act.Zeit;
        arv.tatTab[i].wTat = act.TatArt;
        arv.tatTab[i].wTatOrgin = act.TatArtOrgin;
        arv.tatTab[i].bKartenstatus = act.KStat;
        arv.tatTab[i].StateOfCopy = act.CopyState;
        arv.tatTab[i].iRecId = act.RecID;
        i++;
      }
      arv.nbrOfDbItems = activities.CountOfDbEntries;
      arv.nbrOfItems = activities.Count;

      return arv;
    }

    public static string FormatTime(System.TimeSpan dt)
    {
      string result = "";
      int iDays = dt.Days;
      int iHours = dt.Hours;
      int iMinutes = dt.Minutes;
      // Days are folded into hours so spans over 24 h don't wrap, and seconds are dropped. For
      // example, 1 day 3 h 5 min gives 27 total hours and "27:05".
      int iTotalHours = (iDays * 24) + iHours;
      result = string.Format("{0,2:00}:{1,2:00}", iTotalHours, iMinutes);
      return result;
    }
  }
}
