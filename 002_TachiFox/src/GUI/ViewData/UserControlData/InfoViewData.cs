/*
 * View model for the information dialog. It holds three text blocks, two captioned links with
 * their URIs, a list of ListItem rows, two images from the application resources, and the
 * visibility of the OK button and of the images. Create fills everything at once; only the second
 * overload sets VisibilityImages. OkCommand closes the dialog. LinkCommand receives "leftLink" or
 * "rightLink" as its parameter and passes the matching URI to Process.Start.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using WelleRex;
using TachiFox.Properties;
using System.Diagnostics;

namespace TachiFox.GUI.ViewData.UserControlData
{
    public class InfoViewData : BaseViewData
    {
        #region Members
        private RelayCommand _okCommand;
        private RelayCommand _linkCommand;
        #endregion

        #region Properties

        #region TexteProperties
        public string InfoText
        {
            get;
            set;
        }

        public string InfoTextMiddle
        {
            get;
            set;
        }

        public string InfoTextBottom
        {
            get;
            set;
        }

        public string LinkLeftCaption
        {
            get;
            set;
        }

        public string LinkRightCaption
        {
            get;
            set;
        }

        /// <summary>
        /// May be null. The link command then does nothing for the left link.
        /// </summary>
        public Uri LinkLeftUrl
        {
            get;
            set;
        }
        /// <summary>
        /// May be null. The link command then does nothing for the right link.
        /// </summary>
        public Uri LinkRightUrl
        {
            get;
            set;
        }

        public Visibility VisibilityOkBtn
        {
            get;
            set;
        }

        /// <summary>
        /// Visibility's default value is Visible, so the images show unless the second Create
        /// overload sets something else.
        /// </summary>
        public Visibility VisibilityImages
        {
            get;
            set;
        }
        #endregion 

        #region ListItemProperties
        public List<ListItem> ListItems
        {
            get;
            set;
        }
        #endregion 

        #region ImageProperties
        /// <summary>
        /// Converted from the resource on every read, with nothing cached in this class.
        /// </summary>
        public BitmapImage ImageLeftSource
        {
            get
            {
                {
                    return Properties.Resources.RoutiersWimpel.ToBitmapImage();
                }
            }
        }
        public BitmapImage ImageRightSource
        {
            get
            {
                {
                    return Properties.Resources.SolmeniaLogo.ToBitmapImage();
                }
            }
        }

        #endregion

        #endregion


        #region Methods
        /// <summary>
        /// This overload leaves VisibilityImages at its default, Visible.
        /// </summary>
        public static InfoViewData Create(string infoText, string infoTextMiddle, string infoTextBottom,
            string linkLeftCaption, string linkRightCaption, Uri linkLeftUrl, Uri linkRightUrl,
            List<ListItem> items, Visibility visibilityOkBtn)
        {
            return new InfoViewData
            {
                InfoText = infoText,
                InfoTextMiddle = infoTextMiddle,
                InfoTextBottom = infoTextBottom,
                LinkLeftCaption = linkLeftCaption,
                LinkRightCaption = linkRightCaption,
                LinkLeftUrl = linkLeftUrl,
                LinkRightUrl = linkRightUrl,
                ListItems = items,
                VisibilityOkBtn = visibilityOkBtn
            };
        }

        /// <summary>
        /// Same as the first overload, but also sets whether the two images are shown.
        /// </summary>
        public static InfoViewData Create(string infoText, string infoTextMiddle, string infoTextBottom,
            string linkLeftCaption, string linkRightCaption, Uri linkLeftUrl, Uri linkRightUrl,
            List<ListItem> items, Visibility visibilityOkBtn, Visibility visibilityImages)
        {
            return new InfoViewData
            {
                InfoText = infoText,
                InfoTextMiddle = infoTextMiddle,
                InfoTextBottom = infoTextBottom,
                LinkLeftCaption = linkLeftCaption,
                LinkRightCaption = linkRightCaption,
                LinkLeftUrl = linkLeftUrl,
                LinkRightUrl = linkRightUrl,
                ListItems = items,
                VisibilityOkBtn = visibilityOkBtn,
                VisibilityImages = visibilityImages
            };
        }

        private void Quit()
        {
            Close();
        }

        /// <summary>
        /// Only "leftLink" and "rightLink" are acted on. Any other value, including null, falls
        /// through to the default case. For a known side with a null URI nothing happens. Otherwise
        /// the AbsoluteUri string is passed to Process.Start as the thing to open.
        /// </summary>
        private void OpenNavigateUrl(string cmdParam)
        {
            switch (cmdParam)
            {
                case "leftLink":
                    {
                        if (LinkLeftUrl != null)
                        {
                            Process.Start(new ProcessStartInfo(LinkLeftUrl.AbsoluteUri));
                        }
                        break;
                    }
                case "rightLink":
                    {
                        if (LinkRightUrl != null)
                        {
                            Process.Start(new ProcessStartInfo(LinkRightUrl.AbsoluteUri));
                        }
                        break;
                    }
                default:
                    break;
            }
        }
        #endregion


        #region ICommand OkCommand, LinkCommand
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

        public ICommand LinkCommand
        {
            get
            {
                if (_linkCommand == null)
                {
                    // Casting with "as string" turns a parameter that is not a string into null,
                    // which OpenNavigateUrl ignores.
                    _linkCommand = new RelayCommand(param => OpenNavigateUrl(param as string));
                }
                return _linkCommand;
            }
        }
        #endregion
    }
}
