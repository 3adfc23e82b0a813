/*
 * Loads all of a user's activities once at construction and groups them into accordion year items,
 * newest year first. Selecting a year fills that item's months from the activities of that year.
 * The static helpers list months and days, cut a collection by date range, sum durations by status
 * and compute each activity's Delta for one day. CalculateDelta depends on the static report time
 * set by the most recent constructor, so a view must be built before its deltas are computed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Microsoft.VisualBasic;
using TachiFox.GUI.ViewData.UserControlData.Accordion;
using WelleRex;
using WelleRex.Models;
using static WelleRex.Models.Base;

namespace TachiFox.GUI.ViewData.UserControlData.Activites
{
    public class ActivityViewData : ActivityViewBaseData
    {
        #region Fields

        /// <summary>
        /// Static, so the static CalculateDelta runs in the report time of the last view built.
        /// </summary>
        private static ReportTime _reportTime = ReportTime.UTC;

        /// <summary>
        /// The full collection is loaded once. Year ranges and month lists are all slices of it.
        /// </summary>
        private ActivityCollection _activityCollection;
        private ObservableCollection<AccordionYearItem> _years;
        private AccordionYearItem _selectedYear;

        #endregion

        public ActivityViewData(int userID, ReportTime reportTime)
        {
            // Assigned before loading. Because the field is static, it overwrites the report time
            // for every instance.
            _reportTime = reportTime;
            _activityCollection = CreateActivityCollection(userID, reportTime);
            _years = new ObservableCollection<AccordionYearItem>();
            // Years are filled before the handler is attached, so the Years change raised during
            // construction does not run the year-selection logic.
            SetYears();
            base.PropertyChanged += new PropertyChangedEventHandler(ActivityViewData_PropertyChanged);
        }

        public ObservableCollection<AccordionYearItem> Years
        {
            get
            {
                return _years;
            }
            set
            {
                if (_years == value)
                    return;

                _years = value;
                OnPropertyChanged("Years");
            }
        }

        public AccordionYearItem SelectedYear
        {
            get
            {
                return _selectedYear;
            }
            set
            {
                // Null and the already selected item are ignored, so clearing the selection keeps
                // the previous year.
                if (_selectedYear == value || value == null)
                {
                    return;
                }

                _selectedYear = value;
                OnPropertyChanged("SelectedYear");
            }
        }

        #region Methods

        private void SetYears()
        {
            // Throws NullReferenceException when the collection is null.
            List<int> years = GetYearFromCollection(_activityCollection);
            if (years == null)
                return;
            else
            {
                if (_years == null)
                {
                    _years = new ObservableCollection<AccordionYearItem>();
                }
                // The old items are cleared, then the Years setter swaps in the new collection.
                // The setter raises a change because the instance differs.
                _years.Clear();

                ObservableCollection<AccordionYearItem> tmp = new ObservableCollection<AccordionYearItem>();

                foreach (int year in years)
                {
                    var startDate = new DateTime(year, 1, 1);
                    var endDate = new DateTime(year, 12, 31);
                    // Both bounds are inclusive by calendar date, covering every day of the year.
                    ActivityCollection range = GetRangeFromCollection(startDate, endDate, _activityCollection);

                    tmp.Add(new AccordionYearItem()
                    {
                        Header = year.ToString(),
                        Activities = range
                    });
                }
                Years = tmp;
            }
        }

        private static List<int> GetYearFromCollection(ActivityCollection activityCollection)
        {
            if (activityCollection == null)
            {
                throw new NullReferenceException();
            }
            // Returns distinct years, newest first. Activities from 2019, 2021 and 2019 give
            // [2021, 2019].
            return (from dColl in activityCollection
                    group dColl by dColl.Jahr into tmp
                    orderby tmp.Key descending
                    select tmp.Key).ToList();
        }

        public static List<int> GetMonthFromCollection(int year, ActivityCollection activityCollection)
        {
            if (activityCollection == null)
            {
                throw new NullReferenceException();
            }
            // Distinct months of the given year, highest first.
            return (from dColl in activityCollection
                    where dColl.Jahr == year
                    group dColl by dColl.Monat into tmp
                    orderby tmp.Key descending
                    select tmp.Key).ToList();
        }

        public static List<int> GetDaysFromCollection(int month, int year, ActivityCollection activityCollection)
        {
            if (activityCollection == null)
            {
                throw new NullReferenceException();
            }
            // Distinct days of the given month and year, highest first.
            return (from dColl in activityCollection
                    where dColl.Jahr == year && dColl.Monat == month
                    group dColl by dColl.Tag into tmp
                    orderby tmp.Key descending
                    select tmp.Key).ToList();
        }

        public static ActivityCollection GetRangeFromCollection(DateTime startDate, DateTime endDate, ActivityCollection activityCollection)
        {
            ActivityCollection newActivityCol = null;
            IEnumerable<Activity> range = null;

            if (activityCollection == null)
            {
                throw new NullReferenceException();
            }
            else
            {
                // Compares dates only, so both end days count in full, whatever the time of day.
                range = activityCollection.Where(activity => activity.Zeit.Date >= startDate.Date && activity.Zeit.Date <= endDate.Date);
                Activity[] activities = range as Activity[] ?? range.ToArray();
                // An empty range gives null, not an empty collection, so callers must check for
                // null.
                if (!activities.Any())
                    return null;

                newActivityCol = new ActivityCollection();
                foreach (Activity act in activities)
                {
                    newActivityCol.Add(act);
                }
                return newActivityCol;
            }
        }

        public static string CalculateDurationOfActivities(ActivityCollection activities, ActivityStatus type)
        {
            string result = string.Empty;
            TimeSpan time = new TimeSpan();

            // Null or empty input gives an empty string instead of a formatted zero.
            if (activities == null || !activities.Any()) return result;

            for (int i = 0; i < activities.Count(); i++)
            {
                if (activities.ElementAt(i).TatArt == type)
                {
                    // Sums the Delta of matching activities. The values come from CalculateDelta,
                    // so that must run first.
                    time += activities.ElementAt(i).Delta;
                }
            }
            result = time.ToString24TimeFormat();
            return result;
        }

        public static ActivityCollection CalculateDelta(ActivityCollection activities, DateTime date)
        {
            // The last activity's end is pushed to the end of this hour, 23, before any local
            // correction.
            int _equalHourofdailyCard = 23;
            ActivityCollection activityCollection = null;

            try
            {
                if (activities != null && activities.Any())
                {
                    // A deferred query: each Count and ElementAt call runs it again. Order stays
                    // stable because only the Delta values change, never Zeit.
                    var oederedColl = (from actColl in activities
                                       where actColl.Zeit.Date >= date.Date && actColl.Zeit.Date <= date.Date
                                       orderby actColl.Zeit
                                       select actColl);

                    if (oederedColl.Any())
                    {
                        int count = oederedColl.Count();
                        for (int i = 0; i < count; i++)
                        {
                            if (oederedColl.Count() > i + 1)
                            {
                                // Delta24 is the gap to the next activity of the same day.
                                oederedColl.ElementAt(i).Delta24 = oederedColl.ElementAt(i + 1).Zeit - oederedColl.ElementAt(i).Zeit;
                            }
                        }
                        var endDateTime = oederedColl.ElementAt(count - 1).Zeit;
                        if (_reportTime == ReportTime.Lokal)
                        {
                            // In local time, 23 is shifted by the hour gap, and a day is added
                            // when that gap wraps. For a last activity at 22:30:00 that is 00:30
                            // local time, the gap is −22 and the card hour is 1. Since 1 < 22, one
                            // day is added, then the hour moves to 01:30 on that next day.
                            _equalHourofdailyCard = _equalHourofdailyCard + (endDateTime.ToLocalTime().Hour - endDateTime.Hour);
                            if (_equalHourofdailyCard < endDateTime.Hour)
                                endDateTime = endDateTime.AddDays(1);
                        }
                        // Moving to minute 59, then adding 60 minus the seconds, rolls over to the
                        // next full hour. For UTC, 17:20:15 becomes 23:20:15, then 23:59:15, then
                        // midnight of the next day, so Delta24 = 6:39:45.
                        endDateTime = endDateTime.AddHours(_equalHourofdailyCard - endDateTime.Hour);
                        endDateTime = endDateTime.AddMinutes(59 - endDateTime.Minute);
                        endDateTime = endDateTime.AddSeconds(60 - endDateTime.Second);
                        oederedColl.ElementAt(count - 1).Delta24 = endDateTime - oederedColl.ElementAt(count - 1).Zeit;

                        activityCollection = new ActivityCollection();
                        for (int i = 0; i < count; i++)
                        {
                            // In local time, activities whose time of day lies before the end's
                            // time of day are skipped. With the end at 02:00, an activity at 01:30
                            // is left out.
                            if (_reportTime == ReportTime.Lokal && oederedColl.ElementAt(i).Zeit.TimeOfDay < endDateTime.TimeOfDay)
                                continue;

                            if (i + 1 < count)
                            {
                                // Delta is the gap to the next activity. The last one runs up to
                                // endDateTime.
                                oederedColl.ElementAt(i).Delta = oederedColl.ElementAt(i + 1).Zeit - oederedColl.ElementAt(i).Zeit;
                                activityCollection.Add(oederedColl.ElementAt(i));
                            }
                            else
                            {
                                oederedColl.ElementAt(i).Delta = endDateTime - oederedColl.ElementAt(i).Zeit;
                                activityCollection.Add(oederedColl.ElementAt(i));
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Exceptions pass through unchanged.
                throw;
            }
            // Null when no activity falls on the date.
            return activityCollection;
        }

        #endregion

        private void ActivityViewData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of SelectedYear rebuilds months.
            if (e.PropertyName != "SelectedYear")
                return;
            
            // The direct cast throws for any other sender type. The null check below only covers a
            // null sender.
            var vm = (ActivityViewData)sender;
            try
            {
                if (vm == null)
                {
                    return;
                }
                // Matches by header text, and First throws if no year item has that header.
                var o = vm.Years.First(x => x.Header == SelectedYear.Header);
                DateTime startDate_year = new DateTime(Convert.ToInt16(o.Header), 1, 1);
                DateTime endDate_year = new DateTime(Convert.ToInt16(o.Header), 12, 31);
                ActivityCollection range = GetRangeFromCollection(startDate_year, endDate_year, _activityCollection);

                // Months are computed only once a year is selected, from that year's slice of the
                // loaded activities.
                var months = o.SetMonths(Convert.ToInt16(o.Header), range);
                o.Months = months;
            }
            finally
            {

            }
        }
    }
}
