/*
 * Bindable state for a progress bar. The current value, the visibility and the status text each
 * raise a change notification only when their value actually changes. Width and Height are plain
 * properties with no notification. The bar starts hidden.
 */
using System.Windows;
using WelleRex;
using TachiFox.Commons;

namespace TachiFox.GUI.ViewData.UserControlData
{
    public class ProgressBarViewData : BaseViewData
    {
        #region Members
        private int _currentProgress;
        /// <summary>
        /// Hidden rather than Collapsed, so the bar keeps its layout space until it is made
        /// visible.
        /// </summary>
        private Visibility _progressVisibility = Visibility.Hidden;
        private string _statusText;
        #endregion

        #region Properties

        public double Width
        {
            get;
            set;
        }

        public double Height
        {
            get;
            set;
        }

        public int CurrentProgress
        {
            get
            {
                return _currentProgress;
            }
            set
            {
                // An unchanged value returns early, so repeated reports of the same progress raise
                // no event.
                if (_currentProgress == value)
                    return;

                _currentProgress = value;
                OnPropertyChanged("CurrentProgress");
            }
        }

        public Visibility ProgressVisibility
        {
            get
            {
                return _progressVisibility;
            }
            set
            {
                // The same early return as CurrentProgress, so only real changes reach the view.
                if (_progressVisibility == value) return;

                _progressVisibility = value;
                OnPropertyChanged("ProgressVisibility");
            }
        }

        public string StatusText
        {
            get
            {
                return _statusText;
            }

            set
            {
                // String inequality compares by value, so assigning an equal string, or null
                // twice, raises no event.
                if (_statusText != value)
                {
                    _statusText = value;
                    OnPropertyChanged("StatusText");
                }
            }
        }
        #endregion
    }
}
