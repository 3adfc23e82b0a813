/*
 * Backs the movement report dialog. The user chooses a date range and one of three report kinds
 * from radio list items, and for the vehicle-specific kind a licence plate. Vehicle plates are
 * loaded for the current range. The class listens to its own PropertyChanged, so every date change
 * reloads the plates and rebuilds the radio items, enabling the vehicle-specific option only when
 * plates exist. Show and Cancel set DialogResult before closing, and the caller reads it together
 * with the selected dates, report type and plate after the window has closed.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TachiFox.GUI.ViewData.UserControlData.UserVD;
using TachiFox.Properties;
using WelleRex.Models;
using static WelleRex.Models.Base;
using vhCalendar;
using WPFControls;

namespace TachiFox.GUI.ViewData.UserControlData.Report
{
    public class ReportMovementViewData : BaseViewData
    {
        private static Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Created lazily by ShowCommand.
        /// </summary>
        private RelayCommand _showCommand;

        /// <summary>
        /// Angemeldeter Benutzer
        /// </summary>
        private User _user;

        /// <summary>
        /// Von Datum, Standard = aktuelles Datum
        /// </summary>
        private DateTime _selectedStartDate = DateTime.Now;

        /// <summary>
        /// Bis Datum, Standard = aktuelles Datum
        /// </summary>
        private DateTime _selectedEndDate = DateTime.Now;

        /// <summary>
        /// Zeitbezug der Auswertung (UTC oder Lokal), Standard = UTC
        /// </summary>
        private ReportTime _reportTime = ReportTime.UTC;

        /// <summary>
        /// Kollektion der Radiobuttons: Fahrzeug unabhängig, Fahrzeug abhängig, Bestimmtes Fahrzeug
        /// </summary>
        private List<ListBoxItem> _radioButtonListItems = new List<ListBoxItem>();

        /// <summary>
        ///  Selektiertes Id des Radiobuttons
        /// </summary>
        private ListBoxItem _selectedRadioButton;

        /// <summary>
        /// Hat das Benutzer Fahrzeuge?
        /// </summary>
        private bool _hasVehiclePlateItems;

        /// <summary>
        ///  Selektiertes Id vom Auswahlfenster mit den Fahrzeugkennzeichen
        /// </summary>
        private int _selectedVehiclePlateItemIdx = -1;

        /// <summary>
        ///  Kollekttion der Fahrzeugkennzeichen
        /// </summary>
        private List<ComboBoxItem> _vehiclePlateItems = new List<ComboBoxItem>();

        /// <summary>
        /// Selektierte Fahrzeugkennzeichen
        /// </summary>
        private ComboBoxItem _vehiclePlateItemValue;

        /// <summary>
        /// Values match the Tag strings "1", "2" and "3" of the radio items, so the PropertyChanged
        /// handler converts a Tag straight into this enum with Convert.ToByte. Renumbering a member
        /// requires changing the matching Tag.
        /// </summary>
        public enum ReportType : byte
        {
            VehicleIndependent = 1,
            VehicleDependent = 2,
            VehicleSpecific = 3
        };

        /// <summary>
        /// Order matters here. SetVehiclePlates must run before SetRadioButtonItems, because the
        /// third item's IsEnabled and tooltip read HasVehiclePlateItems. The handler is attached
        /// last, so property changes raised during construction do not trigger a reload.
        /// </summary>
        public ReportMovementViewData(User user, ReportTime reportTime)
        {
            _user = user;
            _reportTime = reportTime;

            _hasVehiclePlateItems = VehiclePlateItems != null && VehiclePlateItems.Count > 0;

            SetVehiclePlates();
            SetRadioButtonItems();
            PropertyChanged += ReportMovementViewData_PropertyChanged;
        }

        #region ViewData

        /// <summary>
        /// Calls Activity.LoadActivities again on every read, because HighlightedDates loads the
        /// activities each time it is read.
        /// </summary>
        public Boolean HasSelectedDateActivities
        {
            get
            {
                return HasCollectionActivities(SelectedStartDate, SelectedEndDate);
            }
        }

        /// <summary>
        /// Yes only after Show accepted the selection, and No after Cancel; it keeps its default
        /// until one of them runs.
        /// </summary>
        public WPFMessageBoxResult DialogResult { get; set; }

        /// <summary>
        ///  Selektiertes ReportType
        /// </summary>
        public ReportType SelectedReportType { get; private set; }

        public List<ListBoxItem> RadioButtonListItems
        {
            get
            {
                return _radioButtonListItems;
            }
            set
            {
                // Reference comparison: assigning a new list always raises the change, even with
                // equal contents, so every new list from SetRadioButtonItems reaches the view.
                if (_radioButtonListItems == value) return;

                _radioButtonListItems = value;
                OnPropertyChanged("RadioButtonListItems");
            }
        }

        public ListBoxItem SelectedRadioButton
        {
            get
            {
                return _selectedRadioButton;
            }
            set
            {
                if (_selectedRadioButton == value) return;

                _selectedRadioButton = value;
                OnPropertyChanged("SelectedRadioButton");
            }
        }

        public DateTime SelectedStartDate
        {
            get
            {
                return _selectedStartDate;
            }
            set
            {
                // The equality check also ends the mutual correction between the two date setters.
                // Example: with the end on the 5th, the start is set to the 12th, and
                // ValidateSelectedStartDate moves the end to the 12th, whose
                // ValidateSelectedEndDate finds nothing to fix. SelectedEndDate notifies first,
                // then SelectedStartDate, so the handler reloads the plates twice.
                if (_selectedStartDate == value) return;

                _selectedStartDate = value;
                ValidateSelectedStartDate();
                OnPropertyChanged("SelectedStartDate");
            }
        }

        public DateTime SelectedEndDate
        {
            get
            {
                return _selectedEndDate;
            }
            set
            {
                if (_selectedEndDate == value) return;

                _selectedEndDate = value;
                ValidateSelectedEndDate();
                OnPropertyChanged("SelectedEndDate");
            }
        }

        /// <summary>
        /// The main view data reads this item's Content text to extract the registration number for
        /// the vehicle-specific report.
        /// </summary>
        public ComboBoxItem SelectedVehiclePlateItemValue
        {
            get
            {
                return _vehiclePlateItemValue;
            }
            set
            {
                if (_vehiclePlateItemValue == value) return;

                _vehiclePlateItemValue = value;
                OnPropertyChanged("SelectedVehiclePlateItemValue");
            }
        }

        /// <summary>
        /// -1 means no entry is selected; the handler sets 0 after loading plates for the
        /// vehicle-specific type.
        /// </summary>
        public int SelectedVehiclePlateItemIdx
        {
            get
            {
                return _selectedVehiclePlateItemIdx;
            }
            set
            {
                if (_selectedVehiclePlateItemIdx == value) return;

                _selectedVehiclePlateItemIdx = value;
                OnPropertyChanged("SelectedVehiclePlateItemIdx");
            }
        }

        /// <summary>
        /// Controls whether the vehicle-specific radio item is enabled; it is recomputed after each
        /// plate reload.
        /// </summary>
        public Boolean HasVehiclePlateItems
        {
            get
            {
                return _hasVehiclePlateItems;
            }
            set
            {
                if (_hasVehiclePlateItems == value) return;

                _hasVehiclePlateItems = value;
                OnPropertyChanged("HasVehiclePlateItems");
            }
        }

        public List<ComboBoxItem> VehiclePlateItems
        {
            get
            {
                return _vehiclePlateItems;
            }
            set
            {
                if (_vehiclePlateItems == value) return;

                _vehiclePlateItems = value;
                OnPropertyChanged("VehiclePlateItems");
            }
        }

        public string VehicleComboBoxText
        {
            get { return TachiFox.Properties.Resources.ReportMovement_ChooseVehicle; }
        }

        public string Title
        {
            get { return string.Format(Resources.Window_Title_Program, Resources.ReportMovement); }
        }

        public string InfoTextTop
        {
            get { return Resources.ReportMovement_SelectDate; }
        }

        public string RadioButtonListText
        {
            get { return Resources.ReportMovement_Info; }
        }

        /// <summary>
        /// Returns one DateRangeHelper per calendar day that has at least one activity, grouped by
        /// the date part of Zeit. Without a user or activities the collection is empty. Every read
        /// builds a fresh collection from a fresh load.
        /// </summary>
        public ObservableCollection<DateRangeHelper> HighlightedDates
        {
            get
            {
                var collection = new ObservableCollection<DateRangeHelper>();

                if (_user == null) return collection;

                var activities = Activity.LoadActivities(_user.ID, _reportTime);

                // The object cast makes this a plain reference check that bypasses any == overload
                // of the activities type.
                if ((object)activities == null || !(activities.Any()))
                    return collection;

                var acts = from aktivität in activities
                           group aktivität by aktivität.Zeit.Date into aktivitäten
                           select aktivitäten;

                foreach (var akts in acts)
                {
                    collection.Add(new DateRangeHelper(akts.Key.Date));
                }

                return collection;
            }
        }

        #endregion ViewData

        #region Commands

        /// <summary>
        /// Created once; the second lambda lets the command run only while CanShow is true, that is
        /// once a radio item is selected.
        /// </summary>
        public ICommand ShowCommand
        {
            get
            {
                return _showCommand
                    ?? (_showCommand = new RelayCommand(param => Show(), param => CanShow));
            }
        }

        public bool CanShow
        {
            get
            {
                return _selectedRadioButton != null;
            }
        }

        #endregion Commands

        #region CommandHandler

        /// <summary>
        /// Builds a new list on each call. The vehicle-specific item is disabled and carries a
        /// tooltip when no plates were found, and has no tooltip otherwise.
        /// </summary>
        private void SetRadioButtonItems()
        {
            string reportMovementVehicleSelectionToolTip = null;

            if (!HasVehiclePlateItems)
            {
                reportMovementVehicleSelectionToolTip = Resources.NoVehiclesFound;
            }

            RadioButtonListItems = new List<ListBoxItem>
            {
                new ListBoxItem(){Content = Resources.ReportMovement_Type_VehicleIndependent, Tag = "1"},
                new ListBoxItem(){Content = Resources.ReportMovement_Type_VehicleDependent, Tag = "2"},
                new ListBoxItem(){Content = Resources.ReportMovement_Type_VehicleSelected, ToolTip = reportMovementVehicleSelectionToolTip, Tag = "3", IsEnabled = HasVehiclePlateItems}
            };
        }

        /// <summary>
        /// Loads the vehicles used in the selected range and turns them into "nation number" combo
        /// entries, one per distinct text. Tag counts every vehicle visited, duplicates included:
        /// CH 123 twice and then DE 9 gives tags 1 and 3. Without a user the list stays as it is.
        /// </summary>
        private void SetVehiclePlates()
        {
            if (_user == null) return;

            var allVehicles = Vehicle.LoadVehicles(_user.ID, SelectedStartDate, SelectedEndDate, _reportTime, null);

            // Grouping is by registration number only. One number registered in two nations lands
            // in one group but still yields two entries, since the plate text includes the nation.
            var vehicles = from vehicle in allVehicles.OrderBy(vehicle => vehicle.VuRegistrationNationShort).ThenBy(vehicle => vehicle.VuRegistrationNumber).ThenBy(vehicle => vehicle.VuRegistrationNumber)
                           group vehicle by vehicle.VuRegistrationNumber into v
                           select new { Vehicles = v };

            var tempIdx = 1;
            var tempLabels = new List<ComboBoxItem>();
            ComboBoxItem tempValueLabelPair = null;

            foreach (var vehicle in vehicles)
            {
                foreach (var veh in vehicle.Vehicles)
                {
                    var plate = veh.VuRegistrationNationShort + " " + veh.VuRegistrationNumber;

                    // Kein doppelte Einträge
                    if (tempLabels.Count(v => v.Content.ToString() == plate) == 0)
                    {
                        tempValueLabelPair = new ComboBoxItem() { Content = plate, Tag = tempIdx };
                        tempLabels.Add(tempValueLabelPair);
                    }

                    tempIdx++;
                }
            }

            // The old list is emptied before the new one replaces it, so anything still holding
            // the old instance sees no entries.
            VehiclePlateItems.Clear();

            VehiclePlateItems = tempLabels;
            HasVehiclePlateItems = VehiclePlateItems != null && VehiclePlateItems.Count > 0;
        }

        private Boolean HasCollectionActivities(DateTime startDate, DateTime endDate)
        {
            // A highlighted day counts when its Start and End lie inside the range. The start is
            // compared as a whole day, End with the selected end date including its time of day.
            return HighlightedDates.Where(date => date.Start >= startDate.Date && date.End <= endDate).Count() > 0;
        }

        /// <summary>
        /// Confirms the selection. With no activities in the range the user is asked first. Only a
        /// Yes keeps DialogResult at Yes and closes the window; otherwise DialogResult becomes No
        /// and the dialog stays open for another choice.
        /// </summary>
        public void Show()
        {
            DialogResult = WPFMessageBoxResult.Yes;

            if (!HasSelectedDateActivities)
            {
                DialogResult = ShowNoActivitiesMsg() == WPFMessageBoxResult.Yes ? WPFMessageBoxResult.Yes : WPFMessageBoxResult.No;
            }

            if (DialogResult == WPFMessageBoxResult.Yes)
            {
                Close();
            }
        }

        /// <summary>
        /// Lists the selected from and to dates as short date strings and shows them in a
        /// ControlDateViewData dialog that asks whether to create the report anyway; the dialog's
        /// result is returned.
        /// </summary>
        public WPFMessageBoxResult ShowNoActivitiesMsg()
        {
            var allDates = new List<ListItem>()
            {
                new ListItem(Resources.From_Date, SelectedStartDate.ToShortDateString()),
                new ListItem(Resources.To_Date, SelectedEndDate.ToShortDateString())
            };

            var controlDateVD = ControlDateViewData.Create(
            Resources.NoActivities_Database, allDates, Resources.Report_NoActivities_CreateQuest,
            Visibility.Visible, Visibility.Visible, Visibility.Hidden,
            WPFMessageBoxImage.Information);

            return ShowDialog(Title, controlDateVD);
        }

        /// <summary>
        /// Once a report type was chosen, cancelling needs a Yes/No confirmation, and a No leaves
        /// the dialog open with DialogResult unchanged. With nothing chosen it closes at once with
        /// No.
        /// </summary>
        protected override void Cancel()
        {
            if (_selectedRadioButton != null)
            {
                var res = WPFMessageBox.Show(Title, Resources.MsgCancel, WPFMessageBoxButtons.YesNo, WPFMessageBoxImage.Information);

                if (res != WPFMessageBoxResult.Yes) return;

                logger.Warn("Abbruch Monatsauswahl {0} durch Benutzer", Title);
                DialogResult = WPFMessageBoxResult.No;
                Close();
            }
            else
            {
                DialogResult = WPFMessageBoxResult.No;
                Close();
            }
        }

        #endregion CommandHandler

        /// <summary>
        /// Pulls the end date up to the start date; the end setter's own check then finds the two
        /// equal and stops.
        /// </summary>
        private void ValidateSelectedStartDate()
        {
            if (SelectedStartDate > SelectedEndDate)
            {
                SelectedEndDate = SelectedStartDate;
            }
        }

        /// <summary>
        /// Mirror of ValidateSelectedStartDate: pulls the start date back to the end date.
        /// </summary>
        private void ValidateSelectedEndDate()
        {
            if (SelectedEndDate < SelectedStartDate)
            {
                SelectedStartDate = SelectedEndDate;
            }
        }

        /// <summary>
        /// Reacts to the class's own notifications. A radio selection sets SelectedReportType from
        /// the item's Tag, and for "3" the plates are reloaded and the first one is preselected by
        /// index. A change of either date reloads the plates and rebuilds the radio items for the
        /// new range.
        /// </summary>
        private void ReportMovementViewData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedRadioButton" && SelectedRadioButton != null)
            {
                SelectedReportType = (ReportType)Convert.ToByte(SelectedRadioButton.Tag);

                if (Convert.ToString(SelectedRadioButton.Tag) == "3")
                {
                    SetVehiclePlates();

                    if (VehiclePlateItems.Count > 0)
                    {
                        SelectedVehiclePlateItemIdx = 0;
                    }
                }
            }

            if (e.PropertyName == "SelectedStartDate" || e.PropertyName == "SelectedEndDate")
            {
                SetVehiclePlates();
                SetRadioButtonItems();
            }
        }
    }
}
