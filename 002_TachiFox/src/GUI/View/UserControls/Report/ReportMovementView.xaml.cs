/*
 * Hosts a start and an end date picker for a movement report. Both can be preset to one date
 * passed to the constructor. The parameterless constructor shows a wait cursor until the view has
 * loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using vhCalendar;
using vhDatePicker;

namespace TachiFox.GUI.View.UserControls.Report
{
    /// <summary>
    /// Interaction logic for ReportMovementView.xaml
    /// </summary>
    public partial class ReportMovementView : UserControl
    {
        /// <summary>
        /// Stays at default(DateTime) when the parameterless constructor is used, which the picker
        /// Loaded handlers treat as no preset date.
        /// </summary>
        private DateTime _selectedDate;

        public ReportMovementView()
        {
            // Overrides the cursor for the whole application until ReportMovementView_Loaded
            // clears it.
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;

            InitializeComponent();
            this.Loaded += new RoutedEventHandler(ReportMovementView_Loaded);
        }

        void ReportMovementView_Loaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// This constructor neither sets the wait cursor nor subscribes to Loaded. It only stores
        /// the date that both pickers will show.
        /// </summary>
        public ReportMovementView(DateTime selectedDate)
        {
            _selectedDate = selectedDate;
            InitializeComponent();
        }



        /// <summary>
        /// Shows the footer and week column, and selects the stored date when one was given.
        /// </summary>
        private void Dpk_Start_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as vhDatePicker.DatePicker).FooterVisibility = Visibility.Visible;
            (sender as vhDatePicker.DatePicker).WeekColumnVisibility = Visibility.Visible;

            if (_selectedDate != new DateTime())
            {
                (sender as vhDatePicker.DatePicker).SelectedDate = _selectedDate;
            }
        }

        /// <summary>
        /// Sets up the end picker the same way as the start picker, so both show the same preset
        /// date.
        /// </summary>
        private void Dpk_End_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as vhDatePicker.DatePicker).FooterVisibility = Visibility.Visible;
            (sender as vhDatePicker.DatePicker).WeekColumnVisibility = Visibility.Visible;

            if (_selectedDate != new DateTime())
            {
                (sender as vhDatePicker.DatePicker).SelectedDate = _selectedDate;
            }
        }
    }
}
