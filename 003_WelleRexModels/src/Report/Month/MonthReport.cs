/*
 * Builds the data for a one-user activity report over a date range, normally a month, and hands it
 * out as one XmlStore. The constructor loads the user's activities once and makes an ARV instance
 * over the whole range. Each property then rebuilds its part on every read: header texts, section
 * titles, a head table with the user's card data, a 25-column chart layout with one graphic row
 * per day, and weekly and monthly time tables. For the weekly tables, the range is split in
 * _weekParam into calendar weeks ending on Sunday; each week gets a fresh ARV over a date subset
 * of the shared activities, and the weekly totals are summed into the month rows. Reading XmlStore
 * reads every other property, so that one read yields the complete report.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Linq;
using WelleRex.Models.ARV;
using WelleRex.Models.Report.ReportModel;

#endregion

namespace WelleRex.Models.Report.Month
{
    public class MonthReport : BaseReport
    {
        /// <summary>
        /// One slot per calendar week of the range. Six slots are enough for a month: a 31-day
        /// month starting on a Sunday splits into 1+7+7+7+7+2 days. BuildTimeTables fills the array
        /// again on every call.
        /// </summary>
        private weekParamType[] _weekParam = new weekParamType[6];
        /// <summary>
        /// Only a default; the constructor always overwrites it with its argument before the
        /// activities are loaded.
        /// </summary>
        private Base.ReportTime _reportTime = Base.ReportTime.UTC;
        /// <summary>
        /// Set once by the constructor. The whole-range ARV and every weekly ARV in BuildTimeTables
        /// draw from this same collection.
        /// </summary>
        private ActivityCollection _activities = null;

        public MonthReport(User user, DateTime startDate, DateTime endDate, int timeModelID, Base.ReportTime reportTime)
        {
            // set all member variables
            _currentUser = user;
            // A null user is replaced by an empty User, so _currentUser.ID and the head-table
            // values below can be read without null checks.
            if (user == null)
            {
                _currentUser = new User();
            }
            StartDate = startDate;
            EndDate = endDate;
            TimeModelID = timeModelID;
            _reportTime = reportTime;
            // Loads the activities once for the whole range. The weekly tables later filter this
            // collection by date instead of loading again.
            _activities = Activity.LoadActivities(_currentUser.ID, _reportTime, StartDate, EndDate, true, true, true);
            // This ARV spans the whole range and is used only by GraphicTables; BuildTimeTables
            // builds a separate ARV for each week.
            _arv = CreateARVInstance(timeModelID, _activities);
            // ProgramName must be static, because the static BuildMainText reads it, so every
            // instance shares the value set here.
            ProgramName = WelleRex.Properties.Resources.ProgramName;
        }

        ~MonthReport()
        {
            // Only drops the reference to the whole-range ARV when the object is finalized.
            _arv = null;
        }

        #region .. Properties ..

        public int TimeModelID { get; private set; }
        public DateTime StartDate { get; private set; }
        public DateTime EndDate { get; private set; }

        /// <summary>
        /// Like the other report properties, this one builds a new object on every read and caches
        /// nothing, so one read of XmlStore builds each part once.
        /// </summary>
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
                return BuildSectionInfo();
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
                return BuildHeadTables();
            }
        }

        public List<Table> ChartTables 
        {
            get
            {
                return BuildChartTables();
            }
        }

        public List<Graphic> GraphicTables
        {
            get
            {
                // nbrOfItems is passed on as the last index that BuildGraphicTables visits, so
                // that loop reads maxNbr + 1 entries of tatTab.
                int maxNbr = _arv.nbrOfItems;

                // Runs on the shared whole-range ARV on every read of this property, before tatTab
                // is turned into chart rows.
                _arv.CalcDeltaTime(maxNbr);

                return BuildGraphicTables(_arv.tatTab, maxNbr);
            }
        }

        public List<Table> ActionInfos
        {
            get
            {
                // Column layouts for the two action sections: the month table with id "1", then
                // the week table with id "2".
                return new List<Table> { BuildMonthTimeInfo("monthAction"), BuildWeekTimeInfo("weekAction") };
            }
        }

        public List<ActionTable> ActionTables
        {
            get
            {
                List<ActionTable> actionTables = new List<ActionTable>();
                // The week rows come first, followed by the four month-total rows.
                actionTables.AddRange(BuildTimeTables("weekAction", "monthAction"));
                return actionTables;
            }
        }
        
        public XmlStore XmlStore
        {
            get
            {
                // Reads every section property once, in this order. Most of the ARV work happens
                // in GraphicTables and ActionTables.
                return XmlStore.CreateInstance(PdfInfo, this.MainText, this.PicTable, this.ColorTable, this.SectionInfo, this.HeadTableInfo, this.HeadTables, this.ChartTables, this.GraphicTables, this.ActionInfos, this.ActionTables);
            }
        }

        #endregion


        #region .. Helpers ..

        private static MainTextTable BuildMainText()
        {
            List<MainTextField> mainTextFields;
            List<MainTextField> list = new List<MainTextField>();
            list.Add(new MainTextField { Name = "ProducName", Value = ProgramName, Size = 16, LeftPos = 0 });
            // TrimEnd removes only trailing periods from the resource text.
            list.Add(new MainTextField { Name = "ReportName", Value = Properties.Resources.ReportMonth.TrimEnd('.'), Size = 16, LeftPos = 300 });
            list.Add(new MainTextField { Name = "Page", Value = Properties.Resources.Report_Page, Size = 10, LeftPos = 450 });
            list.Add(new MainTextField { Name = "ReportType", Value = "2", Size = 0, LeftPos = 0 });
            mainTextFields = list;
            return MainTextTable.CreateInstance("MainText", mainTextFields);
        }

        private SectionInfo BuildSectionInfo()
        {
            SectionInfo sectionInfo = new SectionInfo("SectionInfo");

            // The section keys match the table identifiers used by the other builders
            // ("headtable", "chart", "monthAction", "weekAction"). Only the head-table section
            // gets a second text.
            SectionInfoField sectionInfoField = SectionInfoField.CreateInstance("headtable", ProgramName, 14, Properties.Resources.Report_Info, 11);
            sectionInfo.SectionInfoFields.Add(sectionInfoField);
            sectionInfoField = SectionInfoField.CreateInstance("chart", Properties.Resources.Report_MonthGraphics, 14, string.Empty, 11);
            sectionInfo.SectionInfoFields.Add(sectionInfoField);
            sectionInfoField = SectionInfoField.CreateInstance("monthAction", Properties.Resources.Report_MonthTimes, 14, string.Empty, 11);
            sectionInfo.SectionInfoFields.Add(sectionInfoField);
            sectionInfoField = SectionInfoField.CreateInstance("weekAction", Properties.Resources.Report_WeekTimes, 14, string.Empty, 11);
            sectionInfo.SectionInfoFields.Add(sectionInfoField);
            return sectionInfo;
        }

        private static Table BuildHeadTableInfo()
        {
            List<TableField> tableFields = new List<TableField> {
                new TableField { ID = "1", Title = string.Empty, Width = 20d },
                new TableField { ID = "2", Title = string.Empty, Width = 30d }
            };
            // Two columns, 20 and 30 wide, laid out for the label table and the value table built
            // by BuildHeadTables.
            return Table.CreateInstance("1", "headtable", tableFields);
        }

        private List<HeadTable> BuildHeadTables()
        {
            List<HeadTable> headTables = new List<HeadTable>();
            List<ActionField> actionFields1 = new List<ActionField>();
            List<ActionField> actionFields2 = new List<ActionField>();

            // Table "1" holds the labels and table "2" the values; field ids 1 to 5 pair each
            // label with its value.
            actionFields1.Add(ActionField.CreateInstance("1", Properties.Resources.Card_DataInfo_CardNo));
            actionFields1.Add(ActionField.CreateInstance("2", Properties.Resources.Card_DataInfo_FullName));
            actionFields1.Add(ActionField.CreateInstance("3", Properties.Resources.DateOfBirth));
            actionFields1.Add(ActionField.CreateInstance("4", Properties.Resources.Date));
            actionFields1.Add(ActionField.CreateInstance("5", Properties.Resources.Report_PrintDate));
            headTables.Add(HeadTable.CreateInstance("1", string.Empty, actionFields1));

            actionFields2.Add(ActionField.CreateInstance("1", _currentUser.CardNumber));
            actionFields2.Add(ActionField.CreateInstance("2", _currentUser.CompleteName));
            actionFields2.Add(ActionField.CreateInstance("3", _currentUser.DateOfBirth));
            // The date cell shows the whole range as two short dates in the current culture, while
            // the print time uses a fixed dd.MM.yyyy HH:mm:ss pattern.
            actionFields2.Add(ActionField.CreateInstance("4", StartDate.ToShortDateString() + " - " + EndDate.ToShortDateString()));
            actionFields2.Add(ActionField.CreateInstance("5", DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss")));
            headTables.Add(HeadTable.CreateInstance("2", string.Empty, actionFields2));

            return headTables;
        }

        private static List<Table> BuildChartTables()
        {
            List<Table> tables = new List<Table>();

            // Table 1 (Columns to display in chart)
            List<TableField> tableFields = new List<TableField>();
            // i runs from 0 through 24 inclusive, giving 25 columns Col00..Col24, titled "0".."24"
            // and each 5 wide.
            for (int i = 0; i <= 24; i++)
            {
                tableFields.Add(TableField.CreateInstance(string.Format("Col{0:00}", i), i.ToString(), 5));
            }
            tables.Add(Table.CreateInstance("1", "chart", tableFields));

            return tables;
        }

        private List<Graphic> BuildGraphicTables(WelleRex.Models.ARV.ARVBase.tatType[] activities, int maxNbr)
        {
            string startTime;
            string endTime;
            DateTime actStartDate;
            DateTime actDate = default(DateTime);
            int rowCounter = 1;
            TimeSpan timespan2400 = new TimeSpan(24, 0, 0);

            List<Graphic> graphics = new List<Graphic>();
            List<GraphicField> graphicFields = new List<GraphicField>();

            // The bound is inclusive, so maxNbr + 1 entries are visited, indices 0 through maxNbr.
            for (int i = 0; i <= maxNbr; i++)
            {
                actStartDate = activities[i].time.Date;

                startTime = activities[i].time.ToString("HH:mm");
                // The end time is the start plus delta24 when delta24 is under 24 hours; a delta
                // of 24 hours or more is clipped to "24:00". For example, 08:00 with a 30-hour
                // delta gives "24:00".
                if (activities[i].delta24 < timespan2400)
                {
                    DateTime endDateTime = activities[i].time.Add(activities[i].delta24);
                    endTime = endDateTime.ToString("HH:mm");
                    // An entry that ends exactly at the next midnight shows "24:00" instead of
                    // "00:00". For example, 22:00 plus 2 hours gives 00:00 on the next date, which
                    // becomes "24:00".
                    if (endDateTime.Date > actStartDate && endTime == "00:00")
                    {
                        endTime = "24:00";
                    }
                }
                else
                {
                    endTime = "24:00";
                }

                // A change of date closes the previous day's row. The actDate > default test skips
                // the very first entry, when no day has been collected yet. The row is labelled
                // with the finished day's date and numbered by rowCounter from 1.
                if (actStartDate != actDate && actDate > default(DateTime))
                {
                    graphics.Add(Graphic.CreateInstance(rowCounter.ToString(), "chart", actDate.ToString("dd.MM.yyyy"), graphicFields));

                    //clear
                    graphicFields = new List<GraphicField>();
                    rowCounter++;
                }

                // Each entry adds its own field after any row flush above, so the field lands in
                // the list for its own date. The field holds the start time, the end time and wTat
                // as an int.
                graphicFields.Add(GraphicField.CreateInstance(startTime, endTime, (int)activities[i].wTat));

                // Remembers this entry's date for the day-change test on the next entry.
                actDate = actStartDate;
            }
            // The unused slot at maxNbr holds the default date, so the day change it makes in the
            // loop has already added the last day's row.
            return graphics;
        }

        private Table BuildMonthTimeInfo(string tableIdent)
        {
            // The widths 13 + 85 = 98 match the week table in BuildWeekTimeInfo, where 13 + 8 + 7
            // × 11 = 98.
            List<TableField> tableFields = new List<TableField> {
                 new TableField { Name = "Col01", Title = Properties.Resources.Report_Activity, Width = 13 },
                 new TableField { Name = "Col02", Title = Properties.Resources.Report_Total, Width = 85 }
            };

            return Table.CreateInstance("1", tableIdent, tableFields);
        }

        public struct weekParamType
        {
            public int startIdx;
            public int nbrOfDays;
            public int startDay;
            public int endDay;
            public DateTime startDT;
            public DateTime endDT;
        }

        private List<ActionTable> BuildTimeTables(string weekTableIdent, string monthTableIdent)
        {
            TimeSpan ts1 = new TimeSpan();
            TimeSpan ts2 = new TimeSpan();
            TimeSpan ts3 = new TimeSpan();
            TimeSpan ts4 = new TimeSpan();
            DateTime startDate = this.StartDate;
            DateTime endDate = this.EndDate;
            List<ActionField> fields = new List<ActionField>();
            List<ActionTable> actionTables = new List<ActionTable>();

            // _weekParam is an instance field reused on every call. This reset puts startIdx back
            // to 1, so every week after the first starts in the first weekday column.
            for (int i = 0; i <= 5; i++)
            {
                _weekParam[i].startDT = default(DateTime);
                _weekParam[i].endDT = default(DateTime);
                _weekParam[i].startIdx = 1;
            }

            // Day numbers below count from startDate as day 1 but end at endDate.Day. The weeks
            // therefore line up only when startDate is the first day of the month and endDate lies
            // in the same month.
            int endDay = endDate.Day;
            // DayOfWeek numbers Sunday as 0. Mapping Sunday to 7 gives Monday = 1 through Sunday =
            // 7, so every week ends at index 7.
            _weekParam[0].startIdx = Convert.ToInt32(startDate.DayOfWeek);
            if (_weekParam[0].startIdx == 0)
            {
                _weekParam[0].startIdx = 7;
            }
            _weekParam[0].startDay = 1;
            // The first week runs to the first Sunday. For example, a start on a Wednesday
            // (startIdx 3) gives days 1 to 5, that is 5 days, with endDT = startDate + 4.
            _weekParam[0].endDay = (8 - _weekParam[0].startIdx);
            _weekParam[0].nbrOfDays = (8 - _weekParam[0].startIdx);
            _weekParam[0].startDT = startDate.AddDays(_weekParam[0].startDay - 1);
            _weekParam[0].endDT = startDate.AddDays(_weekParam[0].endDay - 1);

            // Each pass takes the days left after the previous week. Seven or more left gives a
            // full week; 1 to 6 left gives a final partial week; 0 left marks an empty slot. The
            // last two cases end the loop.
            for (int i = 1; i <= 5; i++)
            {
                int numberOfRemainingDays = endDay - _weekParam[i - 1].endDay;
                // Final partial week. For example, 31 days starting on a Wednesday gives weeks of
                // days 1–5, 6–12, 13–19 and 20–26, and this branch then makes days 27–31 with 5
                // days.
                if (numberOfRemainingDays < 7 && numberOfRemainingDays != 0)
                {
                    _weekParam[i].startDay = _weekParam[i - 1].endDay + 1;
                    _weekParam[i].endDay = _weekParam[i - 1].endDay + numberOfRemainingDays;
                    _weekParam[i].nbrOfDays = numberOfRemainingDays;
                    _weekParam[i].startDT = startDate.AddDays(_weekParam[i].startDay - 1);
                    _weekParam[i].endDT = startDate.AddDays(_weekParam[i].endDay - 1);
                    break;
                }
                if (numberOfRemainingDays == 0)
                {
                    // Marks the slot as empty with nbrOfDays 0, so the table loop below skips it;
                    // its dates are only placeholders.
                    _weekParam[i].startDay = 0;
                    _weekParam[i].endDay = 0;
                    _weekParam[i].nbrOfDays = numberOfRemainingDays;
                    _weekParam[i].startDT = startDate.AddDays(_weekParam[i].startDay - 1);
                    _weekParam[i].endDT = startDate.AddDays(_weekParam[i].endDay - 1);
                    break;
                }
                else
                {
                    // Full Monday-to-Sunday week, seven days after the previous week's end.
                    _weekParam[i].startDay = _weekParam[i - 1].endDay + 1;
                    _weekParam[i].endDay = _weekParam[i - 1].endDay + 7;
                    _weekParam[i].nbrOfDays = 7;
                    _weekParam[i].startDT = startDate.AddDays(_weekParam[i].startDay - 1);
                    _weekParam[i].endDT = startDate.AddDays(_weekParam[i].endDay - 1);
                }
            }

            int rowNbr = 1;
            for (int i = 0; i <= 5; i++)
            {
                // Only weeks with days produce rows, so slots after the last week of the range add
                // nothing.
                if (_weekParam[i].nbrOfDays > 0)
                {
                    ARVBase arvObject = null;

                    try
                    {
                        // The subset is filtered by date only, from the week's first day to its
                        // last. GetRangeFromCollection returns null when the week has no
                        // activities, and that null is what CreateARVInstance then receives.
                        arvObject = CreateARVInstance(TimeModelID, GetRangeFromCollection(_weekParam[i].startDT, _weekParam[i].endDT, _activities));

                        arvObject.CalcDeltaTime(arvObject.nbrOfItems);
                        // Each activity status is computed into its own array on this week's ARV.
                        // CalcDayTimes then gets the weekday of the first day and the day count,
                        // so that indices 1 to 7 line up with weekday columns.
                        arvObject.CalcTatTime(arvObject.nbrOfItems, ref arvObject.timeLenk, 7, Base.ActivityStatus.Lenken);
                        arvObject.CalcTatTime(arvObject.nbrOfItems, ref arvObject.timeArbeit, 7, Base.ActivityStatus.Arbeit);
                        arvObject.CalcTatTime(arvObject.nbrOfItems, ref arvObject.timeBereit, 7, Base.ActivityStatus.Bereitschaft);
                        arvObject.CalcTatTime(arvObject.nbrOfItems, ref arvObject.timeRuhe, 7, Base.ActivityStatus.Ruhe);
                        arvObject.CalcDayTimes(_weekParam[i].startIdx, _weekParam[i].nbrOfDays);
                        fields.Clear();
                        // A blank row of 9 cells separates the weeks; the 9 cells are activity,
                        // total and seven weekdays.
                        fields.AddRange(CreateBlankFields(9));
                        actionTables.Add(ActionTable.CreateInstance(rowNbr.ToString(), weekTableIdent, fields));
                        rowNbr++;
                        fields.Clear();
                        fields.Add(ActionField.CreateInstance("1", string.Empty));
                        fields.Add(ActionField.CreateInstance("2", string.Empty));
                        for (int k = 1; k <= 7; k++)
                        {
                            // Only the weekday columns covered by this week get a date. For
                            // example, with startIdx 3 and nbrOfDays 5, k = 3..7 receive startDT
                            // through startDT + 4 and k = 1..2 stay empty.
                            if (k >= _weekParam[i].startIdx && k <= (_weekParam[i].startIdx + _weekParam[i].nbrOfDays - 1))
                            {
                                fields.Add(ActionField.CreateInstance((k + 2).ToString(), _weekParam[i].startDT.AddDays(k - _weekParam[i].startIdx).ToString("dd.MM.yyyy")));
                            }
                            else
                            {
                                fields.Add(ActionField.CreateInstance((k + 2).ToString(), string.Empty));
                            }
                        }
                        actionTables.Add(ActionTable.CreateInstance(rowNbr.ToString(), weekTableIdent, fields));
                        rowNbr++;
                        fields.Clear();
                        fields.Add(ActionField.CreateInstance("1", Properties.Resources.CaptionDrive));
                        // Index 8 is shown as the week total and is summed into the month totals.
                        // Indices 1 to 7 fill the weekday columns, which get ids 3 to 9.
                        fields.Add(ActionField.CreateInstance("2", FormatTime(arvObject.timeLenk[8])));
                        for (int k = 1; k <= 7; k++)
                        {
                            if (k >= _weekParam[i].startIdx && k <= (_weekParam[i].startIdx + _weekParam[i].nbrOfDays - 1))
                            {
                                fields.Add(ActionField.CreateInstance((k + 2).ToString(), FormatTime(arvObject.timeLenk[k])));
                            }
                            else
                            {
                                fields.Add(ActionField.CreateInstance((k + 2).ToString(), string.Empty));
                            }
                        }
                        actionTables.Add(ActionTable.CreateInstance(rowNbr.ToString(), weekTableIdent, fields));
                        rowNbr++;
                        fields.Clear();
                        fields.Add(ActionField.CreateInstance("1", Properties.Resources.CaptionWork));
                        fields.Add(ActionField.CreateInstance("2", FormatTime(arvObject.timeArbeit[8])));
                        for (int k = 1; k <= 7; k++)
                        {
                            if (k >= _weekParam[i].startIdx && k <= (_weekParam[i].startIdx + _weekParam[i].nbrOfDays - 1))
                            {
                                fields.Add(ActionField.CreateInstance((k + 2).ToString(), FormatTime(arvObject.timeArbeit[k])));
                            }
                            else
                            {
                                fields.Add(ActionField.CreateInstance((k + 2).ToString(), string.Empty));
                            }
                        }
                        actionTables.Add(ActionTable.CreateInstance(rowNbr.ToString(), weekTableIdent, fields));
                        rowNbr++;
                        fields.Clear();
                        fields.Add(ActionField.CreateInstance("1", Properties.Resources.CaptionStandBy));
                        fields.Add(ActionField.CreateInstance("2", FormatTime(arvObject.timeBereit[8])));
                        for (int k = 1; k <= 7; k++)
                        {
                            if (k >= _weekParam[i].startIdx && k <= (_weekParam[i].startIdx + _weekParam[i].nbrOfDays - 1))
                            {
                                fields.Add(ActionField.CreateInstance((k + 2).ToString(), FormatTime(arvObject.timeBereit[k])));
                            }
                            else
                            {
                                fields.Add(ActionField.CreateInstance((k + 2).ToString(), string.Empty));
                            }
                        }
                        actionTables.Add(ActionTable.CreateInstance(rowNbr.ToString(), weekTableIdent, fields));
                        rowNbr++;
                        fields.Clear();
                        fields.Add(ActionField.CreateInstance("1", Properties.Resources.CaptionRest));
                        fields.Add(ActionField.CreateInstance("2", FormatTime(arvObject.timeRuhe[8])));
                        for (int k = 1; k <= 7; k++)
                        {
                            if (k >= _weekParam[i].startIdx && k <= (_weekParam[i].startIdx + _weekParam[i].nbrOfDays - 1))
                            {
                                fields.Add(ActionField.CreateInstance((k + 2).ToString(), FormatTime(arvObject.timeRuhe[k])));
                            }
                            else
                            {
                                fields.Add(ActionField.CreateInstance((k + 2).ToString(), string.Empty));
                            }
                        }
                        actionTables.Add(ActionTable.CreateInstance(rowNbr.ToString(), weekTableIdent, fields));
                        rowNbr++;
                        // Accumulates each week's totals for the four month rows built after the
                        // loop.
                        ts1 = ts1 + arvObject.timeLenk[8];
                        ts2 = ts2 + arvObject.timeArbeit[8];
                        ts3 = ts3 + arvObject.timeBereit[8];
                        ts4 = ts4 + arvObject.timeRuhe[8];
                    }
                    finally
                    {
                        // finally only drops the reference; an exception from the ARV calls still
                        // leaves the method.
                        arvObject = null;
                    }
                }
            }

            // The month rows are numbered from 1 again, separately from the week rows, under
            // monthTableIdent.
            rowNbr = 1;
            fields.Clear();
            fields.Add(ActionField.CreateInstance("1", Properties.Resources.CaptionDrive));
            fields.Add(ActionField.CreateInstance("2", FormatTime(ts1)));
            actionTables.Add(ActionTable.CreateInstance(rowNbr.ToString(), monthTableIdent, fields));
            rowNbr++;
            fields.Clear();
            fields.Add(ActionField.CreateInstance("1", Properties.Resources.CaptionWork));
            fields.Add(ActionField.CreateInstance("2", FormatTime(ts2)));
            actionTables.Add(ActionTable.CreateInstance(rowNbr.ToString(), monthTableIdent, fields));
            rowNbr++;
            fields.Clear();
            fields.Add(ActionField.CreateInstance("1", Properties.Resources.CaptionStandBy));
            fields.Add(ActionField.CreateInstance("2", FormatTime(ts3)));
            actionTables.Add(ActionTable.CreateInstance(rowNbr.ToString(), monthTableIdent, fields));
            rowNbr++;
            fields.Clear();
            fields.Add(ActionField.CreateInstance("1", Properties.Resources.CaptionRest));
            fields.Add(ActionField.CreateInstance("2", FormatTime(ts4)));
            actionTables.Add(ActionTable.CreateInstance(rowNbr.ToString(), monthTableIdent, fields));

            return actionTables;
        }

        private Table BuildWeekTimeInfo(string tableIdent)
        {
            string s = string.Empty;
            int val = 1;
            string h1 = string.Empty;
            List<TableField> tableFields = new List<TableField> {
                 new TableField { Name = "Col01", Title = Properties.Resources.Report_Activity, Width = 13 },
                 new TableField { Name = "Col02", Title = Properties.Resources.Report_Total, Width = 8 }
            };

            for (int i = 1; i <= 7; i++)
            {
                // i = 1..7 gives the weekday columns Col03..Col09, after activity and total.
                s = string.Format("Col{0:00}", i + 2);
                val = i;

                // The resource keys follow DayOfWeek numbering, where Sunday is 0, so the seventh
                // column, Sunday, reads "DayOfWeek0" and Monday to Saturday read 1 to 6.
                if (val == 7)
                {
                    val = 0;
                }
                h1 = Properties.Resources.ResourceManager.GetString("DayOfWeek" + val);
                tableFields.Add(new TableField { Name = s, Title = h1, Width = 11 });
            }

            return Table.CreateInstance("2", tableIdent, tableFields);
        }

        /// <summary>
        /// Returns an ActivityCollection that is a subset of the parameter, starting at startDate and ending at endDate
        /// </summary>
        /// <param name="startDate">start DateTime of subset</param>
        /// <param name="endDate">end DateTime of subset</param>
        /// <param name="activityCollection">ActivityCollection containing all activities</param>
        /// <returns>ActivityCollection to be returned as subset</returns>
        public static ActivityCollection GetRangeFromCollection(DateTime startDate, DateTime endDate,
                                                                 ActivityCollection activityCollection)
        {
            ActivityCollection activitySubset = null;
            IEnumerable<Activity> ie1 = null;

            // A null collection is rejected explicitly instead of failing inside the LINQ call.
            if (activityCollection == null)
            {
                throw new NullReferenceException();
            }

            // Only the date parts are compared, and both ends are inclusive, so an activity at
            // 23:59 on endDate is still included.
            ie1 = activityCollection.Where(activity => activity.Zeit.Date >= startDate.Date &&
                                                   activity.Zeit.Date <= endDate.Date);

            if (ie1 != null)
            {
                // When nothing matches, the result is null rather than an empty collection;
                // Count() runs the filter once and the foreach runs it a second time.
                if (ie1.Count() > 0)
                {
                    activitySubset = new ActivityCollection();
                    foreach (Activity test in ie1)
                    {
                        activitySubset.Add(test);
                    }
                }
            }

            return activitySubset;
        }

        #endregion

    }
}
