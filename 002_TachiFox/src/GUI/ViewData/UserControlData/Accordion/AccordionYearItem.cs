/*
 * Represents one year in the accordion and builds its month rows and, when a month is chosen, that
 * month's day rows. SetMonths makes one AccordionMonthItem per month number found in the
 * activities, with the localized name and the number as Header. Setting SelectedMonth runs the
 * item's own handler. That handler turns the year and month headers into a date range and cuts
 * Activities to it. It then assigns the days built by the month's SetDays to the month's Days.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using TachiFox.Commons;
using TachiFox.GUI.ViewData.UserControlData.Activites;
using TachiFox.Properties;
using WelleRex.Models;
using static WelleRex.Models.Base;

namespace TachiFox.GUI.ViewData.UserControlData.Accordion
{
    public class AccordionYearItem : AccordionBaseItem
    {
        private ObservableCollection<AccordionMonthItem> _months;
        private AccordionMonthItem _selectedMonth;

        public AccordionYearItem()
        {
            PropertyChanged += AccordionYearItem_PropertyChanged;
        }

        public ObservableCollection<AccordionMonthItem> SetMonths(int year, ActivityCollection activities)
        {
            var months = ActivityViewData.GetMonthFromCollection(year, activities);
            if (months == null) return null;
            if (_months == null) _months = new ObservableCollection<AccordionMonthItem>();
            var retData = new ObservableCollection<AccordionMonthItem>();
            var month = string.Empty;

            foreach (var m in months)
            {
                // Month names come from resource keys "Month" plus the number, e.g. Month3 for
                // month number 3. The new items get no Activities; the selection handler passes a
                // filtered collection to SetDays instead.
                month = Resources.ResourceManager.GetString("Month" + m);
                retData.Add(new AccordionMonthItem
                {
                    NameOfMonth = month,
                    Header = m.ToString()
                });
            }
            return retData;
        }

        public ActivityCollection Activities { get; set; }
        public ObservableCollection<AccordionMonthItem> Months
        {
            get { return _months; }
            set
            {
                if (_months == value) return;
                _months = value;
                OnPropertyChanged("Months");
            }
        }

        public AccordionMonthItem SelectedMonth
        {
            get { return _selectedMonth; }
            set
            {
                if (_selectedMonth == value || value == null) return;
                _selectedMonth = value;
                OnPropertyChanged("SelectedMonth");
            }
        }

        private void AccordionYearItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SelectedMonth") return;
            var itemYear = (AccordionYearItem)sender;
            try
            {
                if (itemYear == null) return;
                var item = itemYear.Months.First(x => x.Header == itemYear.SelectedMonth.Header);
                // Both headers must be numeric text or Convert throws. A month header "2" in a
                // leap year gives the 1st to the 29th, since the last day comes from DaysInMonth.
                var month = Convert.ToInt16(item.Header);
                var year = Convert.ToInt16(itemYear.Header);
                var startDate = new DateTime(year, month, 1);
                var endDate = new DateTime(year, month, DateTime.DaysInMonth(year, month));
                var collection = ActivityViewData.GetRangeFromCollection(startDate, endDate, itemYear.Activities);
                // The wait cursor is set only after the range is built, but the finally block
                // resets it on every exit path.
                Mouse.OverrideCursor = Cursors.Wait;

                var result = item.SetDays(year, month, collection);
                item.Days = result;
            }
            finally
            {
                // Set the cursor back to normal
                Mouse.OverrideCursor = null;
            }
        }
    }
}
