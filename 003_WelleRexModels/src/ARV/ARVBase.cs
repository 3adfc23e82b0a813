/*
 * Holds the shared state for one week of activity checks: tatTab with timed activity entries,
 * per-weekday sums for Lenken, Arbeit, Bereitschaft and Ruhe, and the result list.
 * CalcWeekAndTestARVTimes runs the virtual steps in a fixed order, and the base versions do
 * nothing, so a subclass such as EU2006 does the work. Callers fill tatTab from index 0 and pass
 * the count of filled entries.
 */
using System;
using System.Data.SqlTypes;
using NLog;
using WelleRex.Models.SmartCard;

namespace WelleRex.Models.ARV
{
    public class ARVBase : Base
    {
        public ARVBase() { }

        /// <summary>
        /// Stored in resultType.testArt to name which check a result entry belongs to; value 6 is
        /// not assigned.
        /// </summary>
        public enum TestType
        {
            lenkZeitTag10 = 1,
            lenkZeitTag2x9 = 2,
            lenkZeitWoche = 3,
            arbeitsZeitWoche = 4,
            lenkZeitPause = 5,
            arbeitsPausen = 7,
            ruheZeitTag9 = 8,
            ruheZeitTag3x11 = 9,
            arbeitsPausen9 = 10,
            az26WochenSchnitt = 11
        };
        
        public enum ResultType
        {
            testOk = 1,
            testNotOk = 2,
            noTest = 3
        }
        
        /// <summary>
        /// tatTab gets one slot more than this, so code may read the entry right after the last
        /// filled one, as CalcDeltaTime does with tatTab[i + 1] for the last i.
        /// </summary>
        public const int maxTatItems = 10000;
        public const int maxResult = 100;
        /// <summary>
        /// Length of the per-day arrays; in EU2006 slots 1 to 7 are Monday to Sunday and slot 8
        /// holds the week total from CalcDayTimes, while slot 0 is cleared but never summed.
        /// </summary>
        public const int maxDays = 9;

        public struct week26Type
        {
            public System.TimeSpan Arbeit_Karte { get; set; }
            public System.TimeSpan Arbeit_Manuell { get; set; }
            public System.TimeSpan Arbeit_Extern { get; set; }
            public System.TimeSpan Arbeit_Gesamt { get; set; }
            public System.TimeSpan Absenz { get; set; }
            public int Divisor { get; set; }
            public double Arbeit_WochenschnittGewichtet { get; set; }
            public System.TimeSpan Arbeit_WochenAbweichungGewichtet { get; set; }
            public DateTime DateWeekStart { get; set; }
        }

        public struct resultType
        {
            public TestType testArt;
            public ResultType result;
            public System.DateTime datum;
            public string wert;
        };

        public struct tatType
        {
            public int wDay;
            public System.DateTime time;
            /// <summary>
            /// Set by CalcDeltaTime: time until the next entry with a different activity, written
            /// only on the first entry of a run.
            /// </summary>
            public TimeSpan delta;
            /// <summary>
            /// Set by CalcDeltaTime: time until the very next entry, or until the following
            /// midnight for the last entry.
            /// </summary>
            public TimeSpan delta24;
            public ActivityStatus wTat;
            public ActivityStatus wTatOrgin;
            public byte bKartenstatus;                  // Course Drive card in 0 = ?, 1 = inserted, 2= withdrawn state (see CARD_INTERFACE_DETAIL in documentation)
            public int iRecId;
            public int StateOfCopy;
            public long iImportId;
            public long iOdoMeterValueMidnight;

        };




        public int nbrOfArvResult = 0;

        public tatType[] tatTab = new tatType[maxTatItems + 1];
        public System.TimeSpan[] timeLenk = new System.TimeSpan[maxDays];
        public System.TimeSpan[] timeArbeit = new System.TimeSpan[maxDays];
        public System.TimeSpan[] timeBereit = new TimeSpan[maxDays];
        /// <summary>
        /// EU2006 fills this from slot 0 in TestARVTimes and stores the number of used slots in
        /// nbrOfArvResult.
        /// </summary>
        public resultType[] result = new resultType[maxResult];
        public System.DateTime firstDate = new DateTime();
        public System.TimeSpan[] timeRuhe = new System.TimeSpan[maxDays];
        public int nbrOfDbItems = 0;
        public int nbrOfItems = 0;

        public week26Type[] week26Table = new week26Type[52];

        public virtual void CalcDeltaTime(int nbrOfItems)
        {
        }

        public virtual void CalcTatTime(int nbrOfItems, ref TimeSpan[] time, int maxDays, ActivityStatus tat)
        {
        }

        public virtual void CalcTatTime(int nbrOfItems, ref TimeSpan[] time, int maxDays, ActivityStatus tat, System.TimeSpan startTimeInterval, System.TimeSpan endTimeInterval, bool includeSunday)
        {
        }

        public virtual void CalcDayTimes(int startIdx, int maxDays)
        {
        }
        public virtual void TestARVTimes(int nbrOfTat)
        {
        }

        /// <summary>
        /// Wie für den Wochenrapport: die Dauer jeder Tätigkeit, die Tagessummen der Woche, dann
        /// die Prüfungen.
        /// </summary>
        public void CalcWeekAndTestARVTimes(int nbrOfItems)
        {
            // Order matters: CalcTatTime sums delta24, which CalcDeltaTime fills, and CalcDayTimes
            // reads those sums, so moving a call leaves stale or zero values.
            CalcDeltaTime(nbrOfItems);
            CalcTatTime(nbrOfItems, ref timeLenk, 7, ActivityStatus.Lenken);
            CalcTatTime(nbrOfItems, ref timeArbeit, 7, ActivityStatus.Arbeit);
            CalcTatTime(nbrOfItems, ref timeBereit, 7, ActivityStatus.Bereitschaft);
            CalcTatTime(nbrOfItems, ref timeRuhe, 7, ActivityStatus.Ruhe);
            // In EU2006 the window 1 to 7 covers every day, so no day's Ruhe is zeroed, and a day
            // without Lenken, Arbeit or Ruhe becomes 24 h of Ruhe.
            CalcDayTimes(1, 7);
            TestARVTimes(nbrOfItems);
        }
    }
}
