/*
 * Runs the program's everyday jobs against a database and data folders made for each test. The
 * constructor creates the Paths layout under a unique temp root and opens DriverCard_V201 in its
 * Data/Database folder; Dispose closes the connection, clears the static BaseModelData.Database
 * and deletes the root. StoreDriver seeds a driver with one import, working day, vehicle and the
 * eight activities of Day for each given date. Each test drives view data or the model calls
 * behind it, then checks loaded models, file listings or raw SQL on the .mdb. The rule-set test
 * runs its steps in separate application domains and restores the configuration file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using TachiFox.GUI.ViewData;
using TachiFox.GUI.ViewData.Menu;
using TachiFox.GUI.ViewData.UserControlData.Activites;
using TachiFox.GUI.ViewData.UserControlData.DateSelection;
using WelleRex;
using WelleRex.Models;
using WelleRex.Models.Directory;
using WelleRex.Models.Report;
using WelleRex.Models.ARV;
using Xunit;
using static WelleRex.Models.Base;
using TachiFoxResources = TachiFox.Properties.Resources;

namespace TachiFox.Tests
{
    /// <summary>
    /// Home, activities, rule set and time type, deleting old data, rest / break correction,
    /// support package, and the export period's first day: the view data
    /// where it runs without WPF, else the model calls it makes, on a data folder laid out as Paths
    /// names it and a database made from the shipped schema.
    /// </summary>
    [Collection("Database")]
    public class JobTests : IDisposable
    {
        // 00:00 rest, 04:00 drive, 06:30 work, 07:00 stand-by, 07:15 drive, 10:00 rest, 22:30 drive, 23:30 rest
        private static readonly string[][] Day =
        {
            new[] { "00:00", "0" }, new[] { "04:00", "3" }, new[] { "06:30", "2" }, new[] { "07:00", "1" },
            new[] { "07:15", "3" }, new[] { "10:00", "0" }, new[] { "22:30", "3" }, new[] { "23:30", "0" },
        };

        /// <summary>
        /// The trailing slash is needed because the root is joined to subpaths by plain
        /// concatenation, as in _root + "Data/Database".
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "jobs" + Guid.NewGuid().ToString("N")) + "/";
        private readonly Paths _paths;
        private readonly string _mdb;

        public JobTests()
        {
            // Every folder Paths lists is created under DataPath before any test writes files into
            // it.
            _paths = Paths.CreatePaths(_root);
            foreach (string folder in Paths.SubFolderNames)
                Directory.CreateDirectory(_paths.DataPath + folder);
            TestDatabase.Open(_root + "Data/Database");
            _mdb = _root + "Data/Database/DriverCard_V201.mdb";
        }

        public void Dispose()
        {
            // The connection is closed before the recursive delete removes the database file with
            // the rest of the root.
            BaseModelData.Database.Connection.Close();
            BaseModelData.Database = null;
            Directory.Delete(_root, true);
        }

        /// <summary>A driver with one card reading per given day, each day as Day with one vehicle.</summary>
        private static User StoreDriver(string cardNumber, string lastName, params DateTime[] days)
        {
            User.CreateUser(cardNumber, lastName, "Hans", "01.01.1970", "de").Save();
            // The card number is how the driver is found again, so drivers stored in one test need
            // different numbers.
            User user = User.LoadCollection().Single(u => u.CardNumber == cardNumber);
            foreach (DateTime day in days)
            {
                // One import per day: the first argument is a day later, and the period runs from
                // the day's midnight to 23:59, all in dd.MM.yyyy form.
                Import import = Import.CreateImport(day.AddDays(1).ToString("dd.MM.yyyy HH:mm"), day.ToString("dd.MM.yyyy HH:mm"), day.ToString("dd.MM.yyyy") + " 23:59");
                Assert.True(import.Save(user.ID));
                // Counter 1 and distance 300 for every stored day.
                WorkingDay workingDay = WorkingDay.CreateWorkingDay(day, 1, 300);
                workingDay.FK_UserID = user.ID;
                workingDay.Save((int)import.ImportID);
                foreach (string[] entry in Day)
                {
                    Activity activity = new Activity { Datum = day, Zeit = day + TimeSpan.Parse(entry[0]), TatArtOrginID = int.Parse(entry[1]), KStat = 1, FK_UserID = user.ID };
                    Assert.Equal(1, activity.Save((int)import.ImportID));
                }
                new Vehicle
                {
                    // Used 04:00 to 23:00 over 300 km; the registration ends in the day as yyMMdd,
                    // so each day's vehicle is distinct.
                    VuIsUsed = true, VuFirstUse = day.AddHours(4), VuLastUse = day.AddHours(23), VuOdometerBegin = 1000, VuOdometerEnd = 1300,
                    VuRegistrationNationCode = 41, VuRegistrationNationShort = "CH", VuRegistrationNumber = "ZH" + day.ToString("yyMMdd"), FK_UserID = user.ID
                }.Save((int)import.ImportID);
            }
            return user;
        }

        private string[] Query(string sql)
        {
            return TestDatabase.Query(_mdb, sql);
        }

        private static string Touch(string folder, string name)
        {
            // The content is the name itself, since the tests only look at which names exist; the
            // name is returned for later comparison.
            File.WriteAllText(folder + name, name);
            return name;
        }

        private static string[] Names(string folder)
        {
            // Sorted so the comparison does not depend on the order in which the directory lists
            // its files.
            return Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void HomeShowsTheFirstAndLastWorkingDayOfTheDriverChosenInTheMenu()
        {
            StoreDriver("1000000000000001", "Erster", new DateTime(2021, 3, 1), new DateTime(2021, 3, 2));
            // Days are saved out of order, so first and last must come from the dates (10 and 20
            // March 2022), not from the save order.
            User second = StoreDriver("1000000000000002", "Zweiter", new DateTime(2022, 3, 15), new DateTime(2022, 3, 10), new DateTime(2022, 3, 20));

            // MainViewData.OnUserMenuItemClick: the clicked item's parameter is the driver for
            // ShowHomeWorkspace, which loads him and his first and last working day.
            UserMenuItem item = new MainMenuViewData().UserMenuItems.Single(i => i.Header == second.CompleteName);
            // The menu item carries the driver's ID as its command parameter.
            int userId = Convert.ToInt16(item.CommandParameter);
            Assert.Equal(second.CompleteName, User.LoadUserById(userId).CompleteName);
            // ShortDatePattern, from the statically imported Base, is expected to format as
            // day.month.year.
            Assert.Equal("10.03.2022", WorkingDay.GetFirstDate(userId).ToString(ShortDatePattern));
            Assert.Equal("20.03.2022", WorkingDay.GetLastDate(userId).ToString(ShortDatePattern));
        }

        [Fact]
        public void ActivitiesViewTotalsDriveWorkStandbyAndRestPerDay()
        {
            User user = StoreDriver("1000000000000001", "Muster", new DateTime(2021, 3, 1), new DateTime(2021, 3, 2), new DateTime(2022, 1, 5));

            ActivityViewData view = new ActivityViewData(user.ID, ReportTime.UTC);
            // Years are listed newest first, so index 1 is 2021.
            Assert.Equal(new[] { "2022", "2021" }, view.Years.Select(y => y.Header));
            // the year selected (ActivityViewData), its month selected (AccordionYearItem), the
            // month's days (AccordionMonthItem.SetDays); setting the selections needs WPF's cursor
            Assert.Equal(new[] { "3" }, view.Years[1].SetMonths(2021, view.Years[1].Activities).Select(m => m.Header));
            // For 2021 the year item's month list holds only March; this range picks that month
            // out of the year's activities.
            ActivityCollection month = ActivityViewData.GetRangeFromCollection(new DateTime(2021, 3, 1), new DateTime(2021, 3, 31), view.Years[1].Activities);
            // Both stored days of March 2021, newest first.
            Assert.Equal(new[] { 2, 1 }, ActivityViewData.GetDaysFromCollection(3, 2021, month));
            foreach (int day in new[] { 1, 2 })
            {
                ActivityCollection activities = ActivityViewData.CalculateDelta(month, new DateTime(2021, 3, day));
                // Each day runs 00:00 to 24:00 as in Day. Drive 04:00-06:30, 07:15-10:00 and
                // 22:30-23:30 makes 2:30 + 2:45 + 1:00 = 6:15. Work 06:30-07:00 is 0:30 and
                // stand-by 07:00-07:15 is 0:15. Rest is 4:00 + 12:30 + the 0:30 after 23:30 =
                // 17:00, so the last activity counts up to midnight.
                Assert.Equal("06:15", ActivityViewData.CalculateDurationOfActivities(activities, ActivityStatus.Lenken));
                Assert.Equal("00:30", ActivityViewData.CalculateDurationOfActivities(activities, ActivityStatus.Arbeit));
                Assert.Equal("00:15", ActivityViewData.CalculateDurationOfActivities(activities, ActivityStatus.Bereitschaft));
                Assert.Equal("17:00", ActivityViewData.CalculateDurationOfActivities(activities, ActivityStatus.Ruhe));
            }
        }

        [Fact]
        public void ExportPeriodCountsActivitiesFromItsFirstDay()
        {
            User user = StoreDriver("1000000000000001", "Muster", new DateTime(2021, 3, 1), new DateTime(2021, 3, 8));

            // the month picked on the 15th: its activities lie before that day
            SelectExportMonthViewData month = new SelectExportMonthViewData(user, ReportTime.UTC) { SelectedDate = new DateTime(2021, 3, 15) };
            // Both stored days, 1 and 8 March, lie before the chosen 15th; April holds none.
            Assert.True(month.HasSelectedDateActivities);
            month.SelectedDate = new DateTime(2021, 4, 15);
            Assert.False(month.HasSelectedDateActivities);
            // the week picked with the time of day the week view sets: its only activities are on the Monday
            SelectExportWeekViewData week = new SelectExportWeekViewData(user, ReportTime.UTC) { SelectedDate = new DateTime(2021, 3, 10, 14, 0, 0) };
            // Wednesday 10 March at 14:00 is expected to give a week starting Monday the 8th,
            // whose only stored day is that Monday.
            Assert.Equal(new DateTime(2021, 3, 8), week.StartDate.Date);
            Assert.True(week.HasSelectedDateActivities);
        }

        [Fact]
        public void ReportActivitiesStartEachDayAtMidnightWithTheActivityThenRunning()
        {
            User.CreateUser("1000000000000001", "Muster", "Hans", "01.01.1970", "de").Save();
            User user = User.LoadCollection().Single();
            Import import = Import.CreateImport("04.03.2021 00:00", "01.03.2021 00:00", "03.03.2021 23:59");
            Assert.True(import.Save(user.ID));
            // 1.3. rest, 22:00 drive; 2.3. 06:00 work; 3.3. rest, 05:00 drive; no FStat stored
            foreach (string change in new[] { "01 00:00 0", "01 22:00 3", "02 06:00 2", "03 00:00 0", "03 05:00 3" })
            {
                // Each string holds day, time and code: characters 0-1 are the day, 3-7 the time,
                // and character 9 becomes the code by subtracting '0'.
                DateTime day = new DateTime(2021, 3, int.Parse(change.Substring(0, 2)));
                Activity activity = new Activity { Datum = day, Zeit = day + TimeSpan.Parse(change.Substring(3, 5)), TatArtOrginID = change[9] - '0', KStat = 1, FK_UserID = user.ID };
                Assert.Equal(1, activity.Save((int)import.ImportID));
            }

            // WeekReport / MonthReport: the activities loaded for the report, each day from 00:00
            Func<DateTime, DateTime, string[]> load = (start, end) => Activity.LoadActivities(user.ID, ReportTime.UTC, start, end, true, false, true)
                .Select(a => a.Zeit.ToString("dd HH:mm") + " " + a.TatArtID).ToArray();
            // The drive started at 22:00 on the 1st is expected to reappear at 00:00 on the 2nd,
            // which has no stored midnight entry. The 3rd already starts with its own 00:00 rest,
            // so nothing is added there.
            Assert.Equal(new[] { "01 00:00 0", "01 22:00 3", "02 00:00 3", "02 06:00 2", "03 00:00 0", "03 05:00 3" }, load(new DateTime(2021, 3, 1), new DateTime(2021, 3, 3)));
            // Loading only the 2nd still yields the carried drive first, so the activity running
            // at midnight is looked up before the range start.
            Assert.Equal("02 00:00 3", load(new DateTime(2021, 3, 2), new DateTime(2021, 3, 2)).First());
        }

        [Fact]
        public void RuleSetAndTimeTypeChosenInTheMenuAreMarkedAtTheNextStart()
        {
            string config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            // The clicked items save settings that a later start reads from the configuration
            // file, so its text is kept here and written back in finally.
            string before = File.ReadAllText(config);
            try
            {
                // One start each: Mono's ConfigurationManager keeps the settings it read first.
                NextStart(Click, TachiFoxResources.TimeModel_Type_EU2006);
                NextStart(Click, TachiFoxResources.TimeType_Local);
                // Each pair of clicks must show at the next start as the selected items and as the
                // saved TimeModel and RapportTime, joined as four values: all 2 after EU 2006 with
                // local time.
                Assert.Equal("2|2|2|2", NextStart(ReadMenu, null));
                NextStart(Click, TachiFoxResources.TimeModel_Type_ARV2011);
                NextStart(Click, TachiFoxResources.TimeType_UTC);
                // After ARV 2011 with UTC all four read 1; CreateARVInstance with 2, the EU 2006
                // value, is then expected to return an EU2006 rule set.
                Assert.Equal("1|1|1|1", NextStart(ReadMenu, null));
                // the time model the EU 2006 item saves gives the reports the EU 2006 rule set
                Assert.IsType<EU2006>(BaseReport.CreateARVInstance(2, new ActivityCollection()));
            }
            finally
            {
                File.WriteAllText(config, before);
            }
        }

        /// <summary>Runs the step in a new application domain reading the config anew, as the next start does.</summary>
        private static string NextStart(CrossAppDomainDelegate step, string header)
        {
            // The new domain gets the current setup information, hence the same configuration
            // file, but none of this domain's statics; the header goes in and the result comes out
            // only through SetData and GetData.
            AppDomain domain = AppDomain.CreateDomain("start", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.SetData("header", header);
                domain.DoCallBack(step);
                return (string)domain.GetData("result");
            }
            finally
            {
                // Unloaded in finally, so each step's domain and the settings it read are gone
                // before the next start.
                AppDomain.Unload(domain);
            }
        }

        /// <summary>The menu item clicked as MainViewData wires it (to SaveTimeModel / SaveReportTime).</summary>
        private static void Click()
        {
            // MainViewData's constructor starts the card workers, which need WPF; the menus need only the menu data.
            MainViewData main = (MainViewData)FormatterServices.GetUninitializedObject(typeof(MainViewData));
            // GetUninitializedObject skips the constructor entirely; only the menu data field is
            // filled in, which is all the menu item properties need here.
            typeof(MainViewData).GetField("_mainMenuViewData", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main, new MainMenuViewData());
            string header = (string)AppDomain.CurrentDomain.GetData("header");
            // Single requires exactly one item across both menus with the clicked header.
            BaseMenuItem item = main.TimeModelMenuItems.Cast<BaseMenuItem>().Concat(main.TimeTypeMenuItems).Single(i => i.Header == header);
            item.ClickCommand.Execute(item.CommandParameter);
        }

        /// <summary>The rule set and the time type marked in the menus, and the settings the reports read.</summary>
        private static void ReadMenu()
        {
            MainMenuViewData menu = new MainMenuViewData();
            Settings settings = new Settings();
            // Joined as: selected rule-set parameter, selected time-type parameter, saved
            // TimeModel, saved RapportTime.
            AppDomain.CurrentDomain.SetData("result", string.Join("|", menu.TimeMenuMenuItems.Single(i => i.IsSelected).CommandParameter,
                menu.TimeTypeMenuItems.Single(i => i.IsSelected).CommandParameter, settings.TimeModel, settings.RapportTime));
        }

        [Fact]
        public void DeleteOldDataRemovesRowsAndFilesOlderThanFiveYears()
        {
            // MainViewData, ExtraCommand "DeleteOldFiles": today five years back, moved to the 1st.
            DateTime cutOff = DateTime.Today.AddYears(-5);
            // Moves back to the 1st of the month: on the 17th, AddDays(-16).
            cutOff = cutOff.AddDays(-cutOff.Day + 1);
            // The last day of the previous month, one day before the cut-off.
            DateTime old = cutOff.AddDays(-1);
            // The first driver has the old day, the cut-off day and a recent day. The second
            // driver has only the old day, which must survive because deletion is per driver.
            User user = StoreDriver("1000000000000001", "Muster", old, cutOff, DateTime.Today.AddDays(-7));
            User other = StoreDriver("1000000000000002", "Andere", old);
            List<BaseDirectory> directories = new List<BaseDirectory>
            {
                new CardArchiv(_paths.CardArchivPath), new FromCard(_paths.FromCardPath), new TraceDir(_paths.TracePath), new CardUnUsed(_paths.CardUnUsedPath)
            };
            string oldName = old.ToString("yyyyMMdd") + "235959DriverCardData";
            // Names begin with yyyyMMddHHmmss: the old files at 23:59:59 the day before the
            // cut-off and the kept one at 00:00:00 on it, so both sides of the boundary are
            // covered.
            string keptName = cutOff.ToString("yyyyMMdd") + "000000DriverCardData";
            foreach (BaseDirectory directory in directories)
            {
                Touch(directory.Path, oldName + ".bin");
                Touch(directory.Path, oldName + "Act.bin");
                Touch(directory.Path, keptName + ".bin");
            }
            // A trace file of the old day; its name lacks DriverCardData, so the pattern used
            // below does not match it.
            string trace = Touch(_paths.TracePath, old.ToString("yyyyMMdd") + "TachiFox-DriverTrace.txt");

            // CardDataWorker_DoWork
            int deleted = Activity.DeleteRecs(user.ID, cutOff) + WorkingDay.DeleteRecs(user.ID, cutOff) + Vehicle.DeleteRecs(user.ID, cutOff) + Import.DeleteRecs(user.ID, cutOff);
            foreach (BaseDirectory directory in directories)
            {
                Assert.True(directory.IsValid);
                // Files dated before the cut-off that match the pattern are deleted one by one.
                foreach (FileInfo file in directory.GetFileInfosWithPattern(cutOff, "*DriverCardData*.???"))
                    directory.DeleteOldFile(file.FullName);
            }

            // Only the first driver's old day is deleted: eight activities, one working day, one
            // vehicle and one import, Day.Length + 3 = 11.
            Assert.Equal(Day.Length + 3, deleted);
            string kept = cutOff.ToString("yyyy-MM-dd") + "|" + DateTime.Today.AddDays(-7).ToString("yyyy-MM-dd");
            string oldDay = old.ToString("yyyy-MM-dd");
            // The first driver keeps the cut-off day and the recent one and the second keeps his
            // old day, in both Arbeitstage and Einlesung.
            Assert.Equal(new[] { user.ID + "|" + kept, other.ID + "|" + oldDay }, Query("SELECT FK_IDBenutzer, group_concat(d, '|') FROM (SELECT e.FK_IDBenutzer, date(a.Datum) d FROM Arbeitstage a JOIN Einlesung e ON a.FK_IDEinlesung = e.IDEinlesung ORDER BY 1, 2) GROUP BY 1"));
            Assert.Equal(new[] { user.ID + "|" + kept, other.ID + "|" + oldDay }, Query("SELECT FK_IDBenutzer, group_concat(d, '|') FROM (SELECT e.FK_IDBenutzer, date(e.StartDZ) d FROM Einlesung e ORDER BY 1, 2) GROUP BY 1"));
            // Activities left: 16 rows for the first driver's two days and 8 for the other;
            // vehicles 2 and 1.
            Assert.Equal(new[] { user.ID + "|" + 2 * Day.Length, other.ID + "|" + Day.Length }, Query("SELECT e.FK_IDBenutzer, count(*) FROM Taetigkeit t JOIN Einlesung e ON t.FK_IDEinlesung = e.IDEinlesung GROUP BY 1 ORDER BY 1"));
            Assert.Equal(new[] { user.ID + "|2", other.ID + "|1" }, Query("SELECT e.FK_IDBenutzer, count(*) FROM Fahrzeug f JOIN Einlesung e ON f.FK_IDEinlesung = e.IDEinlesung GROUP BY 1 ORDER BY 1"));
            // In each folder only the cut-off file remains; the trace folder also keeps the old
            // trace file.
            foreach (BaseDirectory directory in directories)
                Assert.Equal(directory is TraceDir ? new[] { trace, keptName + ".bin" }.OrderBy(n => n).ToArray() : new[] { keptName + ".bin" }, Names(directory.Path));
        }

        [Fact]
        public void ARestChangedToABreakIsSaved()
        {
            DateTime day = new DateTime(2021, 3, 1);
            User user = StoreDriver("1000000000000001", "Muster", day);

            ValidateActivityViewData view = new ValidateActivityViewData(user, ReportTime.UTC) { SelectedStartDate = day, SelectedEndDate = day };
            // Of the day's eight activities, the view is expected to list only the 06:30 entry
            // with code 2.
            Activity rest = Assert.Single(view.Activities);
            Assert.Equal(day.AddHours(6.5), rest.Zeit);
            Assert.Equal(2, rest.TatArtID);
            // Save is disabled while nothing has changed.
            Assert.False(view.SaveCommand.CanExecute(null));

            // 0 is the code Day uses for rest.
            rest.TatArtID = 0;
            Assert.True(view.SaveCommand.CanExecute(null));
            view.SaveCommand.Execute(null);

            // The query returns rows whose card and copy codes differ or whose copy state is 1.
            // Exactly one is expected, keeping card code 2, copy code 0 and state 1.
            Assert.Equal(new[] { "06:30:00|2|0|1" }, Query("SELECT time(DZUTC_Copy), Taetigkeit_Card, Taetigkeit_Copy, StateOfCopy FROM Taetigkeit WHERE Taetigkeit_Card <> Taetigkeit_Copy OR StateOfCopy = 1"));
            // A new view reloads from the database and shows the corrected code 0.
            Assert.Equal(0, Assert.Single(new ValidateActivityViewData(user, ReportTime.UTC) { SelectedStartDate = day, SelectedEndDate = day }.Activities).TatArtID);
        }

        [Fact]
        public void SupportPackageTakesTheFilesOfTheChosenPeriodAndTheDatabase()
        {
            DateTime start = new DateTime(2024, 3, 4), end = new DateTime(2024, 3, 6);
            // Around the period 4 to 6 March 2024: a file just before it, two inside it (at its
            // first midnight and at noon on its last day), one just after, two traces on either
            // side, and a .txt in the database folder.
            string before = Touch(_paths.FromCardPath, "20240303235959DriverCardData.bin");
            string first = Touch(_paths.CardArchivPath, "20240304000000DriverCardDataAct.bin");
            string last = Touch(_paths.CardArchivPath, "20240306120000DriverCardData.bin");
            string after = Touch(_paths.CardUnUsedPath, "20240307000000DriverCardData.bin");
            string trace = Touch(_paths.TracePath, "20240305TachiFox-DriverTrace.txt");
            string otherTrace = Touch(_paths.TracePath, "20240301TachiFox-DriverTrace.txt");
            Touch(_paths.DataBasePath, "20240305.txt");

            // MainViewData, ExtraCommand "CreateSupportFiles", then SupportViewData.SetSupportFiles
            List<BaseDirectory> directories = new[] { _paths.DataBasePath, _paths.TracePath, _paths.FromCardPath, _paths.CardUnUsedPath, _paths.CardArchivPath }
                .Select(p => (BaseDirectory)new CardArchiv(p)).ToList();
            // Every folder is wrapped as CardArchiv whatever it holds, as only the base
            // directory's file queries are used.
            List<string> patterns = new List<string> { "*DriverCardData*.*", "*TachiFox-DriverTrace.txt" };
            List<string> files = new List<string>();
            foreach (BaseDirectory directory in directories)
            {
                // By the names' leading dates, the period includes noon on the 6th but excludes
                // 23:59:59 on the 3rd and 00:00 on the 7th.
                files.AddRange(directory.GetFilesWithPattern(start, end, patterns));
                // Only the folder whose path contains "database" adds its files with "mdb" in the
                // name, which brings in the database file; the .txt there matches neither pattern.
                if (directory.Path.ToLower().Contains("database"))
                    files.AddRange(directory.Files.Where(f => f.FullName.ToLower().Contains("mdb")).Select(f => f.FullName));
            }

            Assert.Equal(new[] { first, last, trace, "DriverCard_V201.mdb" }.OrderBy(n => n), files.Select(Path.GetFileName).OrderBy(n => n));
            Assert.DoesNotContain(before, files.Select(Path.GetFileName));
            Assert.DoesNotContain(after, files.Select(Path.GetFileName));
            Assert.DoesNotContain(otherTrace, files.Select(Path.GetFileName));
        }
    }
}
