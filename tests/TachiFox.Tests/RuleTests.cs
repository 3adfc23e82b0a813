using System;
using System.Linq;
using WelleRex.Models;
using WelleRex.Models.ARV;
using WelleRex.Models.Report;
using Xunit;

namespace TachiFox.Tests
{
    /// <summary>
    /// The rule checks of ARV 1995 (time model 3) and EU 2006 (time model 2) on a synthetic week,
    /// built and run the way the week report does it.
    /// </summary>
    public class RuleTests
    {
        private static readonly DateTime Monday = new DateTime(2024, 3, 4);

        /// <summary>
        /// Monday to Friday 7 h driving (4 h, 45 min break, rest) and 1 h work; on Wednesday
        /// wednesdayDrive hours (a second 45 min break after 8 h); the weekend at rest.
        /// </summary>
        internal static ActivityCollection Week(DateTime monday, double wednesdayDrive)
        {
            ActivityCollection week = new ActivityCollection();
            for (int day = 0; day < 7; day++)
            {
                DateTime date = monday.AddDays(day);
                double drive = day == 2 ? wednesdayDrive : (day < 5 ? 7 : 0);
                Add(week, date, Base.ActivityStatus.Ruhe);
                if (drive == 0)
                {
                    continue;
                }
                DateTime time = date.AddHours(6);
                time = Add(week, time, Base.ActivityStatus.Lenken).AddHours(Math.Min(drive, 4));
                time = Add(week, time, Base.ActivityStatus.Ruhe).AddMinutes(45);
                time = Add(week, time, Base.ActivityStatus.Lenken).AddHours(Math.Min(drive - 4, 4));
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

        private static DateTime Add(ActivityCollection week, DateTime time, Base.ActivityStatus status)
        {
            week.Add(new Activity { Zeit = time, TatArt = status, TatArtOrgin = status, KStat = 1 });
            return time;
        }

        private static ARVBase Check(int timeModel, ActivityCollection week)
        {
            ARVBase arv = BaseReport.CreateARVInstance(timeModel, week);
            int count = arv.nbrOfItems;
            arv.CalcDeltaTime(count);
            arv.CalcTatTime(count, ref arv.timeLenk, 7, Base.ActivityStatus.Lenken);
            arv.CalcTatTime(count, ref arv.timeArbeit, 7, Base.ActivityStatus.Arbeit);
            arv.CalcTatTime(count, ref arv.timeBereit, 7, Base.ActivityStatus.Bereitschaft);
            arv.CalcTatTime(count, ref arv.timeRuhe, 7, Base.ActivityStatus.Ruhe);
            arv.CalcDayTimes(1, 7);
            arv.TestARVTimes(count);
            return arv;
        }

        [Theory]
        [InlineData(2)]
        [InlineData(3)]
        public void DailyDrivingOverTenHoursIsReportedForThatDay(int timeModel)
        {
            ARVBase arv = Check(timeModel, Week(Monday, 11));

            ARVBase.resultType breach = Assert.Single(arv.result.Take(arv.nbrOfArvResult), r => r.result == ARVBase.ResultType.testNotOk);
            Assert.Equal(ARVBase.TestType.lenkZeitTag10, breach.testArt);
            Assert.Equal(Monday.AddDays(2), breach.datum);
            Assert.Equal("11:00", breach.wert);
        }

        [Theory]
        [InlineData(2)]
        [InlineData(3)]
        public void WeekWithinTheLimitsReportsNoBreach(int timeModel)
        {
            ARVBase arv = Check(timeModel, Week(Monday, 7));

            Assert.True(arv.nbrOfArvResult > 0);
            Assert.DoesNotContain(arv.result.Take(arv.nbrOfArvResult), r => r.result != ARVBase.ResultType.testOk);
        }
    }
}
