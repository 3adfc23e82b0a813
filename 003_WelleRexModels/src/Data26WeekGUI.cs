/*
 * Turns the weekly results into display rows for up to 26 weeks. LoadCollectionPrev shows each
 * past week's weighted average with a pass or fail text against 48 hours. LoadCollectionTrend
 * shows, for dateRef's week and the weeks after it, the hours remaining before the average reaches
 * 48, plus any absence. Both use GetWeekInfo for week numbers and week start dates and read the
 * 52-position collection by index.
 */
using System;
using System.Linq;
using static WelleRex.Models.Base;
using WelleRex.Models;
using WelleRex.Models.Report;
using WelleRex.Models.ARV;

namespace WelleRex.Models
{
    public class Data26WeekGUI
    {
        public string ARVWeekNumber { get; set; }
        public string ARVWeekDate { get; set; }
        public string ARV26WeekHours { get; set; }
        public string ARV26WeekComment { get; set; }
        public string ARV26WeekAbsence { get; set; }
        public string ARVWeekWorktime { get; set; }

        public static Data26WeekGUICollection LoadCollectionPrev(int userID, DateTime dateRef, int numberWeeks)
        {
            Data26WeekGUI data26week = null;
            Data26WeekGUICollection data26WeekGUICollection = null;
            Data26WeekCollection data26WeekCollection = null;
            DateTime dateRef_First = new DateTime();
            DateTime tmpDate = new DateTime();
            ReportTime reportTime = ReportTime.UTC;
            int weekNr = -1;
            int numberOfWeeks = 0;
            GetWeekInfo(dateRef, ref weekNr, ref dateRef_First);
            // The data runs from 51 weeks before the start of dateRef's week up to dateRef, so
            // position 51 is dateRef's own week and position 50 the week before it.
            data26WeekCollection = Data26Week.LoadData26Week(userID, reportTime, dateRef_First, dateRef, Data26Week.CalcType.Prev);

            data26WeekGUICollection = new Data26WeekGUICollection();

            numberOfWeeks = numberWeeks;
            if (numberOfWeeks < 0) { numberOfWeeks = 0; }
            // The row count is clamped to 0..26.
            if (numberOfWeeks > 26) { numberOfWeeks = 26; }
            int weeksAgo;
            int indexCount;
            for (int i = 0; i < numberOfWeeks; i++)
            {
                weeksAgo = numberOfWeeks - i;
                // Rows run from weeksAgo = n down to 1 and positions from 51 − n up to 50; with n
                // = 26, the first row is position 25, the first with an average, and the last row
                // is the week before dateRef's.
                indexCount = 51 - numberOfWeeks + i;
                data26week = new Data26WeekGUI();
                GetWeekInfo(dateRef.AddDays(-weeksAgo * 7), ref weekNr, ref tmpDate);
                data26week.ARVWeekNumber = weekNr.ToString("0");
                data26week.ARVWeekDate = tmpDate.ToString("dd.MM.yyyy");
                data26week.ARV26WeekHours = data26WeekCollection.ElementAt(indexCount).Arbeit_WochenschnittGewichtet.ToString("0.0");
                data26week.ARVWeekWorktime = data26WeekCollection.ElementAt(indexCount).Arbeit_Gesamt.TotalHours.ToString("0.0");


                ARVBase.ResultType resultType = ARVBase.ResultType.noTest;

                // An average above 48 hours fails; exactly 48 passes.
                if (data26WeekCollection.ElementAt(indexCount).Arbeit_WochenschnittGewichtet > 48)
                {
                    resultType = ARVBase.ResultType.testNotOk;
                }
                else 
                {
                    resultType = ARVBase.ResultType.testOk;
                }
                data26week.ARV26WeekComment = BaseReport.GetTestResultText(resultType);
                data26WeekGUICollection.Add(data26week);
            }
            return data26WeekGUICollection;
        }

