/*
 * Dialog model for choosing a month to export. The constructor fills the range for the current
 * month, and every SelectedDate change marks a date as picked and recomputes the range.
 */
using System;
using System.ComponentModel;
using TachiFox.Properties;
using WelleRex.Models;
using static WelleRex.Models.Base;
namespace TachiFox.GUI.ViewData.UserControlData.DateSelection
{
    /// <summary>
    /// Picks a month range from the 1st to the last day of the selected date's month, the month
    /// the export writes.
    /// </summary>
    public class SelectExportMonthViewData : SelectBaseViewData
    {
        public SelectExportMonthViewData(User user, ReportTime reportTime)
        {
            Usr = user;
            RprtTime = reportTime;
            PropertyChanged += SelectMonthViewData_PropertyChanged;
            // The first range covers today's month; a selected day in April gives April 1 to April
            // 30 at midnight.
            StartDate   = new DateTime(SelectedDate.Year, SelectedDate.Month, 1);
            EndDate     = new DateTime(SelectedDate.Year, SelectedDate.Month, DateTime.DaysInMonth(SelectedDate.Year, SelectedDate.Month));
            Title       = string.Format(Resources.Window_Title_Program, Resources.ExportMonth);
            InfoTextTop = Resources.ExportMonth_SelectMonth;
        }

        private void SelectMonthViewData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SelectedDate") return;
            // IsDateSelected is only set here, so ShowCommand stays disabled until the user
            // changes the date.
            IsDateSelected = true;
            StartDate   = new DateTime(SelectedDate.Year, SelectedDate.Month, 1);
            EndDate     = new DateTime(SelectedDate.Year, SelectedDate.Month, DateTime.DaysInMonth(SelectedDate.Year, SelectedDate.Month));
        }
    }
}
