/*
 * Builds the data for a PDF report of one user's special days over a date range and bundles it
 * into an XmlStore. The constructor loads the user's special days and all special-day types once
 * and keeps them in fields. Each property getter rebuilds its part on every access from that state
 * and from StartDate, EndDate and FullTimeWorkHours. XmlStore reads the getters and passes their
 * results, together with the inherited picture and color tables, to XmlStore.CreateInstance.
 * FullTimeWorkHours has no setter call here, so it must be set before XmlStore is read, because
 * both the main text and the graphics use it.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Linq;
using static WelleRex.Models.Base;
using WelleRex.Models.Content.SpecialDayModel;
using WelleRex.Models.Report.ReportModel;
using WelleRex.Properties;

#endregion 

namespace WelleRex.Models.Report.Content
{
  public class SpecialDayReport : BaseReport
  {
    /// <summary>
    /// Filled once in the constructor and never reloaded, so later reads of GraphicTables show the
    /// data as it was at construction.
    /// </summary>
    private List<SpecialDay> _specialDays = null;
    private List<SpecialDayType> _specialDayTypes = null;

    #region constructors 

    /// <summary>
    /// A null user is replaced by a new User, and its ID is then used to load special days.
    /// </summary>
    public SpecialDayReport(User user, DateTime startDate, DateTime endDate, int timeModelID, ReportTime reportTime)
    {
      this._currentUser = user;
      if (user == null)
      {
        this._currentUser = new User();
      }

      this.StartDate = startDate;
      this.EndDate = endDate;
      this.TimeModelID = timeModelID;
      this._specialDays = SpecialDay.Load((long)this._currentUser.ID, this.StartDate, this.EndDate, true);
      this._specialDayTypes = SpecialDayType.GetSpecialDayTypes();
      // ProgramName is static on BaseReport, so this assignment is shared by every report.
      // BuildMainText and BuildSectionInfo read it afterwards.
      BaseReport.ProgramName = Resources.ProgramName;
    }

    /// <summary>
    /// Only drops the inherited _arv reference.
    /// </summary>
    ~SpecialDayReport()
    {
      this._arv = null;
    }

    #endregion

    #region Properties

    public int TimeModelID { get; private set; }

    public DateTime StartDate { get; private set; }

    public DateTime EndDate { get; private set; }

    /// <summary>
    /// Caps the end time of each graphic entry and is written into the main text as
    /// FullTimeWorkMax. If it is left at its default of zero, no duration is smaller, so every
    /// entry takes its end time from the zero span.
    /// </summary>
    public TimeSpan FullTimeWorkHours { get; set; }

    public override PdfInfo PdfInfo
    {
      get { return BuildPdfInfo(); }
    }

    public MainTextTable MainText
    {
      get { return this.BuildMainText(); }
    }

    public LegendTable LegendTable
    {
      get { return this.BuildLegend(); }
    }

    public SectionInfo SectionInfo
    {
      get { return this.BuildSectionInfo(); }
    }

    public Table HeadTableInfo
    {
      get { return BuildHeadTableInfo(); }
    }

    public List<HeadTable> HeadTables
    {
      get { return this.BuildHeadTables(); }
    }

    public List<Table> ChartTables
    {
      get { return BuildChartTables(); }
    }

    public List<Graphic> GraphicTables
    {
      get { return this.BuildGraphicTables(this._specialDays, this._specialDays.Count); }
    }

    public XmlStore XmlStore
    {
      get
      {
        // Every getter called here builds new objects, so each read of XmlStore rebuilds the whole
        // report.
        return XmlStore.CreateInstance(
          this.PdfInfo,
          this.MainText,
          this.PicTable,
          this.ColorTable,
          this.SectionInfo,
          this.HeadTableInfo,
          this.HeadTables,
          this.ChartTables,
          this.GraphicTables,
          this.LegendTable);
      }
    }

    #endregion 

    #region Build 

    /// <summary>
    /// Five fixed fields. The last two have size and position zero: ReportType always holds "6",
    /// and FullTimeWorkMax holds FullTimeWorkHours in the same format that the graphic end times
    /// use.
    /// </summary>
    private MainTextTable BuildMainText()
    {
      var fields = new List<MainTextField>()
      {
        new MainTextField()
        {
          Name = "ProducName", 
          Value = BaseReport.ProgramName, 
          Size = 16, 
          LeftPos = 0
        },
        new MainTextField()
        {
          Name = "ReportName", 
          Value = Resources.ReportSpecialDaysPerYearAndUser, 
          Size = 16, 
          LeftPos = 300
        },
        new MainTextField()
        {
          Name = "Page", 
          Value = Resources.Report_Page, 
          Size = 10, 
          LeftPos = 450
        },
        new MainTextField()
        {
          Name = "ReportType", 
          Value = "6", 
          Size = 0, 
          LeftPos = 0
        },
        new MainTextField()
        {
          Name = "FullTimeWorkMax",
          Value = this.FullTimeWorkHours.ToString24TimeFormat(),
          Size = 0,
          LeftPos = 0
        }
      };

      return MainTextTable.CreateInstance("MainText", fields);
    }

    private LegendTable BuildLegend()
    {
      // With no types the legend is null, and that null is passed on to XmlStore.CreateInstance.
      if (this._specialDayTypes.IsNullOrEmpty())
      {
        return null;
      }

      List<PdfInfoField> fields = new List<PdfInfoField>();

      foreach (var type in this._specialDayTypes)
      {
        fields.Add(new PdfInfoField()
        {
          ID = type.ID.ToString(),
          Name = BaseReport.ProgramLanguageID == 1 ? type.DescriptionDE : type.DescriptionFR
        });
      }

      return LegendTable.CreateInstance("LegendInfo", fields);
    }

    /// <summary>
    /// The section names "headtable" and "chart" are the same names used by BuildHeadTableInfo,
    /// BuildChartTables and the graphics.
    /// </summary>
    private SectionInfo BuildSectionInfo()
    {
      SectionInfo info = new SectionInfo("SectionInfo");
      var sectionInfoField = SectionInfoField.CreateInstance(
         "headtable",
         BaseReport.ProgramName,
         14,
         Resources.Report_Info,
         11);
      info.SectionInfoFields.Add(sectionInfoField);

      sectionInfoField = SectionInfoField.CreateInstance("chart", Resources.ReportSpecialDaysPerYearAndUser_Headline, 14, string.Empty, 11);
      info.SectionInfoFields.Add(sectionInfoField);

      return info;
    }

    private static Table BuildHeadTableInfo()
    {
      // Two untitled columns, widths 20 and 30, for the label and value head tables.
      var columns = new List<TableField>() { 
        new TableField() { ID = "1", Title = string.Empty, Width = 20 },
        new TableField() { ID = "2", Title = string.Empty, Width = 30 }
      };

      return Table.CreateInstance("1", "headtable", columns);
    }

    /// <summary>
    /// Table "1" holds the labels and table "2" holds the values. The two are paired through the
    /// same field IDs, "1" to "5".
    /// </summary>
    private List<HeadTable> BuildHeadTables()
    {
      List<HeadTable> tables = new List<HeadTable>();
      List<ActionField> fields = new List<ActionField>();
      List<ActionField> values = new List<ActionField>();

      fields.Add(ActionField.CreateInstance("1", Properties.Resources.Card_DataInfo_CardNo));
      fields.Add(ActionField.CreateInstance("2", Properties.Resources.Card_DataInfo_FullName));
      fields.Add(ActionField.CreateInstance("3", Properties.Resources.DateOfBirth));
      fields.Add(ActionField.CreateInstance("4", Properties.Resources.Date));
      fields.Add(ActionField.CreateInstance("5", Properties.Resources.Report_PrintDate));

      tables.Add(HeadTable.CreateInstance("1", string.Empty, fields));

      values.Add(ActionField.CreateInstance("1", this._currentUser.CardNumber));
      values.Add(ActionField.CreateInstance("2", this._currentUser.CompleteName));
      values.Add(ActionField.CreateInstance("3", this._currentUser.DateOfBirth));
      // Only StartDate is shown, even though the report covers the range up to EndDate.
      values.Add(ActionField.CreateInstance("4", this.StartDate.ToShortDateString()));
      // The print time is taken from the local clock when the getter runs, with a fixed
      // day.month.year format independent of culture.
      values.Add(ActionField.CreateInstance("5", DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss")));

      tables.Add(HeadTable.CreateInstance("2", string.Empty, values));

      return tables;
    }

    /// <summary>
    /// Builds 31 columns for every month, whatever its length. For example, i = 7 gives ID "Col07",
    /// title "7" and width 5.
    /// </summary>
    private static List<Table> BuildChartTables()
    {
      List<Table> tables = new List<Table>();

      List<TableField> fields = new List<TableField>();

      for (int i = 1; i <= 31; i++)
      {
        fields.Add(TableField.CreateInstance("Col" + string.Format("{0:00}", i), i.ToString(), 5));
      }

      tables.Add(Table.CreateInstance("1", "chart", fields));

      return tables;

    }

    /// <summary>
    /// Produces one Graphic per month in the range. Each Graphic lists that month's special days,
    /// keyed by day of month.
    /// </summary>
    private List<Graphic> BuildGraphicTables(List<SpecialDay> specialDays, int maxNbr)
    {
      string startTime;
      string endTime;
      int groupNbr = 1;
      List<Graphic> graphics = new List<Graphic>();

      if (!specialDays.IsNullOrEmpty())
      {
        // Sorting by date and then by start time keeps entries on the same day in start-time
        // order. A null list is not sorted.
        specialDays = specialDays.OrderBy(d => d.StartDate).ThenBy(d => d.StartTime).ToList();
      }

      List<GraphicField> fields = new List<GraphicField>();
      // One entry per month from StartDate through EndDate's month, each keeping StartDate's day.
      // For example, 15.03 to 20.05 gives 5 - 3 + 1 = 3 entries: 15.03, 15.04 and 15.05; the
      // months of a year change are counted too.
      List<DateTime> months = Enumerable.Range(0, (this.EndDate.Year - this.StartDate.Year) * 12 + this.EndDate.Month - this.StartDate.Month + 1)
        .Select(value => this.StartDate.AddMonths(value))
        .ToList();

      foreach (var month in months)
      {
        for (int day = 1; day <= 31; day++)
        {
          // Without this check, Where would throw on a null list. With no special days, each month
          // still yields a Graphic, but its field list is empty.
          if (specialDays.IsNullOrEmpty())
          {
            continue;
          }

          // Matches on year, month and day.
          foreach (var sd in specialDays.Where(s => s.StartDate.Year == month.Year && s.StartDate.Month == month.Month && s.StartDate.Day == day))
          {
            startTime = sd.StartTime.ToString24TimeFormat();

            // Example with FullTimeWorkHours of 8:00: a start of 07:30 with a 4:00 duration ends
            // at 11:30. A duration of 8:00 or more ends at the value 8:00 itself, not at start
            // plus duration.
            if (sd.Duration < this.FullTimeWorkHours)
            {
              endTime = sd.StartTime.Add(sd.Duration).ToString24TimeFormat();
              // Keeps only the first five characters of the formatted end time.
              endTime = endTime.Substring(0, 5);
            }
            else
            {
              endTime = this.FullTimeWorkHours.ToString24TimeFormat();
            }

            // The day number ties the entry to the chart column of the same day, Col01 to Col31.
            fields.Add(GraphicField.CreateInstance(day, startTime, endTime, (int)sd.SpecialDayTypeID));
          }
        }

        // Group numbers count up from 1 and the title is the month as "MM.yyyy". Replacing the
        // list afterwards gives each Graphic its own fields.
        graphics.Add(Graphic.CreateInstance(groupNbr.ToString(), "chart", month.ToString("MM.yyyy"), fields));
        fields = new List<GraphicField>();
        groupNbr++;
      }

      return graphics;
    }

    private static PdfInfo BuildPdfInfo()
    {
      // A fixed set of document settings, passed as string values. None of them depend on the
      // report's data.
      var fields = new List<PdfInfoField>()
      {
        new PdfInfoField() { Name  = "LeftMargin", Value = "36" },
        new PdfInfoField() { Name  = "RightMargin", Value = "36" },
        new PdfInfoField() { Name  = "TopMargin", Value = "150" },
        new PdfInfoField() { Name  = "BottomMargin", Value = "0" },
        new PdfInfoField() { Name  = "Landscape", Value = "0" },
        new PdfInfoField() { Name  = "FontName", Value = "HELVETICA" },
        new PdfInfoField() { Name  = "TwoPageLayout", Value = "0" },
        new PdfInfoField() { Name  = "ToolBar", Value = "1" },
        new PdfInfoField() { Name  = "MenuBar", Value = "1" },
        new PdfInfoField() { Name  = "WindowUI", Value = "1" },
        new PdfInfoField() { Name  = "ReziseToFitWindow", Value = "0" },
        new PdfInfoField() { Name  = "CenterOnScreen", Value = "0" },
        new PdfInfoField() { Name  = "CanPrint", Value = "1" },
        new PdfInfoField() { Name  = "CanPrintDegraded", Value = "1" },
        new PdfInfoField() { Name  = "CanModifyContents", Value = "0" },
        new PdfInfoField() { Name  = "CanCopy", Value = "1" },
        new PdfInfoField() { Name  = "CanModifyAnnotations", Value = "0" },
        new PdfInfoField() { Name  = "CanFillIn", Value = "0" },
        new PdfInfoField() { Name  = "CanScreenRead", Value = "0" },
        new PdfInfoField() { Name  = "CanAssemble", Value = "0" }
      };

      return PdfInfo.CreateInstance("PdfInfo", fields);
    }

    #endregion 

  }
}
