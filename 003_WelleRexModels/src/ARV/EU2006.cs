/*
 * Works out from the entries in tatTab how long each activity lasted and how much of it falls on
 * each weekday, then runs nine tests whose outcomes are appended to result. CalcDeltaTime must run
 * first, since every other step reads the delta or delta24 it writes. CalcTatTime then fills the
 * day arrays, which CalcDayTimes completes and totals and which the two daily Lenkzeit tests read.
 * The break and daily rest tests walk tatTab over a window starting at each qualifying entry, and
 * the weekly tests sum tatTab directly. Each run overwrites the day sums and rewrites result from
 * slot 0.
 */
using System;
using System.Data.SqlTypes;
using System.Linq;
using NLog;
using WelleRex.Models.SmartCard;


namespace WelleRex.Models.ARV
{
	public class EU2006 : ARVBase
	{
	     /// <summary>
	     /// Fills every slot of tatTab and result with defaults and gives each result an empty
	     /// wert, so a testOk entry that never sets wert still reads as an empty string on the
	     /// first run.
	     /// </summary>
	     public EU2006()
	     {
	         int i;

	         for (i = 0; i <= maxTatItems; i++)
	         {
	             tatTab[i] = new tatType();
	             tatTab[i].time = new DateTime();
	             tatTab[i].delta = new TimeSpan();
	             tatTab[i].delta24 = new TimeSpan();
	             tatTab[i].wDay = 0;
	         }

	         for (i = 0; i < maxResult; i++)
	         {
	             result[i] = new resultType();
	             result[i].datum = new DateTime();
	             result[i].wert = "";
	         }
	     }
            
        #region CalcMethods

        public override void CalcDeltaTime(int nbrOfItems)
		{
			// Konkrete Zeit: vorher, fortlaufender Tag, wochentag richtig, Start = MO  SOFTWARE
			if (nbrOfItems > 0)
			{
				// The daily tests date their findings as firstDate plus a day offset, keeping this
				// entry's time of day.
				firstDate = tatTab[0].time;
				for (int i = 0; i < nbrOfItems; i++)
				{
					// For the last i this reads the slot just after the filled entries, which
					// tatTab's extra slot allows; that value is replaced below.
					tatTab[i].delta24 = tatTab[i + 1].time - tatTab[i].time;
				}
				DateTime eodTempo = tatTab[nbrOfItems - 1].time;
				// Rounds the last entry up to the following midnight: 14:20:30 plus 9 h, 39 min
				// and 30 s gives 00:00:00 the next day, so its delta24 becomes 9:39:30.
				eodTempo = eodTempo.AddHours(23 - eodTempo.Hour);
				eodTempo = eodTempo.AddMinutes(59 - eodTempo.Minute);
				eodTempo = eodTempo.AddSeconds(60 - eodTempo.Second);
				string eod = eodTempo.ToShortDateString() + " " + eodTempo.ToLongTimeString();
				string xxx = tatTab[nbrOfItems - 1].time.ToShortDateString() + " " + tatTab[nbrOfItems - 1].time.ToLongTimeString();
				tatTab[nbrOfItems - 1].delta24 = eodTempo - tatTab[nbrOfItems - 1].time;

				bool found = false;
				int foundIdx = 0;

				// Merges runs of the same activity: the first entry of a run gets the time until
				// the next different activity and the loop jumps to that entry, leaving the delta
				// of the run's later entries as it was. Example: Lenken 08:00, Lenken 09:00, Ruhe
				// 10:00 gives the 08:00 entry 2 h and skips the 09:00 entry.
				for (int i = 0; i < nbrOfItems; i++)
				{
					if (i + 1 <= nbrOfItems)
					{
						found = false;
						for (int j = i + 1; j < nbrOfItems; j++)
						{
							if (tatTab[i].wTat != tatTab[j].wTat)
							{
								found = true;
								foundIdx = j;
								break;
							}
						}
					}
					if (found)																	// Next state found found -Bereit-are skipped 
					{
						tatTab[i].delta = tatTab[foundIdx].time - tatTab[i].time;				// delta holds Lenk/ArbeitsZeit
						i = foundIdx - 1;
					}
					else
					{
						// With no differing entry after it, delta runs to one day after the last
						// entry's start, and every remaining entry gets its own such span:
						// trailing Ruhe 12:00 and Ruhe 18:00 get 30 h and 24 h.
						tatTab[i].delta = tatTab[nbrOfItems - 1].time + new TimeSpan(1,0,0,0) - tatTab[i].time;
					}
				}
			}
		}

