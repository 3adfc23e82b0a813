/*
 * Card dialog view model that is built from driver card data plus the texts, list rows, button
 * visibilities and icon supplied by the caller. Its only change to the base behaviour is Cancel:
 * the user must confirm the abort, and only then does the dialog close with DialogResult set to
 * Cancel instead of No.
 */
using System;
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
    public class CardDataViewData : BaseCardDataViewData
    {
        #region Fields
        /// <summary>
        /// A single logger is shared by all instances of this class.
        /// </summary>
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        #endregion

        #region Ctor
        public CardDataViewData() { }

        /// <summary>
        /// A null data argument throws ArgumentNullException. The null check is the only use of
        /// data here.
        /// </summary>
        public CardDataViewData(DriverCardDataType data)
        {
            if (data == null)
                throw new ArgumentNullException("Konstruktor.CardDataViewData: Der Übergabeparameter 'data' ist NULL");
        }
        #endregion

        #region Methods
        /// <summary>
        /// The constructor's null check runs before the object initializer, so a null data argument
        /// throws before any property is assigned. The icon is resolved after the initializer.
        /// </summary>
        public static CardDataViewData Create(User user, DriverCardDataType data, string infoTextTop, List<ListItem> items, string infoTextBottom,
            Visibility visibilityYesBtn, Visibility visibilityNoBtn, Visibility visibilityOkBtn, WPFMessageBoxImage image)
        {
            CardDataViewData vm = new CardDataViewData(data)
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
        /// The base version would set No at once. Here a Yes/No warning box asks for confirmation
        /// first. Answering No leaves the dialog open and DialogResult unchanged.
        /// </summary>
        protected override void Cancel()
        {
            WPFMessageBoxResult result = WPFMessageBox.Show(string.Format(Properties.Resources.Window_Title_Program, 
                    Properties.Resources.Card_Title_ReadCardData),
                    Properties.Resources.MsgCancel, WPFMessageBoxButtons.YesNo, WPFMessageBoxImage.Warning);
            
            if (result == WPFMessageBoxResult.Yes)
            {
                logger.Warn("Abbruch Fahrerdaten Einlesen. Vorgang wurde vom Benutzer abgebrochen");
                // Cancel rather than No lets the caller tell an aborted card read from a declined
                // one.
                DialogResult = WPFMessageBoxResult.Cancel;
                Close();
            }
        }
        #endregion
    }
}
