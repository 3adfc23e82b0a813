// Stand-in for the vhCalendar control (a third-party WPF calendar, not to be had here): the
// members TachiFox's views and view-data use, on WPF's own Calendar. DisplayMode Month shows the
// days of a month, Years the years of a decade; with IsSelectOnly a click picks the date and the
// calendar stays in its mode. HighlightedDates shows those days in bold. WPF's calendar has no
// footer and no week column: FooterVisibility and WeekColumnVisibility are only kept.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace vhCalendar
{
    public enum DisplayType
    {
        Month,
        Years
    }

    public class Calendar : System.Windows.Controls.Calendar
    {
        public static readonly DependencyProperty FooterVisibilityProperty = DependencyProperty.Register(
            "FooterVisibility", typeof(Visibility), typeof(Calendar), new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty WeekColumnVisibilityProperty = DependencyProperty.Register(
            "WeekColumnVisibility", typeof(Visibility), typeof(Calendar), new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty HighlightedDatesProperty = DependencyProperty.Register(
            "HighlightedDates", typeof(IEnumerable<DateRangeHelper>), typeof(Calendar), new PropertyMetadata(null));

        private DisplayType _displayMode = DisplayType.Month;

        public Calendar()
        {
            // Each day button binds its own date and the calendar's HighlightedDates.
            MultiBinding highlighted = new MultiBinding { Converter = new HighlightConverter() };
            highlighted.Bindings.Add(new Binding());
            highlighted.Bindings.Add(new Binding("HighlightedDates")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(Calendar), 1)
            });
            DataTrigger trigger = new DataTrigger { Binding = highlighted, Value = true };
            trigger.Setters.Add(new Setter(Control.FontWeightProperty, FontWeights.Bold));
            Style dayStyle = new Style(typeof(CalendarDayButton));
            dayStyle.Triggers.Add(trigger);
            CalendarDayButtonStyle = dayStyle;
        }

        public new DisplayType DisplayMode
        {
            get { return _displayMode; }
            set
            {
                _displayMode = value;
                base.DisplayMode = ToCalendarMode(value);
            }
        }

        public bool IsSelectOnly { get; set; }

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

        public IEnumerable<DateRangeHelper> HighlightedDates
        {
            get { return (IEnumerable<DateRangeHelper>)GetValue(HighlightedDatesProperty); }
            set { SetValue(HighlightedDatesProperty, value); }
        }

        public static CalendarMode ToCalendarMode(DisplayType displayType)
        {
            return displayType == DisplayType.Years ? CalendarMode.Decade : CalendarMode.Month;
        }

        /// <summary>
        /// With IsSelectOnly a click that would open a finer view picks its date instead, and a
        /// click on the header does not leave the mode.
        /// </summary>
        protected override void OnDisplayModeChanged(CalendarModeChangedEventArgs e)
        {
            base.OnDisplayModeChanged(e);

            CalendarMode mode = ToCalendarMode(_displayMode);
            if (!IsSelectOnly || e.NewMode == mode)
            {
                return;
            }

            if (e.NewMode < mode)
            {
                SelectedDate = DisplayDate;
            }

            Dispatcher.BeginInvoke(new Action(() => SetValue(System.Windows.Controls.Calendar.DisplayModeProperty, mode)));
        }

        private class HighlightConverter : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                IEnumerable<DateRangeHelper> ranges = values[1] as IEnumerable<DateRangeHelper>;
                if (!(values[0] is DateTime) || ranges == null)
                {
                    return false;
                }

                DateTime day = ((DateTime)values[0]).Date;
                return ranges.Any(range => range.Start.Date <= day && day <= range.End.Date);
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
