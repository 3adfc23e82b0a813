/*
 * Checks a week of timestamped activity records in tatTab against limits on driving, working and
 * rest time, and records each outcome as a row in the shared result array. CalcDeltaTime has to
 * run first. It sets firstDate and derives two lengths: delta24, each entry's length up to the
 * next entry, and delta, the length of each run of equal status; CalcTatTime and several tests
 * read these. CalcTatTime sums lengths per weekday, and CalcDayTimes fills empty days with rest
 * and builds week totals in slot 8 of the day arrays that the daily driving tests read.
 * TestARVTimes runs the private tests in a fixed order with one result index passed by reference,
 * so each test appends after the previous one and the final count ends up in nbrOfArvResult.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace WelleRex.Models.ARV
{
    public class ARV2008_old : ARVBase
    {
        /// <summary>
        /// Weekly driving limit in hours, passed to the weekly Lenken test in TestARVTimes.
        /// </summary>
        protected const int iLenkZeitProWoche = 56;
        /// <summary>
        /// Weekly limit in hours for Arbeit and Lenken together; CalcDeltaTime also uses its value
        /// 60 as a number of seconds when rounding a time up to midnight.
        /// </summary>
        protected const int iArbeitsZeitProWoche = 60;
        protected const int iArbeitszeit6Std = 6;
        protected const int iArbeitszeit9Std = 9;
        /// <summary>
        /// Limit in hours for the weighted 26-week average compared in TestTaetigkeitZeit26Wochen.
        /// </summary>
        protected const int iAZ26WoSchnittStd = 48;

        /// <summary>
        /// Fills tatTab from 0 through maxTatItems inclusive, which needs at least maxTatItems + 1
        /// slots, and the first 100 result rows, so later code can read any slot in those ranges.
        /// Times start as default DateTime, whose date is DateTime.MinValue, and the per-day tests
        /// drop the group with that date, so slots never overwritten are skipped there.
        /// </summary>
        public ARV2008_old() : base()
        {
            // Werte initialisieren
            for (int i = 0; i <= maxTatItems; i++)
            {
                tatTab[i] = new tatType();
                tatTab[i].time = new DateTime();
                tatTab[i].delta = new TimeSpan();
                tatTab[i].delta24 = new TimeSpan();
                tatTab[i].wDay = 0;
            }
            for (int i = 0; i < 100; i++)
            {
                result[i] = new resultType();
                result[i].datum = new DateTime();
                result[i].wert = "";
            }
        }

        /// <summary>
        /// Berechnung der Karten-Einsteckzeitspannen Information aus Zeitmarken
        /// </summary>
        /// <param name="nbrOfItems">Anzahl der Ereignisse im Feld</param>
        public override void CalcDeltaTime(int nbrOfItems)
        {
            int i, j;
            bool found = false;
            int index = 0;

            // With zero items nothing is changed, so firstDate and all deltas keep whatever values
            // they held before.
            if (nbrOfItems > 0)
            {
                // firstDate anchors the day-based tests: day number n of the week is reported as
                // firstDate plus n - 1 days.
                firstDate = tatTab[0].time;

                // delta24 is the gap from each entry's start to the next entry's start. On its
                // last pass the loop reads tatTab[nbrOfItems], so nbrOfItems must stay at or below
                // maxTatItems; the last entry's value from that read is replaced below.
                for (i = 0; i < nbrOfItems; i++)
                {
                    tatTab[i].delta24 = tatTab[i + 1].time - tatTab[i].time;
                }

                // The last entry has no successor, so its end is set to the midnight that closes
                // its day. Example: 14:30:20 plus 9 hours gives 23:30:20, plus 29 minutes gives
                // 23:59:20, plus 40 seconds (60 minus 20) rolls over to 00:00:00 of the next day,
                // and the last delta24 becomes 9:29:40.
                DateTime sevenExtended = tatTab[nbrOfItems - 1].time;
                sevenExtended = sevenExtended.AddHours(23 - sevenExtended.Hour);
                sevenExtended = sevenExtended.AddMinutes(59 - sevenExtended.Minute);
                sevenExtended = sevenExtended.AddSeconds(iArbeitsZeitProWoche - sevenExtended.Second);

                string sevenStr = sevenExtended.ToShortDateString() + " " + sevenExtended.ToLongTimeString();
                string sevenStr2 = tatTab[nbrOfItems - 1].time.ToShortDateString() + " " + tatTab[nbrOfItems - 1].time.ToLongTimeString();
                tatTab[nbrOfItems - 1].delta24 = sevenExtended - tatTab[nbrOfItems - 1].time;

                // delta is set only on the first entry of each run of consecutive entries with the
                // same wTat and spans the whole run, so an activity split over several records
                // counts as one block. Example: 08:00 Lenken, 09:00 Lenken, 10:00 Ruhe gives the
                // 08:00 entry a delta of 2 hours and leaves the 09:00 entry's delta as it was.
                for (i = 0; i < nbrOfItems; i++)
                {
                    if (i + 1 <= nbrOfItems)
                    {
                        found = false;
                        // Scans forward for the first entry whose status differs; index then marks
                        // where the current run ends.
                        for (j = (i + 1); j < nbrOfItems; j++)
                        {
                            if (tatTab[i].wTat != tatTab[j].wTat)
                            {
                                found = true;
                                index = j;
                                break;
                            }
                        }
                    }

                    if (found == true)
                    {
                        tatTab[i].delta = tatTab[index].time - tatTab[i].time;
                        // Jumps to the last entry of the run; the loop increment then lands on the
                        // first entry of the next run, so entries inside a run get no delta of
                        // their own.
                        i = index - 1;
                    }
                    else
                    {
                        // A run that reaches the end of the list is measured up to one full day
                        // after the start of the last entry, not up to the midnight used for
                        // delta24. Example: a final Ruhe run starting at 20:00 whose last entry
                        // starts at 21:00 gets 25 hours.
                        tatTab[i].delta = tatTab[nbrOfItems - 1].time + new TimeSpan(1, 0, 0, 0) - tatTab[i].time;
                    }
                }
            }
        }

        /// <summary>
        /// Adds up delta24 of every entry with status tat per weekday into time. The whole length
        /// counts on the day the entry starts, even if it runs past midnight, and entries whose
        /// weekday number exceeds maxDays are ignored.
        /// </summary>
        public override void CalcTatTime(int nbrOfItems, ref TimeSpan[] time, int maxDays, Base.ActivityStatus tat)
        {
            int i;
            int dow = 0;
            TimeSpan sum = new TimeSpan();

            // Resets indexes 0 through maxDays, so time must hold at least maxDays + 1 elements;
            // index 0 is cleared but never filled.
            for (i = 0; i <= maxDays; i++)
            {
                time[i] = sum;
            }

            for (i = 0; i < nbrOfItems; i++)
            {
                // Convert.ToInt32 of DayOfWeek gives 0 for Sunday through 6 for Saturday; Sunday
                // is moved to 7 so indexes run from Monday 1 to Sunday 7.
                dow = Convert.ToInt32(tatTab[i].time.DayOfWeek);
                if (dow == 0)
                {
                    dow = 7;
                }
                if (dow >= 1 && dow <= maxDays)
                {
                    if (tatTab[i].wTat == tat)
                    {
                        time[dow] = time[dow] + tatTab[i].delta24;
                    }
                }
            }
        }

        /// <summary>
        /// Same weekday sums as the overload above, but each activity is clipped to the time-of-day
        /// window from startTimeInterval to endTimeInterval, and Sunday can be left out. Start and
        /// end are offsets from the activity's own midnight, so an activity running past midnight
        /// gets an end above 24 hours instead of wrapping.
        /// </summary>
        public override void CalcTatTime(int nbrOfItems, ref TimeSpan[] time, int maxDays, Base.ActivityStatus tat, TimeSpan startTimeInterval, TimeSpan endTimeInterval, bool includeSunday)
        {
            int i;
            int dow = 0;
            TimeSpan sum = new TimeSpan();

            TimeSpan elapsedTimeStart = new TimeSpan();
            TimeSpan elapsedTimeEnd = new TimeSpan();
            TimeSpan duration = new TimeSpan();

            for (i = 0; i <= maxDays; i++)
            {
                time[i] = sum;
            }

            i = 0;
            while (i < nbrOfItems)
            {
                dow = Convert.ToInt32(tatTab[i].time.DayOfWeek);
                if (dow == 0)
                {
                    dow = 7;
                }
                if (dow >= 1 && dow <= maxDays)
                {
                    if (tatTab[i].wTat == tat)
                    {
                        // Example for the cases below with a window of 06:00 to 22:00: an activity
                        // from 08:00 lasting 3 hours is fully inside and adds 3 hours; one from
                        // 04:00 lasting 4 hours ends inside and adds 2 hours; one from 20:00
                        // lasting 4 hours runs past the end and adds 2 hours.
                        elapsedTimeStart = tatTab[i].time.TimeOfDay;
                        elapsedTimeEnd = elapsedTimeStart + tatTab[i].delta24;
                        duration = tatTab[i].delta24;
                        // With includeSunday false, Sunday entries add nothing and slot 7 stays at
                        // zero.
                        if (includeSunday == false && dow == 7)
                        {
                            //do not include sunday
                        }
                        else
                        {
                            // Case 1: start and end both lie inside the window, so the full
                            // delta24 counts.
                            if ((elapsedTimeStart >= startTimeInterval) && (elapsedTimeEnd <= endTimeInterval))
                            {
                                time[dow] = time[dow] + duration;
                            }
                            else if ((elapsedTimeStart <= startTimeInterval) && (elapsedTimeEnd > endTimeInterval))
                            {
                                // Case 2: the activity covers the start of the interval and runs
                                // past its end. Only the interval itself, its end minus its start,
                                // is counted. For example, with an interval from 06:00 to 22:00
                                // and an activity from 05:00 lasting 18 h, 16 h is counted.
                                time[dow] = time[dow] + (endTimeInterval - startTimeInterval);
                            }
                            else if ((elapsedTimeStart < startTimeInterval) && (elapsedTimeEnd <= endTimeInterval) && (elapsedTimeEnd >= startTimeInterval))
                            {
                                // Case 3: the activity starts before the window and ends inside
                                // it, so only the part after the window start counts. An activity
                                // that ends before the window start matches no case and adds
                                // nothing.
                                time[dow] = time[dow] + (elapsedTimeEnd - startTimeInterval);
                            }
                            else if ((elapsedTimeStart > startTimeInterval) && (elapsedTimeEnd >= endTimeInterval && startTimeInterval+endTimeInterval > elapsedTimeStart))
                            {
                                // Case 4: the activity starts inside the window and ends at or
                                // after its end, so only the part up to the window end counts. A
                                // start at or after the window end gives a result that is not
                                // positive, which the floor below turns into zero.
                                TimeSpan duration2 = endTimeInterval - elapsedTimeStart;
                                if (duration2 < TimeSpan.Zero)
                                    duration2 = TimeSpan.Zero;
                                time[dow] = time[dow] + duration2;
                            }

                            if (time[dow].Hours < 0)
                            {
                                string hh = "invalid";
                            }
                        }
                    }
                }
                i++;
            }
        }

        /// <summary>
        /// Completes the per-weekday arrays for days 1 to 7. A day inside the checked range,
        /// startIdx to startIdx + maxDays - 1, with no Lenk, Arbeit or Ruhe time is treated as 24
        /// hours of rest. Days outside the range get their Ruhe time set to zero while their other
        /// values stay. Example: startIdx 3 and maxDays 5 cover days 3 to 7, so days 1 and 2 lose
        /// their rest time.
        /// </summary>
        public override void CalcDayTimes(int startIdx, int maxDays)
        {
            int i;
            int dow = 0;
            TimeSpan sum;

            TimeSpan c0 = new TimeSpan(0, 0, 0);
            TimeSpan c24 = new TimeSpan(24, 0, 0);

            // fill the end of day with pause if nothing is known about
            for (dow = 1; dow <= 7; dow++)
            {
                if (dow >= startIdx && dow <= (startIdx + maxDays - 1))
                {
                    // timeBereit is not part of this sum, so a day with only Bereitschaft time
                    // still counts as empty and receives 24 hours of rest.
                    sum = timeLenk[dow] + timeArbeit[dow] + timeRuhe[dow];
                    if (sum == c0)
                    {
                        timeRuhe[dow] = c24;
                    }
                }
                else
                {
                    timeRuhe[dow] = c0;
                }
            }

            // Slot 8 is cleared before summing, so a repeated call builds a fresh week total and
            // does not add onto the old one.
            timeLenk[8] = c0;
            timeArbeit[8] = c0;
            timeBereit[8] = c0;
            timeRuhe[8] = c0;

            for (i = 1; i <= 7; i++)
            {
                timeLenk[8] = timeLenk[8] + timeLenk[i];
                timeArbeit[8] = timeArbeit[8] + timeArbeit[i];
                timeBereit[8] = timeBereit[8] + timeBereit[i];
                timeRuhe[8] = timeRuhe[8] + timeRuhe[i];
            }
        }

        #region arvTestFunctions

        /// <summary>
        /// Prüfen ob im Prüfungszeitraum maximal 10 Stunden gelenkt wurden
        /// </summary>
        /// <param name="maxDays">Prüfungslänge in Tage</param>
        /// <param name="resultIdx">Ergebnisfeld</param>
        private void TestLenkZeitTag10(int maxDays, ref int resultIdx)
        {
            int i;
            bool found = false;
            TimeSpan t10 = new TimeSpan(0, 10, 0, 0);

            // Reads the per-weekday driving totals in timeLenk, not tatTab, so timeLenk must
            // already hold the week's values. Each day over 10 hours gets its own failure row
            // dated firstDate plus i - 1 days. Exactly 10:00 passes because the comparison is
            // strict.
            for (i = 1; i <= maxDays; i++)
            {
                if (timeLenk[i] > t10)
                {
                    found = true;
                    result[resultIdx].testArt = TestType.lenkZeitTag10;
                    result[resultIdx].result = ResultType.testNotOk;
                    result[resultIdx].datum = firstDate.AddDays(i - 1);
                    result[resultIdx].wert = timeLenk[i].ToString24TimeFormat();
                    resultIdx++;
                }
            }
            // The pass row is written only when no day failed, so this test yields either one pass
            // row or one failure row per offending day.
            if (found == false)
            {
                result[resultIdx].testArt = TestType.lenkZeitTag10;
                result[resultIdx].result = ResultType.testOk;
                resultIdx++;
            }
        }

        /// <summary>
        /// Prüfen ob an höchstens zwei Tagen mehr als neun Stunden gelenkt wurden
        /// </summary>
        /// <param name="maxDays">Prüfungslänge in Tage</param>
        /// <param name="resultIdx">Ergebnisfeld</param>
        private void TestLenkZeitTag2x9(int maxDays, ref int resultIdx)
        {
            int i;
            bool found = false;
            TimeSpan t9 = new TimeSpan(0, 9, 0, 0);
            int count = 0;

            // Counts days with more than 9 hours of driving, and two such days are allowed. On the
            // third one, a single failure row without value text is written for that day and the
            // scan stops. Example: days 2, 4 and 5 over 9 hours report day 5, dated firstDate plus
            // 4 days.
            for (i = 1; i <= maxDays; i++)
            {
                if (timeLenk[i] > t9)
                {
                    count = count + 1;
                }
                if (count > 2)
                {
                    found = true;
                    result[resultIdx].testArt = TestType.lenkZeitTag2x9;
                    result[resultIdx].result = ResultType.testNotOk;
                    result[resultIdx].datum = firstDate.AddDays(i - 1);
                    resultIdx++;
                    break;
                }
            }

            if (found == false)
            {
                result[resultIdx].testArt = TestType.lenkZeitTag2x9;
                result[resultIdx].result = ResultType.testOk;
                resultIdx++;
            }
        }

        /// <summary>
        /// Prüfen ob in jeder Woche die höchstzulässige Lenk-Zeit aller Lenker zusammen überschritten wird
        /// </summary>
        /// <param name="maxDays">Prüfungslänge in Tage</param>
        /// <param name="resultIdx">Ergebnisfeld</param>
        private void TestArbeitsZeitWoche(int maxDays, ref int resultIdx)
        {
            int i;
            bool found = false;
            int foundIdx = 1;
            // tWeek56 is built as 46 hours; the running total of Lenk and Arbeit time is compared
            // against it after each day.
            TimeSpan tWeek56 = new TimeSpan(0, 46, 0, 0);
            TimeSpan sum = new TimeSpan();

            // The date kept is the first day on which the running total exceeds the limit. The
            // value text is the total over all maxDays days, so date and value can refer to
            // different points in the week.
            for (i = 1; i <= maxDays; i++)
            {
                sum = sum + timeLenk[i] + timeArbeit[i];
                if (sum > tWeek56)
                {
                    if (found == false)
                    {
                        found = true;
                        foundIdx = i;
                    }
                }
            }

            if (found == true)
            {
                result[resultIdx].testArt = TestType.arbeitsZeitWoche;
                result[resultIdx].result = ResultType.testNotOk;
                result[resultIdx].datum = firstDate.AddDays(foundIdx - 1);

                result[resultIdx].wert = sum.ToString24TimeFormat();
                resultIdx++;
            }
            else
            {
                result[resultIdx].testArt = TestType.arbeitsZeitWoche;
                result[resultIdx].result = ResultType.testOk;
                resultIdx++;
            }
        }

        /// <summary>
        ///Prüfung RuheZeitTag (Tägliche Ruhezeit) mit 9 Stunden min
        /// </summary>
        /// <param name="nbrOfTat">Anzahl der Aktionen</param>
        /// <param name="maxDays">Anzahl zu prüfender Tage</param>
        /// <param name="resultIdx">Ergebnis</param>
        private void TestRuheZeitTag9(int nbrOfTat, int maxDays, ref int resultIdx) 
        {
            // errors holds up to maxDays dates; the worker stores one start time for each 24-hour
            // window that lacks a 9-hour rest.
            DateTime[] errors = new DateTime[maxDays];
            int errorCount = 0;
            TestRuheZeitTag(nbrOfTat, maxDays, 9, ref errors, ref errorCount);

            if (errorCount > 0)
            {
                // Each failing window becomes its own row, and its value text is the time of day
                // at which that window starts.
                for (int i = 0; i < errorCount; i++)
                {
                    result[resultIdx].testArt = TestType.ruheZeitTag9;
                    result[resultIdx].result = ResultType.testNotOk;
                    result[resultIdx].datum = errors[i];
                    result[resultIdx].wert = errors[i].ToShortTimeString(); // aktueller Wert (bei Fehler)
                    resultIdx++;
                }
            }
            else
            {
                result[resultIdx].testArt = TestType.ruheZeitTag9;
                result[resultIdx].result = ResultType.testOk;
                resultIdx++;
            }
        }

        /// <summary>
        /// Prüfung Ruhezeit ohne Minimum.
        /// </summary>
        /// <param name="nbrOfTat">Anzahl der Aktionen</param>
        /// <param name="maxDays">Anzahl zu prüfender Tage</param>
        /// <param name="ruheZeit">Zeit- als Integerwert</param>
        /// <param name="errors">Fehleranzahlt</param>
        /// <param name="nbrOfErrors">Anzahl der von der Funktion gefundenen Fehler</param>
        private void TestRuheZeitTag(int nbrOfTat, int maxDays, int ruheZeit, ref DateTime[] errors, ref int nbrOfErrors)
        {
            // Passing 0 as the second length switches off the second rest in the worker, because a
            // zero secondShortestPause always meets its part of the pass condition.
            TestRuheZeitTag(nbrOfTat, maxDays, ruheZeit, 0, ref errors, ref nbrOfErrors);
        }

        /// <summary>
        /// Prüft je Tag, ob eine Ruhezeit der gesuchten Länge vorliegt
        /// </summary>
        /// <param name="nbrOfTat">Anzahl an zu prüfenden Aktivität</param>
        /// <param name="maxDays">Anzahl an zu prüfenden Tagen</param>
        /// <param name="ruheZeit1">gesuchte Ruhezeit in Stunden</param>
        /// <param name="ruheZeit2">zweite gesuchte Ruhezeit in Stunden</param>
        /// <param name="errors">Tage mit Fehler</param>
        /// <param name="nbrOfErrors">Anzahl der von der Funktion gefundenen Fehler</param>
        private void TestRuheZeitTag(int nbrOfTat, int maxDays, int ruheZeit1, int ruheZeit2, ref DateTime[] errors, ref int nbrOfErrors)
        {
            NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
            int i;
            // Builds a List from the whole tatTab, including slots past nbrOfTat, so the window
            // search below can reach any entry in the table.
            List<tatType> activities = tatTab.ToList();
            // Both searched lengths are whole hours taken from the int arguments.
            TimeSpan searchedTimeSpan = new TimeSpan(ruheZeit1, 0, 0);
            TimeSpan searchedTimeSpan2 = new TimeSpan(ruheZeit2, 0, 0);
            TimeSpan shortestPause = TimeSpan.Zero;
            TimeSpan secondShortestPause = TimeSpan.Zero;


            for (i = 0; i < nbrOfTat; i++)
            {
                logger.Info("Prüfe Eintrag: " + activities[i].time);
                // A window is opened only at a Lenken, Arbeit or Bereitschaft entry, never at a
                // rest entry.
                if (activities[i].wTat == Base.ActivityStatus.Lenken || activities[i].wTat == Base.ActivityStatus.Arbeit || activities[i].wTat == Base.ActivityStatus.Bereitschaft)
                {
                    // Ende des aktuellen Tages finden
                    tatType firstElementHigherThanActivity = activities.FirstOrDefault(k => k.time > activities[i].time.AddDays(1));
                    // The window runs from entry i up to, but not including, the first entry that
                    // starts more than 24 hours after entry i. Example: a window opened Monday
                    // 06:00 ends just before the first entry after Tuesday 06:00.
                    int idxCurrentDay = activities.IndexOf(firstElementHigherThanActivity);

                    // Aktivitäten des aktuellen Tag
                    List<tatType> currDayActivities = new List<tatType>();
                    // The window's entries go into a separate list, so its last entry can be
                    // replaced by a shortened copy without changing the table.
                    for (int dayIdx = i; dayIdx < idxCurrentDay; dayIdx++)
                    {
                        currDayActivities.Add(activities[dayIdx]);
                    }

                    // Span from the first start to the last start in the window; the last entry's
                    // own length is not included.
                    TimeSpan sumTageszeit = currDayActivities[currDayActivities.Count - 1].time - currDayActivities[0].time;

                    // Hat der aktullle Tag 9 Stunden (ganzen Tag betrachtet)?
                    if (sumTageszeit < new TimeSpan(9, 0, 0))
                    {
                        // A window whose starts span under 9 hours is skipped and produces no
                        // result. With more than two entries, the next pass resumes at the
                        // window's last entry, so that entry can open the next window; otherwise
                        // it resumes right after the window.
                        i = currDayActivities.Count > 2 ? idxCurrentDay - 2 : idxCurrentDay - 1;
                        continue;
                    }

                    secondShortestPause = TimeSpan.Zero;
                    // If the window's last entry runs past the 24-hour mark, a copy with delta and
                    // delta24 cut to end exactly at that mark replaces it in the window list.
                    // Example: window from Monday 06:00, last entry Ruhe from 20:00 with delta24
                    // of 14 hours ends Tuesday 10:00; 4 hours are cut and the copy lasts 10 hours.
                    if (currDayActivities[currDayActivities.Count - 1].time + currDayActivities[currDayActivities.Count - 1].delta24 > currDayActivities[0].time.AddDays(1))
                    {
                        TimeSpan timespanToMove = (currDayActivities[currDayActivities.Count - 1].time + currDayActivities[currDayActivities.Count - 1].delta24) - (currDayActivities[0].time.AddDays(1));
                        
                        tatType currDayLastActivityDislocated = new tatType() { time = currDayActivities[currDayActivities.Count - 1].time, delta = currDayActivities[currDayActivities.Count - 1].delta24 - timespanToMove, delta24 = currDayActivities[currDayActivities.Count - 1].delta24 - timespanToMove, wTat = currDayActivities[currDayActivities.Count - 1].wTat, wDay = currDayActivities[currDayActivities.Count - 1].wDay, StateOfCopy = currDayActivities[currDayActivities.Count - 1].StateOfCopy, iImportId = currDayActivities[currDayActivities.Count - 1].iImportId, iOdoMeterValueMidnight = currDayActivities[currDayActivities.Count - 1].iOdoMeterValueMidnight, iRecId = currDayActivities[currDayActivities.Count - 1].iRecId, wTatOrgin = currDayActivities[currDayActivities.Count - 1].wTatOrgin, bKartenstatus = 0 };
                        currDayActivities.RemoveAt(currDayActivities.Count - 1);
                        currDayActivities.Add(currDayLastActivityDislocated);
                    }
                    // First choice: a single Ruhe entry whose delta24 alone reaches the main
                    // searched length.
                    int idxFoundElement = currDayActivities.FindIndex(f => (f.delta24 >= searchedTimeSpan && f.wTat == Base.ActivityStatus.Ruhe)); 


                    // Only when a second length is given: looks for a Ruhe entry whose delta24
                    // lies between the second and the main length, then falls back to the run
                    // length delta. A hit through delta24 sets secondShortestPause. A hit only
                    // through delta sets shortestPause instead and leaves secondShortestPause at
                    // zero.
                    if (searchedTimeSpan2 > TimeSpan.Zero)
                    {
                        int idxFoundElement2 = currDayActivities.FindIndex(f => (f.delta24 >= searchedTimeSpan2 && f.delta24 <= searchedTimeSpan && f.wTat == Base.ActivityStatus.Ruhe));
                        if (idxFoundElement2 < 0)
                        {
                            idxFoundElement2 = currDayActivities.FindIndex(f => (f.delta >= searchedTimeSpan2 && f.delta24 <= searchedTimeSpan && f.wTat == Base.ActivityStatus.Ruhe));
                            if (idxFoundElement2 < 0)
                            {
                                shortestPause = TimeSpan.Zero;
                            }
                            else
                            {
                                shortestPause = currDayActivities[idxFoundElement2].delta;
                                errors[nbrOfErrors] = currDayActivities[0].time.Date;
                            }
                        }
                        else
                        {
                            secondShortestPause = currDayActivities[idxFoundElement2].delta;
                        }
                    }
                    // Fallback when no single entry is long enough: a Ruhe entry whose delta, the
                    // length of its whole run of Ruhe records, reaches the length, so a rest split
                    // across consecutive records can pass. The date written to errors here is not
                    // counted; the failure branch below either overwrites that slot or counts it.
                    if (idxFoundElement < 0)
                    {
                        idxFoundElement = currDayActivities.FindIndex(f => (f.delta >= searchedTimeSpan && f.wTat == Base.ActivityStatus.Ruhe));
                        if (idxFoundElement < 0)
                        {
                            shortestPause = TimeSpan.Zero;
                        }
                        else
                        {
                            shortestPause = currDayActivities[idxFoundElement].delta;
                            errors[nbrOfErrors] = currDayActivities[0].time.Date;
                        }
                    }
                    else
                    {
                        shortestPause = currDayActivities[idxFoundElement].delta24;
                    }
                    
                    // The window passes when the main rest reaches the main length and the second
                    // rest reaches the second length; with ruheZeit2 at 0 only the first condition
                    // matters. Each outcome is written to the log and the console.
                    if (shortestPause >= searchedTimeSpan && secondShortestPause >= searchedTimeSpan2)
                    {
                        logger.Info("Gesuchte Pause gefunden am: " + currDayActivities[0].time.Date);
                        Console.WriteLine("Searched Break Found on: " + currDayActivities[0].time.Date);
                    }
                    else
                    {
                        if (currDayActivities.Count != 0)
                        {
                            // A failure stores the window's full start time, not only its date,
                            // and raises the count; callers report these times.
                            errors[nbrOfErrors] = currDayActivities[0].time;
                            nbrOfErrors++;
                            Console.WriteLine("Error Detected on " + currDayActivities[0].time.Date + " amount of error found: " + nbrOfErrors);
                            logger.Info("Fehler erkannt am  " + currDayActivities[0].time.Date + " anzahl gefundener Fehler: " + nbrOfErrors);
                        }
                        else
                        {
                            idxCurrentDay++;
                        }
                        
                    }

                    // Advances the same way as the short-window skip above: with more than two
                    // entries, the last entry of this window opens the next one.
                    if (currDayActivities.Count <= 2)
                    {
                        //für alle Aktivitäten des aktuellen (restlichen) Tag nur einmal  
                            i = idxCurrentDay - 1;
                    }
                    else if(currDayActivities.Count > 2)
                    {
                        i = idxCurrentDay - 2;
                    }
                }
            }
        }

        private void TestRuheZeitTag3x11(int nbrOfTat, int maxDays, ref int resultIdx)
        {
            DateTime[] errors = new DateTime[maxDays];
            int errorCount = 0;
            // Looks for an 11-hour rest in each 24-hour window. The first three failing windows
            // are tolerated, and every failure after the third gets its own row with value ERROR.
            // Example: five failures give rows for errors[3] and errors[4]; three or fewer give
            // one pass row.
            TestRuheZeitTag(nbrOfTat, maxDays, 11, ref errors, ref errorCount);

            if (errorCount > 3)
            {
                for (int i = 3; i < errorCount; i++)
                {
                    result[resultIdx].testArt = TestType.ruheZeitTag3x11;
                    result[resultIdx].result = ResultType.testNotOk;
                    result[resultIdx].datum = errors[i];
                    result[resultIdx].wert = "ERROR";
                    resultIdx++;
                }
            }
            else
            {
                result[resultIdx].testArt = TestType.ruheZeitTag3x11;
                result[resultIdx].result = ResultType.testOk;
                result[resultIdx].wert = "";
                resultIdx++;
            }
        }

        /// <summary>
        /// Reruns the rest search with two lengths, a main rest of firstPause hours and a second
        /// rest of secondPause hours, and tolerates three failing windows like the 11-hour check.
        /// Its rows use the ruheZeitTag3x11 test type, so in TestARVTimes they take the place of
        /// the cleared 11-hour rows under the same type.
        /// </summary>
        private void TestRuheZeitTag3x3and9(int nbrOfTat, int maxDays, int firstPause, int secondPause, ref int resultIdx) 
        {
            DateTime[] errors = new DateTime[maxDays];
            int errorCount = 0;
            TestRuheZeitTag(nbrOfTat, maxDays,firstPause, secondPause, ref errors, ref errorCount);

            if (errorCount > 3)
            {
                for (int i = 3; i < errorCount; i++)
                {
                    result[resultIdx].testArt = TestType.ruheZeitTag3x11;
                    result[resultIdx].result = ResultType.testNotOk;
                    result[resultIdx].datum = errors[i];
                    result[resultIdx].wert = ""; // aktueller Wert (bei Fehler)
                    resultIdx++;
                }
            }
            else
            {
                result[resultIdx].testArt = TestType.ruheZeitTag3x11;
                result[resultIdx].result = ResultType.testOk;
                result[resultIdx].datum = new DateTime();
                result[resultIdx].wert = "";
                resultIdx++;
            }
        }

        /// <summary>
        /// Prüfung: Minimale Lenk-Pausenzeit
        /// Prüft in Lenkzeit und Ruhepausen.
        /// Wird die min. Ruhepausenzeit für Tätigkeit Lenken nicht eingehalten,
        /// dann wurde ein Fehler gefunden.
        /// </summary>
        /// <param name="nbrOfTat">Anzahl der Aktivitäten</param>
        /// <param name="maxDays">Anzahl der zu prüfenden Tage</param>
        /// <param name="lenkTest">Prüfung auf Lenken oder Lenken und Bereitschaft</param>
        /// <param name="errors">Fehlertypen</param>
        /// <param name="nbrOfErrors">Anzahl der von der Funktion gefundenen Fehler</param>
        /// <param name="resultIdx">Typ des Testergebnisse</param>
        private void TestLenkZeitPause(int nbrOfTat, int maxDays, bool lenkTest, ref DateTime[] errors, ref int nbrOfErrors, ref int resultIdx)
        {
            int i, j;
            int foundBreak30min = 0;
            int foundBreak15min = 0;
            int foundBreak45min = 0;
            bool restart = false;
            bool foundBreak15minLocal = false; //False means that there is only one 15 min break
            
            DateTime startTimers = new DateTime();
            
            TimeSpan timeActivityTimer;
            
            // timerOneBreakOf15Min holds 4 h 30 min and is compared with the driving total of a
            // window. timerOneBreakOf45Min holds 15 minutes, the minimum for the opening part of a
            // split break. The 30-minute value sets the minimum for the second part and the
            // 45-minute value for a single full break.
            TimeSpan timerOneBreakOf15Min = new TimeSpan(0, 4, 30, 0);
            TimeSpan timerOneBreakOf45Min = new TimeSpan(0, 0, 15, 0);
            TimeSpan timerOneBreakOf30MinOr15Min2x = new TimeSpan(0, 0, 30, 0);
            TimeSpan timerOneBreakOf45Min2x = new TimeSpan(0, 0, 45, 0);
            TimeSpan sumOfBreak = TimeSpan.Zero;

            // Scratch buffer reused for every window; after collection only its first j slots
            // belong to the current window.
            tatType[] c15Tat = new tatType[nbrOfTat + 1];

            // Each check covers 5 h 15 min from a Lenken entry, which equals the 4 h 30 min
            // driving threshold plus 45 minutes.
            TimeSpan max15min = new TimeSpan(0, 5, 15, 0);

            nbrOfErrors = 0;

            try
            {
                //gehe für alle Aktivitäten durch & überprüfe diese auf 15 min Pausen in denen eine LENK-Aktivität liegt
                for (i = 0; i < nbrOfTat; i++)
                {
                    // Every Lenken entry opens its own window, so windows overlap and one long
                    // stretch can produce several failure rows, one per starting Lenken entry.
                    if (tatTab[i].wTat == Base.ActivityStatus.Lenken)
                    {
                        j = 0;
                        startTimers = tatTab[i].time;
                        DateTime endTimer = startTimers + max15min;

                        // limitiere die c15Tat auf Aktivitäten die bis 5,15h nach der aktuellen Aktivität liegen
                        for (int i2 = i; i2 < nbrOfTat; i2++)
                        {
                            // Only Lenken and Ruhe entries enter the window. Arbeit and
                            // Bereitschaft entries are passed over without ending the collection.
                            if (tatTab[i2].wTat == Base.ActivityStatus.Lenken || tatTab[i2].wTat == Base.ActivityStatus.Ruhe)
                            {
                                // The scan stops at the first Lenken or Ruhe entry that starts
                                // after endTimer, so later entries are reached only if the table
                                // is in time order.
                                if (tatTab[i2].time <= endTimer)
                                {
                                    c15Tat[j] = tatTab[i2];

                                    // überprüfung ob die aktuelle aktivität (keine Lenkzeit) über den endtimer reicht
                                    // und schneide die Aktivitätszeit aus der Liste der gefilterten Aktivitäten (c15Tat)

                                    if ((tatTab[i2].time + tatTab[i2].delta) > endTimer && tatTab[i2].wTat != Base.ActivityStatus.Lenken)
                                    {
                                        c15Tat[j].delta = endTimer - c15Tat[j].time;
                                    }

                                    // ist dieses die letzte Aktivität?
                                    if (i2 == (nbrOfTat - 1))
                                    {
                                        // setze die Länge auf die Zeit zwischen Aktivität & endTimer
                                        c15Tat[j].delta = endTimer - c15Tat[j].time;

                                        //Start with sunday?
                                        if ((int)c15Tat[j].time.DayOfWeek == 0 && endTimer.Date > c15Tat[j].time.Date)
                                        {
                                            // A last entry that starts on a Sunday and whose
                                            // window crosses midnight is shortened by the part
                                            // after midnight, so it ends at Sunday midnight.
                                            // Example: last entry Sunday 22:00 with window end
                                            // Monday 01:30 gives 3 h 30 min minus 1 h 30 min, that
                                            // is 2 hours.
                                            c15Tat[j].delta = c15Tat[j].delta - endTimer.TimeOfDay;

                                        }

                                    }
                                    j++;
                                }
                                else
                                {
                                    break; //aktivität über dem endTimer gelegen
                                }
                            }
                        }

                        timeActivityTimer = TimeSpan.Zero;
                        sumOfBreak = TimeSpan.Zero;
                        foundBreak15minLocal = false;
                        foundBreak30min = 0;
                        foundBreak15min = 0;
                        foundBreak45min = 0;

                        // The counters restart for each window. A rest of 45 minutes or more
                        // counts as a full break. A rest of 15 to under 45 minutes first counts as
                        // the opening part of a split and sets the flag, and a later rest of at
                        // least 30 minutes while the flag is set completes the split. Example: 20
                        // then 35 minutes pass; 35 then 20 minutes fail, because the 35-minute
                        // rest is taken as the opening part.
                        if (j > 0)
                        {
                            //gehe die vorgeschlagenen Aktivitäten (innerhalb der max. 5,25h) von der ersten bis zur letzten Aktivität durch 
                            for (int j2 = 0; j2 < j; j2++)
                            {
                                // ist die aktuelle vorgeschlagene aktivität eine Lenkzeit dann  addiere die Dauer
                                if (c15Tat[j2].wTat == Base.ActivityStatus.Lenken)
                                {
                                    // Driving adds its delta, which comes from CalcDeltaTime or
                                    // from the clipping above.
                                    timeActivityTimer = timeActivityTimer + c15Tat[j2].delta;
                                }
                                else if (c15Tat[j2].wTat == Base.ActivityStatus.Ruhe)
                                {
                                    sumOfBreak = sumOfBreak + c15Tat[j2].delta;
                                    // Ist die aktuelle vorgeschlagene Aktivität ausreichende Ruhezeit?
                                    if (c15Tat[j2].delta >= timerOneBreakOf45Min2x)
                                    {
                                        foundBreak45min += 1;
                                    }
                                    else if (c15Tat[j2].delta >= timerOneBreakOf30MinOr15Min2x && foundBreak15minLocal == true)
                                    {
                                        foundBreak15min += 1;
                                        foundBreak15minLocal = false;
                                    }
                                    else if (c15Tat[j2].delta >= timerOneBreakOf45Min)
                                    {
                                        foundBreak30min += 1;
                                        foundBreak15minLocal = true;
                                    }

                                }
                            }

                            // Only windows with at least 4 h 30 min of driving are judged, and a
                            // failure row reports the start of the Lenken entry that opened the
                            // window.
                            if (timeActivityTimer >= timerOneBreakOf15Min)
                            {
                                if ((foundBreak45min >= 1) || ((foundBreak30min >= 1) && (foundBreak15min >= 1)))
                                {
                                    // Keine Aktion wenn ausreichende Pausen gefunden wurden
                                }
                                else
                                {
                                    result[resultIdx].testArt = TestType.lenkZeitPause;
                                    result[resultIdx].result = ResultType.testNotOk;
                                    result[resultIdx].datum = tatTab[i].time;
                                    result[resultIdx].wert = tatTab[i].time.ToShortTimeString();
                                    resultIdx++;
                                    // restart records that at least one failure row was written,
                                    // which suppresses the pass row below.
                                    restart = true;
                                }


                            }
                        }
                    }
                }
                if (restart == false)
                {
                    result[resultIdx].testArt = TestType.lenkZeitPause;
                    result[resultIdx].result = ResultType.testOk;
                    result[resultIdx].wert = "";
                    resultIdx++;
                }
            }
            catch (Exception ex)
            {
                // Any exception is rethrown wrapped with the method name, and the inner exception
                // keeps the original cause.
                throw new Exception("ARV2008.TestLenkZeitPause", ex);
            }
        }


        /// <summary>
        /// Prüfung auf Min Pausen innerhalb der max. Lenkzeit von 4:30 je Tag
        /// </summary>
        /// <param name="resultIdx"></param>
        private void TestLenkZeitPauseMin(ref int resultIdx)
        {
            TimeSpan min15 = new TimeSpan(0, 0, 15, 0);
            TimeSpan min30 = new TimeSpan(0, 0, 30, 0);
            TimeSpan max45 = new TimeSpan(0, 0, 45, 0);
            TimeSpan SEARCHED_TIME_SPAN = new TimeSpan(0, 4, 30, 0); // 4 Std 30 min
            
            ARVBase.TestType testType = TestType.lenkZeitPause;

            bool foundBreak30min = false; //False means that there is only one 30 min break
            bool restart = false;

            // Per-day list of markers built in the first pass and read in the second. Drive holds
            // the driving accumulated since the last counted break, Break marks a short break, and
            // PeriodEnd closes a driving period.
            List<ActivityDuration> durationOverview = new List<ActivityDuration>();
            bool foundErrorInTheTest = false;

            // Groups the whole tatTab by the calendar day of each start time and drops the
            // DateTime.MinValue day, where slots still holding the constructor's default time
            // fall. Each activity belongs to the day it starts on.
            var activityMeasuredPerDay = tatTab
                .OrderBy(x => x.time)
                .GroupBy(d => new DateTime(d.time.Year, d.time.Month, d.time.Day))
                .Where(x => x.Key.Date != DateTime.MinValue);
            foreach (var activityMeasuredCurrentDay in activityMeasuredPerDay)
            {
                TimeSpan sum = TimeSpan.Zero;
                TimeSpan breakDurationSumMax = TimeSpan.Zero;
                DateTime startTimers = DateTime.MinValue;
                // Starts as Ruhe, so a Lenken entry at the start of a day opens a new driving
                // stretch.
                Base.ActivityStatus previousActivityStatus = Base.ActivityStatus.Ruhe;

                bool foundErroneusDist15Error = false;
                bool foundLenkendeTimespan = false;

                //Debug
                DateTime dtt = activityMeasuredCurrentDay.Key;
                Debug.WriteLine(dtt.Date);

                // Ordered by time within the day; LastOrDefault below enumerates this ordered
                // sequence again to find the day's final entry.
                var currentActivityEnumerator = activityMeasuredCurrentDay.OrderBy(x => x.time);
                foreach (var currentActivity in  currentActivityEnumerator)
                {
                    ActivityDuration currentActivityDuration = new ActivityDuration();
                    ActivityDuration currentPeriodSearchedDuration = new ActivityDuration();

                    if (currentActivity.wTat == Base.ActivityStatus.Lenken)
                    {
                        // sum collects the driving since the last counted break. startTimers is
                        // set only when driving follows a different status, so consecutive Lenken
                        // entries share one start.
                        sum = sum + currentActivity.delta24;

                        if (previousActivityStatus != currentActivity.wTat)
                        {
                            startTimers = currentActivity.time;
                        }

                        // If the day's last entry is driving, the open driving total is flushed
                        // and the period is closed. The last entry is recognised by an equal start
                        // time.
                        if (currentActivity.time == currentActivityEnumerator.LastOrDefault().time)
                        {
                            currentPeriodSearchedDuration.Activity = "Drive";
                            // Only the Hours, Minutes and Seconds parts of sum are copied, so
                            // whole days inside sum are not carried into the marker.
                            currentPeriodSearchedDuration.Duration = new TimeSpan(sum.Hours, sum.Minutes, sum.Seconds);
                            currentPeriodSearchedDuration.startTime = startTimers;
                            durationOverview.Add(currentPeriodSearchedDuration);

                            currentActivityDuration.Activity = "PeriodEnd";
                            currentActivityDuration.Duration = max45;
                            currentActivityDuration.startTime = currentActivity.time;
                            durationOverview.Add(currentActivityDuration);
                        }

                    }
                    else if (currentActivity.wTat == Base.ActivityStatus.Arbeit)
                    {
                        // Arbeit time is not added to the driving sum, but a day that ends in
                        // Arbeit also flushes and closes the open period.
                        if (currentActivity.time == currentActivityEnumerator.LastOrDefault().time)
                        {
                            currentPeriodSearchedDuration.Activity = "Drive";
                            currentPeriodSearchedDuration.Duration = new TimeSpan(sum.Hours, sum.Minutes, sum.Seconds);
                            currentPeriodSearchedDuration.startTime = startTimers;
                            durationOverview.Add(currentPeriodSearchedDuration);

                            currentActivityDuration.Activity = "PeriodEnd";
                            currentActivityDuration.Duration = max45;
                            currentActivityDuration.startTime = currentActivity.time;
                            durationOverview.Add(currentActivityDuration);
                        }
                    }
                    else if (currentActivity.wTat == 0 || (currentActivity.wTat == Base.ActivityStatus.Bereitschaft))
                    {
                        // Status value 0 and Bereitschaft act as breaks here. A break of 15 to
                        // under 45 minutes ends a driving stretch: the driving so far is flushed
                        // as a Drive marker, a Break marker follows, and sum restarts.
                        if ((currentActivity.delta24 >= min15) && (currentActivity.delta24 < max45))
                        {
                            if(startTimers == DateTime.MinValue)
                            {
                                startTimers = currentActivity.time;
                            }

                            Debug.WriteLine("Kleine Pause: " + currentActivity.delta24 + " + Fahrzeit: " + sum);

                            currentPeriodSearchedDuration.Activity = "Drive";
                            currentPeriodSearchedDuration.Duration = new TimeSpan(sum.Hours, sum.Minutes, sum.Seconds);
                            currentPeriodSearchedDuration.startTime = startTimers;
                            durationOverview.Add(currentPeriodSearchedDuration);

                            currentActivityDuration.Activity = "Break";
                            currentActivityDuration.Duration = min15;
                            currentActivityDuration.startTime = currentActivity.time;
                            durationOverview.Add(currentActivityDuration);
                            sum = TimeSpan.Zero;
                            // breakDurationSumMax tracks split breaks. The first short break
                            // counts as 15 minutes whatever its length, and a later one adds 30
                            // minutes only if it lasts at least 30. Example: 20 then 35 minutes
                            // gives 15 + 30 = 45, which closes the period below; 20 then another
                            // 20 stays at 15.
                            if (breakDurationSumMax == TimeSpan.Zero)
                            {
                                breakDurationSumMax = breakDurationSumMax + min15;
                            }
                            else
                            {
                                if (currentActivity.delta24 >= new TimeSpan(0, 30, 0))
                                {
                                    breakDurationSumMax = breakDurationSumMax + min30;
                                }
                            }
                        }

                        // A single break of 45 minutes or more, or split breaks that reached 45
                        // minutes, close the period with a PeriodEnd marker. When this follows a
                        // short break in the same activity, the Drive marker written here carries
                        // zero, because sum was just reset.
                        if ((currentActivity.delta24 >= max45) || (breakDurationSumMax == max45))
                        {

                            if (startTimers == DateTime.MinValue)
                            {
                                startTimers = currentActivity.time;
                            }
                            Debug.WriteLine("Fahrzeitperioden Ende + Fahrzeit: " + sum);

                            currentPeriodSearchedDuration.Activity = "Drive";
                            currentPeriodSearchedDuration.Duration = new TimeSpan(sum.Hours, sum.Minutes, sum.Seconds);
                            currentPeriodSearchedDuration.startTime = startTimers;
                            durationOverview.Add(currentPeriodSearchedDuration);

                            currentActivityDuration.Activity = "PeriodEnd";
                            currentActivityDuration.Duration = max45;
                            currentActivityDuration.startTime = currentActivity.time;
                            durationOverview.Add(currentActivityDuration);
                            sum = TimeSpan.Zero;
                            breakDurationSumMax = TimeSpan.Zero;

                        }
                    }

                    previousActivityStatus = currentActivity.wTat;
                }

                //Analyze
                TimeSpan analyzedTimeSpanOverall = TimeSpan.Zero;
                TimeSpan analyzedTimeSpanStampPause = TimeSpan.Zero;

                int stampIdx = 0;

                // Second pass: Drive markers are added up until the next PeriodEnd, and a period
                // with more than 4 h 30 min of driving fails, with one row for each such period.
                foreach (var stampResult in durationOverview)
                {
                    switch (stampResult.Activity)
                    {
                        case "Drive":
                            analyzedTimeSpanOverall = analyzedTimeSpanOverall + stampResult.Duration;
                            break;
                        case "Break":
                            analyzedTimeSpanStampPause = analyzedTimeSpanStampPause + stampResult.Duration;
                            break;
                        case "PeriodEnd":
                            //Next section begins
                            if (analyzedTimeSpanOverall > SEARCHED_TIME_SPAN)
                            {
                                result[resultIdx].testArt = TestType.lenkZeitPause;
                                result[resultIdx].result = ResultType.testNotOk;
                                result[resultIdx].datum = activityMeasuredCurrentDay.Key.Date;
                                // stampIdx points at the PeriodEnd marker; stepping back one
                                // reports the start time of the marker just before it, normally
                                // the Drive marker whose startTime is where that driving stretch
                                // began.
                                if (stampIdx > 0)
                                {
                                    stampIdx--;
                                }
                                result[resultIdx].wert = durationOverview[stampIdx].startTime.ToString("t");
                                resultIdx++;
                                foundErrorInTheTest = true;
                            }

                            analyzedTimeSpanOverall = TimeSpan.Zero;
                            analyzedTimeSpanStampPause = TimeSpan.Zero;
                            break;
                        default:
                            break;
                    }
                    stampIdx++;
                }

                // Cleared per day, so each day's markers are analysed only once.
                durationOverview.Clear();
            }
        
            if (foundErrorInTheTest == false)
            {
                result[resultIdx].testArt = TestType.lenkZeitPause;
                result[resultIdx].result = ResultType.testOk;
                result[resultIdx].wert = "";
                resultIdx++;
            }
        }
        #endregion arvTestFunctions

        /// <summary>
        /// Prüft für einen max. Zeitabschnitt die max. Pause / wöchentliche Tätigkeitszeit
        /// </summary>
        /// <param name="taetigkeit">zu betrachtende TätigkeitsID</param>
        /// <param name="testType">Type des Testergebnis</param>
        /// <param name="nbrOfTaten">Anzahl der Aktivitäten</param>
        /// <param name="maxActivityHours">Maximale wöchentiche Zeit-Länge als Ganzzahl in Stunden</param>
        /// <param name="resultIdx">Ergebnis</param>
        private void TestTaetigkeitZeitWoche(Base.ActivityStatus taetigkeit, TestType testType, int nbrOfTaten, int maxActivityHours, ref int resultIdx)
        {
            // Single-status form: passes the same status twice, so the shared test matches only
            // that one.
            TestTaetigkeitZeitWoche(taetigkeit, taetigkeit, testType, nbrOfTaten, maxActivityHours, ref resultIdx);
        }

        /// <summary>
        /// Prüft für einen max. Zeitabschnitt die max. Pause / wöchentliche Tätigkeitszeit
        /// </summary>
        /// <param name="taetigkeit">zu betrachtende TätigkeitsID</param>
        /// <param name="testType">Typ des Testergebnisses</param>
        /// <param name="nbrOfTaten">Anzahl der Aktivitäten</param>
        /// <param name="maxActivityHours">Maximale wöchentiche Zeit-Länge als Ganzzahl in Stunden</param>
        /// <param name="resultIdx">Ergebnis</param>
        private void TestTaetigkeitZeitWoche(Base.ActivityStatus taetigkeit, Base.ActivityStatus taetigkeit2, TestType testType, int nbrOfTaten, int maxActivityHours, ref int resultIdx)
        {
            bool foundErrorInTheTest = false;
            TimeSpan maxActivityTime = new TimeSpan(0, maxActivityHours, 0, 0);
            TimeSpan wActTime = new TimeSpan();
            DateTime fundDate = new DateTime();

            try
            {
                // Sums time over the whole table, not per calendar week. An entry of either status
                // adds the time until the next entry if that entry starts on the same day,
                // otherwise the time left until midnight. Example: Lenken at 22:30 followed by an
                // entry on the next day adds 1 h 30 min. The loop reads tatTab[i + 1], so the
                // table needs a slot after the last counted entry.
                for (int i = 0; i < nbrOfTaten; i++)
                {
                    if (tatTab[i].wTat == taetigkeit || tatTab[i].wTat == taetigkeit2)
                    {
                        DateTime currentDay = tatTab[i].time.Date;
                        if(currentDay.Equals(tatTab[i+1].time.Date))
                        {
                            wActTime = wActTime + (tatTab[i + 1].time.TimeOfDay - tatTab[i].time.TimeOfDay);
                        }
                        else
                        {
                            wActTime = wActTime + currentDay.Date.Add(new TimeSpan(1, 0, 0, 0).Subtract(tatTab[i].time.TimeOfDay)).TimeOfDay;
                        }
                        // Only the first date on which the running total exceeds the limit is
                        // kept, while the value text is the total after the whole table.
                        if (wActTime > maxActivityTime)
                        {
                            if (foundErrorInTheTest == false)
                            {
                                foundErrorInTheTest = true;
                                fundDate = tatTab[i].time.Date;
                            }
                        }
                    }
                }
                if (foundErrorInTheTest == true)
                {
                    result[resultIdx].testArt = testType;
                    result[resultIdx].result = ResultType.testNotOk;
                    result[resultIdx].datum = fundDate;

                    result[resultIdx].wert = wActTime.ToString24TimeFormat();
                    resultIdx++;
                }
                else
                {
                    result[resultIdx].testArt = testType;
                    result[resultIdx].result = ResultType.testOk;
                    resultIdx++;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("ARV2008.TestTaetigkeitZeitWoche", ex);
            }
        }

        /// <summary>
        /// Prüfung: Drei kleinere Ruhepausen je 15 Minuten äquivalent zu eine 45 minütige Ruhepause
        /// welche zu unterschiedlichen Zeitpunkten die Lenkzeit unterbricht
        /// </summary>
        /// <param name="nbrOfTat">Anzahl der Aktivitäten</param>
        /// <param name="maxDays">Anzahl der zu prüfenden Tage</param>
        /// <param name="resultIdx">Typ des Testergebnisse</param>
        private void TestLenkZeitPause3x15(int nbrOfTat, int maxDays, ref int resultIdx)
        {
            DateTime[] errors = new DateTime[maxDays];
            int errorCount = 0;

            /*
             * da der test sehr ahnlich zu TestLenkZeitPauseMin ist, habe ich diese
             * diese Funktion Verwendet.
             */
            TestLenkZeitPauseMin(ref resultIdx); // 45-30-15-0
        }

        /// <summary>
        /// Prüft, ob innerhalb der max. Arbeitszeit die geforderte Pause eingehalten wurde
        /// </summary>
        /// <param name="nbrOfTat">Anzahl der Aktivitäten</param>
        /// <param name="maxDays">Anzahl der zu prüfenden Tage</param>
        /// <param name="lenkTest">Prüfung auf Lenken</param>
        /// <param name="maxArbeitZeit">max. Arbeitszeit in Stunden</param>
        /// <param name="pauseProMaxArbeitZeit">geforderte Pause in Minuten</param>
        /// <param name="testType">Typ des Testergebnisses</param>
        /// <param name="resultIdx">Ergebnis</param>
        private void TestArbeitsZeitPause(int nbrOfTat, int maxDays, bool lenkTest, int maxArbeitZeit, int pauseProMaxArbeitZeit, TestType testType, ref int resultIdx)
        {
            // No pass row is written when nothing fails; TestARVTimes relies on the unchanged
            // result index to detect that case.
            int i, j, k, count;
            int foundFullBreak, found15minBreak;
            DateTime startTimers = new DateTime();
            DateTime endTimer = new DateTime();
            TimeSpan workTimeSum = new TimeSpan();
            TimeSpan workTimeSinceBreak = new TimeSpan();
            TimeSpan sum15minBreaks = new TimeSpan();
            // periodLength is the work limit plus the required pause, for example 6 h 15 min for
            // the 6-hour, 15-minute call; it bounds which later entries are examined from each
            // starting point.
            TimeSpan periodLength = new TimeSpan(0, maxArbeitZeit, pauseProMaxArbeitZeit, 0);
            TimeSpan maxWorkTime = new TimeSpan(0, maxArbeitZeit, 0, 0);
            TimeSpan minBreak = new TimeSpan(0, 0, pauseProMaxArbeitZeit, 0);
            TimeSpan min15 = new TimeSpan(0, 0, 15, 0);
            TimeSpan zero = new TimeSpan(0, 0, 0, 0);

            tatType[] periodTat = new tatType[nbrOfTat + 1];

            try
            {
                // Every Lenken or Arbeit entry opens its own window, so one long stretch can be
                // caught from several starting entries unless the check before reporting
                // suppresses it.
                for (i = 0; i < nbrOfTat; i++)
                {
                    if (tatTab[i].wTat == Base.ActivityStatus.Lenken || tatTab[i].wTat == Base.ActivityStatus.Arbeit)
                    {
                        count = 0;
                        startTimers = tatTab[i].time;
                        endTimer = startTimers + periodLength;

                        // Aktivitäten innerhalb des Zeitraums (Arbeitszeit + Pause) sammeln
                        for (j = i; j < nbrOfTat; j++)
                        {
                            // Lenken, Arbeit and Ruhe entries are gathered, and other statuses are
                            // passed over without ending the collection. The first of these three
                            // that starts after endTimer stops the scan.
                            if (tatTab[j].wTat == Base.ActivityStatus.Lenken || tatTab[j].wTat == Base.ActivityStatus.Arbeit || tatTab[j].wTat == Base.ActivityStatus.Ruhe)
                            {
                                if (tatTab[j].time <= endTimer)
                                {
                                    periodTat[count] = tatTab[j];

                                    // Any gathered entry, work included, that runs past endTimer
                                    // is clipped to end there.
                                    if ((tatTab[j].time + tatTab[j].delta) > endTimer)
                                    {
                                        periodTat[count].delta = endTimer - periodTat[count].time;
                                    }

                                    // ist dieses die letzte Aktivität?
                                    if (j == (nbrOfTat - 1))
                                    {
                                        periodTat[count].delta = endTimer - periodTat[count].time;

                                        // A last entry starting on Sunday whose window crosses
                                        // midnight is cut back to end at Sunday midnight, as in
                                        // TestLenkZeitPause.
                                        if (periodTat[count].time.DayOfWeek == DayOfWeek.Sunday && endTimer.Date > periodTat[count].time.Date)
                                        {
                                            periodTat[count].delta = periodTat[count].delta - endTimer.TimeOfDay;
                                        }
                                    }
                                    count++;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }

                        workTimeSum = zero;
                        workTimeSinceBreak = zero;
                        sum15minBreaks = zero;
                        foundFullBreak = 0;
                        found15minBreak = 0;
                        bool foundError = false;

                        // workTimeSinceBreak restarts at zero after any counted rest and so
                        // measures the unbroken work at the end of the window.
                        if (count > 0)
                        {
                            for (k = 0; k < count; k++)
                            {
                                if (periodTat[k].wTat == Base.ActivityStatus.Lenken || periodTat[k].wTat == Base.ActivityStatus.Arbeit)
                                {
                                    workTimeSum = workTimeSum + periodTat[k].delta;
                                    workTimeSinceBreak = workTimeSinceBreak + periodTat[k].delta;
                                }
                                else if (periodTat[k].wTat == Base.ActivityStatus.Ruhe)
                                {
                                    // A rest of at least minBreak counts as a full break. A
                                    // shorter rest of at least 15 minutes counts as a 15-minute
                                    // break whatever its real length. Rests under 15 minutes
                                    // neither count nor reset the unbroken work time.
                                    if (periodTat[k].delta >= minBreak)
                                    {
                                        foundFullBreak++;
                                        workTimeSinceBreak = zero;
                                    }
                                    else if (periodTat[k].delta >= min15)
                                    {
                                        found15minBreak++;
                                        sum15minBreaks = sum15minBreaks + min15;
                                        workTimeSinceBreak = zero;
                                    }
                                }
                            }

                            // The window fails when total work exceeds the limit and the unbroken
                            // work at its end also exceeds maxArbeitZeit hours. Example for 6 and
                            // 15: driving from 08:00 for 6 h 10 min with no rest gives 6 h 10 min
                            // for both sums, so it fails.
                            if (workTimeSum > maxWorkTime && workTimeSinceBreak > new TimeSpan(maxArbeitZeit, 0, 0))
                            {
                                foundError = true;
                            }
                            else if (workTimeSum == maxWorkTime && workTimeSinceBreak > new TimeSpan(maxArbeitZeit, 0, 0))
                            {
                                if (foundFullBreak == 0 && sum15minBreaks < minBreak)
                                {
                                    foundError = true;
                                }
                            }

                            if (foundError)
                            {
                                // nur melden, wenn die vorherige Aktivität länger als die max. Arbeitszeit zurückliegt
                                if (i == 0 || tatTab[i - 1].time + maxWorkTime < tatTab[i].time)
                                {
                                    result[resultIdx].testArt = testType;
                                    result[resultIdx].result = ResultType.testNotOk;
                                    result[resultIdx].datum = tatTab[i].time;
                                    result[resultIdx].wert = tatTab[i].time.ToShortTimeString();
                                    resultIdx++;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("ARV2008/2011.TestArbeitsZeitPause", ex);
            }
        }

        /// <summary>
        /// Prüft je Tag die Summe der Pausen bei mehr als 6 bzw. 9 Stunden Arbeitszeit
        /// </summary>
        /// <param name="nbrOfTat">Anzahl der Aktivitäten</param>
        /// <param name="maxDays">Anzahl der zu prüfenden Tage</param>
        /// <param name="lenkTest">Prüfung auf Lenken</param>
        /// <param name="minArbeitZeit">Arbeitszeit in Stunden</param>
        /// <param name="pauseProMinArbeitZeit">geforderte Pause in Minuten</param>
        /// <param name="testType">Typ des Testergebnisses</param>
        /// <param name="resultIdx">Ergebnis</param>
        private void TestArbeitsZeitPauseMin(int nbrOfTat, int maxDays, bool lenkTest, int minArbeitZeit, int pauseProMinArbeitZeit, TestType testType, ref int resultIdx)
        {
            TimeSpan min15 = new TimeSpan(0, 0, 15, 0);
            TimeSpan min30 = new TimeSpan(0, 0, 30, 0);
            TimeSpan minBreak = new TimeSpan(0, 0, pauseProMinArbeitZeit, 0);
            TimeSpan sixHours = new TimeSpan(0, 6, 0, 0);
            TimeSpan nineHours = new TimeSpan(0, 9, 0, 0);
            bool foundErrorInTheTest = false;
            bool foundError30InTheTest = false;

            // Grouped by calendar day as in TestLenkZeitPauseMin; each day is judged on its own,
            // with activities counted on the day they start.
            var activityMeasuredPerDay = tatTab
                .OrderBy(x => x.time)
                .GroupBy(d => new DateTime(d.time.Year, d.time.Month, d.time.Day))
                .Where(x => x.Key.Date != DateTime.MinValue);
            tatType firstWorkActivity = new tatType();
            foreach (var activityMeasuredCurrentDay in activityMeasuredPerDay)
            {
                TimeSpan workTime = TimeSpan.Zero;
                TimeSpan breakTime = TimeSpan.Zero;
                TimeSpan sum15minBreaks = TimeSpan.Zero;
                TimeSpan sum30minBreaks = TimeSpan.Zero;
                TimeSpan sumFullBreaks = TimeSpan.Zero;
                bool foundWork = false;

                var currentDayActivities = activityMeasuredCurrentDay.OrderBy(x => x.time);
                // The first Arbeit or Lenken entry of the day supplies the time shown in a failure
                // row.
                firstWorkActivity = currentDayActivities.FirstOrDefault(x => x.wTat == Base.ActivityStatus.Arbeit || x.wTat == Base.ActivityStatus.Lenken);
                foreach (var currentActivity in currentDayActivities)
                {
                    // First and last entries are recognised by equal delta24 and status, not by
                    // position, so any other entry matching the first or last one in both is
                    // treated the same way.
                    bool isLastActivity = currentDayActivities.LastOrDefault().delta24 == currentActivity.delta24 && currentDayActivities.LastOrDefault().wTat == currentActivity.wTat;
                    bool isFirstActivity = currentDayActivities.FirstOrDefault().delta24 == currentActivity.delta24 && currentDayActivities.FirstOrDefault().wTat == currentActivity.wTat;
                    // A rest over 9 hours, either as a run (delta) or as one entry (delta24), is
                    // taken as the daily rest and not as a break.
                    bool isLongRest = currentActivity.delta > new TimeSpan(9, 0, 0) || currentActivity.delta24 > new TimeSpan(9, 0, 0);
                    bool ignoreFullBreak = isFirstActivity || isLastActivity || isLongRest;

                    // Work time is the sum of delta24 over Lenken and Arbeit, so Bereitschaft
                    // neither adds work nor counts as a break.
                    if (currentActivity.wTat == Base.ActivityStatus.Lenken || currentActivity.wTat == Base.ActivityStatus.Arbeit)
                    {
                        workTime = workTime + currentActivity.delta24;
                        foundWork = true;
                    }
                    else if (currentActivity.wTat == Base.ActivityStatus.Ruhe)
                    {
                        // Breaks count in fixed steps, not by their real length: 15 to under 30
                        // minutes counts 15, 30 minutes up to under minBreak counts 30, and
                        // minBreak or more counts minBreak unless the entry is first, last or a
                        // long rest. Example with minBreak 45: breaks of 20 and 40 minutes count
                        // 15 + 30 = 45.
                        if (currentActivity.delta24 >= min15 && currentActivity.delta24 < min30)
                        {
                            sum15minBreaks = sum15minBreaks + min15;
                        }
                        else if (currentActivity.delta24 >= min30 && currentActivity.delta24 < minBreak)
                        {
                            sum30minBreaks = sum30minBreaks + min30;
                        }
                        else if (currentActivity.delta24 >= minBreak && !ignoreFullBreak)
                        {
                            sumFullBreaks = sumFullBreaks + minBreak;
                        }
                    }
                }

                // Once short breaks add up to minBreak they are used; below that, any counted full
                // breaks replace them. Example with minBreak 45: a single 20-minute break and no
                // full break gives 15 minutes.
                if (sum15minBreaks + sum30minBreaks < minBreak)
                {
                    if (sumFullBreaks == TimeSpan.Zero)
                    {
                        breakTime = sum15minBreaks + sum30minBreaks;
                    }
                    else
                    {
                        breakTime = sumFullBreaks;
                    }
                }
                else
                {
                    breakTime = sum15minBreaks + sum30minBreaks;
                }

                if (foundWork)
                {
                    // More than 9 hours of work needs minBreak of counted break and reports under
                    // the caller's testType; more than 6 up to 9 hours needs 30 minutes and
                    // reports under arbeitsPausen. Example: 10 hours of work with a 20-minute
                    // break fails with 15; 8 hours with a 35-minute break passes with 30.
                    if (workTime > nineHours)
                    {
                        if (breakTime < minBreak)
                        {
                            result[resultIdx].testArt = testType;
                            result[resultIdx].result = ResultType.testNotOk;
                            result[resultIdx].datum = activityMeasuredCurrentDay.Key.Date;
                            result[resultIdx].wert = firstWorkActivity.time.ToString("t");
                            resultIdx++;
                            foundErrorInTheTest = true;
                        }
                    }
                    else if (workTime > sixHours && workTime <= nineHours)
                    {
                        if (breakTime < min30)
                        {
                            result[resultIdx].testArt = TestType.arbeitsPausen;
                            result[resultIdx].result = ResultType.testNotOk;
                            result[resultIdx].datum = activityMeasuredCurrentDay.Key.Date;
                            result[resultIdx].wert = firstWorkActivity.time.ToString("t");
                            resultIdx++;
                            foundError30InTheTest = true;
                        }
                    }
                }
            }

            // A pass row is written for each of the two test types that had no failing day, so a
            // clean week adds two rows.
            if (foundErrorInTheTest == false)
            {
                result[resultIdx].testArt = testType;
                result[resultIdx].result = ResultType.testOk;
                result[resultIdx].wert = "";
                resultIdx++;
            }
            if (foundError30InTheTest == false)
            {
                result[resultIdx].testArt = TestType.arbeitsPausen;
                result[resultIdx].result = ResultType.testOk;
                result[resultIdx].wert = "";
                resultIdx++;
            }
        }

        /// <summary>
        ///Prüft die minimale Pausenzeit bei max 6 Stunden Arbeitszeit
        /// </summary>
        /// <param name="nbrOfTat">Anzahl der Aktivitäten</param>
        /// <param name="maxDays">Anzahl der zu prüfenden Tage</param>
        /// <param name="resultIdx">Typ des Testergebnisse</param>
        private void TestArbeitsZeitPause15(int nbrOfTat, int maxDays, ref int resultIdx)
        {
            // Work limit of 6 hours with a 15-minute pause; rows appear only on failure.
            TestArbeitsZeitPause(nbrOfTat, maxDays, true, 6, 15, TestType.arbeitsPausen, ref resultIdx); // 15-0
        }

        /// <summary>
        ///Prüft die Min-Pause bei 9 Stunden Arbeitszeit
        /// </summary>
        /// <param name="nbrOfTat">Anzahl der Aktivitäten</param>
        /// <param name="maxDays">Anzahl der zu prüfenden Tage</param>
        /// <param name="resultIdx">Typ des Testergebnisse</param>
        private void TestArbeitsZeitPause30(int nbrOfTat, int maxDays, ref int resultIdx)
        {
            TestArbeitsZeitPause(nbrOfTat, maxDays, true, 9, 30, TestType.arbeitsPausen, ref resultIdx); // 30-0
        }

        /// <summary>
        /// Prüft Min-Pause bei 9 Stunden Arbeitszeit
        /// </summary>
        private void TestArbeitsZeitPause45(int nbrOfTat, int maxDays, ref int resultIdx)
        {
            // Per-day check with a 45-minute pause for more than 9 hours of work, reported as
            // arbeitsPausen9, together with the 30-minute check for more than 6 hours, reported as
            // arbeitsPausen.
            TestArbeitsZeitPauseMin(nbrOfTat, maxDays, true, 9, 45, TestType.arbeitsPausen9, ref resultIdx); // 45-30-15-0
        }

        /// <summary>
        /// Prüft am 26-Wochenschnitt die max. Arbeitszeit
        /// </summary>
        /// <param name="taetigkeit">Tätigkeit</param>
        /// <param name="testType">Typ des Testergebnisses</param>
        /// <param name="nbrOfTaten">Anzahl zu prüfender Aktionen</param>
        /// <param name="maxActivityHours">maximal 48 Stunden</param>
        /// <param name="resultIdx">Ergebnis</param>
        private void TestTaetigkeitZeit26Wochen(Base.ActivityStatus taetigkeit, TestType testType, int nbrOfTaten, int maxActivityHours, ref int resultIdx)
        {
            bool foundErrorInTheTest = false;
            TimeSpan maxActivityTime = new TimeSpan(0, maxActivityHours, 0, 0);
            TimeSpan wActTime = new TimeSpan();
            DateTime fundDate = new DateTime();

            try
            {
                // Only the weighted average stored at index 50 of week26Table is compared, with
                // maxActivityHours as a number of hours. A failure row carries that entry's week
                // start and the average with one decimal.
                if (week26Table[50].Arbeit_WochenschnittGewichtet > maxActivityTime.TotalHours)
                {
                    if (foundErrorInTheTest == false)
                    {
                        foundErrorInTheTest = true;
                        fundDate = week26Table[50].DateWeekStart;
                    }
                }


                if (foundErrorInTheTest == true)
                {
                    result[resultIdx].testArt = testType;
                    result[resultIdx].result = ResultType.testNotOk;
                    result[resultIdx].datum = fundDate;

                    result[resultIdx].wert = week26Table[50].Arbeit_WochenschnittGewichtet.ToString("0.0");

                    resultIdx++;
                }
                else
                {
                    result[resultIdx].testArt = testType;
                    result[resultIdx].result = ResultType.testOk;
                    resultIdx++;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("ARV2008.TestTaetigkeitZeit26Wochen", ex);
            }
        }


        /// <summary>
        /// The order of the tests fixes the order of rows in result. The check of result[arvIdx -
        /// 1] below depends on which test ran last. Each test advances arvIdx by the rows it writes.
        /// </summary>
        public override void TestARVTimes(int nbrOfTat)
        {
            // Each test appends its rows at arvIdx and moves the index past them; the constructor
            // prepares 100 result rows.
            int arvIdx = 0;
            int index = 0;

            // Weekly limits come first: 56 hours of Lenken, then 60 hours of Arbeit and Lenken
            // together.
            TestTaetigkeitZeitWoche(Base.ActivityStatus.Lenken, TestType.lenkZeitWoche, nbrOfTat, iLenkZeitProWoche, ref arvIdx);  // 56 h/Woche
            TestTaetigkeitZeitWoche(Base.ActivityStatus.Arbeit, Base.ActivityStatus.Lenken, TestType.arbeitsZeitWoche, nbrOfTat, iArbeitsZeitProWoche, ref arvIdx); // 60 h/Woche
             
            // The day-based tests check 7 days from firstDate and read the per-weekday arrays.
            TestLenkZeitTag10(7, ref arvIdx);   // 10h/Tag
            TestLenkZeitTag2x9(7, ref arvIdx);  // 9h/Tag     
      
            TestLenkZeitPause3x15(nbrOfTat, 7, ref arvIdx); // Min Pause bei 4:30h Lenkzeit
            // TestArbeitsZeitPause15 writes rows only on failure, so an unchanged arvIdx means the
            // 6-hour check found nothing. Only in that case does the per-day 45- and 30-minute
            // check run and add its rows.
            index = arvIdx;
            TestArbeitsZeitPause15(nbrOfTat, 7, ref arvIdx); // Min Pause bei Arbeitszeit 6h

            //do a deeper testing of 45 break timespan with 9h Timespan selected if 45 not found ...
            if (arvIdx == index)
                TestArbeitsZeitPause45(nbrOfTat, 7, ref arvIdx); // Min Pause bei Arbeitszeit 9h

            TestRuheZeitTag9(nbrOfTat, 7, ref arvIdx); //Tägliche Ruhezeit 9h

            // index marks where the 11-hour rows begin, so they can be cleared if that test fails.
            index = arvIdx;
            TestRuheZeitTag3x11(nbrOfTat, 7, ref arvIdx);

            // schlägt der 11-Stunden-Test fehl, Ergebnisse verwerfen und mit 3 + 9 Stunden prüfen
            if (result[arvIdx - 1].result == ResultType.testNotOk)
            {
                // The last row is NotOk only when the 11-hour test failed, because its rows come
                // last; the rows from index to the last one are cleared and their slots reused.
                // Example: failure rows at 20 and 21 leave arvIdx at 22; after the decrement the
                // loop clears 20 and 21, and arvIdx goes back to 20.
                arvIdx--;

                // With a single failure row the clearing loop is skipped, but resetting arvIdx
                // still lets the 3 + 9 check overwrite that row.
                if ((arvIdx - index) > 0)
                {
                    for (int i = index; i <= arvIdx; i++)
                    {
                        result[i].testArt = default(TestType);
                        result[i].datum = new DateTime();
                        result[i].result = default(ResultType);
                        result[i].wert = "";
                    }

                }

                arvIdx = index;
                TestRuheZeitTag3x3and9(nbrOfTat, 7, 3, 9, ref arvIdx);
            }

            TestTaetigkeitZeit26Wochen(Base.ActivityStatus.Arbeit, TestType.az26WochenSchnitt, nbrOfTat, iAZ26WoSchnittStd, ref arvIdx);  // 48h Schnitt über 26 Wochen

            // nbrOfArvResult gives the number of valid rows at the start of result.
            nbrOfArvResult = arvIdx;
        }

        /// <summary>
        /// Marker used by TestLenkZeitPauseMin: Activity is Drive, Break or PeriodEnd, Duration is
        /// the time the marker carries and startTime is where it begins.
        /// </summary>
        private class ActivityDuration
        {
            public string Activity;
            public TimeSpan Duration;
            public DateTime startTime;
            public DateTime endTime;
        }

    }
}
