// Stand-in for the vhDatePicker control (the third-party date picker that goes with vhCalendar,
// not to be had here): the members TachiFox's views use, on WPF's own DatePicker (SelectedDate and
// Language are WPF's). WPF's calendar has no footer and no week column: FooterVisibility and
// WeekColumnVisibility are only kept.
using System.Windows;

namespace vhDatePicker
{
    public class DatePicker : System.Windows.Controls.DatePicker
    {
        public static readonly DependencyProperty FooterVisibilityProperty = DependencyProperty.Register(
            "FooterVisibility", typeof(Visibility), typeof(DatePicker), new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty WeekColumnVisibilityProperty = DependencyProperty.Register(
            "WeekColumnVisibility", typeof(Visibility), typeof(DatePicker), new PropertyMetadata(Visibility.Collapsed));

        public Visibility FooterVisibility
        {
            get { return (Visibility)GetValue(FooterVisibilityProperty); }
            set { SetValue(FooterVisibilityProperty, value); }
        }

        public Visibility WeekColumnVisibility
        {
            get { return (Visibility)GetValue(WeekColumnVisibilityProperty); }
            set { SetValue(WeekColumnVisibilityProperty, value); }
        }
    }
}
