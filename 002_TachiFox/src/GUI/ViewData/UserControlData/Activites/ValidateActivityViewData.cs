/*
 * Drives a dialog that lists work activities for a date range and records which of them the user
 * changes. SetActivities loads the range, derives one row per work entry with its duration, and
 * fills Activities. Adding items to Activities subscribes to their property changes. A change on
 * an activity with TatArtID 0 or 2 normalizes its fields and records it in _changedActivities.
 * Save calls Update on each recorded activity and closes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using NLog;
using TachiFox.Properties;
using WelleRex;
using WelleRex.Models;
using static WelleRex.Models.Base;
using vhCalendar;
using WPFControls;

namespace TachiFox.GUI.ViewData.UserControlData.Activites
{
    public class ValidateActivityViewData : BaseViewData
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private RelayCommand _loadedEvent;

        private DateTime _selectedStartDate = DateTime.Now;
        private DateTime _selectedEndDate = DateTime.Now;
        private ObservableCollection<Activity> _activities;
        /// <summary>
        /// Activities edited since load. Entries are removed before being re-added, so each
        /// activity is kept once and saved once.
        /// </summary>
        private ObservableCollection<Activity> _changedActivities;

        private User _user;
        private ReportTime _reportTime;

        public ValidateActivityViewData(User user, ReportTime reportTime)
        {
            _user = user;
            _reportTime = reportTime;
            _changedActivities = new ObservableCollection<Activity>();
        }

        public DateTime SelectedStartDate
        {
            get { return _selectedStartDate; }
            set
            {
                if (_selectedStartDate == value)
                    return;
                _selectedStartDate = value;
                ValidateSelectedStartDate();
                OnPropertyChanged("SelectedStartDate");
                // Reloads the list on every accepted change of the start date, after the end date
                // has been adjusted.
                SetActivities();
            }
        }

        public DateTime SelectedEndDate
        {
            get { return _selectedEndDate; }
            set
            {
                if (_selectedEndDate == value)
                    return;
                _selectedEndDate = value;
                ValidateSelectedEndDate();
                OnPropertyChanged("SelectedEndDate");
                SetActivities();
            }
        }

        public string InfoTextTop { get { return Resources.SelectDatesForActivityList; } }

        /// <summary>
        /// Created lazily with its CollectionChanged handler attached, so every added activity is
        /// wired for change tracking.
        /// </summary>
        public ObservableCollection<Activity> Activities
        {
            get
            {
                if (_activities == null)
                {
                    _activities = new ObservableCollection<Activity>();
                    _activities.CollectionChanged += OnActivityCollectionChanged;
                }
                return _activities;
            }
        }

        /// <summary>
        /// Gets the dates to highlight on the calendar.
        /// </summary>
        public ObservableCollection<DateRangeHelper> HighlightedDates
        {
            get
            {
                var dates = new ObservableCollection<DateRangeHelper>();

                if (_user == null)
                {
                    return dates;
                }

                var activities = Activity.LoadActivities(_user.ID, _reportTime);
                
                if (activities == null || !activities.Any())
                {
                    return dates;
                }
                
                // Unlike the restore dialog, only days with an activity of TatArtID 2 or 0 are
                // highlighted. The full unfiltered load still runs on every read.
                var groups = activities.Where(activity => (activity.TatArtID == 2 || activity.TatArtID == 0)).GroupBy(activity => activity.Zeit.Date);

                foreach (var group in groups)
                {
                    dates.Add(new DateRangeHelper(group.Key.Date));
                }                
                return dates;
            }
        }

        private void OnActivityCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // New items get the change handler and removed items lose it, so only listed
            // activities feed _changedActivities.
            if (e.NewItems != null && e.NewItems.Count != 0)
            {
                foreach (Activity item in e.NewItems)
                {
                    item.PropertyChanged += OnActivityPropertyChanged;
                }
            }

            if (e.OldItems != null && e.OldItems.Count != 0)
            {
                foreach (Activity item in e.OldItems)
                {
                    item.PropertyChanged -= OnActivityPropertyChanged;
                }
            }
        }

        private void OnActivityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var activity = (Activity)sender;
            if (activity == null)
                return;
            // Removing first means an activity whose TatArtID is neither 0 nor 2 drops out of the
            // changed list and is not saved.
            if (_changedActivities.Contains(activity))
                _changedActivities.Remove(activity);
            switch (activity.TatArtID)
            {
                // ID 0 is stored with TatArt Ruhe and CopyState 1; ID 2 (below) is stored with
                // TatArt Arbeit and CopyState 0.
                case 0:
                    activity.CopyState = (byte)1;
                    activity.TatArtID = 0;
                    activity.TatArt = ActivityStatus.Ruhe;
                    _changedActivities.Add(activity);
                    break;
                case 2:
                    activity.CopyState = (byte)0;
                    activity.TatArtID = 2;
                    activity.TatArt = ActivityStatus.Arbeit;
                    _changedActivities.Add(activity);
                    break;
            }
        }
        #region commands

        public ICommand LoadedEvent
        {
            get { return _loadedEvent ?? (_loadedEvent = new RelayCommand((param) => SetActivities()));}
        }
        #endregion

        protected override bool CanSave
        {
            // Save is enabled only once at least one tracked activity has been changed.
            get { return (_changedActivities.Count > 0); }
        }
        protected override void Save()
        {
            foreach (Activity activity in _changedActivities)
                activity.Update();
            Close();
        }
        protected override void Cancel()
        {
            // Asks for confirmation if anything was changed or any rows are listed. Anything other
            // than Yes keeps the dialog open.
            if (_changedActivities.Count > 0 || (_activities != null && _activities.Count > 0))
            {
                var result = WPFMessageBox.Show(string.Format(Resources.Window_Title_Program, Resources.Extra_ValidateActivities), Resources.MsgCancel, WPFMessageBoxButtons.YesNo, WPFMessageBoxImage.Warning);
                if (result != WPFMessageBoxResult.Yes)
                    return;
                logger.Warn("Abbruch Fahrderdaten Einlesen durch Benutzer");
                Close();
            }
            else Close();
        }

        private void SetActivities()
        {
            // Without a user the list is left as it is, not cleared.
            if (_user == null)
                return;

            // Loads only the selected range, with the three flags passed as false.
            var activities = Activity.LoadActivities(_user.ID, _reportTime, SelectedStartDate, SelectedEndDate, false, false, false);
            if (Activities != null && Activities.Count > 0)
                Activities.Clear();
            activities = BuildValidateActivities(activities);
            // Null only when the load itself returned null; the list has already been cleared, so
            // it stays empty.
            if (activities == null)
                return;
            foreach (Activity activity in activities)
            {
                activity.TimeFormat = _reportTime;
                Activities.Add(activity);
            }
        }
        /// <summary>
        /// Pass one keeps each entry whose TatArtOrgin is Arbeit and whose Zeit is set. It also
        /// keeps the entry after it when that entry's TatArt is Arbeit, skipping it in the loop. It
        /// then keeps the following entry when its TatArtOrgin is not Arbeit, as an end point. Pass
        /// two makes one new row per kept Arbeit entry, with Delta measured to the next kept entry.
        /// </summary>
        private static ActivityCollection BuildValidateActivities(ActivityCollection activities)
        {
            var calculatedActivities = new ActivityCollection();
            try
            {
                if (activities == null)
                    return null;
                var usableActivities = new ActivityCollection();
                for (var index = 0; index < activities.Count(); index++)
                {
                    var activity = activities.ElementAt(index);
                    if (activity.TatArtOrgin != ActivityStatus.Arbeit || activity.Zeit == DateTime.MinValue)
                        continue;
                    usableActivities.Add(activity);
                    if (index + 1 < activities.Count())
                    {
                        var nextActivity = activities.ElementAt(index + 1);
                        if (nextActivity.TatArt == ActivityStatus.Arbeit && nextActivity.Zeit != DateTime.MinValue)
                        {
                            usableActivities.Add(nextActivity);
                            index++;
                        }
                        if (index + 1 < activities.Count())
                        {
                            nextActivity = activities.ElementAt(index + 1);
                            if (nextActivity.TatArtOrgin != ActivityStatus.Arbeit &&
                                nextActivity.Zeit != DateTime.MinValue && (index + 1 < activities.Count()))
                                usableActivities.Add(nextActivity);
                        }
                    }
                }
                for (var i = 0; i < usableActivities.Count(); i++)
                {
                    var activityX = usableActivities.ElementAt(i);
                    if (activityX.TatArtOrgin != ActivityStatus.Arbeit ||
                        activityX.Zeit == DateTime.MinValue)
                        continue;
                    var newActivity = new Activity
                    {
                        TatArtID = activityX.TatArtID,
                        RecID = activityX.RecID,
                        Zeit = activityX.Zeit                        
                    };
                    if (i + 1 < usableActivities.Count())
                    {
                        var nextActivity = usableActivities.ElementAt(i + 1);
                        // Same-day delta: work at 08:00 followed by an entry at 12:30 gives 04:30.
                        // If the next entry falls on another day, Delta keeps its default.
                        if (activityX.Zeit.Date == nextActivity.Zeit.Date)
                            newActivity.Delta = nextActivity.Zeit.TimeOfDay.Subtract(activityX.Zeit.TimeOfDay);
                    }
                    else
                    {
                        // The last entry runs to midnight: at 22:15, the next midnight minus 22:15
                        // is 01:45 on the same date, whose TimeOfDay 01:45 becomes Delta.
                        var endDate = activityX.Zeit.Date.AddDays(1).Subtract(activityX.Zeit.TimeOfDay);
                        newActivity.Delta = endDate.TimeOfDay;
                    }
                    newActivity.TatArtOrgin = ActivityStatus.Arbeit;
                    newActivity.TatArt = activityX.TatArt;
                    // KStat is inverted: 0 becomes 1, and any other value becomes 0.
                    if (activityX.KStat == 0)
                        newActivity.KStat = 1;
                    else newActivity.KStat = 0;
                    calculatedActivities.Add(newActivity);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                // Logged here and rethrown, so SetActivities and the date setters receive the
                // exception.
                throw ex;
            }
            return calculatedActivities;
        }

        private void ValidateSelectedStartDate()
        {
            if (SelectedStartDate > SelectedEndDate)
            {
                SelectedEndDate = SelectedStartDate;
            }
        }

        private void ValidateSelectedEndDate()
        {
            if (SelectedEndDate < SelectedStartDate)
            {
                SelectedStartDate = SelectedEndDate;
            }
        }
    }
}
