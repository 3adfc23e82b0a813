/*
 * Scores a recorded, time-ordered list of activities in tatTab against fixed time limits and
 * writes pass or fail entries into the result array. CalcDeltaTime runs first: it fills each
 * entry's delta24 (the gap to the next entry) and delta (the length of a run of the same
 * activity), and it sets firstDate. The CalcTatTime overloads add delta24 into one slot per
 * weekday, numbered 1 for Monday through 7 for Sunday. CalcDayTimes fills in empty days and writes
 * weekly totals into slot 8. TestARVTimes reads those totals and the tatTab deltas and appends one
 * or more result entries per test, sharing a single running result index.
 */
using System;

namespace WelleRex.Models.ARV
{
    public class ARV1995 : ARVBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ARV1995"/> class.
        /// </summary>
        public ARV1995()
            : base()
        {
            // The loop fills indices 0 through maxTatItems inclusive, so tatTab must hold
            // maxTatItems + 1 entries.
            for (int i = 0; i <= maxTatItems; i++)
            {
                tatTab[i] = new tatType();
                tatTab[i].time = new DateTime();
                tatTab[i].delta = new TimeSpan();
                tatTab[i].delta24 = new TimeSpan();
                tatTab[i].wDay = 0;
            }
            // Fills exactly 100 result slots; every test below writes into these slots by index
            // and never grows the array.
            for (int i = 0; i < 100; i++)
            {
                result[i] = new resultType();
                result[i].datum = new DateTime();
                result[i].wert = "";
            }
        }

        #region ARV-Routinen
        /// <summary>
        /// Calculates the delta time.
        /// </summary>
        /// <param name="nbrOfItems">The nbr of items.</param>
        public override void CalcDeltaTime(int nbrOfItems)
        {
            int i, j;
            bool weiterAnderer = false;
            int weiterAndererIdx = 0;

            // Delta-Zeit pro Aktivitaet berechnen (Differenz zwischen zwei Zeitpunkten)
            if (nbrOfItems > 0)
            {
                // firstDate marks weekday slot 1 for the Test methods, which date slot i as
                // firstDate plus i - 1 days.
                firstDate = tatTab[0].time;
                for (i = 0; i < nbrOfItems; i++)
                {
                    // The last iteration reads tatTab[nbrOfItems], one past the used range; the
                    // value it gives the last entry is replaced a few lines below.
                    tatTab[i].delta24 = tatTab[i + 1].time - tatTab[i].time;
                }
                // Ende
                DateTime endOfDay = tatTab[nbrOfItems - 1].time;
                // These three steps carry the last entry's time to midnight of the next day:
                // 14:20:30 plus 9 h gives 23:20:30, plus 39 min gives 23:59:30, plus 30 s gives
                // 00:00:00. The final entry's delta24 therefore ends at that midnight.
                endOfDay = endOfDay.AddHours(23 - endOfDay.Hour);
                endOfDay = endOfDay.AddMinutes(59 - endOfDay.Minute);
                endOfDay = endOfDay.AddSeconds(60 - endOfDay.Second);
                string s1 = endOfDay.ToShortDateString() + " " + endOfDay.ToLongTimeString();
                string s2 = tatTab[nbrOfItems - 1].time.ToShortDateString() + " " + tatTab[nbrOfItems - 1].time.ToLongTimeString();
                tatTab[nbrOfItems - 1].delta24 = endOfDay - tatTab[nbrOfItems - 1].time;

                // Only the first entry of each run of equal wTat gets a delta; the jump at the end
                // of the loop skips the rest of the run, which keep their earlier delta.
                for (i = 0; i < nbrOfItems; i++)
                {
                    if (i + 1 <= nbrOfItems)
                    {
                        weiterAnderer = false;
                        // Finds the next entry whose activity differs; for example A,A,B at 08:00,
                        // 09:00, 10:00 gives the first A a delta of 2 h.
                        for (j = i + 1; j < nbrOfItems; j++)
                        {
                            if (tatTab[i].wTat != tatTab[j].wTat)
                            {
                                weiterAnderer = true;
                                weiterAndererIdx = j;
                                break;
                            }
                        }
                    }
                    if (weiterAnderer)
                    {
                        tatTab[i].delta = tatTab[weiterAndererIdx].time - tatTab[i].time;
                        // Setting i to one before the differing entry makes the loop's i++ land on
                        // that entry, which starts the next run.
                        i = weiterAndererIdx - 1;
                    }
                    else
                    {
                        // A run that lasts to the end of the list is measured up to the last
                        // entry's time plus one day, not up to midnight as delta24 is.
                        tatTab[i].delta = tatTab[nbrOfItems - 1].time + new TimeSpan(1, 0, 0, 0) - tatTab[i].time;
                    }
                }
            }
        }