		/// <summary>
		/// Clears slots 0 to maxDays, so the array needs at least maxDays + 1 slots, then adds
		/// delta24 of each entry with activity tat to the slot of its weekday; weekdays above
		/// maxDays are left out.
		/// </summary>
		public override void CalcTatTime(int nbrOfItems, ref TimeSpan[] time, int maxDays, ActivityStatus tat)
		{
			int i;
			int pos = 0;
			TimeSpan wTimeSpan = new TimeSpan();

			for (i = 0; i <= maxDays; i++)
			{
				time[i] = wTimeSpan;
			}

			for (i = 0; i < nbrOfItems; i++)
			{
                pos = Convert.ToInt32((Convert.ToInt32(tatTab[i].time.DayOfWeek) == 0) ? 7 : Convert.ToInt32(tatTab[i].time.DayOfWeek)); // pattern of Monday is 1..7
				
                if (pos >= 1 && pos <= maxDays)
				{
					if (tatTab[i].wTat == tat)
					{
						// The whole delta24 counts for the start day even past midnight: Lenken on
						// Tuesday 23:00 with delta24 2 h adds 2 h to slot 2.
						time[pos] = time[pos] + tatTab[i].delta24;
					}
				}
			}
		}
   
        /// <summary>
        /// This method computes ARV if working time is between a given time interval.
        /// </summary>
        /// <param name="nbrOfItems"></param>
        /// <param name="time"></param>
        /// <param name="maxDays"></param>
        /// <param name="tat"></param>
        /// <param name="startTimeInterval">Time interval start</param>
        /// <param name="endTimeInterval">Time interval end</param>
        /// <param name="includeSunday">if ture , sunday will be included to calculate AZ, else it will be ignored</param>
        public override void CalcTatTime(int nbrOfItems, ref TimeSpan[] time, int maxDays, ActivityStatus tat, TimeSpan startTimeInterval, TimeSpan endTimeInterval,bool includeSunday)
        {
            int i;
            int pos = 0;
            TimeSpan wTimeSpan = new TimeSpan();
            TimeSpan wStartTime = new TimeSpan();
            TimeSpan wEndTime = new TimeSpan();
            TimeSpan wDeltaTime = new TimeSpan();

            for (i = 0; i <= maxDays; i++)
            {
                time[i] = wTimeSpan;
            }

            for (i = 0; i < nbrOfItems; i++)
            {
                pos = System.Convert.ToInt32((System.Convert.ToInt32(tatTab[i].time.DayOfWeek) == 0 ? 7 : System.Convert.ToInt32(tatTab[i].time.DayOfWeek))); // pattern of Monday is 1..7

                if (pos >= 1 && pos <= maxDays)
                {
                    if (tatTab[i].wTat == tat)
                    {
                        // Both ranges are compared as times of day, so wEndTime may pass 24 h when
                        // delta24 crosses midnight, and only the part before endTimeInterval can
                        // count.
                        wStartTime = tatTab[i].time.TimeOfDay;
                        wEndTime = wStartTime + tatTab[i].delta24;
                        wDeltaTime = tatTab[i].delta24;
                        if (!includeSunday && pos == 7)
                        {
                            continue;
                        }
                        //to find out whether "starttime - endtime" intersect with "startTimeInterval - endTimeInterval" and then calc the "time"
                        if (wStartTime >= startTimeInterval && wEndTime <= endTimeInterval)
                        {                            
                            // First of four overlap cases, adding the whole delta24; the others
                            // add the interval length, the part after startTimeInterval, or the
                            // part before endTimeInterval, and no overlap adds nothing. Example:
                            // interval 05:00 to 22:00 and an entry at 21:00 for 3 h fall in the
                            // last case and add 1 h.
                            time[pos] += wDeltaTime;
                        }
                        else if (wStartTime <= startTimeInterval && wEndTime > endTimeInterval)
                        {
                            time[pos] += endTimeInterval - startTimeInterval;
                        }
                        else if (wStartTime < startTimeInterval && wEndTime <= endTimeInterval && wEndTime >= startTimeInterval)
                        {
                            time[pos] += wEndTime - startTimeInterval;
                        }
                        else if (wStartTime > startTimeInterval && wEndTime >= endTimeInterval && endTimeInterval > wStartTime)
                        {
                            time[pos] += endTimeInterval - wStartTime;
                        }

                    }
                }
            }

        }
  
