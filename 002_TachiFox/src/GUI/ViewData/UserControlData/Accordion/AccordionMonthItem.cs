/*
 * Represents one month in the accordion and builds its day rows. SetDays gets the day numbers
 * present in the activities and narrows the activities to each day with CalculateDelta. It then
 * creates one AccordionDayItem per day with its weekday abbreviation and per-status durations.
 * Setting SelectedDay fires this item's own PropertyChanged handler, which finds the row with the
 * same header and loads its details under a wait cursor.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using TachiFox.GUI.ViewData.UserControlData.Activites;
using TachiFox.Properties;
using WelleRex.Models;
using static WelleRex.Models.Base;

namespace TachiFox.GUI.ViewData.UserControlData.Accordion
{
    public class AccordionMonthItem : AccordionBaseItem
    {
        private ObservableCollection<AccordionDayItem> _days;
        private AccordionDayItem _selectedDay;

        public AccordionMonthItem()
        {
            // Listening to its own event is what turns a SelectedDay assignment into loading that
            // day's details.
            PropertyChanged += AccordionMonthItem_PropertyChanged;
        }

        public ActivityCollection Activities { get; set; }
        public string NameOfMonth { get; set; }
        public ObservableCollection<AccordionDayItem> Days
        {
            get { return _days; }
            set
            {
                if (_days == value) return;
                _days = value;
                OnPropertyChanged("Days");
            }
        }

        public AccordionDayItem SelectedDay
        {
            get { return _selectedDay; }
            set
            {
                // Null and the current value are ignored, so reselecting the same day does not
                // reload its details.
                if (_selectedDay == value || value == null) return;
                if (_selectedDay == value) return;
                _selectedDay = value;
                OnPropertyChanged("SelectedDay");
            }
        }

        public ObservableCollection<AccordionDayItem> SetDays(int year, int month, ActivityCollection activities)
        {
            var days = ActivityViewData.GetDaysFromCollection(month, year, activities);
            if (days == null) return null;
            // Only _days is prepared here; the rows go into a new collection that is returned, and
            // they reach Days only when the caller assigns it.
            if (_days == null) _days = new ObservableCollection<AccordionDayItem>();
            var dayTime = new DateTime();
            var retData = new ObservableCollection<AccordionDayItem>();
            ActivityCollection ac;
            foreach (var day in days)
            {
                dayTime = new DateTime(year, month, day);
                ac = ActivityViewData.CalculateDelta(activities, dayTime);
                // DayOfWeek casts to 0 for Sunday up to 6 for Saturday, which selects resource
                // keys DayOfWeek0 to DayOfWeek6; a Wednesday gives DayOfWeek3, and that string is
                // cut to its first three characters.
                int DoW = (int)dayTime.DayOfWeek;
                if (DoW == 7) DoW = 0;
                retData.Add(new AccordionDayItem
                {
                    Day = dayTime,
                    Header = day.ToString(),
                    DayOfWeek = Resources.ResourceManager.GetString("DayOfWeek" + DoW).Substring(0, 3),
                    DurationDrive = ActivityViewData.CalculateDurationOfActivities(ac, ActivityStatus.Lenken),
                    DurationWork = ActivityViewData.CalculateDurationOfActivities(ac, ActivityStatus.Arbeit),
                    DurationStandBy = ActivityViewData.CalculateDurationOfActivities(ac, ActivityStatus.Bereitschaft),
                    DurationRest = ActivityViewData.CalculateDurationOfActivities(ac, ActivityStatus.Ruhe)
                });
            }
            return retData;
        }

        private void AccordionMonthItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SelectedDay") return;
            var month = (AccordionMonthItem)sender;
            try
            {
                if (month == null) return;
                Mouse.OverrideCursor = Cursors.Wait;
                // Days are matched by Header, the day number as text. First throws if no row
                // matches, and the finally block still resets the cursor.
                var day = month.Days.First(x => x.Header == month.SelectedDay.Header);
                day.SetDetailViewData(day.Day);
            }
            finally
            {
                // Set the cursor back to normal
                Mouse.OverrideCursor = null;
            }
        }
    }
}
