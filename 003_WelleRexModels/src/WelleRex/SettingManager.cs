/*
 * Holds the program's settings as a string dictionary backed by a JSON file, with one shared
 * static instance. The Settings getter loads the file on first use, and when the file is missing
 * it first writes defaults through Initialize. After that, reads and changes act on the cached
 * dictionary until SaveSettings writes it back whole. UpdateSettings adds keys that older files
 * lack, without touching existing values.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;
using WelleRex.Models;

namespace WelleRex
{
    public class SettingManager: Base
    {
        #region statische Felder und Properties

        private static readonly object objLock = new object();
        private static readonly SettingManager instance = new SettingManager();

        public static SettingManager Instance
        {
            get { return instance; }
        }
        #endregion

        private Dictionary<string, string> _settings;

        private readonly string _path = string.Empty;

        private SettingManager()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // The IsPro flag from Base picks the Pro or Driver data folder, as RegistryHelper
            // does.
            if (IsPro) 
            {
                path += "\\TachiFox\\TachiFox-Pro\\Data\\";
            }
            else
            {
                path += "\\TachiFox\\TachiFox-Driver\\Data\\";
            }

            _path = path + "\\settings";
        }

        public Dictionary<string, string> Settings 
        {
            get
            {
                // Initialize fills _settings before it calls SaveSettings, so the Settings getter
                // used inside SaveSettings returns that dictionary instead of calling Initialize
                // again. The defaults are then read back from the file.
                if (_settings == null)
                {
                    if (!File.Exists(_path))
                    {
                        Initialize();
                    }
                    _settings = LoadSettings();
                }
                return _settings;
            }
            // Replacing the dictionary does not write the file, so SaveSettings has to follow.
            set { _settings = value; }
        }

        private void Initialize()
        {
            _settings = new Dictionary<string, string>();

            _settings.Add("Language", "1");
            _settings.Add("TimeModel", "1");
            _settings.Add("SelectedUser", "-2");
            _settings.Add("RapportTime", "1");
            _settings.Add("CardReaderDebug", "0");
            _settings.Add("ShowImportDbData", "false");
            _settings.Add("FullTimeWorkHours", "9.6");
            _settings.Add("ClientSettingsProvider.ServiceUri", "1");
            _settings.Add("DriverCardExpiryWarning", "30");
            _settings.Add("DriverCardReadoutWarning", "7");
            _settings.Add("TachographDownloadWarning", "14");
            SaveSettings();
        }

        private Dictionary<string, string> LoadSettings()
        {
            Dictionary<string, string> settings = new Dictionary<string, string>();

            lock (objLock)
            {
                // Disposing the reader also closes this file stream.
                FileStream fs = new FileStream(_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                using (StreamReader sr = new StreamReader(fs))
                {
                  settings = JsonConvert.DeserializeObject<Dictionary<string, string>>(sr.ReadToEnd());
                }
            }
            return settings;
        }
        
        public void UpdateSettings()
        {
            // Each missing key is added with its default and saved straight away. Keys already
            // present keep their values, so repeated calls change nothing.
            if (!Settings.ContainsKey("LogLevel"))
            {
                Settings.Add("LogLevel", "Trace");
                SaveSettings();
            }
            if (!Settings.ContainsKey("CompanyCardExpiryWarning"))
            {
                Settings.Add("CompanyCardExpiryWarning", "30");
                SaveSettings();
            }            
            if (!Settings.ContainsKey("CompanyCardReadoutWarning"))
            {
                Settings.Add("CompanyCardReadoutWarning", "7");
                SaveSettings();
            }
        }

        public bool SaveSettings()
        {
            lock (objLock)
            {
                // Serializes through the Settings property, which loads or creates the file first
                // if nothing is cached yet.
                File.WriteAllText(_path, JsonConvert.SerializeObject(Settings, Newtonsoft.Json.Formatting.None));
            }
            return true;
        }
    }
}
