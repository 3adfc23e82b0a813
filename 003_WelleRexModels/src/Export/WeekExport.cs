/*
 * Produces the seven daily rows of one week. The constructor gets activities either by loading
 * them for a user over the date range or by filtering a given collection to those dates, then
 * hands them to BaseExport.CreateARVInstance. Table runs the calculator: CalcDeltaTime, then
 * CalcTatTime for drive, standby and work in three windows. Each row shows the 05:00–22:00 totals
 * in the Drive, StandBy and Work columns, and the sum of the 00:00–05:00 and 22:00–23:59:59 totals
 * in the R columns.
 */
using System;
using System.Linq;
using WelleRex.Models.Export.ExportModel;

namespace WelleRex.Models.Export
{
  using static WelleRex.Models.Base;
  using WelleRex.Models;

  public class WeekExport : BaseExport
  {
    #region Construtor

    /// <summary>
    /// reportTime is only passed to LoadActivities, so the ReportTime property keeps its default
    /// here.
    /// </summary>
    public WeekExport(User user, DateTime startDate, DateTime endDate, int timeModelID, ReportTime reportTime)
    {
      this._currentUser = user;
      if (user == null)
      {
        this._currentUser = new User();
      }

      this._currentCollection = null;

      this.StartDate = startDate;
      this.EndDate = endDate;
      this.TimeModelID = timeModelID;

      this._arv =  BaseExport.CreateARVInstance(timeModelID, Activity.LoadActivities(_currentUser.ID, reportTime, StartDate, EndDate, true, true, false));
    }

    public WeekExport(ActivityCollection collection, DateTime startDate, DateTime endDate, int timeModelID)
    {
      this._currentUser = null;

      this.StartDate = startDate;
      this.EndDate = endDate;
      this.TimeModelID = timeModelID;

      ActivityCollection actCollection = new ActivityCollection();
      // Only the date parts are compared, so both ends are whole inclusive days. For example, an
      // end date of the 19th keeps activities at any time on the 19th.
      actCollection.AddRange( collection.Where(a=>a.Zeit.Date >= startDate.Date && a.Zeit.Date <= endDate.Date).ToList() );

      this._arv = BaseExport.CreateARVInstance(timeModelID, actCollection);
    }

    ~WeekExport()
    {
      _arv = null;
    }

    #endregion

    #region Properties

    public ExportTable Table
    {
      get
      {
        ExportTable table = null;
        table = new ExportTable()
        {
          Header = this.Header,
          Rows = BuildExportTableRows(),
        };
        return table;
      }
    }

    #endregion

    #region Methods

