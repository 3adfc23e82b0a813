/*
 * Code-behind for a month picker view. A global wait cursor is shown from construction until the
 * view's Loaded event. When the calendar loads, it is switched to month display and select-only
 * mode at a fixed 240 by 170 size.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using vhCalendar;
using Calendar = vhCalendar.Calendar;

namespace TachiFox.GUI.View.UserControls.DateSelection
{
    public partial class SelectMonthView : UserControl
    {
        public SelectMonthView()
        {
            // Mouse.OverrideCursor applies to the whole application, so the wait cursor stays
            // until Loaded clears it.
            Mouse.OverrideCursor = Cursors.Wait;
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(SelectMonthView_Loaded);
        }

        private void SelectMonthView_Loaded(object sender, RoutedEventArgs e)
        {
            // Null removes the override, so elements show their own cursors again.
            Mouse.OverrideCursor = null;
        }

        private void Cal_Loaded(object sender, RoutedEventArgs e)
        {
            ((Calendar)sender).DisplayMode = DisplayType.Month;
            ((Calendar)sender).IsSelectOnly = true;
            ((Calendar)sender).Height = 170;
            ((Calendar)sender).Width = 240;
        }
    }
}