        /// <summary>
        /// Calculates the tat time.
        /// </summary>
        /// <param name="nbrOfItems">The nbr of items.</param>
        /// <param name="time">The time.</param>
        /// <param name="maxDays">The max days.</param>
        /// <param name="tat">The tat.</param>
        public override void CalcTatTime(int nbrOfItems, ref TimeSpan[] time, int maxDays, ActivityStatus tat)
        {
            int i;
            int weekDay = 0;
            TimeSpan NullSpan = new TimeSpan();

            // Slots 0 through maxDays are cleared, so the time array must be at least maxDays + 1
            // long; slot 0 stays zero because weekdays are mapped to 1..7.
            for (i = 0; i <= maxDays; i++)
            {
                time[i] = NullSpan;
            }

            for (i = 0; i < nbrOfItems; i++)
            {
                // DayOfWeek gives Sunday 0, which is moved to 7 so the week runs Monday = 1 to
                // Sunday = 7; entries on days above maxDays are ignored.
                weekDay = Convert.ToInt32(tatTab[i].time.DayOfWeek);
                if (weekDay == 0)
                    weekDay = 7;
                if ((weekDay >= 1) && (weekDay <= maxDays))
                {
                    if (tatTab[i].wTat == tat)
                    {
                        // The whole delta24 is booked to the weekday the entry starts on, even if
                        // the gap to the next entry crosses midnight.
                        time[weekDay] = time[weekDay] + tatTab[i].delta24;
                    }
                }
            }
        }

        /// <summary>
        /// Calculates the tat time.
        /// </summary>
        /// <param name="nbrOfItems">The nbr of items.</param>
        /// <param name="time">The time.</param>
        /// <param name="maxDays">The max days.</param>
        /// <param name="tat">The tat.</param>
        /// <param name="startTimeInterval">The start time interval.</param>
        /// <param name="endTimeInterval">The end time interval.</param>
        /// <param name="includeSunday">if set to <c>true</c> [include sunday].</param>
        public override void CalcTatTime(int nbrOfItems, ref TimeSpan[] time, int maxDays, ActivityStatus tat,
            TimeSpan startTimeInterval, TimeSpan endTimeInterval, bool includeSunday)
        {
            int i;
            int weekDay = 0;
            TimeSpan NullSpan = new TimeSpan();
            TimeSpan Gueltig1;	// startzeit der tat
            TimeSpan Gueltig2;	// endzeit der tat
            TimeSpan Gueltig3;	// dauer der tat gültig

            // Same clearing and weekday mapping as the other overload; only how much of each
            // delta24 is added differs.
            for (i = 0; i <= maxDays; i++)
            {
                time[i] = NullSpan;
            }

            i = 0;
            while (i < nbrOfItems)
            {
                weekDay = Convert.ToInt32(tatTab[i].time.DayOfWeek);
                if (weekDay == 0)
                    weekDay = 7;
                if ((weekDay >= 1) && (weekDay <= maxDays))
                {
                    if (tatTab[i].wTat == tat)
                    {
                        Gueltig1 = tatTab[i].time.TimeOfDay;
                        Gueltig2 = Gueltig1 + tatTab[i].delta24;
                        Gueltig3 = tatTab[i].delta24;
                        // When Sunday is excluded, Sunday entries are skipped before any window
                        // test and add nothing.
                        if (!includeSunday && weekDay == 7)
                        {
                            i++;
                            continue;
                        }
                        // The branches split each entry by how it overlaps the [startTimeInterval,
                        // endTimeInterval] window on its start day. An entry lying wholly inside
                        // the window is added in full.
                        if ((Gueltig1 >= startTimeInterval) && (Gueltig2 <= endTimeInterval))
                        {
                            time[weekDay] = time[weekDay] + Gueltig3;
                        }
                        else if ((Gueltig1 <= startTimeInterval) && (Gueltig2 > endTimeInterval))
                        {
                            // The activity covers the whole window, so only the window counts. For
                            // example, 05:00 for 20 h with a 06:00-22:00 window adds 16 h.
                            time[weekDay] = time[weekDay] + (endTimeInterval - startTimeInterval);
                        }
                        else if ((Gueltig1 < startTimeInterval) && (Gueltig2 <= endTimeInterval) && (Gueltig2 >= startTimeInterval))
                        {
                            // The entry starts before the window and ends inside it, so only the
                            // part after the window start counts: 05:00 for 3 h with a 06:00
                            // window start adds 2 h.
                            time[weekDay] = time[weekDay] + (Gueltig2 - startTimeInterval);
                        }
                        else if ((Gueltig1 > startTimeInterval) && (Gueltig2 >= endTimeInterval))
                        {
                            // The entry starts inside the window and ends at or after its end:
                            // 20:00 for 4 h with a 22:00 end adds 2 h. Entries ending before the
                            // window starts match no branch and add nothing.
                            if (endTimeInterval > Gueltig1)
                                time[weekDay] = time[weekDay] + (endTimeInterval - Gueltig1);
                        }
                    }
                }
                i++;
            }
        }

