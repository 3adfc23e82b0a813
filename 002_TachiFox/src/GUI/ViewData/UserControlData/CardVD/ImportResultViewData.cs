/*
 * Result dialog for an import. It inherits CardDataViewData's confirmed Cancel and the base Yes
 * and OK commands, and its factory fills the same fields as the other card factories.
 */
using System.Collections.Generic;
using System.Windows;
using NLog;
using WelleRex;
using TachiFox.Properties;
using WelleRex.Models;
using WPFControls;
using WelleRex.Models.SmartCard;

namespace TachiFox.GUI.ViewData.UserControlData.CardVD
{
    public class ImportResultViewData : CardDataViewData
    {
        /// <summary>
        /// Uses the parameterless inherited constructor, so no card data null check happens here.
        /// The icon is set after the initializer.
        /// </summary>
        public static ImportResultViewData CreateImportResultInfo(string infoTextTop, List<ListItem> items, string infoTextBottom,
                                          Visibility visibilityYesBtn, Visibility visibilityNoBtn, Visibility visibilityOkBtn, WPFMessageBoxImage image)
        {
            ImportResultViewData vm = new ImportResultViewData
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
    }
}
