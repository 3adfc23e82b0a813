/*
 * Builds some weeks of driving in a new database through the models' own Save methods, then makes
 * week, month and movement reports over them and checks the text of the rendered PDFs. The
 * constructor stores a user, one import, the working days, the activities and the vehicles, in
 * that order. Week and the per-day table supply the activities, and SaveVehicle adds vehicles with
 * odometer readings that keep rising. Each test makes a report model for a period and hands its
 * XmlStore to Pdf, which writes the XML and the PDF into the test's folder and returns the strings
 * the pages draw, in order. Assertions find a caption or rule text in that list and read the
 * pieces after it, so they depend on the order in which the report lays out its cells.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using iTextSharp.text.pdf;
using TachiFox.Builders.Report;
using WelleRex.Models;
using WelleRex.Models.Report.Month;
using WelleRex.Models.Report.Movement;
using WelleRex.Models.Report.ReportModel;
using WelleRex.Models.Report.Week;
using Xunit;
using Res = WelleRex.Properties.Resources;

namespace TachiFox.Tests
{
    /// <summary>
    /// Week, month and movement reports as the program makes them: activities and vehicles stored
    /// through the models' own Save methods in a database made from the shipped schema, the report's
    /// XmlStore written by ReportBuilder and rendered by iTextSharpExpt.Form1; the PDF's text is read
    /// back.
    /// </summary>
    [Collection("Database")]
    public class ReportTests : IDisposable
    {
        /// <summary>
        /// Week of 4 March, with 11 h of driving on Wednesday as the only day over the limit.
        /// </summary>
        private static readonly DateTime BreachWeek = new DateTime(2024, 3, 4);
        /// <summary>
        /// Week of 11 March, with 7 h of driving each weekday: 35 h and no breach.
        /// </summary>
        private static readonly DateTime GoodWeek = new DateTime(2024, 3, 11);
        /// <summary>
        /// Week of 18 March, with nothing stored.
        /// </summary>
        private static readonly DateTime EmptyWeek = new DateTime(2024, 3, 18);
        // a day with a vehicle change: AG77120 06:00-14:45, then KN-RB512 15:30-19:00
        private static readonly DateTime ChangeDay = new DateTime(2024, 4, 1);
        // a day with a vehicle put in but no driving: work 08:00-12:00, ZH12345 07:50-12:10
        private static readonly DateTime NoDriveDay = new DateTime(2024, 4, 2);
        // a week that starts with 7 h driving from 00:00, without a break after 6 h
        private static readonly DateTime DriveFirstWeek = new DateTime(2024, 4, 8);
        // a week with a 1 h day on Monday and 6 h rest from Wednesday 22:00 to Thursday 04:00
        private static readonly DateTime ShortRestWeek = new DateTime(2024, 4, 15);
        // a week with 11 h rest on Monday, then work and driving from Monday 21:00 to Tuesday 22:00
        private static readonly DateTime NoRestWeek = new DateTime(2024, 4, 22);

        /// <summary>
        /// Per-test temporary folder that holds the database, the SRC XML and the PDFs.
        /// </summary>
        private readonly string _dir;
        private readonly User _user;

        public ReportTests()
        {
            _dir = Path.Combine(Path.GetTempPath(), "rpt" + Guid.NewGuid().ToString("N"));
            // SRC is created up front because Pdf writes the report XML there.
            Directory.CreateDirectory(Path.Combine(_dir, "SRC"));
            TestDatabase.Open(_dir);

            // stored in the order Card.SaveCardData stores a read card
            _user = User.CreateUser("1000000012345601", "Muster", "Hans", "01.01.1970", "DE");
            _user.Save();
            Import import = Import.CreateImport("18.03.2024 08:00:00", "04.03.2024 00:00:00", "17.03.2024 00:00:00");
            // Save must succeed, because every later row is saved under this import's ID.
            Assert.True(import.Save(_user.ID));
            int importId = (int)import.ImportID;

            // Breach week first, then good week; the entries of the day table are appended after
            // them.
            List<Activity> activities = Week(BreachWeek, 11).Concat(Week(GoodWeek, 7)).ToList();
            // per day: changes "activity HH:mm" (0 rest, 2 work, 3 driving)
            Dictionary<DateTime, string[]> days = new Dictionary<DateTime, string[]>
            {
                { ChangeDay, new[] { "0 00:00", "3 06:00", "0 10:00", "3 10:45", "0 14:45", "3 15:30", "0 19:00" } },
                { NoDriveDay, new[] { "0 00:00", "2 08:00", "0 12:00" } },
                { DriveFirstWeek, new[] { "3 00:00", "0 07:00" } },
                { ShortRestWeek, new[] { "3 16:00", "0 17:00" } },
                { ShortRestWeek.AddDays(2), new[] { "3 06:00", "0 11:00", "3 17:00", "0 22:00" } },
                { ShortRestWeek.AddDays(3), new[] { "3 04:00", "0 08:00" } },
                { NoRestWeek, new[] { "0 00:00", "3 06:00", "0 10:00", "2 21:00" } },
                { NoRestWeek.AddDays(1), new[] { "3 02:00", "2 06:00", "0 22:00" } },
            };
            foreach (KeyValuePair<DateTime, string[]> day in days)
            {
                foreach (string change in day.Value)
                {
                    // change[0] - '0' turns the status digit into its number. Substring(2) skips
                    // the digit and the space to reach the time.
                    Base.ActivityStatus status = (Base.ActivityStatus)(change[0] - '0');
                    activities.Add(new Activity { Zeit = day.Key.Add(TimeSpan.Parse(change.Substring(2))), TatArt = status, TatArtOrgin = status, KStat = 1 });
                }
            }
            // One working day for each date that has an activity: distance 0 at weekends and 300
            // on weekdays. All days are saved before any activity.
            foreach (DateTime day in activities.Select(a => a.Zeit.Date).Distinct())
            {
                WorkingDay workingDay = WorkingDay.CreateWorkingDay(day, 1, day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday ? 0 : 300);
                workingDay.FK_UserID = _user.ID;
                workingDay.Save(importId);
            }
            // Fills the fields that Week and the table leave unset: the day from the time, the
            // type IDs from the status, and the user.
            foreach (Activity activity in activities)
            {
                activity.Datum = activity.Zeit.Date;
                activity.TatArtID = activity.TatArtOrginID = (int)activity.TatArt;
                activity.FStat = "0";
                activity.Platz = "0";
                activity.FK_UserID = _user.ID;
                activity.Save(importId);
            }
            // Each weekday before 1 April gets one vehicle from 05:50 to 21:00, around all of that
            // day's driving. It is ZH12345 except on 7 and 8 March, which get BE999, so the breach
            // week has three ZH12345 days and two BE999 days.
            foreach (DateTime day in activities.Select(a => a.Zeit.Date).Distinct().Where(d => d.DayOfWeek != DayOfWeek.Saturday && d.DayOfWeek != DayOfWeek.Sunday && d < ChangeDay))
            {
                SaveVehicle(importId, day >= BreachWeek.AddDays(3) && day < GoodWeek ? "BE999" : "ZH12345", day.AddHours(5).AddMinutes(50), day.AddHours(21));
            }
            // the later vehicle first
            SaveVehicle(importId, "KN-RB512", ChangeDay.AddHours(15).AddMinutes(20), ChangeDay.AddHours(19).AddMinutes(5));
            // AG77120 from 05:25 to 14:50 covers the driving up to 14:45, and KN-RB512 from 15:20
            // to 19:05 covers the driving from 15:30. The reports must split the day along these
            // windows.
            SaveVehicle(importId, "AG77120", ChangeDay.AddHours(5).AddMinutes(25), ChangeDay.AddHours(14).AddMinutes(50));
            // Covers NoDriveDay's work from 08:00 to 12:00, which has no driving in it.
            SaveVehicle(importId, "ZH12345", NoDriveDay.AddHours(7).AddMinutes(50), NoDriveDay.AddHours(12).AddMinutes(10));
        }

        /// <summary>
        /// Monday to Friday 7 h driving (4 h, 45 min break, rest) and 1 h work; on Wednesday
        /// wednesdayDrive hours (a second 45 min break after 8 h); the weekend at rest.
        /// </summary>
        private static ActivityCollection Week(DateTime monday, double wednesdayDrive)
        {
            ActivityCollection week = new ActivityCollection();
            for (int day = 0; day < 7; day++)
            {
                DateTime date = monday.AddDays(day);
                // Day 2, Wednesday, takes wednesdayDrive; other weekdays take 7 h and the weekend
                // 0. Any value other than 0 must be at least 4, or the second driving stretch
                // would go back in time.
                double drive = day == 2 ? wednesdayDrive : (day < 5 ? 7 : 0);
                Add(week, date, Base.ActivityStatus.Ruhe);
                if (drive == 0)
                {
                    continue;
                }
                // With 7 h: drive 06:00-10:00, break to 10:45, drive to 13:45, work to 14:45, then
                // rest.
                DateTime time = date.AddHours(6);
                time = Add(week, time, Base.ActivityStatus.Lenken).AddHours(Math.Min(drive, 4));
                time = Add(week, time, Base.ActivityStatus.Ruhe).AddMinutes(45);
                time = Add(week, time, Base.ActivityStatus.Lenken).AddHours(Math.Min(drive - 4, 4));
                // Only days over 8 h get a third stretch. With 11 h: the second drive ends at
                // 14:45, the break at 15:30, 3 h of driving at 18:30 and the work at 19:30.
                if (drive > 8)
                {
                    time = Add(week, time, Base.ActivityStatus.Ruhe).AddMinutes(45);
                    time = Add(week, time, Base.ActivityStatus.Lenken).AddHours(drive - 8);
                }
                time = Add(week, time, Base.ActivityStatus.Arbeit).AddHours(1);
                Add(week, time, Base.ActivityStatus.Ruhe);
            }
            return week;
        }

        /// <summary>
        /// Returns the time it was given, so the caller adds the activity's length to its start and
        /// gets the time of the next change.
        /// </summary>
        private static DateTime Add(ActivityCollection week, DateTime time, Base.ActivityStatus status)
        {
            week.Add(new Activity { Zeit = time, TatArt = status, TatArtOrgin = status, KStat = 1 });
            return time;
        }

        /// <summary>
        /// Each vehicle continues where the one before ended: 10000-10300, then 10300-10600, and so
        /// on, in the order SaveVehicle is called.
        /// </summary>
        private long _odometer = 10000;

        private void SaveVehicle(int importId, string plate, DateTime firstUse, DateTime lastUse)
        {
            // Begin is read before the += in the initializer runs, so End is always Begin + 300.
            Vehicle vehicle = new Vehicle
            {
                VuIsUsed = true,
                VuFirstUse = firstUse,
                VuLastUse = lastUse,
                VuOdometerBegin = _odometer,
                VuOdometerEnd = _odometer += 300,
                VuRegistrationNationCode = 41,
                VuRegistrationNationShort = "CH",
                VuRegistrationNumber = plate,
                FK_UserID = _user.ID
            };
            vehicle.Save(importId);
        }

        public void Dispose()
        {
            // Closed before the folder is deleted, because the database file lies in _dir; the
            // static is then cleared.
            BaseModelData.Database.Connection.Close();
            BaseModelData.Database = null;
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Runs once for each of the time models 1, 2 and 3, and each model has its own text for
        /// the daily driving limit.
        /// </summary>
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void WeekReportShowsTheDailyDrivingBreachUnderEachRuleSet(int timeModel)
        {
            string rule = timeModel == 1 ? Res.ARV2011_DriveTimeDay10 : timeModel == 2 ? Res.EU2006_DriveTimeDay10 : Res.ARV1995_DriveTimeDay10;

            List<string> breach = Pdf(new WeekReport(_user, BreachWeek, BreachWeek.AddDays(6), timeModel, Base.ReportTime.UTC).XmlStore, "WochenRapport");
            int row = breach.IndexOf(rule);
            Assert.True(row >= 0, rule);
            // The rule's row gives its name, the result, the day (Wednesday 6 March) and that
            // day's 11 h of driving.
            Assert.Equal(new[] { rule, Res.ARV_TestResult_NotOK, "06.03.2024", "11:00" }, breach.Skip(row).Take(4));
            // Only one breach in the week; the 7 h days pass.
            Assert.Single(breach, Res.ARV_TestResult_NotOK);
            // week table: total, then Monday..Sunday
            int drive = breach.IndexOf(Res.CaptionDrive);
            // A total of 39:00 = 4 × 7 h + 11 h; Saturday and Sunday show 00:00.
            Assert.Equal(new[] { "39:00", "07:00", "07:00", "11:00", "07:00", "07:00", "00:00", "00:00" }, breach.Skip(drive + 1).Take(8));

            List<string> good = Pdf(new WeekReport(_user, GoodWeek, GoodWeek.AddDays(6), timeModel, Base.ReportTime.UTC).XmlStore, "WochenRapport");
            // For the good week the rule is still listed, but no failing result appears anywhere.
            Assert.Contains(rule, good);
            Assert.DoesNotContain(Res.ARV_TestResult_NotOK, good);
        }

        [Fact]
        public void WeekReportShowsBreachesOfTheFirstActivityAndOfDaysAfterAShortDay()
        {
            // the breach is the week's first activity: there is none before it to look back to
            List<string> driveFirst = Pdf(new WeekReport(_user, DriveFirstWeek, DriveFirstWeek.AddDays(6), 1, Base.ReportTime.UTC).XmlStore, "WochenRapport");
            // Monday 8 April has 7 h of driving from 00:00 with no break, checked under model 1.
            int row = driveFirst.IndexOf(Res.ARV2011_WorkTimeRest);
            Assert.True(row >= 0, Res.ARV2011_WorkTimeRest);
            Assert.Equal(new[] { Res.ARV2011_WorkTimeRest, Res.ARV_TestResult_NotOK, "08.04.2024" }, driveFirst.Skip(row).Take(3));

            // Monday's day lasts 1 h; the rest check goes on to Wednesday's 6 h rest
            List<string> shortRest = Pdf(new WeekReport(_user, ShortRestWeek, ShortRestWeek.AddDays(6), 1, Base.ReportTime.UTC).XmlStore, "WochenRapport");
            // The 6 h rest from Wednesday 22:00 to Thursday 04:00 falls short of 9 h; the first
            // row for this rule is dated Wednesday 17 April.
            row = shortRest.IndexOf(Res.ARV2011_RestTimeDay9);
            Assert.True(row >= 0, Res.ARV2011_RestTimeDay9);
            Assert.Equal(new[] { Res.ARV2011_RestTimeDay9, Res.ARV_TestResult_NotOK, "17.04.2024" }, shortRest.Skip(row).Take(3));
        }

        [Theory]
        [InlineData(2)]
        [InlineData(3)]
        public void WeekReportShowsAMissingDailyRestAfterADayThatHadOne(int timeModel)
        {
            // the work from Monday 21:00 has no rest at all in the 24 h that follow
            string rule = timeModel == 2 ? Res.EU2006_RestTimeDay9 : Res.ARV1995_RestTimeDay9;
            // Monday 22 April has rest from 10:00 to 21:00, then work and driving with no rest
            // until Tuesday 22:00. Checked under models 2 and 3.
            List<string> text = Pdf(new WeekReport(_user, NoRestWeek, NoRestWeek.AddDays(6), timeModel, Base.ReportTime.UTC).XmlStore, "WochenRapport");
            int row = text.IndexOf(rule);
            Assert.True(row >= 0, rule);
            Assert.Equal(new[] { rule, Res.ARV_TestResult_NotOK, "22.04.2024" }, text.Skip(row).Take(3));
        }

        [Fact]
        public void WeekReportIsMadeUnderACultureWithOneDigitHours()
        {
            // in German the program keeps the culture of Windows, here one whose 06:00 reads "6:00"
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The culture is changed on this thread only and put back in finally, so later tests
            // run under the previous one.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("es-ES");
            try
            {
                List<string> text = Pdf(new WeekReport(_user, GoodWeek, GoodWeek.AddDays(6), 1, Base.ReportTime.UTC).XmlStore, "WochenRapport");
                // The good week's driving total, 5 × 7 h.
                Assert.Equal("35:00", text[text.IndexOf(Res.CaptionDrive) + 1]);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void WeekReportOfTheProEditionListsTheSpecialDaysThatClashWithActivities()
        {
            // a holiday on Tuesday of the good week, a day with 7 h driving
            Assert.Equal(1, WelleRex.Models.Content.SpecialDayModel.SpecialDay.CreateInstance(0, _user.ID, 0, 20, GoodWeek.AddDays(1), TimeSpan.Zero, GoodWeek.AddDays(1), TimeSpan.Zero, TimeSpan.FromHours(8.5), true, 0, "Feiertag").Save());
            // Save must report 1. Without the Pro flag the report lists no conflicts.
            Assert.DoesNotContain(Res.Conflicts, Pdf(new WeekReport(_user, GoodWeek, GoodWeek.AddDays(6), 1, Base.ReportTime.UTC).XmlStore, "WochenRapport"));

            // IsPro is static, so it is reset in finally and the other tests see the standard
            // edition.
            Base.IsPro = true;
            try
            {
                List<string> text = Pdf(new WeekReport(_user, GoodWeek, GoodWeek.AddDays(6), 1, Base.ReportTime.UTC).XmlStore, "WochenRapport");
                Assert.Contains(Res.Conflicts, text);
                // The holiday's date, Tuesday 12 March, a day with 7 h of driving.
                Assert.Contains("12.03.2024", text);
            }
            finally
            {
                Base.IsPro = false;
            }
        }

        [Fact]
        public void MonthReportShowsTheMonthAndWeekTotals()
        {
            // 1-31 March covers the breach, good and empty weeks; the April days fall outside.
            List<string> text = Pdf(new MonthReport(_user, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), 1, Base.ReportTime.UTC).XmlStore, "MonatsRapport");

            // month table first: 39 h + 35 h driving; then the weeks, of which the second is 4.-10.3.
            int month = text.IndexOf(Res.CaptionDrive);
            // The first drive caption belongs to the month table, so the piece after it is the
            // month total.
            Assert.Equal("74:00", text[month + 1]);
            // Wednesday 6 March and its 11 h appear in the week part.
            Assert.Contains("06.03.2024", text);
            Assert.Contains("11:00", text);
        }

        [Fact]
        public void MovementReportsListTheVehiclesAndDaysPutIn()
        {
            // Sunday 10 March ends the breach week.
            DateTime end = BreachWeek.AddDays(6);

            List<string> byDay = Pdf(new MovementDayReport(_user, BreachWeek, end, 1, Base.ReportTime.UTC).XmlStore, "FahrtenRapport");
            List<string> byVehicle = Pdf(new MovementAllVehicleReport(_user, BreachWeek, end, 1, Base.ReportTime.UTC).XmlStore, "FahrtenRapport");
            // Both layouts must list each vehicle once for each day it was used, and each weekday
            // from 4 to 8 March.
            foreach (List<string> text in new[] { byDay, byVehicle })
            {
                Assert.Equal(3, text.Count(t => t == "ZH12345"));
                Assert.Equal(2, text.Count(t => t == "BE999"));
                Assert.All(Enumerable.Range(0, 5), d => Assert.Contains(BreachWeek.AddDays(d).ToString("dd.MM.yyyy"), text));
            }
            // Only the per-vehicle layout has a total line for each plate.
            Assert.Contains(Res.Total + " ZH12345", byVehicle);
            // a subtotal for each day, 4.-8.3.
            Assert.Equal(5, byDay.Count(t => t == Res.Report_TotalDay));

            // Filtered to BE999, the report lists only the days that vehicle was used, Thursday
            // and Friday.
            List<string> oneVehicle = Pdf(new MovementVehicleReport(_user, BreachWeek, end, 1, Base.ReportTime.UTC, "BE999").XmlStore, "FahrtenRapport");
            Assert.DoesNotContain("ZH12345", oneVehicle);
            // Distinct is needed because a date can appear in more than one piece for the same
            // day.
            Assert.Equal(new[] { "07.03.2024", "08.03.2024" }, oneVehicle.Where(t => Regex.IsMatch(t, @"^\d\d\.03\.2024$")).Distinct());

            // each vehicle with its own times on the day of the change, whatever order the query gives
            foreach (List<string> text in new[] { new MovementDayReport(_user, ChangeDay, ChangeDay, 1, Base.ReportTime.UTC).XmlStore, new MovementAllVehicleReport(_user, ChangeDay, ChangeDay, 1, Base.ReportTime.UTC).XmlStore }.Select(x => Pdf(x, "FahrtenRapport")))
            {
                // Joining with '|' checks that date, start, end and duration are neighbouring
                // pieces. 06:00-14:45 is 8:45 and 15:30-19:00 is 3:30, and 12:15 is their sum.
                // These are driving times, not the vehicles' use windows.
                Assert.Contains("01.04.2024|06:00|14:45|08:45", string.Join("|", text));
                Assert.Contains("01.04.2024|15:30|19:00|03:30", string.Join("|", text));
                Assert.Contains("12:15", text);
            }

            // a vehicle put in on a day without driving: no ride is listed
            Assert.DoesNotContain("ZH12345", Pdf(new MovementDayReport(_user, NoDriveDay, NoDriveDay, 1, Base.ReportTime.UTC).XmlStore, "FahrtenRapport"));
        }

        [Fact]
        public void EmptyPeriodIsReportedWithoutMovementsOrBreaches()
        {
            List<string> movements = Pdf(new MovementDayReport(_user, EmptyWeek, EmptyWeek.AddDays(6), 1, Base.ReportTime.UTC).XmlStore, "FahrtenRapport");
            Assert.DoesNotContain("ZH12345", movements);
            int total = movements.IndexOf(Res.TotalComplete);
            // The two pieces just before the grand total line show 00:00 and 0.
            Assert.Equal(new[] { "00:00", "0" }, movements.Skip(total - 2).Take(2));

            List<string> week = Pdf(new WeekReport(_user, EmptyWeek, EmptyWeek.AddDays(6), 1, Base.ReportTime.UTC).XmlStore, "WochenRapport");
            Assert.DoesNotContain(Res.ARV_TestResult_NotOK, week);
            int drive = week.IndexOf(Res.CaptionDrive);
            // With no activities the drive total still shows 00:00.
            Assert.Equal("00:00", week[drive + 1]);
        }

        /// <summary>
        /// Writes the store as ReportMainViewData does (ReportBuilder to SRC\name.xml, Form1 to
        /// name.pdf with the shipped PDF\PIC pictures) and returns the PDF's text pieces in order.
        /// </summary>
        private List<string> Pdf(XmlStore store, string name)
        {
            // The XML goes to SRC under _dir, and Form1 reads it from that path.
            ReportBuilder builder = new ReportBuilder { FilePath = Path.Combine(_dir, "SRC", name + ".xml") };
            builder.Write(store);
            string pdf = Path.Combine(_dir, name + ".pdf");
            // Pictures come from Data\PDF\PIC beside the test binaries; the second argument is
            // passed empty.
            new iTextSharpExpt.Form1().CreatePDF(builder.FilePath, string.Empty, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "PDF", "PIC"), pdf);

            List<string> text = new List<string>();
            PdfReader reader = new PdfReader(pdf);
            for (int page = 1; page <= reader.NumberOfPages; page++)
            {
                // Raw content streams are read as Windows-1252, so each byte maps to one character
                // and the string operands keep their bytes.
                string content = Encoding.GetEncoding(1252).GetString(reader.GetPageContent(page));
                // Only literal strings drawn with Tj are collected. The pattern allows escaped
                // characters, \) among them, inside the parentheses.
                foreach (Match match in Regex.Matches(content, @"\(((?:\\.|[^\\)])*)\)\s*Tj"))
                {
                    // Escapes are undone: a backslash with one to three octal digits becomes that
                    // character (\050 gives '('), and any other escaped character stands for
                    // itself. Surrounding spaces are trimmed.
                    text.Add(Regex.Replace(match.Groups[1].Value, @"\\([0-7]{1,3}|.)", e => char.IsDigit(e.Groups[1].Value[0]) ? ((char)Convert.ToInt32(e.Groups[1].Value, 8)).ToString() : e.Groups[1].Value).Trim());
                }
            }
            // Each call overwrites name.pdf in _dir, so the reader is closed before the next
            // report is written.
            reader.Close();
            return text;
        }
    }
}