        /// <summary>
        /// Calculates the day times.
        /// </summary>
        /// <param name="startIdx">The start idx.</param>
        /// <param name="maxDays">The max days.</param>
        public override void CalcDayTimes(int startIdx, int maxDays)
        {
            int i, j;
            int weekDay = 0;
            TimeSpan TagesZeit;
            TimeSpan NullSpan = new TimeSpan(0, 0, 0);
            TimeSpan GanzerTag = new TimeSpan(24, 0, 0);

            // Only weekday slots in startIdx..startIdx+maxDays-1 are counted as recorded; startIdx
            // 3 with maxDays 3 covers slots 3, 4 and 5.
            for (i = 1; i <= 7; i++)
            {
                if ((i >= startIdx) && (i <= startIdx + maxDays - 1))
                {
                    // A day in range with no driving, work or rest recorded is treated as a full
                    // 24 h of rest. timeBereit is not part of this check.
                    TagesZeit = timeLenk[i] + timeArbeit[i] + timeRuhe[i];
                    if (TagesZeit == NullSpan)
                    {
                        timeRuhe[i] = GanzerTag;
                    }
                }
                else
                {
                    // Days outside the range lose their rest time; their other totals are left as
                    // they are.
                    timeRuhe[i] = NullSpan;
                }
            }

            // Slot 8 holds the sum of slots 1 to 7 for each category, so these arrays need at
            // least nine slots; the sums are reset first so that repeated calls do not add up.
            timeLenk[8] = NullSpan;
            timeArbeit[8] = NullSpan;
            timeBereit[8] = NullSpan;
            timeRuhe[8] = NullSpan;

            for (i = 1; i <= 7; i++)
            {
                timeLenk[8] = timeLenk[8] + timeLenk[i];
                timeArbeit[8] = timeArbeit[8] + timeArbeit[i];
                timeBereit[8] = timeBereit[8] + timeBereit[i];
                timeRuhe[8] = timeRuhe[8] + timeRuhe[i];
            }
        }
        #endregion

        #region ARV-Routinen fuer Testen des aufgezeichneten Ablaufs
        /// <summary>
		/// Tests the lenk zeit tag10.
		/// </summary>
		/// <param name="maxDays">The max days.</param>
		/// <param name="resultIdx">Index of the result.</param>
		private void TestLenkZeitTag10(int maxDays, ref int resultIdx)
		{
            int i;
            bool NonOkLenkTest = false;
			TimeSpan TestLenkZeit = new TimeSpan(10, 0, 0);

			// Writes one failing entry for each day whose driving time is strictly above 10 h, and
			// a single passing entry only when no day fails.
			for (i = 1; i <= maxDays; i++)
			{
                if (timeLenk[i] > TestLenkZeit)
                {
					NonOkLenkTest = true;
					result[resultIdx].testArt = TestType.lenkZeitTag10;
                    result[resultIdx].result = ResultType.testNotOk;
                    // Day slot i is dated from firstDate, so slot 3 becomes firstDate plus 2 days.
                    result[resultIdx].datum = firstDate.AddDays(i - 1);
                    result[resultIdx].wert = timeLenk[i].ToString24TimeFormat();
					resultIdx++;
				}
			}
            if (!NonOkLenkTest)
            {
				result[resultIdx].testArt = TestType.lenkZeitTag10;
                result[resultIdx].result = ResultType.testOk;
				resultIdx++;
			}
		}

