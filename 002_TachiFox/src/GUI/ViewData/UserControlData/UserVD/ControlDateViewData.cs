/*
 * Card-style dialog view model filled by its factory with texts, list rows, button visibilities
 * and icon. It keeps the base Yes, No and OK behaviour, so No sets DialogResult to No and closes
 * without asking.
 */
using System.Collections.Generic;
using System.Windows;
using TachiFox.GUI.ViewData.UserControlData.CardVD;
using WelleRex;
using TachiFox.Properties;
using WelleRex.Models;
using WPFControls;

namespace TachiFox.GUI.ViewData.UserControlData.UserVD
{
    public class ControlDateViewData : BaseCardDataViewData
    {
        #region Methods
        /// <summary>
        /// The icon is resolved after the initializer has set the texts and visibilities.
        /// </summary>
        public static ControlDateViewData Create(string infoTextTop, List<ListItem> items, string infoTextBottom,
            Visibility visibilityYesBtn, Visibility visibilityNoBtn, Visibility visibilityOkBtn, WPFMessageBoxImage image)
        {
            ControlDateViewData vm = new ControlDateViewData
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
    }
}