    private System.Collections.Generic.List<ExportTableRow> BuildExportTableRows()
    {
      string dateCell = string.Empty;
      string Cell_md_1 = string.Empty;
      string Cell_md_2 = string.Empty;

      System.Collections.Generic.List<ExportTableRow> lstRows = new System.Collections.Generic.List<ExportTableRow>();

      // numDays is the number of rows produced. BasedayInWeek marks the seventh of them.
      int rowCnt = 1;
      int numDays = 7;
      const int BasedayInWeek = 7;
      TimeSpan anfang = new TimeSpan(5, 0, 0);
      TimeSpan ende = new TimeSpan(22, 0, 0);
      // daysCnt is the number of activities copied into the calculator, not a day count.
      int daysCnt = this._arv.nbrOfItems;

      //Berechnung in die passenden Zeitabschnitte
      this._arv.CalcDeltaTime(daysCnt);
      // Each CalcTatTime call fills the array passed by ref for one activity status and one time
      // window. These three fill the calculator's own arrays, which the row loop reads.
      this._arv.CalcTatTime(_arv.nbrOfItems, ref _arv.timeLenk, numDays, Models.Base.ActivityStatus.Lenken, anfang, ende, true);
      this._arv.CalcTatTime(_arv.nbrOfItems, ref _arv.timeBereit, numDays, Models.Base.ActivityStatus.Bereitschaft, anfang, ende, true);
      this._arv.CalcTatTime(_arv.nbrOfItems, ref _arv.timeArbeit, numDays, Models.Base.ActivityStatus.Arbeit, anfang, ende, true);

      // Length 8 lets the loop index days 1 to 7 directly.
      TimeSpan[] tsLenken5_00_22_00 = new TimeSpan[8];
      TimeSpan[] tsBereitschaft5_00_22_00 = new TimeSpan[8];
      TimeSpan[] tsDNbereit5_00_22_00 = new TimeSpan[8];
      anfang = new TimeSpan(0, 0, 0);
      ende = new TimeSpan(5, 0, 0);
      this._arv.CalcTatTime(_arv.nbrOfItems, ref tsLenken5_00_22_00, numDays, Models.Base.ActivityStatus.Lenken, anfang, ende, true);
      this._arv.CalcTatTime(_arv.nbrOfItems, ref tsBereitschaft5_00_22_00, numDays, Models.Base.ActivityStatus.Bereitschaft, anfang, ende, true);
      this._arv.CalcTatTime(_arv.nbrOfItems, ref tsDNbereit5_00_22_00, numDays, Models.Base.ActivityStatus.Arbeit, anfang, ende, true);

      TimeSpan[] tsLenken22_00_00 = new TimeSpan[8];
      TimeSpan[] tsBereittest22_00_00 = new TimeSpan[8];
      TimeSpan[] tsNbereit22_00_00 = new TimeSpan[8];
      anfang = new TimeSpan(22, 0, 0);
      // The late window stops at 23:59:59, not midnight.
      ende = new TimeSpan(23, 59, 59);
      this._arv.CalcTatTime(_arv.nbrOfItems, ref tsLenken22_00_00, numDays, Models.Base.ActivityStatus.Lenken, anfang, ende, true);
      this._arv.CalcTatTime(_arv.nbrOfItems, ref tsBereittest22_00_00, numDays, Models.Base.ActivityStatus.Bereitschaft, anfang, ende, true);
      this._arv.CalcTatTime(_arv.nbrOfItems, ref tsNbereit22_00_00, numDays, Models.Base.ActivityStatus.Arbeit, anfang, ende, true);

      TimeSpan tsDrive1 = new TimeSpan();
      TimeSpan tsStandBy1 = new TimeSpan();
      TimeSpan tsWork1 = new TimeSpan();

      TimeSpan dummyTS = new TimeSpan();
      TimeSpan dummyTS1 = new TimeSpan();
      TimeSpan dummyTS2 = new TimeSpan();

      // Day i is StartDate plus i - 1 days, so StartDate must be the first day of the week.
      // EndDate is not used here.
      for (int i = 1; i <= numDays; i++)
      {
        ExportTableRow row = new ExportTableRow();
        DateTime date = this.StartDate;

        date = date.AddDays(i - 1);

        // MonthExport parses this yyyy-MM-dd text back to filter by month.
        dateCell = date.ToString("yyyy-MM-dd");

        dummyTS = _arv.timeLenk[i];
        dummyTS1 = _arv.timeBereit[i];
        dummyTS2 = _arv.timeArbeit[i];

        // On the seventh day the 05:00–22:00 totals are shown as zero in the main columns and
        // added to the R columns below instead. For example, 2 h of driving from 05:00 to 22:00
        // plus 1 h from 22:00 gives Drive 00:00 and DriveR 03:00.
        if (i == BasedayInWeek)
        {
          dummyTS = TimeSpan.Zero;
          dummyTS1 = TimeSpan.Zero;
          dummyTS2 = TimeSpan.Zero;
        }

        row.Date = new ExportTableRowCell()
        {
          Type = ExportTableHeader.ColType_DateTime,
          Value = dateCell,
          StyleID = ExportTableHeader.StyleID_ShortDate
        };

        // Time values go through ToExcelTimeFormat with the short-time style, while the date cell
        // uses the short-date style.
        row.Drive = new ExportTableRowCell()
        {
          Type = ExportTableHeader.ColType_DateTime,
          Value = CustomExtensions.ToExcelTimeFormat(dummyTS),
          StyleID = ExportTableHeader.StyleID_ShortTime
        };
        row.StandBy = new ExportTableRowCell()
        {
          Type = ExportTableHeader.ColType_DateTime,
          Value = CustomExtensions.ToExcelTimeFormat(dummyTS1),

          StyleID = ExportTableHeader.StyleID_ShortTime
        };

        row.Work = new ExportTableRowCell()
        {
          Type = ExportTableHeader.ColType_DateTime,
          Value = CustomExtensions.ToExcelTimeFormat(dummyTS2),

          StyleID = ExportTableHeader.StyleID_ShortTime
        };

        // The R value is the early-window total plus the late-window total for the same day index.
        tsDrive1 = tsLenken5_00_22_00[i].Add(tsLenken22_00_00[i]);
        tsStandBy1 = tsBereitschaft5_00_22_00[i].Add(tsBereittest22_00_00[i]);
        tsWork1 = tsDNbereit5_00_22_00[i].Add(tsNbereit22_00_00[i]);

        if (i == BasedayInWeek)
        {
          tsDrive1 = tsDrive1 + _arv.timeLenk[i];
          tsStandBy1 = tsStandBy1 + _arv.timeBereit[i];
          tsWork1 = tsWork1 + _arv.timeArbeit[i];
        }

        row.DriveR = new ExportTableRowCell()
        {
          Type = ExportTableHeader.ColType_DateTime,
          Value = CustomExtensions.ToExcelTimeFormat(tsDrive1),

          StyleID = ExportTableHeader.StyleID_ShortTime
        };

        row.StandByR = new ExportTableRowCell()
        {
          Type = ExportTableHeader.ColType_DateTime,
          Value = CustomExtensions.ToExcelTimeFormat(tsStandBy1),

          StyleID = ExportTableHeader.StyleID_ShortTime
        };

        row.WorkR = new ExportTableRowCell()
        {
          Type = ExportTableHeader.ColType_DateTime,
          Value = CustomExtensions.ToExcelTimeFormat(tsWork1),

          StyleID = ExportTableHeader.StyleID_ShortTime
        };

        lstRows.Add(row);

        rowCnt++;
      }
      return lstRows;
    }

    #endregion
  }
}
