/*
 * Data holder for the home workspace. It carries the welcome text, the user name, the first and
 * latest working day as preformatted strings, the report button's visibility and the report view
 * model, all set once through Create. The current date is computed on each read.
 */
using System;
using System.Windows;
using WelleRex;
using TachiFox.Commons;
using WelleRex.Models;
using TachiFox.GUI.ViewData.UserControlData.Report;

namespace TachiFox.GUI.ViewData.UserControlData
{
    public class HomeViewData : WorkspaceViewData
    {
        #region Properties
        public string WelcomeText
        {
            get;
            set;
        }

        public string UserName
        {
            get;
            set;
        }

        public string FirstWorkingDay
        {
            get;
            set;
        }

        public string LatestWorkingDay
        {
            get;
            set;
        }

        public string CurrentDate
        {
            // Formatted from the clock with the shared short date pattern on every read. No change
            // event is raised, so a bound view keeps the value it read when binding.
            get { return DateTime.Now.ToString(Base.ShortDatePattern); }
        }

        public Visibility ReportButtonVisibility
        {
            get;
            set;
        }

        public ReportMainViewData ReportMainData
        {
            get;
            set;
        }
        #endregion

        #region Methods
        /// <summary>
        /// None of the setters raise change events, so later assignments are not announced to a
        /// bound view.
        /// </summary>
        public static HomeViewData Create(string welcomeText, string userName, string firstWorkingDay, string latestWorkingDay, Visibility reportButtonVisibility, ReportMainViewData reportMainData)
        {
            return new HomeViewData()
            {
                WelcomeText = welcomeText,
                UserName = userName,
                FirstWorkingDay = firstWorkingDay,
                LatestWorkingDay = latestWorkingDay,
                ReportButtonVisibility = reportButtonVisibility,
                ReportMainData = reportMainData
            };
        }
        #endregion
    }
}
