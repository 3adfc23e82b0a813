/*
 * Dialog model for choosing a week to export. The range runs from Monday to Sunday of the week
 * holding SelectedDate and is rebuilt on every date change.
 */
using System;
using System.ComponentModel;
using TachiFox.Properties;
using WelleRex.Models;
using static WelleRex.Models.Base;

namespace TachiFox.GUI.ViewData.UserControlData.DateSelection
{
    public class SelectExportWeekViewData : SelectBaseViewData
    {
        public SelectExportWeekViewData(User user, ReportTime reportTime)
        {
            Usr = user;
            RprtTime = reportTime;
            PropertyChanged += SelectMonthViewData_PropertyChanged;
            SetWeekDates();
            Title = string.Format(Resources.Window_Title_Program, Resources.ExportWeek);
            InfoTextTop = Resources.ExportWeek_SelectDayOfWeek;
            InfoTextBottom = "";
        }

        private void SetWeekDates()
        {
            // Convert "Sonntag" to be the last day of the week.
            int weekday = Convert.ToInt32(SelectedDate.DayOfWeek);
            if (weekday == 0) weekday = 7;
            // A Wednesday (3) moves back two days to Monday and a Sunday (7) six days. The time of
            // day of SelectedDate is kept, because AddDays only shifts the date.
            StartDate = SelectedDate.AddDays(-weekday + 1);
            EndDate = StartDate.AddDays(6);
        }

        private void SelectMonthViewData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SelectedDate") return;
            IsDateSelected = true;
            SetWeekDates();
        }
    }
}
