/*
 * Stores one driver's daily activity pattern on the weekdays of March 2021 and on Sunday the 21st.
 * It then checks that week, month and year exports, written to .xlsx by ExportBuilder and read
 * back with ClosedXML, list every date of their period in order with the expected six durations.
 * The constructor seeds the shared static database. ReadDays checks each day row against Expected,
 * which derives the durations from Day and the weekday. The tests compare the returned dates with
 * Range, so days without data must still appear as rows of zeros.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using WelleRex.Models;
using WelleRex.Models.Export;
using WelleRex.Models.Export.ExportModel;
using Xunit;
using static WelleRex.Models.Base;

namespace TachiFox.Tests
{
    /// <summary>
    /// Activities stored for a driver, exported by WeekExport / MonthExport / YearExport as
    /// MainViewData does, written by ExportBuilder to an .xlsx and read back.
    /// </summary>
    [Collection("Database")]
    public class ExportTests : IDisposable
    {
        /// <summary>
        /// Values for the exports' time-model argument; the theory expects the same durations from
        /// all three.
        /// </summary>
        private const int TimeModelArv2008 = 1;
        private const int TimeModelEu2006 = 2;
        private const int TimeModelArv1995 = 3;
        private readonly string _dir;
        private readonly User _user;

        // The stored day: 04:00 drive, 06:30 work, 07:00 stand-by, 07:15 drive, 10:00 rest,
        // 22:30 drive, 23:30 rest.
        private static readonly string[][] Day =
        {
            new[] { "00:00", "0" }, new[] { "04:00", "3" }, new[] { "06:30", "2" }, new[] { "07:00", "1" },
            new[] { "07:15", "3" }, new[] { "10:00", "0" }, new[] { "22:30", "3" }, new[] { "23:30", "0" },
        };

        public ExportTests()
        {
            _dir = Path.Combine(Path.GetTempPath(), "tachifox-export-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_dir);
            TestDatabase.Open(_dir);

            User.CreateUser("1000000001234567", "Muster", "Hans", "01.01.1970", "de").Save();
            // Single also asserts that the freshly opened database held no other user.
            _user = User.LoadCollection().Single();

            Import import = Import.CreateImport("01.04.2021 12:00", "01.03.2021 00:00", "31.03.2021 23:59");
            Assert.True(import.Save(_user.ID));

            // March 2021: Monday to Friday of every week and Sunday 21.3.
            for (DateTime d = new DateTime(2021, 3, 1); d.Month == 3; d = d.AddDays(1))
            {
                // March 2021 starts on a Monday, so this stores 23 weekdays plus Sunday the 21st,
                // 24 days in all.
                if (!IsStored(d))
                    continue;
                foreach (string[] entry in Day)
                {
                    Activity activity = new Activity
                    {
                        Datum = d,
                        Zeit = d + TimeSpan.Parse(entry[0]),
                        TatArtOrginID = int.Parse(entry[1]),
                        KStat = 1,
                        FK_UserID = _user.ID,
                    };
                    // Each change of activity is one saved row.
                    Assert.Equal(1, activity.Save((int)import.ImportID));
                }
            }
        }

        public void Dispose()
        {
            BaseModelData.Database = null;
            Directory.Delete(_dir, true);
        }

        private static bool IsStored(DateTime day)
        {
            // The year and month are checked too, so in the year export every day outside March
            // counts as not stored.
            return day.Year == 2021 && day.Month == 3
                && day.DayOfWeek != DayOfWeek.Saturday && (day.DayOfWeek != DayOfWeek.Sunday || day.Day == 21);
        }

        // Drive, Drive R, StandBy, StandBy R, Work, Work R of one day: 05:00-22:00 in the main
        // columns, 00:00-05:00 and 22:00-24:00 in the R columns; on Sunday all in the R columns.
        private static string[] Expected(DateTime day)
        {
            // Days without data are expected as rows of zeros rather than left out.
            if (!IsStored(day))
                return new[] { "00:00:00", "00:00:00", "00:00:00", "00:00:00", "00:00:00", "00:00:00" };
            if (day.DayOfWeek == DayOfWeek.Sunday)
                return new[] { "00:00:00", "06:15:00", "00:00:00", "00:15:00", "00:00:00", "00:30:00" };
            // Weekday: drive 05:00-06:30 plus 07:15-10:00 gives 4:15, while 04:00-05:00 plus
            // 22:30-23:30 gives 2:00 in Drive R; stand-by 07:00-07:15 and work 06:30-07:00 fall in
            // the main columns. On Sunday the same 6:15, 0:15 and 0:30 all land in the R columns.
            return new[] { "04:15:00", "02:00:00", "00:15:00", "00:00:00", "00:30:00", "00:00:00" };
        }

        private string Write(ExportTable table)
        {
            string path = Path.Combine(_dir, "export.xlsx");
            ExportBuilder.Write(table, path);
            // ExportBuilder must not leave its temp.csv in the export folder.
            Assert.False(File.Exists(Path.Combine(_dir, "temp.csv")));
            return path;
        }

        // Checks the header row and every day row; returns the days in file order.
        private static List<DateTime> ReadDays(string path, List<string> header)
        {
            List<DateTime> days = new List<DateTime>();
            using (XLWorkbook book = new XLWorkbook(path))
            {
                IXLWorksheet sheet = book.Worksheet(1);
                // Column 1 holds the date and columns 2 to 7 the six durations; the header must
                // match the export's own list.
                Assert.Equal(header, sheet.Row(1).Cells(1, 7).Select(c => c.GetString()).ToList());
                int last = sheet.LastRowUsed().RowNumber();
                for (int r = 2; r <= last; r++)
                {
                    IXLRow row = sheet.Row(r);
                    // Blank rows between day rows are allowed only if all seven cells are empty.
                    if (row.Cell(1).IsEmpty())
                    {
                        Assert.True(row.Cells(1, 7).All(c => c.IsEmpty()));
                        continue;
                    }
                    DateTime day = row.Cell(1).GetDateTime();
                    // Cells are read as TimeSpan and formatted hh:mm:ss to compare with Expected's
                    // strings.
                    string[] times = row.Cells(2, 7).Select(c => c.GetValue<TimeSpan>().ToString(@"hh\:mm\:ss")).ToArray();
                    Assert.Equal(Expected(day), times);
                    days.Add(day);
                }
            }
            return days;
        }

        private static List<DateTime> Range(DateTime from, DateTime to)
        {
            List<DateTime> days = new List<DateTime>();
            // Both ends are included: 15 to 21 March gives seven dates.
            for (DateTime d = from; d <= to; d = d.AddDays(1))
                days.Add(d);
            return days;
        }

        // the same times under ARV 2008, EU 2006 and ARV 1995
        [Theory]
        [InlineData(TimeModelArv2008)]
        [InlineData(TimeModelEu2006)]
        [InlineData(TimeModelArv1995)]
        public void WeekExport_WritesTheStoredDayTimes(int timeModel)
        {
            // Monday to Sunday: five stored weekdays, a Saturday of zeros and the stored Sunday.
            WeekExport export = new WeekExport(_user, new DateTime(2021, 3, 15), new DateTime(2021, 3, 21), timeModel, ReportTime.UTC);
            string path = Write(export.Table);

            Assert.Equal(Range(new DateTime(2021, 3, 15), new DateTime(2021, 3, 21)), ReadDays(path, export.Header.Headers));
        }

        [Fact]
        public void MonthExport_WritesEveryDayOfTheMonth()
        {
            // Any date inside the month, here the 10th, gives all 31 days of March.
            MonthExport export = new MonthExport(_user, new DateTime(2021, 3, 10), TimeModelArv2008, ReportTime.UTC);
            string path = Write(export.Table);

            Assert.Equal(Range(new DateTime(2021, 3, 1), new DateTime(2021, 3, 31)), ReadDays(path, export.Header.Headers));
        }

        [Fact]
        public void YearExport_WritesEveryDayOfTheYear()
        {
            YearExport export = new YearExport(_user, 2021, TimeModelArv2008, ReportTime.UTC);
            string path = Write(export.Table);

            // All 365 dates of 2021 in order, although only March holds data.
            Assert.Equal(Range(new DateTime(2021, 1, 1), new DateTime(2021, 12, 31)), ReadDays(path, export.Header.Headers));
        }
    }
}
