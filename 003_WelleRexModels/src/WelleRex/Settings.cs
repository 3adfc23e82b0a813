/*
 * Loads four per-instance values from appSettings in the constructor, holds them in fields that
 * callers change through the properties, and writes them back to the executable's config file only
 * when Save is called. Language and CardReaderDebug are static and read appSettings on every get;
 * setting Language writes to the file at once. Each write ends with RefreshSection, so later reads
 * through ConfigurationManager see the stored values.
 */
using System.Configuration;
using System;

namespace WelleRex
{
    public class Settings
    {
        #region Static
        const string TIME_MODEL_KEY_NAME = "TimeModel";
        const string RAPPORT_TIME_KEY_NAME = "RapportTime";
        const string SELECTED_USER_KEY_NAME = "SelectedUser";
        const string SHOW_IMPORT_DB_DATA_KEY_NAME = "ShowImportDbData";
        /// <summary>
        /// The value is parsed as a number first, so "1" gives true and "0" false; a missing key
        /// gives 0, hence false, while text such as "true" throws FormatException.
        /// </summary>
        public static bool CardReaderDebug
        {
            get { return Convert.ToBoolean(Convert.ToInt16(ConfigurationManager.AppSettings["CardReaderDebug"])); }
        }

        const string LANGUAGE_KEY_NAME = "Language";

        #endregion

        #region member        
        private int _timeModel;
        private int _rapportTime;
        private int _selectedUser;
        private bool _showImportDbData = false;
        #endregion

        #region Property
        public int TimeModel
        {
            get { return _timeModel; }
            set { if (_timeModel == value) return;_timeModel = value; }
        }

        public int RapportTime
        {
            get { return _rapportTime; }
            set { if (_rapportTime == value) return;this._rapportTime = value; }
        }

        public int SelectedUserID
        {
            get { return _selectedUser; }
            set { if (_selectedUser == value) return;this._selectedUser = value; }
        }
        public bool ShowImportDbData
        {
            get { return _showImportDbData; }
            set { if (_showImportDbData == value) return;this._showImportDbData = value; }
        }

        public static int Language
        {
            get
            {
                // A missing key gives 0; a value outside the Int16 range throws OverflowException.
                return Convert.ToInt16(ConfigurationManager.AppSettings[LANGUAGE_KEY_NAME]);
            }
            set
            {
                // Written at once into the exe config, like Save() does for the other keys.
                System.Configuration.Configuration ConfigFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                // The key must already exist in the file, since the indexer returns null for an
                // unknown key.
                ConfigFile.AppSettings.Settings[LANGUAGE_KEY_NAME].Value = value.ToString();
                ConfigFile.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection("appSettings");
            }
        }
        #endregion

        public Settings()
        {
            // Missing keys read as 0 or false; the ints are parsed as Int16, so a stored 40000
            // throws OverflowException.
            this._timeModel = Convert.ToInt16(ConfigurationManager.AppSettings[TIME_MODEL_KEY_NAME]);
            this._rapportTime = Convert.ToInt16(ConfigurationManager.AppSettings[RAPPORT_TIME_KEY_NAME]);
            this._selectedUser = Convert.ToInt16(ConfigurationManager.AppSettings[SELECTED_USER_KEY_NAME]);
            this._showImportDbData = Convert.ToBoolean(ConfigurationManager.AppSettings[SHOW_IMPORT_DB_DATA_KEY_NAME]);
        }

        public void Save()
        {
            System.Configuration.Configuration ConfigFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Save writes all four keys, each of which must already exist in the file.
            ConfigFile.AppSettings.Settings[RAPPORT_TIME_KEY_NAME].Value = this.RapportTime.ToString();
            ConfigFile.AppSettings.Settings[TIME_MODEL_KEY_NAME].Value = this.TimeModel.ToString();
            ConfigFile.AppSettings.Settings[SELECTED_USER_KEY_NAME].Value = this.SelectedUserID.ToString();
            ConfigFile.AppSettings.Settings[SHOW_IMPORT_DB_DATA_KEY_NAME].Value = Convert.ToString(this.ShowImportDbData);
            ConfigFile.Save(ConfigurationSaveMode.Modified);
            // Drops the cached section so a Settings created afterwards reads the saved values.
            ConfigurationManager.RefreshSection("appSettings");
        }


    }
}
