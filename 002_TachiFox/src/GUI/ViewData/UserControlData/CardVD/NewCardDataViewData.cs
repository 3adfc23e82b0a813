/*
 * Card dialog view model for a newly read card, filled by its factory with texts, list rows,
 * button visibilities and icon. The No button first asks for confirmation. Only a Yes answer
 * closes the dialog, with DialogResult set to Cancel.
 */
using System.Collections.Generic;
using System.Windows;
using NLog;
using WelleRex;
using TachiFox.Properties;
using WelleRex.Models;
using WPFControls;

namespace TachiFox.GUI.ViewData.UserControlData.CardVD
{
    public class NewCardDataViewData : BaseCardDataViewData
    {
        #region Fields
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        #endregion

        #region Methods
        /// <summary>
        /// The object initializer sets the texts and visibilities, then SetImageSource resolves the
        /// icon from the given kind.
        /// </summary>
        public static NewCardDataViewData Create(string infoTextTop, List<ListItem> items, string infoTextBottom,
            Visibility visibilityYesBtn, Visibility visibilityNoBtn, Visibility visibilityOkBtn, WPFMessageBoxImage image)
        {
            NewCardDataViewData vm = new NewCardDataViewData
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
        /// A No in the warning box keeps the dialog open and leaves DialogResult as it was. A Yes
        /// logs the abort at Trace level and closes with Cancel.
        /// </summary>
        protected override void Cancel()
        {
            WPFMessageBoxResult result = WPFMessageBox.Show(
                    string.Format(Properties.Resources.Window_Title_Program, Properties.Resources.Card_Title_ReadCardData),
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
