using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using WPFControls;
using WelleRex;
using System;
using WelleRex.Models.INI;
using WelleRex.Models;
using TachiFox.Properties;

namespace TachiFox.GUI.ViewData.UserControlData.CardVD
{
    /// <summary>
    /// Base for the yes/no/OK message dialogs. DialogResult tells the caller which button closed
    /// it.
    /// </summary>
    public abstract class BaseCardDataViewData : BaseViewData
    {
        #region Members
        private RelayCommand _noCommand;
        private RelayCommand _okCommand;
        private RelayCommand _yesCommand;
        #endregion

        #region Properties
        public ICommand YesCommand
        {
            get
            {
                // CanStore is re-checked whenever WPF re-queries commands, and subclasses can
                // override it to disable Yes.
                return _yesCommand ?? (_yesCommand = new RelayCommand(param => 
                        Store(), param => CanStore));
            }
        }

        protected virtual bool CanStore
        {
            get
            {
                return true;
            }
        }

        public ICommand NoCommand
        {
            get
            {
                if (_noCommand == null)
                {
                    _noCommand = new RelayCommand(param => 
                        Cancel());
                }

                return _noCommand;
            }
        }

        public ICommand OkCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    _okCommand = new RelayCommand(param => Quit());
                }

                return _okCommand;
            }
        }
        #region InfoText
        public string InfoTextTop
        {
            get;
            set;
        }
        public string InfoTextBottom
        {
            get;
            set;
        }
        #endregion

        #region Visibilities
        public Visibility VisibilityYesBtn
        {
            get;
            set;
        }

        public Visibility VisibilityNoBtn
        {
            get;
            set;
        }

        public Visibility VisibilityOkBtn
        {
            get;
            set;
        }
        #endregion

        #region ImageProperties
        public ImageSource MessageImageSource
        {
            get;
            set;
        }
        #endregion

        public WPFMessageBoxResult DialogResult
        {
            get;
            set;
        }

        public List<ListItem> ListItems
        {
            get;
            set;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Yes sets DialogResult to Yes, which is what the callers compare against.
        /// </summary>
        protected virtual void Store()
        {
            DialogResult = WPFMessageBoxResult.Yes;
            Close();
        }

        protected override void Cancel()
        {
            DialogResult = WPFMessageBoxResult.Cancel;
            Close();
        }

        /// <summary>
        /// OK only closes and leaves DialogResult at its default value.
        /// </summary>
        protected void Quit()
        {
            Close();
        }

        /// <summary>
        /// Chooses the icon from the WPFControls assembly resources. Any value not listed gets the
        /// default image.
        /// </summary>
        protected void SetImageSource(WPFMessageBoxImage image)
        {
            string iconUri;
            switch (image)
            {
                case WPFMessageBoxImage.Alert:
                    iconUri = "pack://application:,,,/WPFControls;component/Images/Alert.png";
                    break;
                case WPFMessageBoxImage.Error:
                    iconUri = "pack://application:,,,/WPFControls;component/Images/Error.png";
                    break;
                case WPFMessageBoxImage.Info:
                    iconUri = "pack://application:,,,/WPFControls;component/Images/Info.png";
                    break;
                case WPFMessageBoxImage.OK:
                    iconUri = "pack://application:,,,/WPFControls;component/Images/OK.png";
                    break;
                case WPFMessageBoxImage.Question:
                    iconUri = "pack://application:,,,/WPFControls;component/Images/Help.png";
                    break;
                default:
                    iconUri = "pack://application:,,,/WPFControls;component/Images/Default.png";
                    break;
            }

            Uri uriSource = new Uri(iconUri, UriKind.RelativeOrAbsolute);
            MessageImageSource = new System.Windows.Media.Imaging.BitmapImage(uriSource);
        }
        #endregion
    }
}