        public override void CalcDayTimes(int startIdx, int maxDays)
		{
			// Function calcDayTimes used to respect start day (DPI-ARV)
			int i;
			int j;
			TimeSpan wTimeSpan = new TimeSpan();
			TimeSpan wTimeSpanZero = new TimeSpan(0, 0, 0);
			TimeSpan wTimeSpan24 = new TimeSpan(24, 0, 0);

			// Only days startIdx to startIdx + maxDays - 1 are in the window; days outside it get
			// zero Ruhe, while their other sums stay as CalcTatTime left them.
			for (j = 1; j <= 7; j++)
			{
				if (j >= startIdx && j <= startIdx + maxDays - 1)
				{
					// Bereitschaft is not in this sum, so a day holding only Bereitschaft is also
					// given 24 h of Ruhe, and its Bereitschaft sum stays as well.
					wTimeSpan = timeLenk[j] + timeArbeit[j] + timeRuhe[j];		// Null-days (nothing filled out) --> 24h Ruhe
					if (wTimeSpan == wTimeSpanZero)
					{
						timeRuhe[j] = wTimeSpan24;
					}
				}
				else
				{
					timeRuhe[j] = wTimeSpanZero;
				}
			}

			// Slot 8 is rebuilt as the Monday-to-Sunday total after the Ruhe changes above, so
			// filled-in rest days count in it.
			timeLenk[8] = wTimeSpanZero;
			timeArbeit[8] = wTimeSpanZero;
			timeBereit[8] = wTimeSpanZero;
			timeRuhe[8] = wTimeSpanZero;

			for (i = 1; i <= 7; i++)
			{
				timeLenk[8] += timeLenk[i];
				timeArbeit[8] += timeArbeit[i];
				timeBereit[8] += timeBereit[i];
				timeRuhe[8] += timeRuhe[i];
			}
		}
		#endregion

		protected const int iLenkZeitProWoche = 56;
		protected const int iArbeitsZeitProWoche = 60;
		protected const int iArbeitszeit6Std = 6;
		protected const int iArbeitszeit9Std = 9;

		/// <summary>
		/// Runs the tests in a fixed order, which is also the order of their entries in result;
		/// each test adds either one testOk entry or at least one testNotOk entry, so a run yields
		/// at least nine entries.
		/// </summary>
		public override void TestARVTimes(int nbrOfTat)
		{
			// Next free slot in result; since testOk entries are written too, the final count
			// covers all entries, not only failures.
			int resultIdx = 0;					// Counting how many errors occurred
			// 35h-Ruhezeit not tested

			TestTaetigkeitZeitWoche(ActivityStatus.Lenken, TestType.lenkZeitWoche, nbrOfTat, iLenkZeitProWoche, ref resultIdx);			// LenkzeitWoche
			// Counts Arbeit and Lenken entries together against 60 h.
			TestTaetigkeitZeitWoche(ActivityStatus.Arbeit, ActivityStatus.Lenken, TestType.arbeitsZeitWoche, nbrOfTat, iArbeitsZeitProWoche, ref resultIdx); // ArbeitszeitWoche

            TestLenkZeitTag10(7, ref resultIdx);											// Lenkzeit Tag 10
			TestLenkZeitTag2x9(7, ref resultIdx);											// Lenkzeit Tag 2x9Std

			TestLenkZeitPause3x15(nbrOfTat, 7, ref resultIdx);							// Lenkzeit-/Ruhepausen
			TestArbeitsZeitPause30(nbrOfTat, 7, ref resultIdx);							// Arbeitszeit-/Ruhepausen 30Min.
			TestArbeitsZeitPause45(nbrOfTat, 7, ref resultIdx);							// Arbeitszeit-/Ruhepausen 45Min.

			TestRuheZeitTag9(nbrOfTat, 7, ref resultIdx);									// Ruhe Tag 9
			TestRuheZeitTag3x11(nbrOfTat, 7, ref resultIdx);								// Ruhe Tag 3x11

            nbrOfArvResult = resultIdx;
		}

		#region TestMethods

		readonly TimeSpan iLenkZeitTag10Std = new TimeSpan(10, 0, 0);							// Lenkzeit-Tage: max 10
		/// <summary>
		/// Adds one testNotOk entry per weekday whose Lenken sum is over 10 h, dated firstDate plus
		/// j - 1 days with the sum as wert; exactly 10 h passes.
		/// </summary>
		private void TestLenkZeitTag10(int maxDays, ref int resultIdx)
		{
			bool found = false;

			for (int j = 1; j <= maxDays; j++)			// from Monday to Sunday
			{
				if (timeLenk[j] > iLenkZeitTag10Std)
				{
					found = true;
					result[resultIdx].testArt = TestType.lenkZeitTag10;
					result[resultIdx].result = ResultType.testNotOk;
					result[resultIdx].datum = firstDate.AddDays(j - 1);
                    result[resultIdx].wert = timeLenk[j].ToString24TimeFormat();
					resultIdx++;
				}
			}
			if (!found)
			{
                result[resultIdx].testArt = TestType.lenkZeitTag10;
                result[resultIdx].result = ResultType.testOk;
				resultIdx++;
			}
		}

