/*
 * Shared view model for dialogs where the user picks a date and the program derives a StartDate to
 * EndDate range for a report or export. Subclasses recompute the range when SelectedDate changes
 * and set IsDateSelected, which enables ShowCommand. Show closes the dialog with Yes when the
 * range holds activities of the user. Otherwise it asks whether to go on and closes only on Yes.
 * Cancel asks for confirmation once a date has been picked. HighlightedDates loads the user's
 * activities and yields one entry per day with activities, and the activity check counts those
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using NLog;
using TachiFox.GUI.ViewData.UserControlData.UserVD;
using TachiFox.Properties;
using WelleRex.Models;
using static WelleRex.Models.Base;
using vhCalendar;
using WPFControls;


namespace TachiFox.GUI.ViewData.UserControlData.DateSelection
{
    public class SelectBaseViewData : BaseViewData
    {
        private RelayCommand _showCommand;
        /// <summary>
        /// Starting at DateTime.Now lets each subclass constructor compute a range for today before
        /// the user picks anything.
        /// </summary>
        private DateTime _selectedDate = DateTime.Now;

        private static Logger logger = LogManager.GetCurrentClassLogger();
        public bool IsDateSelected { get; set; }
        public WPFMessageBoxResult DialogResult { get; set; }
        public User Usr { get; set; }
        public ReportTime RprtTime { get; set; }
        public string Title { get; set; }
        public string InfoTextTop { get; set; }
        public string InfoTextBottom { get; set; }

        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            set
            {
                if (_selectedDate == value) return;
                _selectedDate = value;
                OnPropertyChanged("SelectedDate");
            }
        }

        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        public ICommand ShowCommand
        {
            get
            {
                if (_showCommand == null)
                {
                    // Show can run only while IsDateSelected is true, so the subclasses'
                    // SelectedDate handlers are what enable the command.
                    _showCommand = new RelayCommand(param => Show(), param => CanShow);
                }
                return _showCommand;
            }
        }

        public bool CanShow
        {
            get { return IsDateSelected; }
        }

        protected override void Cancel()
        {
            // Once a date is picked, cancelling asks first, and answering No keeps the dialog
            // open.
            if (IsDateSelected)
            {
                var result = WPFMessageBox.Show(Title, Resources.MsgCancel, WPFMessageBoxButtons.YesNo, WPFMessageBoxImage.Question);
                if (result == WPFMessageBoxResult.Yes)
                {
                    logger.Warn("Abbruch Monatsauswahl beim {0}. Vorgang vom Benutzer abgebrochen.", Title);
                    DialogResult = WPFMessageBoxResult.No;
                    Close();
                }
            }
            else
            {
                DialogResult = WPFMessageBoxResult.No;
                Close();
            }
        }

        public void Show()
        {
            // This is reset to Yes on each call, so a No from an earlier attempt does not keep the
            // dialog from closing.
            DialogResult            = WPFMessageBoxResult.Yes;
            if (!HasSelectedDateActivities)
            {
                if (ShowNoActivitiesMsg() == WPFMessageBoxResult.Yes)
                {
                    DialogResult    = WPFMessageBoxResult.Yes;
                }
                else
                {
                    DialogResult    = WPFMessageBoxResult.No;
                }
            }
            // After a No to the question the dialog stays open with DialogResult No, letting the
            // user pick another date.
            if (DialogResult    == WPFMessageBoxResult.Yes)
            {
                Close();
            }
        }

        public WPFMessageBoxResult ShowNoActivitiesMsg()
        {
            // The question lists the range bounds as short date strings.
            var noActivitiesList = new List<ListItem>
            {
                new ListItem(Resources.From_Date, StartDate.ToShortDateString()),
                new ListItem(Resources.To_Date, EndDate.ToShortDateString())
            };

            var infoData = ControlDateViewData.Create(
                    Resources.NoActivities_Database, noActivitiesList, Resources.Export_NoActivities_CreateQuest,
                    Visibility.Visible, Visibility.Visible, Visibility.Hidden, WPFMessageBoxImage.Question);
            WPFMessageBoxResult result = BaseViewData.ShowDialog(Title, infoData);
            return result;
        }

        public bool HasSelectedDateActivities
        {
            get
            {
                return HasCollectionActivities(StartDate, EndDate);
            }
        }

        public ObservableCollection<DateRangeHelper> HighlightedDates
        {
            get
            {
                var dates = new ObservableCollection<DateRangeHelper>();
                // Without a user the list is empty, so HasSelectedDateActivities is false and Show
                // asks the question.
                if (Usr == null) return dates;
                var ac = Activity.LoadActivities(Usr.ID, RprtTime);
                if (ac == null || ac.Any() == false) return dates;
                // Each read reloads the user's activities. Grouping by the date part of Zeit
                // yields one entry per calendar day with activities.
                var groups = ac.GroupBy(activity => activity.Zeit.Date);
                foreach (var group in groups)
                    dates.Add(new DateRangeHelper(group.Key.Date));
                return dates;
            }
        }

        private bool HasCollectionActivities(DateTime startDate, DateTime endDate)
        {
            // A day counts if it lies fully inside StartDate to EndDate; the start counts as a
            // whole day, whatever its time of day.
            return HighlightedDates.Count(date => date.Start >= startDate.Date && date.End <= endDate) > 0;
        }
    }
}
