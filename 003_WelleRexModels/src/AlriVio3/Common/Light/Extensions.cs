using System;
using System.Collections.Generic;

namespace AlriVio3.Common.Light.Extensions
{
    /// <summary>
    /// Wochen- und Tagesgrenzen; die Woche beginnt am Montag.
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Montag 00:00 der Woche des Datums.
        /// </summary>
        public static DateTime FirstDayOfWeek(DateTime date)
        {
            return date.Date.AddDays(-(((int)date.DayOfWeek + 6) % 7));
        }

        /// <summary>
        /// Sonntag 00:00 der Woche des Datums.
        /// </summary>
        public static DateTime LastDayOfWeek(DateTime date)
        {
            return FirstDayOfWeek(date).AddDays(6);
        }

        /// <summary>
        /// Letzte Sekunde des Tages (23:59:59), wie sie TachiFox als Tagesende verwendet.
        /// </summary>
        public static DateTime EndOfDayTfDay(this DateTime date)
        {
            return date.Date.AddDays(1).AddSeconds(-1);
        }

        /// <summary>
        /// Alle Tage vom Datum bis und mit dem Tag von end.
        /// </summary>
        public static List<DateTime> getDaysBetweenDates(this DateTime start, DateTime end)
        {
            List<DateTime> days = new List<DateTime>();
            for (DateTime day = start.Date; day <= end.Date; day = day.AddDays(1))
            {
                days.Add(day);
            }
            return days;
        }
    }

    public static class TimeSpanExtensions
    {
        /// <summary>
        /// Stunden (auch über 24) und Minuten, z.B. 1 Tag 3 h 5 min = "27:05".
        /// </summary>
        public static string ToHourMinuteString(this TimeSpan time)
        {
            return string.Format("{0:00}:{1:00}", (int)time.TotalHours, time.Minutes);
        }
    }
}
