// Part of the vhCalendar stand-in (see Calendar.cs): a range of days, here of one day.
using System;

namespace vhCalendar
{
    public class DateRangeHelper
    {
        public DateRangeHelper(DateTime date)
        {
            Start = date;
            End = date;
        }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }
    }
}
