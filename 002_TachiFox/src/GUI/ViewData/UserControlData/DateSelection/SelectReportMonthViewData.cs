/*
 * Dialog model for choosing a report month. The range runs from the 1st to the last day of the
 * month holding SelectedDate. It is set for today's month at construction and rebuilt on each date
 * change, and InfoTextBottom carries a confirmation text.
 */
using System;
using System.ComponentModel;
using System.Windows;
using NLog;
using TachiFox.Properties;
using WelleRex.Models;
using static WelleRex.Models.Base;
using WPFControls;

namespace TachiFox.GUI.ViewData.UserControlData.DateSelection
{
    public class SelectReportMonthViewData : SelectBaseViewData
    {
        public SelectReportMonthViewData(User user, ReportTime reportTime)
        {
            Usr = user;
            RprtTime = reportTime;
            PropertyChanged += SelectMonthViewData_PropertyChanged;
            StartDate = new DateTime(SelectedDate.Year, SelectedDate.Month, 1);
            // DaysInMonth gives the last day, e.g. 30 for April, so EndDate is that day at
            // midnight.
            EndDate = new DateTime(SelectedDate.Year, SelectedDate.Month, DateTime.DaysInMonth(SelectedDate.Year, SelectedDate.Month));
            Title = string.Format(Resources.Window_Title_Program, Resources.ReportMonth);
            InfoTextTop = Resources.ReportMonth_SelectMonth;
            InfoTextBottom = Resources.ReportMonth_SelectMonth_Confirm;
        }

        private void SelectMonthViewData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SelectedDate") return;
            // Only this handler sets IsDateSelected, enabling ShowCommand after the first date
            // change.
            IsDateSelected = true;
            StartDate = new DateTime(SelectedDate.Year, SelectedDate.Month, 1);
            EndDate = new DateTime(SelectedDate.Year, SelectedDate.Month, DateTime.DaysInMonth(SelectedDate.Year, SelectedDate.Month));
        }
    }
}
