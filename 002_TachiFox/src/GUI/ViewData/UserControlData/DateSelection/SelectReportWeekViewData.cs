/*
 * Dialog model for choosing a report week. The range runs from Monday to Sunday of the week
 * holding SelectedDate, computed for today at construction and rebuilt on each date change.
 */
using System;
using System.ComponentModel;
using TachiFox.Properties;
using WelleRex.Models;
using static WelleRex.Models.Base;
 
namespace TachiFox.GUI.ViewData.UserControlData.DateSelection
{
    public class SelectReportWeekViewData : SelectBaseViewData
    {
        public SelectReportWeekViewData(User user, ReportTime reportTime)
        {
            Usr = user;
            RprtTime = reportTime;
            PropertyChanged += SelectMonthViewData_PropertyChanged;
            SetWeekDates();
            Title = string.Format(Resources.Window_Title_Program, Resources.ReportWeek);
            InfoTextTop = Resources.ReportWeek_SelectDayOfWeek;
            InfoTextBottom = "";
        }

        private void SetWeekDates()
        {
            // Convert "Sonntag" to be the last day of the week.
            int weekday     = Convert.ToInt32(SelectedDate.DayOfWeek);
            if (weekday     == 0) weekday = 7;
            // A Saturday (6) moves back five days to Monday, and EndDate adds six days to reach
            // Sunday, both keeping SelectedDate's time of day.
            StartDate       = SelectedDate.AddDays(-weekday + 1);
            EndDate         = StartDate.AddDays(6);
        }

        private void SelectMonthViewData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SelectedDate") return;
            IsDateSelected = true;
            SetWeekDates();
        }
    }
}
