/*
 * Code-behind for a view with start and end date pickers; when each picker loads, it is switched
 * to show a footer and a week column.
 */
using System.Windows;
using System.Windows.Controls;
using vhDatePicker;
using DatePicker = vhDatePicker.DatePicker;

namespace TachiFox.GUI.View.UserControls.Activity
{
    public partial class RestoreActivityView : UserControl
    {
        public RestoreActivityView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Both Loaded handlers cast sender to the vhDatePicker type, so they only work when wired
        /// to that control; any other sender throws InvalidCastException.
        /// </summary>
        private void Dpk_Start_Loaded(object sender, RoutedEventArgs e)
        {
            ((DatePicker)sender).FooterVisibility = System.Windows.Visibility.Visible;
            ((DatePicker)sender).WeekColumnVisibility = System.Windows.Visibility.Visible;
        }

        private void Dpk_End_Loaded(object sender, RoutedEventArgs e)
        {
            ((DatePicker)sender).FooterVisibility = System.Windows.Visibility.Visible;
            ((DatePicker)sender).WeekColumnVisibility = System.Windows.Visibility.Visible;
        }
    }
}
