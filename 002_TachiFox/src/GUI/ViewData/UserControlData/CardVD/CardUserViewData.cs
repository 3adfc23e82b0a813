/*
 * Card dialog view model for user data. It is filled by its factory with texts, list rows, button
 * visibilities and icon. The No button asks for confirmation before closing with DialogResult set
 * to Cancel, and Yes and OK keep the base behaviour.
 */
using System.Collections.Generic;
using System.Windows;
using NLog;
using WelleRex;
using TachiFox.Properties;
using WelleRex.Models;
using WPFControls;
using WelleRex.Models.SmartCard;
using WelleRex.Models.INI;
using TachiFox.Commons;

namespace TachiFox.GUI.ViewData.UserControlData.CardVD
{
    public class CardUserViewData : BaseCardDataViewData
    {
        #region Fields
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        #endregion

        #region Methods
        /// <summary>
        /// Uses the parameterless constructor, so unlike CardDataViewData.Create no card data
        /// object is needed.
        /// </summary>
        public static CardUserViewData Create(string infoTextTop, List<ListItem> items, string infoTextBottom,
                                         Visibility visibilityYesBtn, Visibility visibilityNoBtn, Visibility visibilityOkBtn, WPFMessageBoxImage image)
        {
            CardUserViewData vm = new CardUserViewData
            {
                InfoTextTop = infoTextTop,
                ListItems = items,
                InfoTextBottom = infoTextBottom,
                VisibilityYesBtn = visibilityYesBtn,
                VisibilityNoBtn = visibilityNoBtn,
                VisibilityOkBtn = visibilityOkBtn
            };

            vm.SetImageSource(image);

            return vm;
        }
        #endregion

        #region Control Methods
        /// <summary>
        /// Only a Yes in the warning box closes the dialog. Any other answer keeps it open with
        /// DialogResult untouched. The abort is logged at Trace level.
        /// </summary>
        protected override void Cancel()
        {
            WPFMessageBoxResult result = WPFMessageBox.Show(string.Format(Properties.Resources.Window_Title_Program,
                    Properties.Resources.Card_Title_ReadCardData),
                    Properties.Resources.MsgCancel, WPFMessageBoxButtons.YesNo, WPFMessageBoxImage.Warning);
            
            if (result == WPFMessageBoxResult.Yes)
            {
                logger.Trace("Abbruch Fahrerdaten einlesen. Vorgang vom Benutzer abgebrochen.");
                DialogResult = WPFMessageBoxResult.Cancel;
                Close();
            }
        }
        #endregion
    }
}