        /// <summary>
        /// Tests the lenk zeit tag2 x9.
        /// </summary>
        /// <param name="maxDays">The max days.</param>
        /// <param name="resultIdx">Index of the result.</param>
		private void TestLenkZeitTag2x9(int maxDays, ref int resultIdx)
		{
			int i;
			bool NonOkLenkTag2x9Test = false;
			int NbrOfLenkZeitLong = 0;
			TimeSpan TestLenkZeit = new TimeSpan(9, 0, 0);

			// Counts days with driving strictly above 9 h. Two such days pass; the third one
			// fails, is reported with that day's date, and ends the scan. For example, long days
			// in slots 1, 3 and 5 give a failure dated slot 5.
			for (i = 1; i <= maxDays; i++)
			{
                if (timeLenk[i] > TestLenkZeit)
                {
					NbrOfLenkZeitLong++;
				}
				if (NbrOfLenkZeitLong > 2)
				{
					NonOkLenkTag2x9Test = true;
					result[resultIdx].testArt = TestType.lenkZeitTag2x9;
                    result[resultIdx].result = ResultType.testNotOk;
					result[resultIdx].datum = firstDate.AddDays(i - 1);
					resultIdx++;
					break;
				}
			}
			if (!NonOkLenkTag2x9Test)
			{
				result[resultIdx].testArt = TestType.lenkZeitTag2x9;
                result[resultIdx].result = ResultType.testOk;
				resultIdx++;
			}
		}

