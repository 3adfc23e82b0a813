/*
 * Builds the data for a weekly activity report: a header, daily timeline charts, weekly time
 * totals, rule-check results, edits, special-day conflicts and a raw activity grid. The
 * constructor does the costly work once. It loads the user's activities into an ARV object chosen
 * by the time model, records whether any entry was edited, and gathers conflicts against special
 * days. The public properties then build fresh report parts on every read. XmlStore reads all of
 * them to assemble one store. Several builders call CalcDeltaTime or CalcWeekAndTestARVTimes on
 * the shared _arv before they read its tables, so the order of those reads matters.
 */
namespace WelleRex.Models.Report.Week
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using WelleRex.Models.ARV;
    using WelleRex.Models.Content.SpecialDayModel;
    using WelleRex.Models.Report.ReportModel;

    /// <summary>
    /// Holds the loaded activities in _arv and the two section flags, which stay fixed once the
    /// constructor has run. Every property recomputes its output from that state when it is read,
    /// so reading one twice gives two separate object graphs.
    /// </summary>
    public class WeekReport : BaseReport
    {
        /// <summary>
        /// One overlap between an activity and a special day, stored as display text. Date is
        /// dd.MM.yyyy, From and To are HH:mm with the end of a day shown as 24:00, and
        /// CurrentSpecialDay is the special day's comment. In the summary mode only Date and
        /// CurrentSpecialDay are filled.
        /// </summary>
        public struct Conflict
        {
            public string Date;
            public string From;
            public string To;
            public string CurrentActivity;
            public string CurrentSpecialDay;
        }

        /// <summary>
        /// One line of the raw-data grid. item is indexed by weekday, 1 for Monday through 7 for
        /// Sunday, and slot 0 is not used, which is why the arrays hold eight entries.
        /// </summary>
        public struct weekTat2Type
        {
            public ARVBase.tatType[] item;
        }

        /// <summary>
        /// A span of time used only for overlap tests. GetIntersectionRange treats two spans that
        /// merely touch at an end point as not overlapping.
        /// </summary>
        private class DateRange
        {
            public DateTime From { get; set; }
            public DateTime To { get; set; }
        }

        /// <summary>
        /// Filled by CheckForConflicts during construction and read by BuildConflictsDataTables.
        /// After the check it is sorted by date.
        /// </summary>
        private List<Conflict> conflicts = new List<Conflict>();
        /// <summary>
        /// Set by the constructor when any loaded entry has copy state 1 or 2. Together with
        /// _hasConflicts it decides whether the changes and conflicts sections appear. SectionInfo,
        /// ActionInfos and ActionTables all test the same flags, so a section's heading, column
        /// layout and rows are added together or not at all.
        /// </summary>
        private Boolean _hasChanges = false;
        private Boolean _hasConflicts = false;
        /// <summary>
        /// Selects between one conflict row per overlap, with five columns, and one row per date,
        /// with two columns. It starts false, and the constructor passes its value to
        /// CheckForConflicts.
        /// </summary>
        private Boolean _isDetailedConflictReport = false;

        #region Constructors
        /// <summary>
        /// The base fields StartDate, EndDate and TimeModelID must be set before the loads below,
        /// because CreateARVInstance and the conflict check read them. CreateARVInstance takes the
        /// time model and the loaded activities and picks the ARV variant.
        /// </summary>
        public WeekReport(User user, DateTime startDate, DateTime endDate, int timeModelID, Base.ReportTime reportTime)
        {
            _currentUser = user;
            // A missing user is replaced by a new User, so later reads of _currentUser.ID and the
            // card fields need no null checks.
            if (user == null)
            {
                _currentUser = new User();
            }
            this.StartDate = startDate;
            this.EndDate = endDate;
            this.TimeModelID = timeModelID;
            // Only the Pro edition also loads the 26-week data computed from earlier periods and
            // hands it to the ARV instance.
            if (!this.IsPro)
            {
                _arv = CreateARVInstance(timeModelID, Activity.LoadActivities(_currentUser.ID, reportTime, this.StartDate, this.EndDate, true, true, true));
            }
            else
            {
                _arv = CreateARVInstance(timeModelID, Activity.LoadActivities(_currentUser.ID, reportTime, this.StartDate, this.EndDate, true, true, true),
                    Data26Week.LoadData26Week(_currentUser.ID, reportTime, this.StartDate, this.EndDate, Data26Week.CalcType.Prev));
            }

            // Stops at the first entry whose copy state is 1 or 2. In the raw grid those states
            // are marked * (validated) and ° (new).
            foreach (ARVBase.tatType a in _arv.tatTab)
            {
                if (a.StateOfCopy == 1 || a.StateOfCopy == 2)
                {
                    _hasChanges = true;
                    break;
                }
            }

            // The check has to run here, after the dates and user are set, because ActionInfos and
            // SectionInfo read _hasConflicts without calling it again.
            this.CheckForConflicts(this._isDetailedConflictReport);
            if (conflicts.Count > 0)
                _hasConflicts = true;

            ProgramName = WelleRex.Properties.Resources.ProgramName;
        }

        ~WeekReport()
        {
            _arv = null;
            _weekTat2Tab = null;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Reads the shared Base setting. It decides both the 26-week load in the constructor and
        /// whether CheckForConflicts does anything.
        /// </summary>
        public Boolean IsPro { get { return Base.IsPro; } }
        /// <summary>
        /// Sets the size of _weekTat2Tab. There are maxDItems + 1 = 1001 lines, so the raw grid
        /// holds at most that many entries for any one weekday.
        /// </summary>
        public const int maxDItems = 1000;
        public int TimeModelID { get; private set; }
        public DateTime StartDate { get; private set; }
        public DateTime EndDate { get; private set; }
        /// <summary>
        /// Working buffer for BuildRawDataTables. It is refilled at the start of each build and
        /// cleared in that method's finally block, so between builds it holds only default entries.
        /// </summary>
        public WeekReport.weekTat2Type[] _weekTat2Tab = new WeekReport.weekTat2Type[maxDItems + 1];

        public MainTextTable MainText
        {
            get
            {
                return BuildMainText();
            }
        }

        public SectionInfo SectionInfo
        {
            get
            {
                return this.BuildSectionInfo(GetNameOfTimeModel(this.TimeModelID));
            }
        }

        public Table HeadTableInfo
        {
            get
            {
                return BuildHeadTableInfo();
            }
        }

        public List<HeadTable> HeadTables
        {
            get
            {
                return this.BuildHeadTables();
            }
        }

        public List<Table> ChartTables
        {
            get
            {
                return BuildChartTables();
            }
        }

        /// <summary>
        /// The deltas are recalculated before the graphic is built, because BuildGraphicTables
        /// reads delta24 from each entry. Here _arv.nbrOfItems is passed as the highest index, and
        /// the loop includes it.
        /// </summary>
        public List<Graphic> GraphicTables
        {
            get
            {
                Int32 itemCounter = _arv.nbrOfItems;
                _arv.CalcDeltaTime(itemCounter);
                return this.BuildGraphicTables(_arv.tatTab, itemCounter);
            }
        }

        /// <summary>
        /// Column layouts, one per section. They are paired by identifier ("weekAction", "result"
        /// and so on) with the rows from ActionTables, and the optional sections follow the same
        /// flags.
        /// </summary>
        public List<Table> ActionInfos
        {
            get
            {
                List<Table> tables = new List<Table>();
                tables.Add(this.BuildWeekTimeInfo("weekAction"));
                tables.Add(this.BuildArvResultInfo("result"));
                if (_hasChanges) tables.Add(this.BuildChangesDataInfo("changes"));
                if (_hasConflicts) tables.Add(this.BuildConflictsDataInfo("conflicts"));
                tables.Add(this.BuildRawDataInfo("rawData"));
                return tables;
            }
        }

        /// <summary>
        /// Result tables come before week times on purpose. BuildArvResultTables runs
        /// CalcWeekAndTestARVTimes on _arv. When _arv is an ARV2008, BuildWeekTimeTables fills
        /// nothing itself and reads the static ARV2008 totals that the earlier call left behind.
        /// </summary>
        public List<ActionTable> ActionTables
        {
            get
            {
                List<ActionTable> actionTables = new List<ActionTable>();
                actionTables.AddRange(this.BuildArvResultTables("result"));
                actionTables.AddRange(this.BuildWeekTimeTables("weekAction"));
                List<ActionTable> testTables = new List<ActionTable>();
                if (_hasChanges) actionTables.AddRange(BuildChangesDataTables());
                if (_hasConflicts) actionTables.AddRange(BuildConflictsDataTables());
                actionTables.AddRange(BuildRawDataTables());
                return actionTables;
            }
        }

        /// <summary>
        /// The C# arguments are evaluated left to right. Reading this property therefore runs every
        /// builder once, in this order, and GraphicTables recalculates the deltas before the action
        /// tables are built.
        /// </summary>
        public XmlStore XmlStore
        {
            get
            {
                return XmlStore.CreateInstance(this.PdfInfo, this.MainText, this.PicTable,
                    this.ColorTable, this.SectionInfo, this.HeadTableInfo, this.HeadTables,
                    this.ChartTables, this.GraphicTables, this.ActionInfos, this.ActionTables);
            }
        }
        #endregion

        #region SectionInfo + MainText
        /// <summary>
        /// Static because it uses only resources and the ProgramName value shared with the base
        /// class. LeftPos values of 0, 300 and 450 place the program name, the report title and the
        /// page caption across the top line.
        /// </summary>
        private static MainTextTable BuildMainText()
        {
            List<MainTextField> mainTextFields;
            List<MainTextField> field = new List<MainTextField>();
            field.Add(new MainTextField()
            {
                Name = "ProducName",
                Value = ProgramName,
                Size = 16,
                LeftPos = 0
            });
            // The report-week resource can end with periods, and TrimEnd removes all of them, so
            // "Week report." becomes "Week report".
            field.Add(
                new MainTextField()
                {
                    Name = "ReportName",
                    Value = WelleRex.Properties.Resources.ReportWeek.TrimEnd('.'),
                    Size = 16,
                    LeftPos = 300
                });
            field.Add(new MainTextField()
            {
                Name = "Page",
                Value = WelleRex.Properties.Resources.Report_Page,
                Size = 10,
                LeftPos = 450
            });
            // Carries the value "1" with a size of 0. It is a data marker in the main text rather
            // than a label to be laid out.
            field.Add(new MainTextField()
            {
                Name = "ReportType",
                Value = "1",
                Size = 0,
                LeftPos = 0
            });
            mainTextFields = field;

            return MainTextTable.CreateInstance("MainText", mainTextFields);
        }

        /// <summary>
        /// Adds headings in the order the sections are printed. The changes and conflicts headings
        /// are included only under the same flags that ActionInfos and ActionTables use. The result
        /// heading inserts the time model's name into the Report_ARV format string.
        /// </summary>
        private SectionInfo BuildSectionInfo(String timeModelName)
        {
            SectionInfo sec = new SectionInfo("SectionInfo");
            SectionInfoField field;

            field = SectionInfoField.CreateInstance("headtable", ProgramName, 14,
                WelleRex.Properties.Resources.Report_Info, 11);
            sec.SectionInfoFields.Add(field);
            field = SectionInfoField.CreateInstance("chart",
                WelleRex.Properties.Resources.Report_WeekGraphics, 14, string.Empty, 11);
            sec.SectionInfoFields.Add(field);
            field = SectionInfoField.CreateInstance("weekAction",
                WelleRex.Properties.Resources.Report_WeekTimes, 14, string.Empty, 11);
            sec.SectionInfoFields.Add(field);
            field = SectionInfoField.CreateInstance("result",
                string.Format(WelleRex.Properties.Resources.Report_ARV, timeModelName), 14,
                string.Empty, 11);
            sec.SectionInfoFields.Add(field);
            // Both optional headings depend on flags fixed in the constructor. A report with no
            // edits and no conflicts has neither.
            if (_hasChanges)
            {
                field = SectionInfoField.CreateInstance("changes",
                    WelleRex.Properties.Resources.Changes, 14,
                    string.Empty, 11);
                sec.SectionInfoFields.Add(field);
            }
            if (_hasConflicts)
            {
                field = SectionInfoField.CreateInstance("conflicts",
                    WelleRex.Properties.Resources.Conflicts, 14,
                    string.Empty, 11);
                sec.SectionInfoFields.Add(field);
            }
            // Builds the legend shown under the raw-data heading. It pairs each activity code with
            // its caption and explains the * and ° suffixes that BuildRawDataTables adds for copy
            // states 1 and 2.
            String infoText = WelleRex.Properties.Resources.Code_Movement + " = " + WelleRex.Properties.Resources.CaptionDrive +
                "  " + WelleRex.Properties.Resources.Code_Work + " = " + WelleRex.Properties.Resources.CaptionWork +
                "  " + WelleRex.Properties.Resources.Code_StandBy + " = " + WelleRex.Properties.Resources.CaptionStandBy +
                "  " + WelleRex.Properties.Resources.Code_Rest + " = " + WelleRex.Properties.Resources.CaptionRest +
                "   * = " + WelleRex.Properties.Resources.Validated + "  ° = " + WelleRex.Properties.Resources.New;
            field = SectionInfoField.CreateInstance("rawData",
                WelleRex.Properties.Resources.Report_RawData, 14,
                infoText, 11);
            sec.SectionInfoFields.Add(field);

            return sec;
        }
        #endregion

        #region HeadTable
        /// <summary>
        /// A two-column layout with no titles, widths 20 and 30, for the rows that BuildHeadTables
        /// adds under identifier "1".
        /// </summary>
        private static Table BuildHeadTableInfo()
        {
            List<TableField> table = new List<TableField>()
            {
                new TableField() { ID = "1", Title = "", Width = 20 },
                new TableField() { ID = "2", Title = "", Width = 30 }
            };

            return Table.CreateInstance("1", "headtable", table);
        }

        /// <summary>
        /// Returns two rows, captions first and values second, matched by field IDs "1" to "5". The
        /// period is shown as the short start and end dates, and the print time is the local clock
        /// at the moment of the call.
        /// </summary>
        private List<HeadTable> BuildHeadTables()
        {
            List<HeadTable> headTables = new List<HeadTable>();
            List<ActionField> tableHeads = new List<ActionField>();
            List<ActionField> tableFields = new List<ActionField>();

            tableHeads.Add(ActionField.CreateInstance("1", WelleRex.Properties.Resources.Card_DataInfo_CardNo));
            tableHeads.Add(ActionField.CreateInstance("2", WelleRex.Properties.Resources.Card_DataInfo_FullName));
            tableHeads.Add(ActionField.CreateInstance("3", WelleRex.Properties.Resources.DateOfBirth));
            tableHeads.Add(ActionField.CreateInstance("4", WelleRex.Properties.Resources.Date));
            tableHeads.Add(ActionField.CreateInstance("5", WelleRex.Properties.Resources.Report_PrintDate));
            headTables.Add(HeadTable.CreateInstance("1", "", tableHeads));

            tableFields.Add(ActionField.CreateInstance("1", _currentUser.CardNumber));
            tableFields.Add(ActionField.CreateInstance("2", _currentUser.CompleteName));
            tableFields.Add(ActionField.CreateInstance("3", _currentUser.DateOfBirth));
            tableFields.Add(ActionField.CreateInstance("4", StartDate.ToShortDateString() + " - " + EndDate.ToShortDateString()));
            // A fixed pattern is used here, while the period above uses the current culture's
            // short date format.
            tableFields.Add(ActionField.CreateInstance("5", DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss")));
            headTables.Add(HeadTable.CreateInstance("2", "", tableFields));

            return headTables;
        }
        #endregion

        #region Charts
        /// <summary>
        /// Columns Col00 through Col24, each 5 wide and titled with its hour, form the 0 to 24 hour
        /// scale that the day graphics are drawn against.
        /// </summary>
        private static List<Table> BuildChartTables()
        {
            List<Table> chartTables = new List<Table>();
            List<TableField> chartFields = new List<TableField>();
            for (Int32 counter = 0; counter < 25; counter++)
            {
                chartFields.Add(TableField.CreateInstance("Col" + string.Format("{0:00}", counter), counter.ToString(), 5));
            }
            chartTables.Add(Table.CreateInstance("1", "chart", chartFields));
            return chartTables;
        }

        /// <summary>
        /// Turns the activity table into one graphic per calendar day. Each entry adds a segment
        /// with its start, its end and its activity kind as an integer. A day's segments are passed
        /// to Graphic.CreateInstance when the first entry of a different date is reached. dayCount
        /// numbers those graphics from "1".
        /// </summary>
        private List<Graphic> BuildGraphicTables(ARVBase.tatType[] activities, Int32 maxNbr)
        {
            String startTime, endTime;
            TimeSpan endOfDay = new TimeSpan(24, 0, 0);
            DateTime lastDate = default(DateTime);
            int dayCount = 1;
            startTime = "00:00";
            endTime = "24:00";
            List<Graphic> graphics = new List<Graphic>();
            List<GraphicField> fields = new List<GraphicField>();
            
            // Runs from 0 to maxNbr inclusive. The caller passes nbrOfItems, so the table must
            // have a valid entry at that index.
            for (int i = 0; i <= maxNbr; i++)
            {
                DateTime startDate = activities[i].time.Date;
                startTime = activities[i].time.ToShortTimeString();
                startTime = activities[i].time.ToString("HH:mm");
                if (activities[i].delta24 < endOfDay)
                {
                    // delta24 is used because we dont want to consider TimeNone between days 00:00 and 24:00
                    DateTime endDateTime = activities[i].time.Add(activities[i].delta24);
                    endTime = endDateTime.ToShortTimeString();
                    endTime = endDateTime.ToString("HH:mm");
                    // An entry starting at 22:30 with delta24 of 1:30 ends on the next date at
                    // exactly midnight. The end then reads "24:00" rather than "00:00", so the
                    // segment reaches the right edge of the chart.
                    if (endDateTime.Date > startDate && endTime == "00:00")
                        endTime = "24:00";
                }
                else
                {
                    endTime = "24:00";
                }

                // lastDate starts at default(DateTime). The second test stops an empty group from
                // being emitted for the very first entry.
                if (startDate != lastDate && lastDate > default(DateTime))
                {
                    graphics.Add(Graphic.CreateInstance(dayCount.ToString(), "chart", lastDate.ToString("dd.MM.yyyy"), fields));
                    fields = new List<GraphicField>();
                    dayCount++;
                }
                fields.Add(GraphicField.CreateInstance(startTime, endTime, (int)activities[i].wTat));

                lastDate = startDate;
            }

            return graphics;
        }
        #endregion

        #region WeekTime
        /// <summary>
        /// Column Col01 holds the activity label, Col02 the weekly total, and Col03 to Col09 the
        /// seven days from StartDate. Each day title is a localized weekday name followed by the
        /// short date.
        /// </summary>
        private Table BuildWeekTimeInfo(string tableIdent)
        {
            string colName = string.Empty;
            string colTitle = string.Empty;
            string dateIn, dateOut, dateSet;

            List<TableField> table = new List<TableField>();
            table.Add(new TableField() { Name = "Col01", Title = WelleRex.Properties.Resources.Report_Activity, Width = 13 });
            table.Add(new TableField() { Name = "Col02", Title = WelleRex.Properties.Resources.Report_Total, Width = 8 });
            for (int i = 1; i <= 7; i++)
            {
                colName = string.Format("Col{0:00}", (i + 2));
                int bday;
                dateIn = this.StartDate.AddDays(i - 1).ToShortDateString();
                // DayOfWeek converts to 0 for Sunday through 6 for Saturday, so a Monday start
                // looks up the resource key "DayOfWeek1".
                bday = Convert.ToInt32(this.StartDate.AddDays(i - 1).DayOfWeek);
                dateOut = WelleRex.Properties.Resources.ResourceManager.GetString("DayOfWeek" + bday);
                dateSet = dateOut + " " + dateIn;
                table.Add(new TableField() { Name = colName, Title = dateSet, Width = 11 });
            }

            return Table.CreateInstance("1", tableIdent, table);
        }

        /// <summary>
        /// Each row is a label, the weekly sum, and seven day values at IDs 3..9. Rows are numbered
        /// in the order added.
        /// </summary>
        private List<ActionTable> BuildWeekTimeTables(string tableIdent)
        {
            int actionCounter = 1;
            List<ActionField> actionList = new List<ActionField>();
            List<ActionTable> actionTables = new List<ActionTable>();

            // Die Wochenzeiten rechnet ARV2008 (statisch); bei EU2006/ARV1995 über dieselben Tätigkeiten.
            if (!(_arv is ARV2008))
            {
                // The week totals are read from ARV2008 static fields. For the other models a
                // temporary ARV2008 is given a copy of the first nbrOfItems entries, and
                // TestARVTimes on it produces those values. The instance itself is not read
                // afterwards.
                ARV2008 weekTimes = new ARV2008();
                Array.Copy(_arv.tatTab, weekTimes.tatTab, _arv.nbrOfItems);
                weekTimes.TestARVTimes(_arv.nbrOfItems);
            }

            #region Drivetime
            actionList.Clear();
            actionList.Add(ActionField.CreateInstance("1", WelleRex.Properties.Resources.CaptionDrive));
            // Each row takes its weekly sum and its seven daily values, index 0 to 6, from these
            // static arrays. The arrays have to be filled before this method runs.
            actionList.Add(ActionField.CreateInstance("2", ARV2008.timeDriveSum));
            for (int i = 0; i <= 6; i++)
            {
                actionList.Add(ActionField.CreateInstance((i + 3).ToString(), ARV2008.timeDrive[i]));
            }
            actionTables.Add(ActionTable.CreateInstance(actionCounter.ToString(), tableIdent, actionList));
            actionCounter++;
            #endregion

            #region Worktime
            actionList.Clear();
            actionList.Add(ActionField.CreateInstance("1", WelleRex.Properties.Resources.CaptionWork));
            actionList.Add(ActionField.CreateInstance("2", ARV2008.timeWorkSum));
            for (int i = 0; i <= 6; i++)
            {
                actionList.Add(ActionField.CreateInstance((i + 3).ToString(), ARV2008.timeWork[i]));
            }
            actionTables.Add(ActionTable.CreateInstance(actionCounter.ToString(), tableIdent, actionList));
            actionCounter++;
            #endregion

            #region ReadyTime
            actionList.Clear();
            actionList.Add(ActionField.CreateInstance("1", WelleRex.Properties.Resources.CaptionStandBy));
            actionList.Add(ActionField.CreateInstance("2", ARV2008.timeReadySum));
            for (int i = 0; i <= 6; i++)
            {
                actionList.Add(ActionField.CreateInstance((i + 3).ToString(), ARV2008.timeReady[i]));
            }
            actionTables.Add(ActionTable.CreateInstance(actionCounter.ToString(), tableIdent, actionList));
            actionCounter++;
            #endregion

            #region Restime
            actionList.Clear();
            actionList.Add(ActionField.CreateInstance("1", WelleRex.Properties.Resources.CaptionRest));
            actionList.Add(ActionField.CreateInstance("2", ARV2008.timeIdleSum));
            for (int i = 0; i <= 6; i++)
            {
                actionList.Add(ActionField.CreateInstance((i + 3).ToString(), ARV2008.timeIdle[i]));
            }
            actionTables.Add(ActionTable.CreateInstance(actionCounter.ToString(), tableIdent, actionList));
            actionList.Clear();
            actionCounter++;
            #endregion

            #region Restday
            actionList.Add(ActionField.CreateInstance("1", WelleRex.Properties.Resources.DailyRestingTime));
            actionList.Add(ActionField.CreateInstance("2", ARV2008.DailyRestingTimeSum));
            for (int i = 0; i <= 6; i++)
            {

                actionList.Add(ActionField.CreateInstance((i + 3).ToString(), ARV2008.DailyRestingTime[i]));

            }

            actionTables.Add(ActionTable.CreateInstance(actionCounter.ToString(), tableIdent, actionList));
            actionList.Clear();
            actionCounter++;
            #endregion

            #region Resweek
            actionList.Add(ActionField.CreateInstance("1", WelleRex.Properties.Resources.WeeklyRestingTime));
            // Weekly rest has only a total. The seven day cells are written as empty strings so
            // the row keeps the same nine fields as the others.
            actionList.Add(ActionField.CreateInstance("2", ARV2008.WeeklyRestingTime));
            for (int i = 1; i <= 7; i++)
            {
                actionList.Add(ActionField.CreateInstance((i + 2).ToString(), ""));
            }
            actionTables.Add(ActionTable.CreateInstance(actionCounter.ToString(), tableIdent, actionList));
            actionList.Clear();
            actionCounter++;
            #endregion

            #region Workday
            actionList.Add(ActionField.CreateInstance("1", WelleRex.Properties.Resources.WeeklyWorkingTime));
            // The weekly working time goes in the total column, and the day cells show
            // DailyWorkingTime for each of the seven days.
            actionList.Add(ActionField.CreateInstance("2", ARV2008.WeeklyWorkingTime))    ;
            for (int i = 0; i <= 6; i++)
            {
                actionList.Add(ActionField.CreateInstance((i + 3).ToString(), ARV2008.DailyWorkingTime[i]));
            }
            actionTables.Add(ActionTable.CreateInstance(actionCounter.ToString(), tableIdent, actionList));
            #endregion

            return actionTables;
        }
        #endregion

        #region ARVResult
        /// <summary>
        /// Layout "2" for the rule-check results: test name, outcome, date and detail, with widths
        /// 65, 15, 11 and 8.
        /// </summary>
        private Table BuildArvResultInfo(String tableIdent)
        {
            string colName = string.Empty;
            string colTitle = string.Empty;
            string dateOut, dateSet;

            List<TableField> table = new List<TableField>();
            table.Add(new TableField() { Name = "Col01", Title = WelleRex.Properties.Resources.ARV_RealisedTest, Width = 65 });
            table.Add(new TableField() { Name = "Col02", Title = WelleRex.Properties.Resources.ARV_TestResult, Width = 15 });
            table.Add(new TableField() { Name = "Col03", Title = WelleRex.Properties.Resources.At, Width = 11 });
            table.Add(new TableField() { Name = "Col04", Title = WelleRex.Properties.Resources.Detail, Width = 8 });
            
            return Table.CreateInstance("2", tableIdent, table);
        }

        /// <summary>
        /// The day totals are computed first, then TestARVTimes fills _arv.result before the
        /// model-specific builders read it. A TimeModelID other than 1, 2 or 3 returns an empty list.
        /// </summary>
        private List<ActionTable> BuildArvResultTables(String tableName)
        {
            List<ActionTable> actionTables = new List<ActionTable>();
            _arv.CalcWeekAndTestARVTimes(_arv.nbrOfItems);
            switch (this.TimeModelID)
            {
                case 1:
                    actionTables = CreateARV2008Data();
                    break;
                case 2:
                    actionTables = CreateEU2006Data();
                    break;
                case 3:
                    actionTables = CreateARV1995Data();
                    break;
            }
            return actionTables;
        }

        /// <summary>
        /// One row for each of the first nbrOfArvResult entries in _arv.result. Each row holds the
        /// localized test name, the outcome text, the date and the stored detail value. This
        /// variant knows seven test kinds and labels any other as "?".
        /// </summary>
        private List<ActionTable> CreateARV1995Data()
        {
            List<ActionTable> actionTables = new List<ActionTable>();
            List<ActionField> actionList = new List<ActionField>();
            // Row "1" is an empty row of four fields. The results follow as rows "2" onward,
            // because each is numbered i + 2.
            actionList.AddRange(CreateBlankFields(4));
            actionTables.Add(ActionTable.CreateInstance("1", "result", actionList));
            actionList.Clear();

            for (int i = 0; i < _arv.nbrOfArvResult; i++)
            {
                string testName;
                switch (_arv.result[i].testArt)
                {
                    case ARVBase.TestType.lenkZeitTag10:
                        testName = WelleRex.Properties.Resources.ARV1995_DriveTimeDay10;
                        break;
                    case ARVBase.TestType.lenkZeitTag2x9:
                        testName = WelleRex.Properties.Resources.ARV1995_DriveTimeDay2x9;
                        break;
                    case ARVBase.TestType.arbeitsZeitWoche:
                        testName = WelleRex.Properties.Resources.ARV1995_WorkTimeWeek;
                        break;
                    case ARVBase.TestType.lenkZeitPause:
                        testName = WelleRex.Properties.Resources.ARV1995_DriveTimeRest;
                        break;
                    case ARVBase.TestType.arbeitsPausen:
                        testName = WelleRex.Properties.Resources.ARV1995_WorkTimeRest;
                        break;
                    case ARVBase.TestType.ruheZeitTag9:
                        testName = WelleRex.Properties.Resources.ARV1995_RestTimeDay9;
                        break;
                    case ARVBase.TestType.ruheZeitTag3x11:
                        testName = WelleRex.Properties.Resources.ARV1995_RestTimeDay3x11;
                        break;
                    default:
                        testName = "?";
                        break;
                }
                actionList.Add(new ActionField() { ID = "1", Value = testName });
                actionList.Add(new ActionField() { ID = "2", Value = GetTestResultText(_arv.result[i].result) });
                string dateOut = string.Empty;
                // A result with no date keeps the default DateTime, and its date cell is left as
                // an empty string.
                if (_arv.result[i].datum != default(DateTime))
                {
                    dateOut = _arv.result[i].datum.ToShortDateString();
                }
                actionList.Add(new ActionField() { ID = "3", Value = dateOut });
                actionList.Add(new ActionField() { ID = "4", Value = _arv.result[i].wert });
                actionTables.Add(ActionTable.CreateInstance((i + 2).ToString(), "result", actionList));
                actionList.Clear();
            }

            return actionTables;
        }

        /// <summary>
        /// As in CreateARV1995Data, result rows use IDs 1..4 and are numbered from "2", after the
        /// blank row.
        /// </summary>
        private List<ActionTable> CreateARV2008Data()
        {
            List<ActionTable> actionTables = new List<ActionTable>();
            List<ActionField> actionList = new List<ActionField>();
            actionList.AddRange(CreateBlankFields(4));
            actionTables.Add(ActionTable.CreateInstance("1", "result", actionList));
            actionList.Clear();

            for (int i = 0; i < _arv.nbrOfArvResult; i++)
            {
                string testName;
                switch (_arv.result[i].testArt)
                {
                    case ARVBase.TestType.lenkZeitTag10:
                        testName = WelleRex.Properties.Resources.ARV2011_DriveTimeDay10;
                        break;
                    case ARVBase.TestType.lenkZeitTag2x9:
                        testName = WelleRex.Properties.Resources.ARV2011_DriveTimeDay2x9;
                        break;
                    case ARVBase.TestType.arbeitsZeitWoche:
                        testName = WelleRex.Properties.Resources.ARV2011_WorkTimeWeek;
                        break;
                    case ARVBase.TestType.lenkZeitPause:
                        testName = WelleRex.Properties.Resources.ARV2011_DriveTimeRest;
                        break;
                    case ARVBase.TestType.arbeitsPausen:
                        testName = WelleRex.Properties.Resources.ARV2011_WorkTimeRest;
                        break;
                    case ARVBase.TestType.arbeitsPausen9:
                        testName = WelleRex.Properties.Resources.ARV2011_WorkTimeRest45;
                        break;
                    case ARVBase.TestType.ruheZeitTag9:
                        testName = WelleRex.Properties.Resources.ARV2011_RestTimeDay9;
                        break;
                    case ARVBase.TestType.ruheZeitTag3x11:
                        testName = WelleRex.Properties.Resources.ARV2011_RestTimeDay3x11;
                        break;
                    case ARVBase.TestType.lenkZeitWoche:
                        testName = WelleRex.Properties.Resources.ARV2011_DriveTimeWeek;
                        break;
                    case ARVBase.TestType.az26WochenSchnitt:
                        testName = WelleRex.Properties.Resources.ARV2011_WorkTime26Week;
                        break;
                    default:
                        testName = "?";
                        break;
                }
                actionList.Add(new ActionField() { ID = "1", Value = testName });
                actionList.Add(new ActionField() { ID = "2", Value = GetTestResultText(_arv.result[i].result) });
                // Unlike the 1995 variant, a missing date leaves this cell null rather than an
                // empty string.
                string dateOut = null;
                if (_arv.result[i].datum != default(DateTime))
                {
                    dateOut = _arv.result[i].datum.ToShortDateString();
                }
                actionList.Add(new ActionField() { ID = "3", Value = dateOut });
                actionList.Add(new ActionField() { ID = "4", Value = _arv.result[i].wert });
                actionTables.Add(ActionTable.CreateInstance((i + 2).ToString(), "result", actionList));
                actionList.Clear();
            }

            return actionTables;
        }

        /// <summary>
        /// Same row layout as the other models, with EU2006 labels. There is no default case, so
        /// any kind without a label here, az26WochenSchnitt included, leaves testName null instead
        /// of "?".
        /// </summary>
        private List<ActionTable> CreateEU2006Data()
        {
            List<ActionTable> actionTables = new List<ActionTable>();
            List<ActionField> actionList = new List<ActionField>();
            actionList.AddRange(CreateBlankFields(4));
            actionTables.Add(ActionTable.CreateInstance("1", "result", actionList));
            actionList.Clear();

            for (int i = 0; i < _arv.nbrOfArvResult; i++)
            {
                string testName = null;
                switch (_arv.result[i].testArt)
                {
                    case ARVBase.TestType.lenkZeitTag10:
                        testName = WelleRex.Properties.Resources.EU2006_DriveTimeDay10;
                        break;
                    case ARVBase.TestType.lenkZeitTag2x9:
                        testName = WelleRex.Properties.Resources.EU2006_DriveTimeDay2x9;
                        break;
                    case ARVBase.TestType.arbeitsZeitWoche:
                        testName = WelleRex.Properties.Resources.EU2006_WorkTimeWeek;
                        break;
                    case ARVBase.TestType.lenkZeitPause:
                        testName = WelleRex.Properties.Resources.EU2006_DriveTimeRest;
                        break;
                    case ARVBase.TestType.arbeitsPausen:
                        testName = WelleRex.Properties.Resources.EU2006_WorkTimeRest;
                        break;
                    case ARVBase.TestType.arbeitsPausen9:
                        testName = WelleRex.Properties.Resources.EU2006_WorkTimeRest45;
                        break;
                    case ARVBase.TestType.ruheZeitTag9:
                        testName = WelleRex.Properties.Resources.EU2006_RestTimeDay9;
                        break;
                    case ARVBase.TestType.ruheZeitTag3x11:
                        testName = WelleRex.Properties.Resources.EU2006_RestTimeDay3x11;
                        break;
                    case ARVBase.TestType.lenkZeitWoche:
                        testName = WelleRex.Properties.Resources.EU2006_DriveTimeWeek;
                        break;
                }
                actionList.Add(new ActionField() { ID = "1", Value = testName });
                actionList.Add(new ActionField() { ID = "2", Value = GetTestResultText(_arv.result[i].result) });
                string dateOut = null;
                if (_arv.result[i].datum != default(DateTime))
                {
                    dateOut = _arv.result[i].datum.ToShortDateString();
                }
                actionList.Add(new ActionField() { ID = "3", Value = dateOut });
                actionList.Add(new ActionField() { ID = "4", Value = _arv.result[i].wert });
                actionTables.Add(ActionTable.CreateInstance((i + 2).ToString(), "result", actionList));
                actionList.Clear();
            }

            return actionTables;
        }
        #endregion

        #region ChangesData
        /// <summary>
        /// Layout "3" for the edits section. The widths 12.5 + 12.5 + 12.5 + 17.5 + 45 add up to
        /// 100.
        /// </summary>
        private Table BuildChangesDataInfo(string tableIdent)
        {
            string colName = string.Empty;
            string dateIn, dateOut, dateSet;

            List<TableField> table = new List<TableField>();
            table.Add(new TableField() { Name = "Col01", Title = WelleRex.Properties.Resources.Date, Width = 12.5 });
            table.Add(new TableField() { Name = "Col02", Title = WelleRex.Properties.Resources.Activity + " " + WelleRex.Properties.Resources.Before, Width = 12.5 });
            table.Add(new TableField() { Name = "Col03", Title = WelleRex.Properties.Resources.Activity + " " + WelleRex.Properties.Resources.Validated, Width = 12.5 });
            table.Add(new TableField() { Name = "Col04", Title = WelleRex.Properties.Resources.LastMod, Width = 17.5 });
            table.Add(new TableField() { Name = "Col05", Title = WelleRex.Properties.Resources.Comment, Width = 45 });

            return Table.CreateInstance("3", tableIdent, table);
        }

        /// <summary>
        /// Reloads the activities from storage in UTC with all three load flags false, rather than
        /// reading _arv. It lists only the entries whose CopyState is 1 or 2, each with its date,
        /// earlier and current activity names, last change time and comment.
        /// </summary>
        private List<ActionTable> BuildChangesDataTables()
        {
            TimeSpan endOfDay = new TimeSpan(24, 0, 0);
            int itemCounter = _arv.nbrOfItems;
            int temp;
            _arv.CalcDeltaTime(itemCounter);

            List<ActionTable> actionTables = new List<ActionTable>();
            List<ActionField> actionList = new List<ActionField>();
            actionList.AddRange(CreateBlankFields(5));
            actionTables.Add(ActionTable.CreateInstance("1", "changes", actionList));
            actionList.Clear();
            ActivityCollection activities = Activity.LoadActivities(_currentUser.ID, Base.ReportTime.UTC, StartDate, EndDate, false, false, false);
            int counter = 1;
            foreach (Activity activity in activities)
            {
                // This uses the same two copy states that set _hasChanges. However, _hasChanges
                // was taken from _arv.tatTab, and these rows come from the separate load above.
                if (activity.CopyState == 1 || activity.CopyState == 2)
                {
                    actionList.Clear();
                    actionList.Add(ActionField.CreateInstance("1", activity.Zeit.ToString("dd.MM.yyyy")));
                    // State 1 still carries its original kind in TatArtOrgin, so it is shown.
                    // State 2 is the one marked ° (new) in the raw grid, and it shows "-" as the
                    // earlier activity.
                    if (activity.CopyState == 1)
                    {
                        actionList.Add(ActionField.CreateInstance("2", GetActivityName(activity.TatArtOrgin)));
                    }
                    else if (activity.CopyState == 2)
                    {
                        actionList.Add(ActionField.CreateInstance("2", "-"));
                    }
                    actionList.Add(ActionField.CreateInstance("3", GetActivityName(activity.TatArt)));
                    actionList.Add(ActionField.CreateInstance("4", activity.LastModified.ToString("dd.MM.yyyy HH:mm")));
                    actionList.Add(ActionField.CreateInstance("5", activity.Comment));
                    actionTables.Add(ActionTable.CreateInstance((counter++).ToString(), "changes", actionList));
                }
            }
            actionList.Clear();
            return actionTables;
        }
        #endregion

        #region ConflictsData
        /// <summary>
        /// Layout "4". The detailed form has five columns (12.5 + 7.5 + 7.5 + 17.5 + 55 = 100). The
        /// summary form has date and special day only (12.5 + 87.5 = 100).
        /// </summary>
        private Table BuildConflictsDataInfo(string tableIdent)
        {
            string colName = string.Empty;
            string dateIn, dateOut, dateSet;

            List<TableField> table = new List<TableField>();
            table.Add(new TableField() { Name = "Col01", Title = WelleRex.Properties.Resources.Date, Width = 12.5 });
            if (_isDetailedConflictReport)
            {
                table.Add(new TableField() { Name = "Col02", Title = WelleRex.Properties.Resources.From, Width = 7.5 });
                table.Add(new TableField() { Name = "Col03", Title = WelleRex.Properties.Resources.To, Width = 7.5 });
                table.Add(new TableField() { Name = "Col04", Title = WelleRex.Properties.Resources.Activity, Width = 17.5 });
                table.Add(new TableField() { Name = "Col05", Title = WelleRex.Properties.Resources.SpecialDay, Width = 55 });
            }
            else
            {
                table.Add(new TableField() { Name = "Col02", Title = WelleRex.Properties.Resources.SpecialDay, Width = 87.5 });
            }

            return Table.CreateInstance("4", tableIdent, table);
        }

        /// <summary>
        /// The blank first row gets five or two fields to match the column count chosen in
        /// BuildConflictsDataInfo. The conflict rows then follow in the date order that
        /// CheckForConflicts left in the list.
        /// </summary>
        private List<ActionTable> BuildConflictsDataTables()
        {
            TimeSpan endOfDay = new TimeSpan(24, 0, 0);
            int itemCounter = _arv.nbrOfItems;
            _arv.CalcDeltaTime(itemCounter);

            List<ActionTable> actionTables = new List<ActionTable>();
            List<ActionField> actionList = new List<ActionField>();
            if (_isDetailedConflictReport)
            {
                actionList.AddRange(CreateBlankFields(5));
            }
            else
            {
                actionList.AddRange(CreateBlankFields(2));
            }
            actionTables.Add(ActionTable.CreateInstance("1", "conflicts", actionList));
            actionList.Clear();
            int counter = 1;
            foreach (Conflict conflict in conflicts)
            {
                actionList.Clear();
                actionList.Add(ActionField.CreateInstance("1", conflict.Date));
                if (_isDetailedConflictReport)
                {
                    actionList.Add(ActionField.CreateInstance("2", conflict.From));
                    actionList.Add(ActionField.CreateInstance("3", conflict.To));
                    actionList.Add(ActionField.CreateInstance("4", conflict.CurrentActivity));
                    actionList.Add(ActionField.CreateInstance("5", conflict.CurrentSpecialDay));
                }
                else
                {
                    actionList.Add(ActionField.CreateInstance("2", conflict.CurrentSpecialDay));
                }
                actionTables.Add(ActionTable.CreateInstance((counter++).ToString(), "conflicts", actionList));
            }
            actionList.Clear();
            return actionTables;
        }

        /// <summary>
        /// Returns with no conflicts unless Base.IsPro is true. Activities are
        /// sorted by time because each one's duration is taken from the gap to the next.
        /// </summary>
        public void CheckForConflicts(Boolean isDetailedReport)
        {
            if (!this.IsPro) 
                return;
            // The conflict check uses its own UTC load with all flags false, independent of the
            // time basis the report was built with.
            ActivityCollection activities = Activity.LoadActivities(_currentUser.ID, Base.ReportTime.UTC, StartDate, EndDate, false, false, false);

            List<Activity> sortedActivities = new List<Activity>();
            foreach (Activity a in activities)
            {
                sortedActivities.Add(a);
            }

            // List.Sort is not stable, so activities sharing the same timestamp may come out in
            // any order. Their durations then depend on that order.
            sortedActivities.Sort(delegate(Activity x, Activity y)
            {
                return DateTime.Compare(x.Zeit, y.Zeit);
            });

            // Calculate the duration of the activity
            for (int index = 0; index < sortedActivities.Count; index++)
            {
                // The last activity runs to midnight at the end of its own day. An entry at 21:15
                // on the last day gets a Delta of 2:45.
                if (index + 1 >= sortedActivities.Count)
                {
                    Activity dmyActivity = new Activity() { Zeit = sortedActivities[index].Zeit.Date.AddDays(1) };
                    sortedActivities[index].Delta = dmyActivity.Zeit.Subtract(sortedActivities[index].Zeit);
                }
                else if (sortedActivities[index].Zeit.Date != sortedActivities[index + 1].Zeit.Date)
                {
                    // An activity followed by one on a later date is also cut at its own midnight.
                    // An entry at 23:00 followed by one at 01:00 the next day gets 1:00, not 2:00.
                    Activity dmyActivity = new Activity() { Zeit = sortedActivities[index].Zeit.Date.AddDays(1) };

                    sortedActivities[index].Delta = dmyActivity.Zeit.Subtract(sortedActivities[index].Zeit);
                }
                else
                {
                    // Within one day the duration is the gap to the next entry. 08:00 followed by
                    // 10:30 gives 2:30.
                    sortedActivities[index].Delta = sortedActivities[index + 1].Zeit.Subtract(sortedActivities[index].Zeit);
                }
            }

            // Every special day is compared with every activity, so the work grows with the
            // product of the two counts. Each overlap found becomes one conflict.
            List<SpecialDay> specialDays = SpecialDay.Load(_currentUser.ID);
            int num = 1;
            bool flag = false;
            foreach (SpecialDay day in specialDays)
            {
                foreach (Activity activity in sortedActivities)
                {
                    // The special day's span joins each date with its time of day. For a day that
                    // is not full, the end is EndDate plus EndTime.
                    var specialDayDateRange = new DateRange
                    {
                        From = day.StartDate + day.StartTime,
                        To = day.EndDate + day.EndTime
                    };

                    // A full special day runs to midnight after its end date. Only the end is
                    // moved, and the start still includes StartTime.
                    if (day.IsFullDay)
                        specialDayDateRange.To = day.EndDate.AddDays(1);

                    var activityDateRange = new DateRange
                    {
                        From = activity.Zeit,
                    };
                    // The Delta values set above decide this end. An activity whose Delta is zero
                    // gives an empty span, and no conflict is recorded for it.
                    activityDateRange.To = activity.Zeit.Add(activity.Delta);
                    
                    var resultRange = this.GetIntersectionRange(specialDayDateRange, activityDateRange);
                    if (resultRange == null)
                        continue;
                    Conflict conflict;
                    conflict = new Conflict();

                    // The conflict is dated by where the overlap starts. An activity from 23:00
                    // with one hour runs only to midnight, so the overlap never crosses into the
                    // next date.
                    conflict.Date = resultRange.From.ToString("dd.MM.yyyy");
                    conflict.From = resultRange.From.ToString("HH:mm");
                    conflict.To = resultRange.To.ToString("HH:mm");
                    // An overlap that ends at midnight formats as "00:00" and is shown as "24:00",
                    // the same rule the day graphics use.
                    if (conflict.To == "00:00") conflict.To = "24:00";
                    conflict.CurrentActivity = activity.TatArt.ToString();
                    conflict.CurrentSpecialDay = day.Comment;

                    // Conflicts are appended to the list, which this method does not clear first.
                    // Each call adds to what earlier calls found.
                    this.conflicts.Add(conflict);
                    num++;
                    flag = !flag;
                }
            }
            // The summary mode keeps one conflict per calendar date. It takes the first
            // special-day comment met for that date, and the order of that search is special days
            // on the outside, activities inside. Five overlaps spread over two dates become two
            // rows.
            if (!isDetailedReport)
            {
                Dictionary<DateTime, Conflict> list = new Dictionary<DateTime, Conflict>();
                foreach (Conflict conflict2 in this.conflicts)
                {
                    // The text was produced with the same "dd.MM.yyyy" pattern, and the periods in
                    // that pattern are literal characters. Parsing it back with the invariant
                    // culture therefore returns the same date.
                    DateTime key = DateTime.ParseExact(conflict2.Date, "dd.MM.yyyy", CultureInfo.InvariantCulture);
                    if (!list.ContainsKey(key))
                    {
                        Conflict conflict3;
                        conflict3 = new Conflict();
                        conflict3.Date = key.ToString("dd.MM.yyyy");
                        conflict3.CurrentSpecialDay = conflict2.CurrentSpecialDay;
                        list.Add(key, conflict3);
                    }
                }
                // The detailed entries are replaced by the per-date summaries before the final
                // sort.
                this.conflicts.Clear();
                foreach (DateTime time2 in list.Keys)
                {
                    this.conflicts.Add(list[time2]);
                }
            }
            // Sorts by the parsed date only. Conflicts on the same date have no defined order
            // among themselves, because List.Sort is not stable.
            this.conflicts.Sort(delegate(Conflict x, Conflict y)
            {
                return DateTime.ParseExact(x.Date, "dd.MM.yyyy", CultureInfo.InvariantCulture)
                    .CompareTo(DateTime.ParseExact(y.Date, "dd.MM.yyyy", CultureInfo.InvariantCulture));
            });
        }

        /// <summary>
        /// The overlap starts at the later of the two starts and ends at the earlier of the two
        /// ends. A special day from 08:00 to 12:00 and an activity from 11:00 to 13:00 give 11:00
        /// to 12:00.
        /// </summary>
        private DateRange GetIntersectionRange(DateRange range1, DateRange range2)
        {
            DateRange range = new DateRange();
            range.From = range1.From < range2.From ? range2.From : range1.From;
            range.To = range1.To < range2.To ? range1.To : range2.To;

            // An empty result, or spans that only touch (one ends at 12:00 where the other
            // starts), return null. Callers skip such cases.
            if (range.From >= range.To)
                range = null;

            return range;
        }
        #endregion

        #region RawData
        /// <summary>
        /// Layout "5": seven day columns, each 14.2 wide, titled like the week-time columns by
        /// weekday name and short date from StartDate onward.
        /// </summary>
        private Table BuildRawDataInfo(string tableIdent)
        {
            string colName = string.Empty;
            string dateIn, dateOut, dateSet;

            List<TableField> table = new List<TableField>();
            for (int i = 1; i <= 7; i++)
            {
                colName = string.Format("Col{0:00}", i);
                int bday;
                dateIn = this.StartDate.AddDays(i - 1).ToShortDateString();
                bday = Convert.ToInt32(this.StartDate.AddDays(i - 1).DayOfWeek);
                dateOut = WelleRex.Properties.Resources.ResourceManager.GetString("DayOfWeek" + bday);
                dateSet = dateOut + " " + dateIn;
                table.Add(new TableField() { Name = colName, Title = dateSet, Width = 14.2 });
            }
            return Table.CreateInstance("5", tableIdent, table);
        }

        /// <summary>
        /// Lays the activity entries out in a grid with one column per weekday and one row per
        /// entry within that day. Each cell shows the start time, the duration, the activity code
        /// and an edit mark. The grid is built in _weekTat2Tab, emitted as rows "2" onward after a
        /// blank row "1", and then cleared.
        /// </summary>
        private List<ActionTable> BuildRawDataTables()
        {
            String startTime, endTime;
            TimeSpan endOfDay = new TimeSpan(24, 0, 0);
            int counter, item, actionCounter;
            int itemCounter = _arv.nbrOfItems;
            _arv.CalcDeltaTime(itemCounter);

            List<ActionTable> rawDataTables = new List<ActionTable>();
            List<ActionField> actionList = new List<ActionField>();
            actionList.AddRange(CreateBlankFields(7));
            rawDataTables.Add(ActionTable.CreateInstance("1", "rawData", actionList));
            actionList.Clear();

            try
            {
                // Every line gets a fresh eight-slot array. The array is allocated only for time
                // models 1 to 3, and other model IDs leave item unset.
                for (counter = 0; counter <= maxDItems; counter++)
                {
                    _weekTat2Tab[counter] = new weekTat2Type();
                    switch (this.TimeModelID)
                    {
                        case 1:
                            _weekTat2Tab[counter].item = new ARVBase.tatType[8];
                            break;
                        case 2:
                            _weekTat2Tab[counter].item = new ARVBase.tatType[8];
                            break;
                        case 3:
                            _weekTat2Tab[counter].item = new ARVBase.tatType[8];
                            break;
                    }
                }

                // maxItems starts at 2, so at least two grid rows are emitted even when every
                // weekday has fewer entries.
                int bday = 1, lineCounter = 0, maxItems = 2;
                for (counter = 1; counter <= 7; counter++)
                {
                    lineCounter = 0;
                    for (item = 0; item < itemCounter; item++)
                    {
                        // Sunday's DayOfWeek value is 0, and it is moved to 7 so that the columns
                        // run from Monday (1) to Sunday (7). Placement follows the weekday, not
                        // the offset from StartDate.
                        bday = Convert.ToInt32(_arv.tatTab[item].time.DayOfWeek);
                        if (bday == 0)
                        {
                            bday = 7;
                        }
                        if (bday == counter)
                        {
                            // lineCounter restarts for each weekday, so row n holds the n-th entry
                            // of every day. The count is limited by the 1001 lines in
                            // _weekTat2Tab.
                            _weekTat2Tab[lineCounter].item[counter] = _arv.tatTab[item];
                            lineCounter++;
                            if (maxItems < lineCounter)
                            {
                                maxItems = lineCounter;
                            }
                        }
                    }
                }
                // maxItems is the largest number of entries on any one weekday, so shorter days
                // leave later cells with default entries.
                for (counter = 0; counter < maxItems; counter++)
                {
                    for (bday = 1; bday <= 7; bday++)
                    {
                        string colName = string.Format("col{0,1}", bday);
                        // ToShortTimeString follows the current culture, so the start's format can
                        // differ between machines, while the duration below is always hh:mm.
                        startTime = _weekTat2Tab[counter].item[bday].time.ToShortTimeString();
                        if (_weekTat2Tab[counter].item[bday].delta24 < endOfDay)
                        {
                            // delta24 is used because we dont want to consider TimeNone between days 00:00 and 24:00
                            endTime = _weekTat2Tab[counter].item[bday].delta24.ToString();
                            // A TimeSpan under one day prints as "hh:mm:ss", and the first five
                            // characters keep "hh:mm". For example, 2:15 prints as "02:15:00" and
                            // becomes "02:15".
                            endTime = endTime.Substring(0, 5);
                        }
                        else
                        {
                            endTime = "24:00";
                        }
                        // With both parts in place, a cell reads like "06:30+02:15" followed by a
                        // space and the activity code. An entry that lasts to the end of the day
                        // shows "+24:00".
                        startTime = startTime + "+" + endTime;
                        startTime = startTime + " " + GetActivityCode(_weekTat2Tab[counter].item[bday].wTat);
                        if (counter > 0)
                        {
                            if (_weekTat2Tab[counter].item[bday].time.Hour == 0 && _weekTat2Tab[counter].item[bday].time.Minute == 0) // the time information is stamped under last day -> delete in order to
                            {
                                startTime = ""; // print it under the correct day (which is more exact)  
                            }
                        }
                        // These suffixes match the legend built in BuildSectionInfo: * for copy
                        // state 1 and ° for copy state 2.
                        if (_weekTat2Tab[counter].item[bday].StateOfCopy == 1)
                        {
                            startTime += "*";
                        }
                        else if (_weekTat2Tab[counter].item[bday].StateOfCopy == 2)
                        {
                            startTime += "°";
                        }
                        actionList.Add(ActionField.CreateInstance(bday.ToString(), startTime));
                    }
                    rawDataTables.Add(ActionTable.CreateInstance((counter + 2).ToString(), "rawData", actionList));
                    actionList.Clear();
                }
            }
            finally
            {
                // Runs even when building fails partway. It resets every line to its default, so
                // the public buffer keeps no entries from this report.
                if (_weekTat2Tab != null)
                {
                    Array.Clear(_weekTat2Tab, 0, _weekTat2Tab.Length);
                }
            }

            return rawDataTables;
        }
        #endregion
    }
}
