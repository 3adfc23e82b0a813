/*
 * Builds the detail rows for one day of a user's activities. Setting SelectedActivityDateTime
 * raises PropertyChanged, and this class's own handler rebuilds the list: first one row for each
 * run of the same activity state, then one row for each vehicle. The list is a plain List,
 * replaced on each reload, and no change is announced for ActivityDetailList, so readers must
 * fetch it again after the date changes. ReportMainData takes its report time from Settings, not
 * from the report time passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TachiFox.GUI.ViewData.UserControlData.Accordion;
using TachiFox.GUI.ViewData.UserControlData.Report;
using WelleRex;
using WelleRex.Models;
using static WelleRex.Models.Base;

namespace TachiFox.GUI.ViewData.UserControlData.Activites
{
    public class ActivityDetailViewData : ActivityViewBaseData
    {
        private DateTime _selectedActivityDateTime;
        private User _user;
        private ReportTime _reportTime;
        private List<ActivityDetailItem> _activityDetailItemList = new List<ActivityDetailItem>();
        public ActivityDetailViewData(User user, ReportTime reportTime)
        {
            _user = user;
            _reportTime = reportTime;
            // The handler reloads on any property change this instance raises, not only on a date
            // change.
            base.PropertyChanged += new PropertyChangedEventHandler(ActivityDetailViewData_PropertyChanged);
        }
        private static List<ActivityDetailItem> LoadActivityDetails(int userID, DateTime currentActivityDate, ReportTime reportTime)
        {
            List<ActivityDetailItem> detailItems = null;

            // Activity rows come first and vehicle rows are appended after them.
            detailItems = new List<ActivityDetailItem>(CreateActivityDetails(userID, currentActivityDate, reportTime));

            VehicleCollection vColl = CreateVehicleDetails(userID, currentActivityDate, reportTime);
            int i = 0;
            foreach (Vehicle vehicle in vColl)
            {
                ActivityDetailItem item = new ActivityDetailItem();
                // Only the first vehicle row carries the distance. The rows for later vehicles
                // leave it empty.
                if (i == 0)
                {
                    item.Distance = vehicle.VuDistance.ToString();
                }

                item.ActivityText = string.Empty;
                item.ActivityState = string.Empty;
                // The vehicle label is the short nation code, a space, then the registration
                // number.
                item.Vehicle = vehicle.VuRegistrationNationShort + " " + vehicle.VuRegistrationNumber;
                item.StartDate = string.Empty;
                item.EndDate = string.Empty;
                item.Duration = string.Empty;
                detailItems.Add(item);
                i++;
            }
            return detailItems;
        }

        private static List<ActivityDetailItem> CreateActivityDetails(int userID, DateTime startDate, ReportTime reportTime)
        {
            int _indexFrom = 0;
            bool _found = false;
            // Hour at which the day ends. It starts at 24 and is shifted for local report time.
            int _daycorrecter = 24;
            int _reportTimePlus = 0;
            ActivityCollection coll = CreateActivityCollection(userID, reportTime, startDate, startDate);
            List<ActivityDetailItem> items = new List<ActivityDetailItem>();
            ActivityDetailItem item = null;

            TimeSpan daymax = new TimeSpan(24, 0, 0);
            // Despite its name, this span is one whole day, and it is subtracted from daymax for
            // the local end label.
            TimeSpan dayminus1sec = new TimeSpan(1, 0, 0, 0);

            // The day end is moved by the gap between the local and stored hour of startDate. When
            // the gap wraps past midnight, one day is added back: for a 23:00 start two hours
            // behind local time, the local hour is 1 and the correction is 24 + (1 − 23) = 2.
            // Since 2 < 23, daymax becomes 1 day 2 h = 26 h, the same as with no wrap.
            if (reportTime == ReportTime.Lokal)
            {
                _daycorrecter = _daycorrecter + (startDate.ToLocalTime().Hour - startDate.Hour);
                daymax = _daycorrecter < startDate.Hour ? new TimeSpan(1, _daycorrecter, 0, 0) : new TimeSpan(0, _daycorrecter, 0, 0);
            }

            for (int start = 0; start < coll.Count(); start++)
            {
                Activity StartActivity = coll.ElementAt(start);

                _found = false;
                if (reportTime == ReportTime.Lokal)
                {
                    // This is a difference of hour fields, stored on each row as ReportTimeValue.
                    // It is not a full TimeSpan offset.
                    _reportTimePlus = StartActivity.Zeit.Hour - StartActivity.Zeit.ToUniversalTime().Hour;
                }

                // Scans forward to the first activity with a different TatArt, so consecutive
                // entries in the same state merge into one row.
                for (_indexFrom = start + 1; _indexFrom < coll.Count(); _indexFrom++)
                {
                    Activity EndActivity = coll.ElementAt(_indexFrom);
                    if (StartActivity.TatArt != EndActivity.TatArt)
                    {
                        TimeSpan diff;
                        // If the end falls on a later date, 24 h are added. For example, 23:00 to
                        // 01:00 gives −22 h + 24 h = 2 h. Gaps longer than one day are not
                        // covered.
                        if (EndActivity.Zeit.Date > StartActivity.Zeit.Date)
                        {
                            diff = EndActivity.Zeit.TimeOfDay - StartActivity.Zeit.TimeOfDay;
                            diff = diff.Add(new TimeSpan(24, 0, 0));
                        }
                        else
                        {
                            diff = EndActivity.Zeit.TimeOfDay - StartActivity.Zeit.TimeOfDay;
                        }

                        item = new ActivityDetailItem
                        {
                            StartDate = StartActivity.Zeit.TimeOfDay.ToString24TimeFormat(),
                            EndDate = EndActivity.Zeit.TimeOfDay.ToString24TimeFormat(),
                            Duration = diff.ToString24TimeFormat(),
                            ActivityState = StartActivity.TatArt.ToString(),
                            ActivityText = GetTextFromActivityStatus(StartActivity.TatArt),
                            Vehicle = string.Empty,
                            Distance = string.Empty,
                            ReportTimeValue = _reportTimePlus
                        };
                        items.Add(item);

                        // Set to one before the state change so that the outer loop's increment
                        // resumes at the changed activity.
                        start = _indexFrom - 1;
                        _found = true;
                        break;
                    }
                }
                // If no later state change exists, the last run lasts until the day end and the
                // outer loop stops here.
                if (!_found)
                {
                    TimeSpan dayDiff = daymax.Subtract(StartActivity.Zeit.TimeOfDay);
                    // A span over 24 h is brought back into one day. With daymax 26 h and a start
                    // at 01:00, 25 h becomes 1 h.
                    if (dayDiff > new TimeSpan(24, 0, 0))
                    {
                        dayDiff = dayDiff.Subtract(new TimeSpan(24, 0, 0));
                    }
                    item = new ActivityDetailItem()
                    {
                        StartDate = StartActivity.Zeit.TimeOfDay.ToString24TimeFormat(),
                        EndDate = reportTime == ReportTime.UTC ? daymax.ToString24TimeFormat() : (daymax.Subtract(dayminus1sec)).ToString24TimeFormat(),
                        Duration = dayDiff.ToString24TimeFormat(),
                        ActivityState = StartActivity.TatArt.ToString(),
                        ActivityText = GetTextFromActivityStatus(StartActivity.TatArt),
                        Vehicle = string.Empty,
                        Distance = string.Empty,
                        ReportTimeValue = _reportTimePlus
                    };
                    items.Add(item);
                    break;
                }
            }
            return items;
        }

        private static VehicleCollection CreateVehicleDetails(int userID, DateTime startDate, ReportTime reportTime)
        {
            return Vehicle.LoadVehicles(userID, startDate, reportTime);
        }

        private static string GetTextFromActivityStatus(ActivityStatus status)
        {
            string result = string.Empty;
            // Any status other than the four listed gives an empty caption.
            switch (status)
            {
                case ActivityStatus.Arbeit:
                    result = Properties.Resources.CaptionWork;
                    break;
                case ActivityStatus.Lenken:
                    result = Properties.Resources.CaptionDrive;
                    break;
                case ActivityStatus.Ruhe:
                    result = Properties.Resources.CaptionRest;
                    break;
                case ActivityStatus.Bereitschaft:
                    result = Properties.Resources.CaptionStandBy;
                    break;
                default:
                    break;
            }

            return result;
        }

        public DateTime SelectedActivityDateTime
        {
            get
            {
                return _selectedActivityDateTime;
            }
            set
            {
                // Setting the same value raises no change, so no reload happens.
                if (value == _selectedActivityDateTime)
                    return;

                _selectedActivityDateTime = value;
                OnPropertyChanged("SelectedActivityDateTime");
            }
        }


        public List<ActivityDetailItem> ActivityDetailList
        {
            get
            {
                return _activityDetailItemList;
            }
        }

        /// <summary>
        /// A new report view is built on every read, for the user and the currently selected date.
        /// </summary>
        public ReportMainViewData ReportMainData
        {
            get
            {
                WelleRex.Settings settings = new WelleRex.Settings();
                return new ReportMainViewData(_user, (ReportTime)settings.RapportTime, SelectedActivityDateTime);
            }
        }

        private void ActivityDetailViewData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The list is reloaded only when the sender is an ActivityDetailViewData. The user ID
            // and the report time come from this instance's fields.
            var vm = sender as ActivityDetailViewData;
            if (vm != null)
            {
                _activityDetailItemList = LoadActivityDetails(_user.ID, vm.SelectedActivityDateTime, _reportTime);
            }
        }

    }
}