		readonly TimeSpan iLenkZeitTag2x9Std = new TimeSpan(9, 0, 0);
		/// <summary>
		/// Allows up to two days over 9 h; on the third such day it records one testNotOk entry for
		/// that day and stops. Example: 9:30 Monday, 9:10 Wednesday and 9:05 Friday give an entry
		/// dated firstDate plus 4 days.
		/// </summary>
		private void TestLenkZeitTag2x9(int maxDays, ref int resultIdx)
		{
			bool found = false;
			int count = 0;

			for (int j = 1; j <= maxDays; j++)			// from Monday to Sunday
			{
				if (timeLenk[j] > iLenkZeitTag2x9Std)
				{
					count++;
				}
				if (count > 2)
				{
					found = true;
                    result[resultIdx].testArt = TestType.lenkZeitTag2x9;
                    result[resultIdx].result = ResultType.testNotOk;
					result[resultIdx].datum = firstDate.AddDays(j - 1);
                    resultIdx++;
					break;
				}
			}
			if (!found)
			{
				result[resultIdx].testArt = TestType.lenkZeitTag2x9;
				result[resultIdx].result = ResultType.testOk;
				resultIdx++;
			}
		}

		readonly TimeSpan iMaxLenkZeitBisRuhezeit4Std30 = new TimeSpan(4, 30, 0);

		readonly TimeSpan iMinRuhezeitBisNaechsteLenkzeit15Min = new TimeSpan(0, 15, 0);	// Min-Pause
		readonly TimeSpan iMinRuhezeitBisNaechsteLenkzeit30Min = new TimeSpan(0, 30, 0);
		readonly TimeSpan iMinRuhezeitBisNaechsteLenkzeit45Min = new TimeSpan(0, 45, 0);

		readonly TimeSpan iMaxLenkZeitPeriode = new TimeSpan(5, 15, 0);

