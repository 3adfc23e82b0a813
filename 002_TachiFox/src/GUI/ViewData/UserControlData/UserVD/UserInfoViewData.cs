/*
 * Decides whether a driver read from a card may be taken over, and saves or updates that driver.
 * ProcessUser reads the user storage path from the registry and loads the ini file there to get
 * the user limit. It then handles either a new user or a known user with a new card, and returns
 * false whenever the user is turned away. The text and list properties are plain data for the
 * view.
 */
using System.Collections.Generic;
using System.Windows;
using NLog;
using TachiFox.GUI.ViewData.UserControlData.CardVD;
using WelleRex;
using TachiFox.Properties;
using WelleRex.Models;
using WelleRex.Models.INI;
using WPFControls;
using TachiFox.Commons;
using Settings = WelleRex.Settings;

namespace TachiFox.GUI.ViewData.UserControlData.UserVD
{
    public class UserInfoViewData : WorkspaceViewData
    {
        #region Fields
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        #endregion

        #region Properties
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

        public List<ListItem> ListItems
        {
            get;
            set;
        }
        #endregion

        #region Methods
        public static bool ProcessUser(User user)
        {
            string storagePath = RegistryProvider.GetValueFromHKLMSubKeyEntry("SOFTWARE\\Solmenia\\TachiFox\\Driver", "UserStoragePath");
            // The ini file is expected directly inside the registered storage folder.
            string iniFile = storagePath + @"\" + Ini.FileName;
            string iniSignatureFile = storagePath + @"\" + IniSignature.FileName;
            Settings settings = new Settings();
            Ini iniFileReader = Ini.ReadFromFile(iniFile);

            // A new user is refused outright when the stored count has already reached the ini
            // file's MaxUser. For example, 3 stored users with a limit of 3 gives false, and so
            // does any limit of 0 or less. Below the limit, the single-user or multi-user prompt
            // can still refuse the user with Cancel. Only a user who passes every check is saved.
            if (user.IsNewUser)
            {
                logger.Info("Neuer Benutzer: {0}", user.CompleteName);
                int numberOfUsers = User.NumberOfStoredUser;
                int maxNumber = iniFileReader.Installation.MaxUser;

                if (numberOfUsers >= maxNumber)
                {
                    ShowMaxUserInfo(numberOfUsers, maxNumber);

                    return false;
                }
                else if (maxNumber == 1)
                {
                    if (ShowNewSingleUserInfo(user) == WPFMessageBoxResult.Cancel)
                    {
                        logger.Info("Neuen Benutzer {0} nicht einlesen.", user.CompleteName);

                        return false;
                    }
                }
                else if (maxNumber > 1)
                {
                    if (ShowNewMultiUserInfo(user, numberOfUsers, maxNumber) == WPFMessageBoxResult.Cancel)
                    {
                        logger.Info("Neuen Benutzer {0} nicht einlesen. ", user.CompleteName);

                        return false;
                    }
                }

                user.Save();
            }
            else if (user.HasNewCard)
            {
                logger.Info("Neue Karte: {0}", user.CardNumber);
                // The comparison user pairs the stored card number with the current name, birth
                // date and language.
                User storedUserFromlDb = User.CreateUser(User.GetStoredCardNumber(user), user.LastName, user.FirstName, user.DateOfBirth, user.Language);
                // The stored record is updated only on Yes; any other answer refuses the new card.
                if (ShowNewCardInfo(user, storedUserFromlDb) == WPFMessageBoxResult.Yes)
                {
                    user.Update();
                    logger.Info("Neue Karte in DB aktualisiert: {0}", user.CardNumber);
                }
                else
                {
                    logger.Warn("Neue Karte nicht verwenden: {0}", user.CardNumber);
                    return false;
                }
            }
            // A known user with an unchanged card passes without any prompt.
            return true;
        }
        #endregion
    }
}
