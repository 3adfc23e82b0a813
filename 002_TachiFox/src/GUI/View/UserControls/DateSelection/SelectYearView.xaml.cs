/*
 * Shows a calendar limited to picking a year. A wait cursor is set while the view is built and
 * cleared once the view has loaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using vhCalendar;

namespace TachiFox.GUI.View.UserControls.DateSelection
{
    /// <summary>
    /// Interaction logic for SelectYearView.xaml
    /// </summary>
    public partial class SelectYearView : UserControl
    {
        public SelectYearView()
        {
            // Overrides the cursor for the whole application until SelectYearView_Loaded resets it
            // to null.
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;

            InitializeComponent();
            this.Loaded += new RoutedEventHandler(SelectYearView_Loaded);
        }

        void SelectYearView_Loaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// The calendar opens in year mode, allows selection only, hides its footer and shows the
        /// week column.
        /// </summary>
        private void Cal_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as vhCalendar.Calendar).DisplayMode = DisplayType.Years;
            (sender as vhCalendar.Calendar).IsSelectOnly = true;
            (sender as vhCalendar.Calendar).FooterVisibility = Visibility.Collapsed;
            (sender as vhCalendar.Calendar).WeekColumnVisibility = Visibility.Visible;
        }
    }
}
