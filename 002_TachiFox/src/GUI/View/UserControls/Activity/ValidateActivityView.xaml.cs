/*
 * Code-behind for a view with start and end date pickers; when each picker loads, it shows a
 * footer and a week column and takes over this view's Language.
 */
using System.Windows;
using System.Windows.Controls;
using vhDatePicker;
using DatePicker = vhDatePicker.DatePicker;

namespace TachiFox.GUI.View.UserControls.Activity
{
    public partial class ValidateActivityView : UserControl
    {
        public ValidateActivityView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Setting Language here gives the picker a local value, which in WPF overrides the
        /// inherited one. A later change to the view's Language therefore does not reach an already
        /// loaded picker until it loads again.
        /// </summary>
        private void Dpk_Start_Loaded(object sender, RoutedEventArgs e)
        {
            ((DatePicker)sender).FooterVisibility = System.Windows.Visibility.Visible;
            ((DatePicker)sender).WeekColumnVisibility = System.Windows.Visibility.Visible;
            ((DatePicker)sender).Language = this.Language;
        }

        private void Dpk_End_Loaded(object sender, RoutedEventArgs e)
        {
            ((DatePicker)sender).FooterVisibility = System.Windows.Visibility.Visible;
            ((DatePicker)sender).WeekColumnVisibility = System.Windows.Visibility.Visible;
            ((DatePicker)sender).Language = this.Language;
        }
    }
}