		/// <summary>
		/// For every Lenken entry it looks at the 5:15 window starting there and fails that entry
		/// when Lenken inside reaches 4:30 without a break of at least 45 min, or one of at least
		/// 15 min followed later by one of at least 30 min; date and wert are the entry's start.
		/// Overlapping windows can flag several entries, and found is never reset, so one failure
		/// suppresses the testOk entry.
		/// </summary>
		private void TestLenkZeitPause(int nbrOfTat, int maxDays, bool mitLenkzeit, ref DateTime[] errors, ref int nbrOfErrors, ref int resultIdx)
		{
			int i, j, k;
			int nOKLookPos = 0;			// 30Min - 1   (hier 5:15 Periode)
			int nOKLezPos = 0;			// 15Min - 1	nicht mehr gültig => STatistik
			int nOKDienstPos = 0;		// 45Min - 1
			bool found = false;
			bool testOk;
			DateTime startPeriod = new DateTime();
			DateTime endPeriod = new DateTime();
			TimeSpan wLenkzeit;
			TimeSpan wRuhezeit;

			tatType[] tatTime = new tatType[nbrOfTat + 1];					// Periods only; Driver/Company

			try
			{
				nbrOfErrors = 0;

				for (i = 0; i < nbrOfTat; i++)
				{
					if (tatTab[i].wTat == ActivityStatus.Lenken)
					{
						k = 0;
						startPeriod = tatTab[i].time;
						endPeriod = startPeriod + iMaxLenkZeitPeriode;

						for (j = i; j < nbrOfTat; j++)
						{
							// Only Lenken and Ruhe entries are gathered; other activities are
							// skipped without ending the scan, which stops at the first Lenken or
							// Ruhe entry starting after the window.
							if ((tatTab[j].wTat == ActivityStatus.Lenken) || (tatTab[j].wTat == ActivityStatus.Ruhe))
							{
								if (tatTab[j].time <= endPeriod)
								{
									tatTime[k] = tatTab[j];
									if (tatTab[j].time + tatTab[j].delta > endPeriod)
									{
										tatTime[k].delta = endPeriod - tatTime[k].time;
									}
									// The final entry is stretched to the window end; if it lies
									// on a Sunday and the window reaches Monday, the part after
									// midnight is removed. Example: Sunday 22:00 with window end
									// Monday 01:00 gives 3 h minus 1 h.
									if (j == nbrOfTat - 1)
									{
										tatTime[k].delta = endPeriod - tatTime[k].time;
										if (tatTime[k].time.DayOfWeek == 0 && endPeriod.Date > tatTime[k].time.Date)
										{
											tatTime[k].delta -= endPeriod.TimeOfDay;
										}
									}
									k++;
								}
								else
								{
									break;
								}
							}
						}

                        wRuhezeit = new TimeSpan(0);
                        wLenkzeit = new TimeSpan(0);
                        testOk = false;
						nOKLookPos = 0;
						nOKLezPos = 0;
						nOKDienstPos =0;

						if (k > 0)
						{
							for (j = 0; j < k; j++)
							{
								if (tatTime[j].wTat == ActivityStatus.Lenken)
								{
									wLenkzeit += tatTime[j].delta;
								}
								else if (tatTime[j].wTat == ActivityStatus.Ruhe)
								{
									wRuhezeit += tatTime[j].delta;

									// Break order matters: 35 min then 20 min both count as first
									// parts, since a 30 min break only completes the pair after a
									// 15 min one, while 20 min then 35 min gives one of each.
									// Breaks under 15 min count toward nothing here.
									if (tatTime[j].delta >= iMinRuhezeitBisNaechsteLenkzeit45Min)
									{
										nOKDienstPos++;
									}
									else if ((tatTime[j].delta >= iMinRuhezeitBisNaechsteLenkzeit30Min) && testOk)
									{
										nOKLookPos++;
										testOk = false;
									}
									else if ((tatTime[j].delta >= iMinRuhezeitBisNaechsteLenkzeit15Min))
									{
										nOKLezPos++;
										testOk = true;
									}
								}
							}

							if (wLenkzeit >= iMaxLenkZeitBisRuhezeit4Std30)
							{
								if (nOKDienstPos >= 1 || (nOKLezPos >= 1 && nOKLookPos >= 1))
								{
								}
								else
								{
                                    result[resultIdx].testArt = TestType.lenkZeitPause;
									result[resultIdx].result = ResultType.testNotOk;
									result[resultIdx].datum = tatTab[i].time;
                                    result[resultIdx].wert = tatTab[i].time.ToShortTimeString();
                                    resultIdx++;
									found = true;
								}
							}
						}
					}
				}

				if (!found)
				{
					result[resultIdx].testArt = TestType.lenkZeitPause;
					result[resultIdx].result = ResultType.testOk;
                    result[resultIdx].wert = "";
					resultIdx++;
				}

			}
			catch (Exception ex)
			{
				throw (new Exception("EU2006.TestLenkZeitPause", ex));
			}
		}

		/// <summary>
		/// Runs the break test; its findings go straight into result through resultIdx.
		/// </summary>
		private void TestLenkZeitPause3x15(int nbrOfTat, int maxDays, ref int resultIdx)
		{
			DateTime[] errors = new DateTime[maxDays];
			int nbrOfErrors = 0;
			TestLenkZeitPause(nbrOfTat, maxDays, true, ref errors, ref nbrOfErrors, ref resultIdx);
		}

