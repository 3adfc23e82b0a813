/*
 * Turns the timestamped activity entries in tatTab into per-weekday and per-week durations, rest
 * periods and rule results. In the table-based path, CalcDeltaTime fills each entry's delta24 and
 * delta. CalcTatTime then sums delta24 per weekday for one activity status, optionally clipped to
 * a time-of-day window, and CalcDayTimes books empty days as rest and puts week totals in slot 8.
 * TestARVTimes instead rebuilds the entries as validatable activities through
 * GenerateNewActivityList and passes them to the validation helper and service. It writes
 * formatted strings into the public static fields and rule outcomes into result; being static,
 * those fields are shared by every instance and each call replaces them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlriVio3.Common.Light.Extensions;
using AlriVio3.Common.Light.Models;
using AlriVio3.Common.Light.Models.Validation;
using AlriVio3.Validation.ActivityValidation.Options;
using AlriVio3.Validation.ActivityValidation.Periods;
using AlriVio3.Validation.Services;

namespace WelleRex.Models.ARV
{
    public class ARV2008 : ARVBase
    {
        #region Global Variables

        protected const int iLenkZeitProWoche = 56;            // [h]
        protected const int iArbeitsZeitProWoche = 60;         // [h]
        protected const int iArbeitszeit6Std = 6;              // [h]
        protected const int iArbeitszeit9Std = 9;              // [h]
        protected const int iAZ26WoSchnittStd = 48;           // [h]

        #endregion

        #region Global Properties
        /// <summary>
        /// Weekly totals from the last TestARVTimes call: drive, work, ready and idle use
        /// ToHourMinuteString, while the two resting values use ToString24TimeFormat.
        /// </summary>
        public static string timeDriveSum;
        public static string timeWorkSum;
        public static string timeReadySum;
        public static string timeIdleSum;
        public static string DailyRestingTimeSum;
        public static string WeeklyRestingTime;


        /// <summary>
        /// One formatted value per calendar day in the order GetCalendarDays returns the days;
        /// DailyRestingTime is ordered by start date instead.
        /// </summary>
        public static List<string> timeDrive = new List<string>();
        public static List<string> timeWork = new List<string>();
        public static List<string> timeReady = new List<string>();
        public static List<string> timeIdle = new List<string>();
        public static List<string> DailyRestingTime = new List<string>();
        public static List<string> DailyWorkingTime = new List<string>();
        public static string WeeklyWorkingTime;
        #endregion

        #region Constructor

        /// <summary>
        /// Each tatTab slot from 0 through maxTatItems is set, inclusive, so tatTab needs at least
        /// maxTatItems + 1 entries; result gets 100 prepared slots.
        /// </summary>
        public ARV2008()
        {
            int i;

            for (i = 0; i <= maxTatItems; i++)
            {
                tatTab[i] = new tatType();
                // new DateTime(0) is the default DateTime, which GenerateNewActivityList uses to
                // tell unused slots (time not after it) from real entries.
                tatTab[i].time = new DateTime(0);
                tatTab[i].delta = new TimeSpan(0);
                tatTab[i].delta24 = new TimeSpan(0);
                tatTab[i].wDay = 0;
            }

            for (i = 0; i < 100; i++)
            {
                result[i] = new resultType();
                result[i].datum = new DateTime();
                result[i].wert = "";
            }

        }

        #endregion

        #region Functions

        #region Calc

        /// <summary>
        /// delta24 becomes the gap to the next entry, and delta becomes the length of the run of
        /// equal wTat starting at an entry. The first loop reads tatTab[nbrOfItems], so the slot
        /// after the last item must exist.
        /// </summary>
        public override void CalcDeltaTime(int nbrOfItems)
        {
            int j;
            var itemchange = false;
            var changeItemNumber = 0;

            //compute delta time

            if (nbrOfItems > 0)
            {
                firstDate = tatTab[0].time;         // Start of the first period

                int i;
                for (i = 0; i < nbrOfItems; i++) // last item will be 0
                {
                    // Gives the gap to the following entry's time; CalcTatTime books this value to
                    // the weekday of the entry's start even when it crosses midnight.
                    tatTab[i].delta24 = tatTab[i + 1].time - tatTab[i].time;
                }

                // Rounds the last entry up to the next midnight so its delta24 ends the day.
                // Example: 18:30:15 plus 5 h gives 23:30:15, plus 29 min gives 23:59:15, plus 45 s
                // gives 00:00:00 the next day, for a delta24 of 5:29:45.
                DateTime startDate = tatTab[nbrOfItems - 1].time;
                startDate = startDate.AddHours(23 - startDate.Hour);
                startDate = startDate.AddMinutes(59 - startDate.Minute);
                startDate = startDate.AddSeconds(60 - startDate.Second);
                String startDateStr = startDate.ToShortDateString() + " " + startDate.ToLongTimeString();
                String endDateStr = tatTab[nbrOfItems - 1].time.ToShortDateString() + " " + tatTab[nbrOfItems - 1].time.ToLongTimeString();
                tatTab[nbrOfItems - 1].delta24 = startDate - tatTab[nbrOfItems - 1].time;



                for (i = 0; i < nbrOfItems; i++) // last item will be 0
                {
                    if (i + 1 <= nbrOfItems)
                    {
                        // wenn itemtyp abweichend dann
                        // itemtwechsel = true und determiniere itemanzahl bis zum Wechsel
                        itemchange = false;
                        // Searches forward for the first entry whose status differs from entry i,
                        // stopping at the first one found.
                        for (j = i + 1; j < nbrOfItems; j++)
                        {
                            if (tatTab[i].wTat != tatTab[j].wTat)
                            {
                                itemchange = true;
                                changeItemNumber = j;
                                break;
                            }
                        }
                    }
                    // Example: A at 08:00, A at 09:00, B at 10:00. Entry 0 finds j = 2 and gets
                    // delta 2 h; entries inside a run keep their earlier delta.
                    if (itemchange)
                    {
                        // kürzere schleife wegen des Wechsels
                        tatTab[i].delta = tatTab[changeItemNumber].time - tatTab[i].time;
                        // The loop's i++ then resumes at the changing entry itself, so each run is
                        // measured once, from its first entry.
                        i = changeItemNumber - 1;
                        // Zählschleife startet mit dem letzten nonChangeItem
                    }
                    else
                    {
                        // langer schleife, bei wechsel == false
                        tatTab[i].delta = tatTab[nbrOfItems - 1].time + new TimeSpan(1, 0, 0, 0) - tatTab[i].time;
                    }
                }
            }
        }

        /// <summary>
        /// time is indexed 1 (Monday) to 7 (Sunday) and must have at least maxDays + 1 slots; slot
        /// 0 is zeroed but never added to. Only entries whose wTat equals tat count, and their
        /// delta24 from CalcDeltaTime goes to the weekday of their start.
        /// </summary>
        public override void CalcTatTime(int nbrOfItems, ref TimeSpan[] time, int maxDays, Base.ActivityStatus tat)
        {
            int i, wDayIdx = 0;
            var sumTime = new TimeSpan();

            for (i = 0; i <= maxDays; i++) time[i] = sumTime;

            for (i = 0; i < nbrOfItems; i++)
            {
                // DayOfWeek numbers Sunday as 0, so Sunday is remapped to 7 to give a Monday-first
                // week.
                wDayIdx = Convert.ToInt32(tatTab[i].time.DayOfWeek);                                // get day of week
                if (wDayIdx == 0) wDayIdx = 7;                                                      // Sunday as last day
                if (wDayIdx >= 1 && wDayIdx <= maxDays)
                {
                    if (tatTab[i].wTat == tat)
                    {
                        time[wDayIdx] = time[wDayIdx] + tatTab[i].delta24;                          // calculate period time in the day

                    }
                }
            }
        }

        /// <summary>
        /// Like the plain overload, but only the part of each entry lying within
        /// startTimeInterval..endTimeInterval is booked. endTime is TimeOfDay plus delta24 without
        /// wrapping, so an entry past midnight compares as, say, 25:00. Entries wholly before or
        /// after the window add nothing.
        /// </summary>
        public override void CalcTatTime(int nbrOfItems, ref TimeSpan[] time, int maxDays, Base.ActivityStatus tat,
            TimeSpan startTimeInterval, TimeSpan endTimeInterval, bool includeSunday)
        {
            int i, wDayIdx = 0;
            var sumTime = new TimeSpan();
            var startTime = new TimeSpan();
            var endTime = new TimeSpan();
            var delta24 = new TimeSpan();


            for (i = 0; i <= maxDays; i++) time[i] = sumTime;

            for (i = 0; i < nbrOfItems; i++)
            {
                wDayIdx = Convert.ToInt32(tatTab[i].time.DayOfWeek);                                // get day of week
                if (wDayIdx == 0) wDayIdx = 7;                                                      // Sunday as last day
                if (wDayIdx >= 1 && wDayIdx <= maxDays)
                {
                    if (tatTab[i].wTat == tat)
                    {
                        startTime = tatTab[i].time.TimeOfDay;
                        endTime = startTime + tatTab[i].delta24;
                        delta24 = tatTab[i].delta24;

                        // The Sunday check comes after the times are read but before anything is
                        // added, so with includeSunday false slot 7 stays zero.
                        if (!includeSunday && wDayIdx == 7) // skip Sunday
                        {
                            continue;
                        }

                        if (startTime >= startTimeInterval && endTime <= endTimeInterval) // inside interval 
                        {
                            time[wDayIdx] = time[wDayIdx] + delta24;
                        }
                        else if (startTime <= startTimeInterval && endTime > endTimeInterval) // over interval
                        {
                            // The activity covers the whole interval, so endTimeInterval -
                            // startTimeInterval is booked. For interval 20:00 to 22:00 and an
                            // activity from 19:00 to 23:00, this adds 2 h.
                            time[wDayIdx] = time[wDayIdx] + (endTimeInterval - startTimeInterval);
                        }                                                                 // Start Before Interval AND endTime inside Interval
                        else if (startTime < startTimeInterval && endTime <= endTimeInterval && endTime >= startTimeInterval)
                        {
                            // Start before the window, end inside it: only the overlap is added.
                            // Window 20:00 to 22:00 and activity 19:00 to 21:00 adds 1 h.
                            time[wDayIdx] = time[wDayIdx] + endTime - startTimeInterval;
                        }
                        else if (startTime > startTimeInterval && endTime >= endTimeInterval && startTimeInterval + endTimeInterval > startTime) // outside interval beginning inside
                        {
                            // Start inside the window and end at or after its end: the rest of the
                            // window is added, floored at zero. Window 20:00 to 22:00 and activity
                            // 21:00 to 23:00 adds 1 h.
                            TimeSpan delta = endTimeInterval - startTime;
                            if (delta < new TimeSpan(0, 0, 0))
                            {
                                delta = new TimeSpan(0, 0, 0);
                            }
                            time[wDayIdx] += delta;
                        }

                        if (time[wDayIdx].Hours < 0)
                        {
                            string msg = "invalid";
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Days 1 to 7 inside startIdx..startIdx + maxDays - 1 with no drive, work or rest booked
        /// count as a full 24 h rest; ready time is not part of that check. Days outside the range
        /// get their rest cleared, while their other times stay. Example: startIdx 3 and maxDays 3
        /// make days 3, 4 and 5 active.
        /// </summary>
        public override void CalcDayTimes(int startIdx, int maxDays)
        {
            int i;
            int idx = 0;                                        // day index
            TimeSpan sumTime;
            sumTime = new TimeSpan();
            var zeroTime = new TimeSpan(00, 00, 00);
            var fullDayTime = new TimeSpan(24, 00, 00);

            for (idx = 1; idx <= 7; idx++)                             // look for active days
            {
                if (idx >= startIdx && idx <= (startIdx + maxDays - 1))
                {
                    sumTime = timeLenk[idx] + timeArbeit[idx] + timeRuhe[idx];
                    if (sumTime == zeroTime)
                    {
                        timeRuhe[idx] = fullDayTime;
                    }
                }
                else
                {
                    timeRuhe[idx] = zeroTime;
                }
            }

            // Slot 8 of each array is rebuilt as the sum of days 1 to 7, so it always reflects the
            // adjusted rest values from the loop above.
            timeLenk[8] = zeroTime;
            timeArbeit[8] = zeroTime;
            timeBereit[8] = zeroTime;
            timeRuhe[8] = zeroTime;
            for (i = 1; i <= 7; i++)
            {
                timeLenk[8] = timeLenk[8] + timeLenk[i];
                timeArbeit[8] = timeArbeit[8] + timeArbeit[i];
                timeBereit[8] = timeBereit[8] + timeBereit[i];
                timeRuhe[8] = timeRuhe[8] + timeRuhe[i];
            }
        }


        /// <summary>
        /// Works entirely from tatTab through GenerateNewActivityList. It fills the static lists
        /// and sums, then copies the weekly rule results into result with their count in
        /// nbrOfArvResult.
        /// </summary>
        public override void TestARVTimes(int nbrOfTat)
        {


            timeDrive = new List<string>();
            timeWork = new List<string>();
            timeReady = new List<string>();
            timeIdle = new List<string>();
            var activityValidationHelperService = new ActivityValidationHelperService();

            DailyWorkingTime = new List<string>();
            var weeksworkingtime = new TimeSpan();
            var validationService = new ActivityValidationService(new ValidationRuleValidatorService(activityValidationHelperService), activityValidationHelperService);

            IList<IValidatableActivity> activities = GenerateNewActivityList();
            IList<IValidatableActivity> activityInsertedDays = activityValidationHelperService.MergeActivitiesAndCopy(activities);



            IList<IPeriod> calenderDays = activityValidationHelperService.GetCalendarDays(activityInsertedDays);

            // Idle stretches shorter than 15 minutes are not counted as break time in timeIdle or
            // timeIdleSum.
            var minBreakTime = new TimeSpan(0, 15, 0);


            // Drivingtime
            var timeDriveList = calenderDays.Select(x => new TimeSpan(x.Activities.Where(y => y.Type == ActivityType.Drive).Sum(y => y.Duration.Ticks))).ToList();
            // The weekly sum is taken from the per-day spans before formatting, so rounding in the
            // day strings does not affect it.
            timeDriveSum = new TimeSpan(timeDriveList.Sum(x => x.Ticks)).ToHourMinuteString();
            timeDrive.AddRange(timeDriveList.Select(item => item.ToString24TimeFormat()));

            // Workingtime
            var timeWorkList = calenderDays.Select(x => new TimeSpan(x.Activities.Where(y => y.Type == ActivityType.Work).Sum(y => y.Duration.Ticks))).ToList();
            timeWorkSum = new TimeSpan(timeWorkList.Sum(x => x.Ticks)).ToHourMinuteString();
            timeWork.AddRange(timeWorkList.Select(item => item.ToString24TimeFormat()));


            // Readytime
            var timeReadyList = calenderDays.Select(x => new TimeSpan(x.Activities.Where(y => y.Type == ActivityType.Ready).Sum(y => y.Duration.Ticks))).ToList();
            timeReadySum = new TimeSpan(timeReadyList.Sum(x => x.Ticks)).ToHourMinuteString();
            timeReady.AddRange(timeReadyList.Select(item => item.ToString24TimeFormat()));

            // Breaktime
            var timeIdleList = calenderDays.Select(x => new TimeSpan(x.Activities.Where(y => y.Type == ActivityType.Idle && y.Duration >= minBreakTime).Sum(y => y.Duration.Ticks))).ToList();
            timeIdleSum = new TimeSpan(timeIdleList.Sum(x => x.Ticks)).ToHourMinuteString();
            timeIdle.AddRange(timeIdleList.Select(item => item.ToString24TimeFormat()));


            // Needs at least one entry in tatTab with a time set; the week bounds are derived from
            // the first activity's start.
            var firstDateUTC = activities.FirstOrDefault().StartDateUTC;

            var TF_StartOFWEEK = DateTimeExtensions.FirstDayOfWeek(firstDateUTC);
            var TF_EndOFWEEK = DateTimeExtensions.LastDayOfWeek(firstDateUTC).EndOfDayTfDay();

            // ---------------Resting Time Calculation----------------------------
            var idleActivities = activityInsertedDays.Select(x => x.DeepCopy()).ToList();

            // start of week
            activityValidationHelperService.FillWithBreaks(idleActivities, TF_StartOFWEEK, TF_EndOFWEEK, true);

            // daily idle time calculation
            IList<IPeriod> dailyIdlePeriods = activityValidationHelperService.GetDailyIdlePeriods(idleActivities);


            // (i + 1) % 7 maps i = 0..6 to Monday..Saturday and then Sunday (0), checking whether
            // each weekday already has a daily idle period.
            int daysInWeek = 7;
            for (int i = 0; i < daysInWeek; i++)
            {
                AlriVio3.Validation.ActivityValidation.Periods.IPeriod p = dailyIdlePeriods.FirstOrDefault(x => (int)(x.StartDateUTC.DayOfWeek) == (i + 1) % daysInWeek);
                List<DateTime> list = TF_StartOFWEEK.getDaysBetweenDates(TF_EndOFWEEK.AddDays(1));
                if (p == null && dailyIdlePeriods.Count < 7)
                {

                    // Adds a zero-duration placeholder so every day of the week shows a value.
                    // Start and end are both list[i]'s date; no more are added once the list
                    // reaches 7 entries.
                    dailyIdlePeriods.Add(new DailyIdlePeriod { StartDateUTC = list[i].Date, EndDateUTC = list[i].Date, Duration = new TimeSpan() });
                }
            }

            // Placeholders were appended at the end, so sorting by date restores day order before
            // the sums and strings are built.
            dailyIdlePeriods = dailyIdlePeriods.OrderBy(x => x.StartDateUTC.Date).ToList();
            var steve = new TimeSpan(dailyIdlePeriods.Sum(x => x.Duration.Ticks));
            // TimeSpan.Parse reads back the invariant string form, so the total is formatted with
            // its value unchanged.
            DailyRestingTimeSum = TimeSpan.Parse(steve.ToString()).ToString24TimeFormat();
            DailyRestingTime = dailyIdlePeriods.Select(x => x.Duration.ToString24TimeFormat()).ToList();



            // weekly idle time calculation
            activityValidationHelperService.FillWithBreaks(activityInsertedDays, TF_StartOFWEEK, TF_EndOFWEEK, false);


            // activityInsertedDays gets its own FillWithBreaks pass (flag false) here, whereas the
            // daily figures above used the deep copies in idleActivities, so neither pass sees the
            // other's inserted breaks.
            IList<IPeriod> weeklyIdleActivity = activityValidationHelperService.GetWeeklyIdlePeriods(activityInsertedDays);
            // The weekly rest is the longest single weekly idle period, not their sum; Max throws
            // on an empty sequence, so at least one period is needed.
            var steve2 = new TimeSpan(weeklyIdleActivity.Max(x => x.Duration.Ticks));
            WeeklyRestingTime = TimeSpan.Parse(steve2.ToString()).ToString24TimeFormat();

            // Woche für weekly Activities


            IList<IPeriod> weeklyCalendarDays = activityValidationHelperService.GetCalendarDays(activityInsertedDays);



            foreach (IPeriod period in weeklyCalendarDays)
            {

                // GetWorkTime decides which activities count as working time; each day's sum is
                // both listed and added to the week total.
                IList<IValidatableActivity> periodD = activityValidationHelperService.GetWorkTime(period.Activities);
                weeksworkingtime += new TimeSpan(periodD.Sum(x => x.Duration.Ticks));
                DailyWorkingTime.Add(new TimeSpan(periodD.Sum(x => x.Duration.Ticks)).ToString24TimeFormat());
            }

            WeeklyWorkingTime = weeksworkingtime.ToString24TimeFormat();


            // Results go into result from slot 0 in the order the service returns them,
            // overwriting the slots the constructor prepared.
            IList<IValidationResult> validateWeeklyActivities = validationService.ValidateWeeklyActivities(activityInsertedDays, activityInsertedDays, new DefaultValidationOptions());
            var rslt = 0;
            foreach (IValidationResult validation in validateWeeklyActivities)
            {
                result[rslt].testArt = validation.Rule;
                result[rslt].datum = validation.Date;
                result[rslt].result = validation.State;
                result[rslt].wert = validation.Remark;
                rslt++;
            }
            nbrOfArvResult = rslt;
        }




        // HELPER Functions
        private List<IValidatableActivity> GenerateNewActivityList()
        {
            // Converts the used tatTab entries into back-to-back activities, each starting where
            // the previous one ended. wTat is cast to ActivityType, so the numeric values of both
            // must match.
            List<IValidatableActivity> resultList = new List<IValidatableActivity>();
            int count = 0;
            // Entries whose time is not after the default DateTime are unused slots and are
            // skipped, both in the count and in the loop.
            int length = tatTab.Count(x => x.time > new DateTime());
            foreach (tatType item in tatTab.Where(x => x.time > new DateTime()))
            {


                DateTime startDate1;
                if (resultList.Count > 0)
                {
                    // After the first item, each start is chained to the previous end rather than
                    // read from tatTab, which keeps the activities gap-free.
                    startDate1 = resultList.LastOrDefault().EndDateUTC;
                }
                else
                {
                    startDate1 = Convert.ToDateTime(item.time);
                }

                // tatTab[count + 1] is used directly, which assumes the used entries sit together
                // at the front of tatTab. The last activity ends at midnight after its date.
                // Example: Drive at 08:00 and Idle at 12:00 give Drive 4 h and Idle 12 h.
                DateTime endDate = (count != length - 1) ? tatTab[(count + 1)].time : tatTab[length - 1].time.Date.AddDays(1);

                var fdf = new ValidatableActivity
                {
                    Type = (ActivityType)item.wTat,
                    StartDateUTC = startDate1,
                    EndDateUTC = endDate,
                    Duration = endDate - startDate1
                };
                resultList.Add(fdf);




                count = count + 1;
            }
            return resultList;
        }


        #endregion

        #endregion
    }
}
