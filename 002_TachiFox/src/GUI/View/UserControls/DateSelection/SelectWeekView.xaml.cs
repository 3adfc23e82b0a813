/*
 * Code-behind for a week picker view. A global wait cursor is shown from construction until
 * Loaded. When the calendar loads, it gets a fixed 240 by 170 size, shows a footer and week
 * column, and preselects the current date.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using vhCalendar;
using TachiFox.GUI.ViewData;
using Calendar = vhCalendar.Calendar;

namespace TachiFox.GUI.View.UserControls.DateSelection
{
    public partial class SelectWeekView : UserControl
    {
        public SelectWeekView()
        {
            // The override cursor is global; it is cleared only when this view's Loaded event
            // fires.
            Mouse.OverrideCursor = Cursors.Wait;
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(SelectWeekView_Loaded);
        }

        private void SelectWeekView_Loaded(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Each time the calendar raises Loaded it reselects DateTime.Now and overwrites any
        /// earlier selection; WPF can raise Loaded again when a control is re-added to the visual
        /// tree.
        /// </summary>
        private void Cal_Loaded(object sender, RoutedEventArgs e)
        {
            ((Calendar)sender).Height = 170;
            ((Calendar)sender).Width = 240;
            ((Calendar)sender).SelectedDate = DateTime.Now;
            ((Calendar)sender).FooterVisibility = System.Windows.Visibility.Visible;
            ((Calendar)sender).WeekColumnVisibility = System.Windows.Visibility.Visible;
        }
    }
}
