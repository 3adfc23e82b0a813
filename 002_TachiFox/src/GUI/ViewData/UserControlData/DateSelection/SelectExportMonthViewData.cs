using System;
using System.ComponentModel;
using TachiFox.Properties;
using WelleRex.Models;
using static WelleRex.Models.Base;
namespace TachiFox.GUI.ViewData.UserControlData.DateSelection
{
    /// <summary>
    /// Picks a month range that runs from the selected date itself, not from the 1st, to the
    /// month's last day.
    /// </summary>
    public class SelectExportMonthViewData : SelectBaseViewData
    {
        public SelectExportMonthViewData(User user, ReportTime reportTime)
        {
            Usr = user;
            RprtTime = reportTime;
            PropertyChanged += SelectMonthViewData_PropertyChanged;
            // Keeps the time of day of SelectedDate, which at start-up is the current time.
            StartDate   = SelectedDate;
            EndDate     = new DateTime(SelectedDate.Year, SelectedDate.Month, DateTime.DaysInMonth(SelectedDate.Year, SelectedDate.Month));
            Title       = string.Format(Resources.Window_Title_Program, Resources.ExportMonth);
            InfoTextTop = Resources.ExportMonth_SelectMonth;
        }

        /// <summary>
        /// Any change of the date marks a selection and recomputes the range.
        /// </summary>
        private void SelectMonthViewData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SelectedDate") return;
            IsDateSelected = true;
            StartDate   = SelectedDate;
            EndDate     = new DateTime(SelectedDate.Year, SelectedDate.Month, DateTime.DaysInMonth(SelectedDate.Year, SelectedDate.Month));
        }
    }
}