        public static Data26WeekGUICollection LoadCollectionTrend(int userID, DateTime dateRef, int numberWeeks)
        {
            Data26WeekGUI data26week = null;
            Data26WeekGUICollection data26WeekGUICollection = null;
            Data26WeekCollection data26WeekCollection = null;
            DateTime dateRef_First = new DateTime();
            DateTime tmpDate = new DateTime();
            ReportTime reportTime = ReportTime.UTC;
            int weekNr = -1;
            int numberOfWeeks = 0;
            GetWeekInfo(dateRef, ref weekNr, ref dateRef_First);
            int indexCount;
            // 175 days is 25 weeks; after LoadData26Week's 357-day shift, the data start lies 182
            // days (26 weeks) before dateRef's week start, so position 26 is dateRef's week and
            // position i + 26 is the week i weeks later.
            DateTime dateRef_FirstTmp = dateRef_First.AddDays(175);
            data26WeekCollection = Data26Week.LoadData26Week(userID, reportTime, dateRef_FirstTmp, dateRef_FirstTmp, Data26Week.CalcType.Trend);

            data26WeekGUICollection = new Data26WeekGUICollection();
            numberOfWeeks = numberWeeks;
            if (numberOfWeeks < 0) { numberOfWeeks = 0; }
            if (numberOfWeeks > 26) { numberOfWeeks = 26; }
            //es werden immer nur die 26 vorhandenen peobachtet und die restlichen 26 zum Berechnen benötigt.
            for (int i = 0; i < numberOfWeeks; i++)
            {
                indexCount = i + 26;
                data26week = new Data26WeekGUI();
                GetWeekInfo(dateRef.AddDays(i*7), ref weekNr, ref tmpDate);
                data26week.ARVWeekNumber = weekNr.ToString("00");
                data26week.ARVWeekDate = tmpDate.ToString("dd.MM.yyyy");
                // For Trend, Arbeit_Gesamt holds the projected remaining hours rather than hours
                // worked.
                data26week.ARV26WeekHours = data26WeekCollection.ElementAt(indexCount).Arbeit_Gesamt.TotalHours.ToString("0.0");
                // A week without absence shows an empty absence field.
                if (data26WeekCollection.ElementAt(indexCount).Absenz.TotalHours == 0)
                {
                    data26week.ARV26WeekAbsence = String.Empty;
                }
                else {
                    data26week.ARV26WeekAbsence = data26WeekCollection.ElementAt(indexCount).Absenz.TotalHours.ToString("0.0");
                }
                data26WeekGUICollection.Add(data26week);
            }
            return data26WeekGUICollection;
        }
        /// <summary>
        /// Gets currentDate's week number and the first day of its week under the de-CH calendar,
        /// week rule and first day of week. It steps back one day at a time until the week number
        /// changes, then moves one day forward: for a Wednesday in a Monday-start week, daySkip
        /// reaches −3 and the result is two days earlier. The result keeps currentDate's time of
        /// day. On an exception it returns false, and the ref values may be only partly set.
        /// </summary>
        public static bool GetWeekInfo(DateTime currentDate, ref int currentWeekNumber, ref DateTime firstDateInWeek)
        {
            bool success = false;
            try
            {
                System.Globalization.CultureInfo currentCulture = new System.Globalization.CultureInfo("de-CH");
                System.Globalization.Calendar cal = currentCulture.Calendar;
                System.Globalization.CalendarWeekRule rul = currentCulture.DateTimeFormat.CalendarWeekRule;
                DayOfWeek dow = currentCulture.DateTimeFormat.FirstDayOfWeek;
                currentWeekNumber = cal.GetWeekOfYear(currentDate, rul, dow);
                int daySkip = 0;
                DateTime tmpDate = currentDate;
                while (cal.GetWeekOfYear(tmpDate, rul, dow) == currentWeekNumber) { daySkip--; tmpDate = currentDate.AddDays(daySkip); }
                firstDateInWeek = (currentDate.AddDays(daySkip + 1));
                success = true;
            }
            catch (Exception exc)
            { 
                success = false;
            }

            return success;
        }
    }
}