        /// <summary>
        /// Tests the arbeits zeit woche.
        /// </summary>
        /// <param name="maxDays">The max days.</param>
        /// <param name="resultIdx">Index of the result.</param>
		private void TestArbeitsZeitWoche(int maxDays, ref int resultIdx)
		{
			int i;
			bool NonOkTestArbeitsZeitWoche = false;
			int WeekNbr = 1;

			TimeSpan TestArbeitsTime = new TimeSpan(46, 0, 0);
            TimeSpan ArbeitsTime = new TimeSpan();
            
            // Keeps a running total of driving plus work across the days; standby time is not
            // included.
            for (i = 1; i <= maxDays; i++)
			{
                ArbeitsTime = ArbeitsTime + timeLenk[i] + timeArbeit[i];
                if (ArbeitsTime > TestArbeitsTime)
                {
                    if (!NonOkTestArbeitsZeitWoche)
                    {
						// Only the first day on which the running total passes 46 h is kept as the
						// failure date.
						WeekNbr = i;
						NonOkTestArbeitsZeitWoche = true;
					}
				}
			}

            if (NonOkTestArbeitsZeitWoche)
            {
				result[resultIdx].testArt = TestType.arbeitsZeitWoche;
                result[resultIdx].result = ResultType.testNotOk;
                result[resultIdx].datum = firstDate.AddDays(WeekNbr - 1);
                // The value reported is the total for the whole week after the loop, not the total
                // on the failure day.
                result[resultIdx].wert = ArbeitsTime.ToString24TimeFormat();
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
        /// Tests the ruhe zeit tag.
        /// </summary>
        /// <param name="nbrOfTat">The nbr of tat.</param>
        /// <param name="maxDays">The max days.</param>
        /// <param name="ruheZeit">The ruhe zeit.</param>
        /// <param name="errors">The errors.</param>
        /// <param name="nbrOfErrors">The nbr of errors.</param>
		private void TestRuheZeitTag(int nbrOfTat, int maxDays, int ruheZeit, ref DateTime[] errors, ref int nbrOfErrors)
		{
            int i;
			int j;
			int k;
			DateTime TestDate = new DateTime();
			DateTime CurrDateTime;
			DateTime NextDateTime;
			TimeSpan TestTime = new TimeSpan(ruheZeit, 0, 0);
			bool RiteTime = false;
			tatType[] tatSet1 = new tatType[nbrOfTat + 1];
			int setElements;

			// tatSet1 is scratch storage that is rebuilt for each activity entry; clipping deltas
			// in these copies keeps tatTab itself unchanged.
			for (i = 0; i <= nbrOfTat; i++)
			{
				tatSet1[i] = new tatType();
				tatSet1[i].wDay = 0;
			}

			nbrOfErrors = 0;
			for (i = 0; i < nbrOfTat; i++)
			{
				// Each driving or work entry opens its own 24 h window starting at that entry's
				// time.
				if ((tatTab[i].wTat == ActivityStatus.Lenken) || (tatTab[i].wTat == ActivityStatus.Arbeit))
				{
					setElements = 0;
					CurrDateTime = tatTab[i].time;
					NextDateTime = CurrDateTime.AddDays(1);
					for (j = i; j < nbrOfTat; j++)
					{
						// Collects rest entries that start inside the window. Other activities are
						// stepped over, and the first rest that starts after the window ends the
						// collection.
						if (tatTab[j].wTat == ActivityStatus.Ruhe)
						{
							if (tatTab[j].time <= NextDateTime)
							{
								// tatType is a struct: assigning here copies the tatTab entry, so
								// changing delta below leaves that entry in tatTab as it is.
								tatSet1[setElements] = tatTab[j];
								// Activitäten, die den Tag (00:00 bis 24:00 überlappen, muss die Testzeit angepasst werden
								if (tatTab[j].time + tatTab[j].delta > NextDateTime)
								{
									tatSet1[setElements].delta = NextDateTime - tatSet1[setElements].time;
								}
								// The final entry of the list is treated as lasting until the
								// window end, because its delta may reach past the recorded data.
								if (j == nbrOfTat - 1)
								{
									tatSet1[setElements].delta = NextDateTime - tatSet1[setElements].time;
								}
								setElements++;
							}
							else
							{
								break;
							}
						}
					}
					// The window passes if any single rest reaches ruheZeit hours. Rests are not
					// added together, so two 5 h rests fail a 9 h test.
					RiteTime = false;
					if (setElements > 0)
					{
						for (k = 0; k < setElements; k++)
						{
							if (tatSet1[k].delta >= TestTime)
							{
								RiteTime = true;
							}
						}
					}
					if (!RiteTime)
					{
						// At most one failure is recorded per date in a row: TestDate holds the
						// date of the last recorded failure, so later failing entries on that same
						// date are dropped.
						if (CurrDateTime.Date != TestDate.Date)
						{
							errors[nbrOfErrors] = CurrDateTime;
							nbrOfErrors++;
							TestDate = CurrDateTime;
						}
					}
				}
			}
		}

        /// <summary>
        /// Tests the ruhe zeit tag9.
        /// </summary>
        /// <param name="nbrOfTat">The nbr of tat.</param>
        /// <param name="maxDays">The max days.</param>
        /// <param name="resultIdx">Index of the result.</param>
		private void TestRuheZeitTag9(int nbrOfTat, int maxDays, ref int resultIdx)
		{
			int i;
			// The error buffer has maxDays slots, one for each date that can fail.
			DateTime[] ErrorDate = new DateTime[maxDays];
			int NbrOfErrors = 0;

			TestRuheZeitTag(nbrOfTat, maxDays, 9, ref ErrorDate, ref NbrOfErrors);
			if (NbrOfErrors > 0)
			{
				for (i = 0; i < NbrOfErrors; i++)
				{
                    result[resultIdx].testArt = TestType.ruheZeitTag9;
                    result[resultIdx].result = ResultType.testNotOk;
					result[resultIdx].datum = ErrorDate[i];
					result[resultIdx].wert = ErrorDate[i].ToShortTimeString();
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
        /// Tests the ruhe zeit tag3 x11.
        /// </summary>
        /// <param name="nbrOfTat">The nbr of tat.</param>
        /// <param name="maxDays">The max days.</param>
        /// <param name="resultIdx">Index of the result.</param>
		private void TestRuheZeitTag3x11(int nbrOfTat, int maxDays, ref int resultIdx)
		{
			int i;
			DateTime[] ErrorDate = new DateTime[maxDays];
			int NbrOfErrors = 0;

			TestRuheZeitTag(nbrOfTat, maxDays, 11, ref ErrorDate, ref NbrOfErrors);
			// The first three failing dates are allowed. Only the fourth and later ones are
			// reported, so five failures give two failing entries, for error indices 3 and 4.
			if (NbrOfErrors > 3)
			{
				for (i = 3; i < NbrOfErrors; i++)
				{
                    result[resultIdx].testArt = TestType.ruheZeitTag3x11;
                    result[resultIdx].result = ResultType.testNotOk;
					result[resultIdx].datum = ErrorDate[i];
					result[resultIdx].wert = "";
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
        /// Tests the lenk zeit pause.
        /// </summary>
        /// <param name="nbrOfTat">The nbr of tat.</param>
        /// <param name="maxDays">The max days.</param>
        /// <param name="lenkTest">if set to <c>true</c> [lenk test].</param>
        /// <param name="errors">The errors.</param>
        /// <param name="nbrOfErrors">The nbr of errors.</param>
        /// <param name="resultIdx">Index of the result.</param>
		private void TestLenkZeitPause(int nbrOfTat, int maxDays, bool lenkTest, ref DateTime[] errors, ref int nbrOfErrors, ref int resultIdx)
		{
            int i;
			int j;
			int k;
			DateTime CurrDateTime;
			DateTime NextDateTime;
			TimeSpan testTime = new TimeSpan(5, 15, 0);
			bool NonOkLenkPause = false;
			tatType[] tatSet1 = new tatType[nbrOfTat + 1];
			int setElements;
	
			for (i = 0; i <= nbrOfTat; i++)
			{
				tatSet1[i] = new tatType();
				tatSet1[i].wDay = 0;
			}

			nbrOfErrors = 0;
			for (i = 0; i < nbrOfTat; i++)
			{
				if (tatTab[i].wTat == ActivityStatus.Lenken)
				{
					setElements = 0;
					CurrDateTime = tatTab[i].time;
					// Each driving entry opens a 5 h 15 min window starting at its own time, and
					// only driving and rest entries inside that window are collected.
					NextDateTime = CurrDateTime + testTime;
					for (j = i; j < nbrOfTat; j++)
					{
						if ((tatTab[j].wTat == ActivityStatus.Lenken) || (tatTab[j].wTat == ActivityStatus.Ruhe))
						{
							if (tatTab[j].time <= NextDateTime)
							{
								tatSet1[setElements] = tatTab[j];
								// Activitäten, die den Tag (00:00 bis 24:00 überlappen, muss die Testzeit angepasst werden
								if (tatTab[j].time + tatTab[j].delta > NextDateTime)
								{
									tatSet1[setElements].delta = NextDateTime - tatSet1[setElements].time;
								}
								// The final entry of the list is extended to the window end. If it
								// starts on a Sunday and the window crosses midnight, the part
								// after midnight is removed: a window from Sunday 21:00 to Monday
								// 02:15 with a last entry at 23:00 gives 3 h 15 min minus 2 h 15
								// min, which is 1 h.
								if (j == nbrOfTat - 1)
								{
									tatSet1[setElements].delta = NextDateTime - tatSet1[setElements].time;
									if ((int)tatSet1[setElements].time.DayOfWeek == 0)
									{
										if (NextDateTime.Date > tatSet1[setElements].time.Date)
											tatSet1[setElements].delta = tatSet1[setElements].delta - NextDateTime.TimeOfDay;
									}
								}
								setElements++;
							}
							else
							{
								break;
							}
						}
					}
					TimeSpan LenkDelta = new TimeSpan();
					TimeSpan RuheDelta = new TimeSpan();
					TimeSpan RefLenkDelta = new TimeSpan(0, 4, 30, 0);
					TimeSpan Ruhe15MinDelta = new TimeSpan(0, 0, 15, 0);
					TimeSpan Ruhe45MinDelta = new TimeSpan(0, 0, 45, 0);
                    int Ruhe15MinNbr = 0;
                    int Ruhe45MinNbr = 0;

					if (setElements > 0)
					{
						for (k = 0; k < setElements; k++)
						{
							if (tatSet1[k].wTat == ActivityStatus.Lenken)
							{
								LenkDelta = LenkDelta + tatSet1[k].delta;
							}
							else if (tatSet1[k].wTat == ActivityStatus.Ruhe)
							{
								RuheDelta = RuheDelta + tatSet1[k].delta;
								// Each rest is put in one class only: 45 min or more, or else 15
								// to 45 min. Rests shorter than 15 min are added to RuheDelta but
								// count toward neither class.
								if (tatSet1[k].delta >= Ruhe45MinDelta)
								{
									Ruhe45MinNbr++;
								}
								else if (tatSet1[k].delta >= Ruhe15MinDelta)
								{
									Ruhe15MinNbr++;
								}
							}
						}
                        // A window with 4 h 30 min or more of driving fails unless it contains one
                        // rest of at least 45 min or three rests of 15 to 45 min.
                        if (LenkDelta >= RefLenkDelta)
                        {
                            if (!((Ruhe45MinNbr >= 1) || (Ruhe15MinNbr >= 3)))
                            {
                                result[resultIdx].testArt = TestType.lenkZeitPause;
                                result[resultIdx].result = ResultType.testNotOk;
                                // Failures are not merged, so overlapping windows that start at
                                // different driving entries can each add their own failing entry.
                                result[resultIdx].datum = tatTab[i].time;
                                result[resultIdx].wert = tatTab[i].time.ToShortTimeString();
                                resultIdx++;
                                NonOkLenkPause = true;
                            }
                        }
					}
				}
			}
			if (!NonOkLenkPause)
			{
				result[resultIdx].testArt = TestType.lenkZeitPause;
                result[resultIdx].result = ResultType.testOk;
				result[resultIdx].wert = "";
				resultIdx++;
			}
		}

        /// <summary>
        /// Tests the lenk zeit pause3 x15.
        /// </summary>
        /// <param name="nbrOfTat">The nbr of tat.</param>
        /// <param name="maxDays">The max days.</param>
        /// <param name="resultIdx">Index of the result.</param>
		private void TestLenkZeitPause3x15(int nbrOfTat, int maxDays, ref int resultIdx)
		{
			DateTime[] ErrorDate = new DateTime[maxDays];
			int NbrOfErrors = 0;
			TestLenkZeitPause(nbrOfTat, maxDays, true, ref ErrorDate, ref NbrOfErrors, ref resultIdx);
		}

        /// <summary>
        /// Tests the arbeits zeit pause.
        /// </summary>
        /// <param name="nbrOfTat">The nbr of tat.</param>
        /// <param name="maxDays">The max days.</param>
        /// <param name="lenkTest">if set to <c>true</c> [lenk test].</param>
        /// <param name="errors">The errors.</param>
        /// <param name="nbrOfErrors">The nbr of errors.</param>
        /// <param name="resultIdx">Index of the result.</param>
		private void TestArbeitsZeitPause(int nbrOfTat, int maxDays, bool lenkTest, ref DateTime[] errors, ref int nbrOfErrors, ref int resultIdx)
		{
			int i;
			int j;
			int k;
			// TestDate holds the time of the last reported failure. It starts at a fixed value, so
			// the first failure must lie more than 5 h 30 min after that value.
			DateTime TestDate = new DateTime(2007, 01, 01);
			DateTime CurrDateTime;
			DateTime NextDateTime;
            TimeSpan ArbeitsTime;
			TimeSpan LenkTime;
			TimeSpan TestTime = new TimeSpan(6, 0, 0);
			string msg;
			bool NonOkArbeitsPause = false;
			tatType[] tatSet1 = new tatType[nbrOfTat + 1];
			int setElements;
			int Ruhe30MinNbr;
			int Ruhe1HourMinNbr;
			TimeSpan Ruhe30MinDelta = new TimeSpan(0, 0, 30, 0);
			TimeSpan Ruhe1HourDelta = new TimeSpan(0, 1, 0, 0);
			TimeSpan Ruhe0Delta = new TimeSpan(0, 0, 0, 0);
			TimeSpan RefMinDelta = new TimeSpan(5, 30, 0);

			for (i = 0; i <= nbrOfTat; i++)
			{
				tatSet1[i] = new tatType();
				tatSet1[i].wDay = 0;
			}

			nbrOfErrors = 0;
			for (i = 0; i < nbrOfTat; i++)
			{
				if ((tatTab[i].wTat == ActivityStatus.Lenken)
				 || (tatTab[i].wTat == ActivityStatus.Arbeit))
				{
					setElements = 0;
					CurrDateTime = tatTab[i].time;
					// Each driving or work entry opens a 6 h window. Driving, work and rest
					// entries starting inside it are collected and clipped in the same way as in
					// TestLenkZeitPause.
					NextDateTime = CurrDateTime + TestTime;
					for (j = i; j < nbrOfTat; j++)
					{
						if(((tatTab[j].wTat == ActivityStatus.Lenken) 
						 || (tatTab[j].wTat == ActivityStatus.Arbeit)) 
						 || (tatTab[j].wTat == ActivityStatus.Ruhe)) 
						{
							if (tatTab[j].time <= NextDateTime)
							{
								tatSet1[setElements] = tatTab[j];
								// Aktivitaeten, die den Tag (00:00 bis 24:00 ueberlappen, muss die Testzeit angepasst werden
								if (tatTab[j].time + tatTab[j].delta > NextDateTime)
								{
									tatSet1[setElements].delta = NextDateTime - tatSet1[setElements].time;
								}
								if (j == nbrOfTat - 1)
								{
									tatSet1[setElements].delta = NextDateTime - tatSet1[setElements].time;
									if ((int)tatSet1[setElements].time.DayOfWeek == 0)
									{
										if (NextDateTime.Date > tatSet1[setElements].time.Date)
											tatSet1[setElements].delta = tatSet1[setElements].delta - NextDateTime.TimeOfDay;
									}
								}
								setElements++;
							}
							else
							{
								break;
							}
						}
					}
					ArbeitsTime = Ruhe0Delta;
					LenkTime = Ruhe0Delta;
					Ruhe30MinNbr = 0;
					Ruhe1HourMinNbr = 0;
                    bool setOk = false;
					if (setElements > 0)
					{
						for (k = 0; k < setElements; k++)
						{
							// ArbeitsTime adds driving and work together. Rests of 30 min or more
							// only reset LenkTime and do not lower ArbeitsTime.
							if ((tatSet1[k].wTat == ActivityStatus.Lenken) || (tatSet1[k].wTat == ActivityStatus.Arbeit))
							{
								ArbeitsTime = ArbeitsTime + tatSet1[k].delta;
								LenkTime = LenkTime + tatSet1[k].delta;
							}
							else if (tatSet1[k].wTat == ActivityStatus.Ruhe)
							{
								if (tatSet1[k].delta >= Ruhe1HourDelta)
								{
									Ruhe1HourMinNbr++;
									LenkTime = Ruhe0Delta;
								}
								else if (tatSet1[k].delta >= Ruhe30MinDelta)
								{
									Ruhe30MinNbr++;
									LenkTime = Ruhe0Delta;
								}
							}
						}

						msg = CurrDateTime.ToShortDateString() + " " + CurrDateTime.ToLongTimeString();
                        // More than 5 h 30 min of work in the window always fails. Exactly 5 h 30
                        // min fails only if there was no rest of 30 min or more.
                        if (ArbeitsTime > RefMinDelta)
                        {
							setOk = true;
						}
						else if (ArbeitsTime == RefMinDelta)
						{
                            if ((Ruhe1HourMinNbr == 0) && (Ruhe30MinNbr == 0))
                            {
								setOk = true;
							}
						}
						if (setOk)
						{
							// A failure is reported only if this entry starts more than 5 h 30 min
							// after the last reported one. Failing windows close together
							// therefore give a single entry.
							if (TestDate + RefMinDelta < tatTab[i].time)
							{
								TestDate = tatTab[i].time;
								result[resultIdx].testArt = TestType.arbeitsPausen;
                                result[resultIdx].result = ResultType.testNotOk;
								result[resultIdx].datum = tatTab[i].time;
								result[resultIdx].wert = tatTab[i].time.ToShortTimeString();
								resultIdx++;
								NonOkArbeitsPause = true;
							}
						}
					}
				}
			}

			if (!NonOkArbeitsPause)
			{
				result[resultIdx].testArt = TestType.arbeitsPausen;
                result[resultIdx].result = ResultType.testOk;
				result[resultIdx].wert = "";
				resultIdx++;
			}
		}

        /// <summary>
        /// Tests the arbeits zeit pause30.
        /// </summary>
        /// <param name="nbrOfTat">The nbr of tat.</param>
        /// <param name="maxDays">The max days.</param>
        /// <param name="resultIdx">Index of the result.</param>
		private void TestArbeitsZeitPause30(int nbrOfTat, int maxDays, ref int resultIdx)
		{
			DateTime[] ErrorDate = new DateTime[maxDays];
			int NbrOfErrors = 0;
			TestArbeitsZeitPause(nbrOfTat, maxDays, true, ref ErrorDate, ref NbrOfErrors, ref resultIdx);
		}

        /// <summary>
        /// Tests the arv times.
        /// </summary>
        /// <param name="nbrOfTat">The nbr of tat.</param>
		public override void TestARVTimes(int nbrOfTat)
		{
			// The tests run in a fixed order and share resultIdx, so the result list is grouped by
			// test in this order. Each test adds at least one entry.
			int resultIdx = 0;
			TestLenkZeitTag10(7, ref resultIdx);
			TestLenkZeitTag2x9(7, ref resultIdx);
			TestArbeitsZeitWoche(7, ref resultIdx);
			TestLenkZeitPause3x15(nbrOfTat, 7, ref resultIdx);
			TestArbeitsZeitPause30(nbrOfTat, 7, ref resultIdx);
			TestRuheZeitTag9(nbrOfTat, 7, ref resultIdx);
			TestRuheZeitTag3x11(nbrOfTat, 7, ref resultIdx);
			// nbrOfArvResult is the number of result slots filled in this run; slots after it may
			// still hold entries from an earlier run.
			nbrOfArvResult = resultIdx;
		}        
        #endregion
    }
}