		/// <summary>
		/// Sums Lenken and Arbeit from Monday on and marks the first day the running total passes
		/// 46 h; wert holds the total of all maxDays days, not the total at that day.
		/// </summary>
		private void TestArbeitsZeitWoche(int maxDays, ref int resultIdx)
		{
			bool found = false;
			int firstOffset = 1;
			TimeSpan maxWorkTime = new TimeSpan(46, 0, 0);
			TimeSpan workTime = new TimeSpan();

			for (int j = 1; j <= maxDays; j++)			// from Monday to Sunday
			{
				workTime += timeLenk[j] + timeArbeit[j];
				if (workTime > maxWorkTime)
				{
					if (!found)
					{
						found = true;
						firstOffset = j;
					}
				}
			}
			if (found)								// Speichern eines Fehlers
			{
				result[resultIdx].testArt = TestType.arbeitsZeitWoche;
				result[resultIdx].result = ResultType.testNotOk;
				result[resultIdx].datum = firstDate.AddDays(firstOffset - 1);
                result[resultIdx].wert = workTime.ToString24TimeFormat();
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
		/// For every Lenken or Arbeit entry it looks at a window of maxArbeitZeit hours plus
		/// pauseProMaxArbeitZeit minutes, e.g. 6:30 for the 6 h test, sums Lenken and Arbeit inside
		/// it and checks the Ruhe breaks found there.
		/// </summary>
		private void TestArbeitsZeitPause(int nbrOfTat, int maxDays, bool mitLenkzeit, int maxArbeitZeit, int pauseProMaxArbeitZeit, TestType testType, ref int resultIdx)
		{
			int i, j, k, wArbeitItems, wArbeitItems2;
			DateTime firstFehler = new DateTime(2007, 1, 1);
			DateTime startPeriod = new DateTime();
			DateTime endPeriod = new DateTime();
			TimeSpan iMaxArbeitsZeitPeriode = new TimeSpan(0, maxArbeitZeit, pauseProMaxArbeitZeit, 0);
			string eFehler;
			bool found = false;
			bool anyError = false;
			tatType[] tatTime = new tatType[nbrOfTat + 1];
			TimeSpan iMaxArbeitsZeitBisPause = new TimeSpan(0, maxArbeitZeit, 0, 0);
			TimeSpan iMinPauseBisNaechsteArbeitszeit0 = new TimeSpan(0, 0, pauseProMaxArbeitZeit, 0);
			TimeSpan iMinPauseBisNaechsteArbeitszeit15Min = new TimeSpan(0, 0, 15, 0);

			TimeSpan iMinPauseBisNaechsteArbeitszeitNull = new TimeSpan(0, 0, 0, 0);
			TimeSpan iMaxArbeitsZeitPeriode1 = new TimeSpan(0, maxArbeitZeit, 0, 0);
			TimeSpan wArbeitszeit = new TimeSpan();
			TimeSpan wPauseError = new TimeSpan();
			TimeSpan wBereitzeit2;

			try
			{
				for (i = 0; i < nbrOfTat; i++)
				{
					if (tatTab[i].wTat == ActivityStatus.Lenken || tatTab[i].wTat == ActivityStatus.Arbeit)
					{
						k = 0;
						startPeriod = tatTab[i].time;
						endPeriod = startPeriod + iMaxArbeitsZeitPeriode;

						for (j = i; j < nbrOfTat; j++)
						{
							// Ruhe entries are gathered with the work entries so breaks inside the
							// window can be counted; clipping and the last entry follow the same
							// rules as in TestLenkZeitPause.
							if (tatTab[j].wTat == ActivityStatus.Lenken || tatTab[j].wTat == ActivityStatus.Arbeit ||
								tatTab[j].wTat == ActivityStatus.Ruhe)
							{
								if (tatTab[j].time <= endPeriod)
								{
									tatTime[k] = tatTab[j];
									if (tatTab[j].time + tatTab[j].delta > endPeriod)
									{
										tatTime[k].delta = endPeriod - tatTime[k].time;
									}
									if (j == nbrOfTat - 1)
									{
										tatTime[k].delta = endPeriod - tatTime[k].time;
										if (tatTime[k].time.DayOfWeek == 0 && endPeriod.Date > tatTime[k].time.Date)
										{
											tatTime[k].delta -= endPeriod.TimeOfDay;
										}
									}

									k++;
								}
								else
								{
									break;
								}
							}
						}
                        wArbeitszeit = iMinPauseBisNaechsteArbeitszeitNull;
                        wBereitzeit2 = iMinPauseBisNaechsteArbeitszeitNull;
						wPauseError = iMinPauseBisNaechsteArbeitszeitNull;
						wArbeitItems = 0;
						wArbeitItems2 = 0;
						found = false;

						if (k > 0)
						{
							for (j = 0; j < k; j++)
							{
								if (tatTime[j].wTat == ActivityStatus.Lenken || tatTime[j].wTat == ActivityStatus.Arbeit)
								{
									wArbeitszeit += tatTime[j].delta;
									wBereitzeit2 += tatTime[j].delta;
								}
								else if (tatTime[j].wTat == ActivityStatus.Ruhe)
								{
                                    if (tatTime[j].delta >= iMinPauseBisNaechsteArbeitszeit0)
									{
										wArbeitItems++;
										wBereitzeit2 = iMinPauseBisNaechsteArbeitszeitNull;
									}
									else if (tatTime[j].delta >= iMinPauseBisNaechsteArbeitszeit15Min)
									{
										wArbeitItems2++;
										// A break from 15 min up to the full pause adds a flat 15
										// min whatever its length, so two such breaks of 20 min
										// add up to 30 min.
										wPauseError += iMinPauseBisNaechsteArbeitszeit15Min;
										wBereitzeit2 = iMinPauseBisNaechsteArbeitszeitNull;
									}
								}
							}

							eFehler = tatTab[i].time.ToShortDateString() + " " + tatTab[i].time.ToLongTimeString();

							// Work over the limit always fails; exactly at the limit it fails only
							// with no full pause and less than the pause from 15 min pieces.
							// Example for 6 h and 30 min: 6 h of work with one 20 min break fails,
							// with two such breaks it passes.
							if (wArbeitszeit > iMaxArbeitsZeitBisPause)
							{
								found = true;
							}
							else if (wArbeitszeit == iMaxArbeitsZeitBisPause)
							{
								if ((wArbeitItems == 0) && (wPauseError < iMinPauseBisNaechsteArbeitszeit0))
								{
									found = true;
								}
							}

							if (found)
							{
								// firstFehler holds the start of the last recorded failure; a new
								// one is recorded only once maxArbeitZeit hours have passed, so
								// after a failure at 08:00 in the 6 h test the next can only start
								// after 14:00.
								if ((firstFehler + iMaxArbeitsZeitPeriode1) < tatTab[i].time)
								{
									firstFehler = tatTab[i].time;

                                    result[resultIdx].testArt = testType;
									result[resultIdx].result = ResultType.testNotOk;
									result[resultIdx].datum = tatTab[i].time;
                                    result[resultIdx].wert = tatTab[i].time.ToShortTimeString();
                                    resultIdx++;
									anyError = true;
								}
							}
						}
					}
				}
				if (!anyError)
				{
					result[resultIdx].testArt = testType;
					result[resultIdx].result = ResultType.testOk;
                    result[resultIdx].wert = "";
					resultIdx++;
				}

			}
			catch (Exception ex)
			{
				throw (new Exception("EU2006.TestArbeitsZeitPause", ex));
			}
		}

		private void TestArbeitsZeitPause30(int nbrOfTat, int maxDays, ref int resultIdx)
		{
			// 6 h of work need 30 min of breaks here; TestArbeitsZeitPause45 passes 9 h and 45
			// min.
			TestArbeitsZeitPause(nbrOfTat, maxDays, true, 6, 30, TestType.arbeitsPausen,ref resultIdx);
		}

		private void TestArbeitsZeitPause45(int nbrOfTat, int maxDays, ref int resultIdx)
		{
            TestArbeitsZeitPause(nbrOfTat, maxDays, true, 9, 45, TestType.arbeitsPausen9, ref resultIdx);
		}

		/// <summary>
		/// For every Lenken or Arbeit entry it looks 24 h ahead and needs a single Ruhe entry,
		/// clipped to the window, of at least ruheZeit hours; separate Ruhe entries are not added
		/// together. Failures are listed by window start in errors, at most one per calendar date.
		/// </summary>
		private void TestRuheZeitTag(int nbrOfTat, int maxDays, int ruheZeit, ref DateTime[] errors, ref int nbrOfErrors)
		{
			int i, j, k;
			DateTime firstFehler = new DateTime();
			DateTime startPeriod = new DateTime();
			DateTime endPeriod = new DateTime();
			TimeSpan maxRuheZeitPeriode = new TimeSpan(0, ruheZeit, 0, 0);
			bool found = false;
			tatType[] tatTime = new tatType[nbrOfTat + 1];
			int k1;

			for (i = 0; i <= nbrOfTat; i++)
			{
				tatTime[i] = new tatType();
				tatTime[i].wDay = 0;
			}

			nbrOfErrors = 0;

			for (i = 0; i < nbrOfTat; i++)
			{
				if (tatTab[i].wTat == ActivityStatus.Lenken || tatTab[i].wTat == ActivityStatus.Arbeit)
				{
					k1 = 0;
					startPeriod = tatTab[i].time;
					endPeriod = startPeriod.AddDays(1);

					for (j = i; j < nbrOfTat; j++)
					{
						if (tatTab[j].wTat == ActivityStatus.Ruhe)
						{
							// Example: window Monday 07:00 to Tuesday 07:00 and Ruhe from Monday
							// 22:00 lasting 10 h is clipped to 9 h, passing the 9 h test but not
							// the 11 h one.
							if (tatTab[j].time <= endPeriod)
							{
								tatTime[k1] = tatTab[j];
								if (tatTab[j].time + tatTab[j].delta > endPeriod)
								{
									tatTime[k1].delta = endPeriod - tatTime[k1].time;
								}
								// The last entry is stretched to the window end, without the
								// Sunday cut used by the break tests.
								if (j == nbrOfTat - 1)
								{
									tatTime[k1].delta = endPeriod - tatTime[k1].time;
								}
								k1++;
							}
							else
							{
								break;
							}
						}
					}
					found = false;
					if (k1 > 0)
					{
						for (k = 0; k < k1; k++)
						{
							if (tatTime[k].delta >= maxRuheZeitPeriode)
							{
								found = true;
							}
						}
					}
					if (!found)
					{
						// Compares only with the last recorded failure, so later entries of the
						// same day add nothing.
						if (startPeriod.Date != firstFehler.Date)
						{
							errors[nbrOfErrors] = startPeriod;
							nbrOfErrors++;
							firstFehler = startPeriod;
						}
					}
				}
			}
		}

		private void TestRuheZeitTag9(int nbrOfTat, int maxDays, ref int resultIdx)
		{
			DateTime[] errors = new DateTime[maxDays];
			int nbrOfErrors = 0;

			TestRuheZeitTag(nbrOfTat, maxDays, 9, ref errors, ref nbrOfErrors);

			if (nbrOfErrors > 0)
			{
				for (int j = 0; j < nbrOfErrors; j++)
				{
					result[resultIdx].testArt = TestType.ruheZeitTag9;
					result[resultIdx].result = ResultType.testNotOk;
					result[resultIdx].datum = errors[j];
					result[resultIdx].wert = errors[j].ToShortTimeString();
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

		private void TestRuheZeitTag3x11(int nbrOfTat, int maxDays, ref int resultIdx)
		{
			DateTime[] errors = new DateTime[maxDays];
			int nbrOfErrors = 0;

			TestRuheZeitTag(nbrOfTat, maxDays, 11, ref errors, ref nbrOfErrors);

			// The first three short-rest days are allowed and only later ones are listed, e.g.
			// five such days give entries for the fourth and fifth.
			if (nbrOfErrors > 3)
			{
				for (int j = 3; j < nbrOfErrors; j++)
				{
					result[resultIdx].testArt = TestType.ruheZeitTag3x11;
					result[resultIdx].result = ResultType.testNotOk;
					result[resultIdx].datum = errors[j];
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

		private void TestTaetigkeitZeitWoche(ActivityStatus taetigkeit, TestType testType, int nbrOfTaten, int maxActivityHours, ref int resultIdx)
		{
			TestTaetigkeitZeitWoche(taetigkeit, taetigkeit, testType, nbrOfTaten, maxActivityHours, ref resultIdx);
		}

		/// <summary>
		/// Adds, for each entry of either activity, the time to the next entry if that starts on
		/// the same date, else the time left until midnight; it records the date where the total
		/// first passes maxActivityHours and puts the final total of the whole list in wert.
		/// </summary>
		private void TestTaetigkeitZeitWoche(ActivityStatus taetigkeit, ActivityStatus taetigkeit2, TestType testType, int nbrOfTaten, int maxActivityHours,  ref int resultIdx)
		{
			bool found = false;
			TimeSpan maxLenkTimeWeek = new TimeSpan(0, maxActivityHours, 0, 0);
			TimeSpan wLenkzeit = new TimeSpan(0);
			DateTime fehlDatum = new DateTime();

			try
			{
				for (int i = 0; i < nbrOfTaten; i++)
				{
					if ((tatTab[i].wTat == taetigkeit) || (tatTab[i].wTat == taetigkeit2))
					{
						DateTime currentDate = tatTab[i].time.Date;

						// For the last entry this reads the slot after it, which tatTab's extra
						// slot allows.
						if (currentDate.Equals(tatTab[i + 1].time.Date))
						{
							wLenkzeit += tatTab[i + 1].time.TimeOfDay - tatTab[i].time.TimeOfDay;
						}
						else
						{
							// Example: Lenken at Monday 22:30 followed by an entry on Tuesday adds
							// 1:30, the rest of Monday.
							wLenkzeit = wLenkzeit + currentDate.Add(new TimeSpan(1, 0, 0, 0) - tatTab[i].time.TimeOfDay).TimeOfDay;
						}

						if (wLenkzeit > maxLenkTimeWeek)
						{
							if (!found)
							{
								found = true;
								fehlDatum = tatTab[i].time.Date;
							}
						}
					}
				}
				if (found)											// Speichern eines Fehlers                     
				{
					result[resultIdx].testArt = testType;
					result[resultIdx].result = ResultType.testNotOk;
					result[resultIdx].datum = fehlDatum;
                    result[resultIdx].wert = wLenkzeit.ToString24TimeFormat();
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
				throw (new Exception("EU2006.TestTaetigkeitZeitWoche", ex));
			}
		}
		#endregion

	}
}
