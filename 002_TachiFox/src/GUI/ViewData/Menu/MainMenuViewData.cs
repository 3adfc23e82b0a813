/*
 * Builds the three main menu lists: valid users, time models and time types. Each property read
 * builds a fresh collection and marks as selected the item whose parameter matches the value
 * stored in a new Settings instance. Because nothing is cached, every read reflects the current
 * settings and users, and every read returns a different collection instance.
 */
using System;
using System.Collections.ObjectModel;
using WelleRex;
using WelleRex.Models;
using TachiFox.Commons;

namespace TachiFox.GUI.ViewData.Menu
{
    /// <summary>
    /// The MainMenuViewData class
    /// </summary>
    public class MainMenuViewData : BaseViewData
    {
        #region Properties

        public ObservableCollection<UserMenuItem> UserMenuItems
        {
            get
            {
                // Reloads the users on each read and returns null when the user load returns null.
                return LoadUserMenuItems();
            }
        }

        public ObservableCollection<TimeModelMenuItem> TimeMenuMenuItems
        {
            get
            {
                return CreateTimeMenuMenuItems();
            }
        }

        public ObservableCollection<TimeTypeMenuItem> TimeTypeMenuItems
        {
            get
            {
                return CreateTimeTypeMenuItems();
            }
        }

        #endregion

        #region Methods
        private static ObservableCollection<TimeTypeMenuItem> CreateTimeTypeMenuItems()
        {
            Settings settings = new Settings();
            // The parameters "1" and "2" mirror the RapportTime values checked in the switch
            // below.
            var menuItem1 = new TimeTypeMenuItem(Properties.Resources.TimeType_UTC, "1");
            var menuItem2 = new TimeTypeMenuItem(Properties.Resources.TimeType_Local, "2");

            // Only 1 and 2 select an item. Any other stored value, such as 0, leaves both items
            // unselected.
            switch (settings.RapportTime)
            {
                case 1:
                    menuItem1.IsSelected = true;
                    break;
                case 2:
                    menuItem2.IsSelected = true;
                    break;
                default:
                    break;
            }

            var coll = new ObservableCollection<TimeTypeMenuItem>();
            coll.Add(menuItem1);
            coll.Add(menuItem2);
            return coll;
        }

        private static ObservableCollection<TimeModelMenuItem> CreateTimeMenuMenuItems()
        {
            Settings settings = new Settings();
            // The parameters "1" to "3" line up with the TimeModel values 1 to 3 that the switch
            // below compares against.
            var menuItem1 = new TimeModelMenuItem(Properties.Resources.TimeModel_Type_ARV2011, "1");
            var menuItem2 = new TimeModelMenuItem(Properties.Resources.TimeModel_Type_EU2006, "2");
            var menuItem3 = new TimeModelMenuItem(Properties.Resources.TimeModel_Type_ARV1995, "3");

            switch (settings.TimeModel)
            {
                case 1:
                    menuItem1.IsSelected = true;
                    break;
                case 2:
                    menuItem2.IsSelected = true;
                    break;
                case 3:
                    menuItem3.IsSelected = true;
                    break;
                default:
                    break;
            }

            var coll = new ObservableCollection<TimeModelMenuItem>() {menuItem1, menuItem2, menuItem3};
            return coll;
        }

        private static ObservableCollection<UserMenuItem> LoadUserMenuItems()
        {
            Settings settings = new Settings();
            var allUsersColl = User.LoadCollection();
            // A null load is passed on as null rather than as an empty collection, so binders must
            // handle null.
            if (allUsersColl == null)
            {
                return null;
            }
            var result = new ObservableCollection<UserMenuItem>();
            foreach (User user in allUsersColl)
            {
                // Invalid users get no menu entry at all.
                if (!user.IsValid)
                {
                    continue;
                }

                // The user ID, as a string, becomes the command parameter that click handlers
                // receive.
                UserMenuItem userMenuItems = new UserMenuItem(user.CompleteName, Convert.ToString(user.ID));

                // The entry whose ID equals the stored SelectedUserID is marked as selected. If
                // none matches, nothing is selected.
                if (user.ID == settings.SelectedUserID)
                {
                    userMenuItems.IsSelected = true;
                }
                result.Add(userMenuItems);
            }

            return result;
        }
        #endregion
    }
}
