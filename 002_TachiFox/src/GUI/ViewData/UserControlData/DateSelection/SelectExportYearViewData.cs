/*
 * Dialog model for choosing a year to export, with a range from January 1 to December 31 of the
 * year holding SelectedDate.
 */
using System;
using System.ComponentModel;
using TachiFox.Properties;
using WelleRex.Models;
using static WelleRex.Models.Base;

namespace TachiFox.GUI.ViewData.UserControlData.DateSelection
{
    public class SelectExportYearViewData : SelectBaseViewData
    {
        public SelectExportYearViewData(User user, ReportTime reportTime)
        {
            Usr = user;
            RprtTime = reportTime;
            PropertyChanged += SelectMonthViewData_PropertyChanged;
            StartDate = new DateTime(SelectedDate.Year, 1, 1);
            // EndDate is midnight at the start of December 31.
            EndDate = new DateTime(SelectedDate.Year, 12, 31);
            Title = string.Format(Resources.Window_Title_Program, Resources.ExportYear);
            InfoTextTop = Resources.ExportYear_SelectYear;
            InfoTextBottom = "";
        }

        private void SelectMonthViewData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SelectedDate") return;
            // Any change of SelectedDate rebuilds the range, even to a day in the same year, and
            // marks a date as picked so ShowCommand becomes enabled.
            IsDateSelected = true;
            StartDate   = new DateTime(SelectedDate.Year, 1, 1);
            EndDate     = new DateTime(SelectedDate.Year, 12, 31);
        }
    }
}
