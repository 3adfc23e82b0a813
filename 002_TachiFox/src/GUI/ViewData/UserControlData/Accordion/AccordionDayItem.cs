/*
 * Holds one day row of the accordion: the date, a short weekday name, duration texts for driving,
 * work, standby and rest, and icons for those four kinds. When the month item selects this day,
 * SetDetailViewData builds an ActivityDetailViewData for the user and report time read from
 * WelleRex.Settings. It publishes that through DetailViewData, which bindings watch via
 * PropertyChanged.
 */
using System;
using System.Windows.Media.Imaging;
using TachiFox.Commons;
using TachiFox.GUI.ViewData.UserControlData.Activites;
using TachiFox.Properties;
using WelleRex;
using WelleRex.Models;
using static WelleRex.Models.Base;

namespace TachiFox.GUI.ViewData.UserControlData.Accordion
{
    public class AccordionDayItem : AccordionBaseItem
    {
        private ActivityDetailViewData _detailViewData;
        public DateTime         Day { get; set; }
        public string           DayOfWeek { get; set; }
        public string           DurationDrive { get; set; }
        public string           DurationWork { get; set; }
        public string           DurationStandBy { get; set; }
        public string           DurationRest { get; set; }

        public ActivityDetailViewData DetailViewData
        {
            get { return _detailViewData; }
            set
            {
                // A null value is ignored, so once set the detail data can be replaced but never
                // cleared; assigning the same instance raises no notification.
                if (_detailViewData == value || value == null) return;
                _detailViewData = value;
                OnPropertyChanged("DetailViewData");
            }
        }

        public void SetDetailViewData(DateTime day)
        {
            // User and report time come from a new WelleRex.Settings instance on each call, not
            // from this row.
            var settings = new WelleRex.Settings();
            var user = User.LoadUserById(settings.SelectedUserID);
            var reportTime = (ReportTime)settings.RapportTime;
            DetailViewData = new ActivityDetailViewData(user, reportTime)
            {
                SelectedActivityDateTime = day
            };
        }

        #region Resources
        /// <summary>
        /// Each icon is converted from its resource on the first get and cached in its field, so
        /// later gets return the same BitmapImage.
        /// </summary>
        private BitmapImage _imgWork;
        public BitmapImage ImageWork
        {
            get { return _imgWork ?? (_imgWork = Resources.Arbeit.ToBitmapImage()); }
        }

        private BitmapImage _imgDrive;
        public BitmapImage ImageDrive
        {
            get { return _imgDrive ?? (_imgDrive = Resources.Lenken.ToBitmapImage()); }
        }

        private BitmapImage _imgStandBy;
        public BitmapImage ImageStandBy
        {
            get { return _imgStandBy ?? (_imgStandBy = Resources.Bereitschaft.ToBitmapImage()); }
        }

        private BitmapImage _imgRest;
        public BitmapImage ImageRest
        {
            get { return _imgRest ?? (_imgRest = Resources.Ruhe.ToBitmapImage()); }
        }

        #endregion Resources
    }
}
