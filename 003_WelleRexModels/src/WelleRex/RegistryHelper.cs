/*
 * Keeps the values that RegistryProvider reads and writes as a flat string-to-string dictionary in
 * a JSON file, with one shared static instance. The Base flag IsPro picks a Pro or Driver folder
 * under the common application data folder. LoadSettings writes a default key set when the file is
 * missing and otherwise deserializes the file, while SaveSettings rewrites the whole file. File
 * reads and writes take the same static lock.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;
using WelleRex.Models;

namespace WelleRex
{
    public class RegistryHelper: Base
    {
        #region statische Felder und Properties

        private static readonly object objLock = new object();
        private static readonly RegistryHelper instance = new RegistryHelper();

        public static RegistryHelper Instance
        {
            get { return instance; }
        }

        #endregion

        private string _path = string.Empty;

        private RegistryHelper()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            path += IsPro ? "\\TachiFox\\TachiFox-Pro\\Data\\" : "\\TachiFox\\TachiFox-Driver\\Data\\";
            _path = path + "\\reglist";
        }

        public Dictionary<string, string> LoadSettings()
        {
            Dictionary<string, string> settings = new Dictionary<string, string>();

            // With no file, every expected key is written once, mostly empty, so later lookups by
            // name find an entry. Only the default user path gets a value, again chosen by IsPro.
            if (!File.Exists(_path))
            {
                if (IsPro)
                {
                    settings.Add(REG_HKLM_SUBKEY_VALUE_NAME_DEFAULT_USERPATH, "C:\\ProgramData\\TachiFox\\TachiFox-Pro");
                }
                else
                {
                    settings.Add(REG_HKLM_SUBKEY_VALUE_NAME_DEFAULT_USERPATH, "C:\\ProgramData\\TachiFox\\TachiFox-Driver");
                }
                settings.Add("ExpireDate", string.Empty);
                settings.Add("InstNumber", string.Empty);
                settings.Add("MAC", string.Empty);
                settings.Add("NextComm", string.Empty);
                settings.Add("Program", string.Empty);
                settings.Add(REG_HKLM_SUBKEY_VALUE_NAME_PROGPATH, string.Empty);
                settings.Add(REG_HKLM_SUBKEY_VALUE_NAME_USERPATH, string.Empty);
                settings.Add(REG_HKLM_SUBKEY_VALUE_NAME_VERSION, string.Empty);
                settings.Add("sigCode", string.Empty);
                settings.Add("sigCreator", string.Empty);
                settings.Add("sigCryptDateTime", string.Empty);
                settings.Add("sigFileDateTime", string.Empty);
                settings.Add("sigProgram", string.Empty);
                settings.Add("sigVersion", string.Empty);
                SaveSettings(settings);
            }
            else
            {
                lock (objLock)
                {
                    // ReadWrite sharing lets the file be opened while another handle writes it.
                    // Disposing the reader also closes this stream.
                    FileStream fs = new FileStream(_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                    using (StreamReader sr = new StreamReader(fs))
                    {
                        settings = JsonConvert.DeserializeObject<Dictionary<string, string>>(sr.ReadToEnd());
                    }
                }
            }

            return settings;
        }

        /// <summary>
        /// Overwrites the file with the full dictionary, and either returns true or throws.
        /// </summary>
        public bool SaveSettings(Dictionary<string, string> settings)
        {
            lock (objLock)
            {
                File.WriteAllText(_path, JsonConvert.SerializeObject(settings, Newtonsoft.Json.Formatting.None));
            }
            return true;
        }
    }
}
