/*
 * Static helpers with registry-style names. Existence checks, value reads and value writes go
 * through RegistryHelper's JSON file. Creating a subkey uses HKEY_LOCAL_MACHINE, while deleting a
 * subkey, searching and deleting a value use HKEY_CURRENT_USER. All methods but IsHKLMSubKeyEntry
 * first reject missing arguments with an ArgumentNullException whose inner exception names the
 * method, and they rethrow other errors unchanged. In the file-backed calls a subkey containing
 * "Signatur" turns a value name like "Code" into "sigCode", matching the sig-prefixed keys
 * RegistryHelper creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using NLog;

namespace WelleRex
{
    public class RegistryProvider
    {
        static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Liefert <i>true</i>, wenn ein gegebener Registry-Eintrag vorhanden ist, ansonsten <i>false</i>.
        /// </summary>
        /// <param name="subKey">Der Registry-Unterschluessel, der den Registry-Eintrag enthaelt</param>
        /// <param name="name">Der Wert-Name des gegebenen Registry-Unterschluessels</param>
        /// <returns><i>true</i>, wenn ein gegebener Registry-Eintrag vorhanden ist, ansonsten <i>false</i></returns>
        public static bool HasHKLMSubKeyEntryValue(string subKey, string name)
        {
            if (string.IsNullOrEmpty(subKey))
            {
                throw new ArgumentNullException("subKey", new Exception("RegistryProvider.HasHKLMSubKeyEntryValue"));
            }
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name", new Exception("RegistryProvider.HasHKLMSubKeyEntryValue"));
            }

            try
            {
                // Returns true only when the stored value is non-empty. As a side effect, the read
                // adds an unknown name to the file with an empty value.
                return !String.IsNullOrEmpty(GetValueFromHKLMSubKeyEntry(subKey, name));
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Liefert <i>true</i>, wenn ein gegebener Registry-Eintrag vorhanden ist, ansonsten <i>false</i>.
        /// </summary>
        /// <param name="subKey">Der Registry-Unterschluessel, der ueberprueft werden soll.</param>
        /// <returns><i>true</i>, wenn ein gegebener Registry-Eintrag vorhanden ist, ansonsten <i>false</i>.</returns>
        public static bool IsHKLMSubKeyEntry(string subKey)
        {
            return true;
        }

        /// <summary>
        /// Der gegebene Unterschluessel in der <i>HKEY_LOCAL_MACHINE</i>-Registry wird angelegt,
        /// sofern er noch nicht existiert.
        /// </summary>
        /// <param name="subKey">Der zu erstellende Registry-Unterschluessel</param>
        public static void CreateHKLMSubKeyEntry(string subKey)
        {
            if (string.IsNullOrEmpty(subKey))
            {
                throw new ArgumentNullException("subKey", new Exception("RegistryProvider.CreateHKLMSubKeyEntry"));
            }
            try
            {
                // CreateSubKey opens the key if it already exists, so repeated calls add nothing.
                // The returned key is disposed at once, since only the side effect matters.
                using (Registry.LocalMachine.CreateSubKey(subKey))
                {
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Der gegebene Unterschluessel in der <i>HKEY_CURRENT_USER</i>-Registry wird geloescht,
        /// sofern er existiert.
        /// </summary>
        /// <param name="subKey">Der zu loeschende Registry-Unterschluessel.</param>
        public static void RemoveHKLMSubKeyEntry(string subKey)
        {
            if (string.IsNullOrEmpty(subKey))
            {
                throw new ArgumentNullException("subKey", new Exception("RegistryProvider.RemoveHKLMSubKeyEntry"));
            }

            try
            {
                // With false, DeleteSubKeyTree does not throw when the subkey is missing. The key
                // and every key below it are removed from the current user's hive.
                Registry.CurrentUser.DeleteSubKeyTree(subKey, false);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Der Wert eines Wert-Names wird des  gegebenen Registry-Unterschluessels wird gesetzt.
        /// </summary>
        /// <param name="subKey">Der Registry-Unterschluessel</param>
        /// <param name="name">Der Wert-Name des gegebenen Registry-Unterschluessels</param>
        /// <param name="value">Der zu setzende Wert</param>
        /// <param name="valueKind">Gibt den Datentyp zum Speichern in der Registry an.</param>
        public static void SetValueToHKLMSubKeyEntry(string subKey, string name, string value, RegistryValueKind valueKind)
        {
            if (string.IsNullOrEmpty(subKey))
            {
                throw new ArgumentNullException("subKey", new Exception("RegistryProvider.SetValueToHKLMSubKeyEntry"));
            }
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name", new Exception("RegistryProvider.SetValueToHKLMSubKeyEntry"));
            }
            // An empty value is rejected, so this method cannot blank a setting.
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException("value", new Exception("RegistryProvider.SetValueToHKLMSubKeyEntry"));
            }

            try
            {
                if (subKey.Contains("Signatur"))
                {
                    // The prefix is applied before the lookup, so with a subkey containing
                    // "Signatur" and name "Code" the entry "sigCode" is written.
                    name = "sig" + name;
                }

                Dictionary<string, string> settings = RegistryHelper.Instance.LoadSettings();

                // Only names already in the file are updated, and an unknown name is dropped
                // without error, whereas GetValueFromHKLMSubKeyEntry adds unknown names. Each call
                // reloads and rewrites the whole file.
                if (settings.ContainsKey(name))
                {
                    settings[name] = value;
                    RegistryHelper.Instance.SaveSettings(settings);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Liefert den Wert eines Wert-Namens eines gegebenen Registry-Unterschluessels.
        /// </summary>
        /// <param name="subKey">Der Registry-Unterschluessel, der den Registry-Eintrag enthaelt.</param>
        /// <param name="subKeyValueName">Der Wert-Name des gegebenen Registry-Unterschluessels</param>
        /// <returns>Der Wert eines Wert-Namens eines gegebenen Registry-Unterschluessels.</returns>
        public static string GetValueFromHKLMSubKeyEntry(string subKey, string subKeyValueName)
        {
            if (string.IsNullOrEmpty(subKey))
            {
                throw new ArgumentNullException("subKey", new Exception("RegistryProvider.GetValueFromHKLMSubKeyEntry"));
            }
            if (string.IsNullOrEmpty(subKeyValueName))
            {
                throw new ArgumentNullException("subKeyValueName", new Exception("RegistryProvider.GetValueFromHKLMSubKeyEntry"));
            }

            Dictionary<string, string> settings;

            try
            {
                settings = RegistryHelper.Instance.LoadSettings();
              

                if (subKey.Contains("Signatur"))
                {
                    subKeyValueName = "sig" + subKeyValueName;
                }
                // A name not yet stored is added with an empty value and saved. Reads of unknown
                // names therefore return "" instead of throwing, and the key exists for later
                // writes through SetValueToHKLMSubKeyEntry.
                if (!settings.ContainsKey(subKeyValueName))
                {
                    settings.Add(subKeyValueName, string.Empty);
                    RegistryHelper.Instance.SaveSettings(settings);
                }

                string value = settings[subKeyValueName];
                return value;
            }
            catch (Exception)
            {
                throw;
            }
        }

        //CurrentUser
        public static string SearchValueFromHKLMSubKeyEntry(string subKey, string searchedSubKey, string subKeyValueName)
        {
            if (string.IsNullOrEmpty(subKey))
            {
                throw new ArgumentNullException("subKey", new Exception("RegistryProvider.SearchValueFromHKLMSubKeyEntry"));
            }
            if (string.IsNullOrEmpty(searchedSubKey))
            {
                throw new ArgumentNullException("searchedSubKey", new Exception("RegistryProvider.SearchValueFromHKLMSubKeyEntry"));
            }
            // Only null is rejected here, and an empty name reads the key's default value.
            if (subKeyValueName == null)
            {
                throw new ArgumentNullException("subKeyValueName", new Exception("RegistryProvider.SearchValueFromHKLMSubKeyEntry"));
            }

            string value = null;

            try
            {
                // Searches depth-first below HKEY_CURRENT_USER. A key whose full name ends with
                // searchedSubKey supplies its value, and then its children are searched. If a
                // direct child is named exactly searchedSubKey, only that child is followed;
                // otherwise every child is. Later matches replace earlier ones, so the last one
                // found wins, and with no match the result is null. For example, subKey
                // "Software\\A" with children "B" and "C" and searchedSubKey "B" reads
                // "Software\\A\\B" and skips "C".
                using (RegistryKey subKeyRegistryKey = Registry.CurrentUser.OpenSubKey(subKey))
                {
                    if (subKeyRegistryKey != null)
                    {
                        // EndsWith compares against the full key name, so "B" also matches a key
                        // named "AB".
                        if (subKeyRegistryKey.Name.EndsWith(searchedSubKey))
                        {
                            value = subKeyRegistryKey.GetValue(subKeyValueName) as string;
                        };

                        //keys therein
                        if (subKeyRegistryKey.SubKeyCount > 0)
                        {
                            string root = subKeyRegistryKey.Name;
                            // Child paths are rebuilt relative to the hive because OpenSubKey
                            // takes a path without the hive name.
                            string rootKey = root.Replace(@"HKEY_CURRENT_USER\", "");

                            string[] workspaceName = subKeyRegistryKey.GetSubKeyNames();

                            if (workspaceName != null && workspaceName.Length > 0)
                            {
                                string[] tmp = workspaceName.Where(x => x == searchedSubKey).ToArray();

                                if (tmp != null && tmp.Length > 0)
                                    workspaceName = tmp;

                                string s = String.Empty;

                                foreach (string Key in workspaceName)
                                {
                                    s = rootKey + "\\" + Key;
                                    logger.Trace("Suchen in {0}", s);
                                    string v = SearchValueFromHKLMSubKeyEntry(s, searchedSubKey, subKeyValueName);

                                    // A null from a child keeps the value found so far, and a
                                    // non-null one replaces it.
                                    if (v != null)
                                    {
                                        value = v;
                                        logger.Trace("Gefunden in {0}; Value: {1}", s, value);
                                    }
                                }
                            }
                        }
                    }
                }
                return value;
            }
            catch (Exception ex) 
            {
                // Because of the recursion, one failure is logged once for each level it passes
                // through on the way to the caller.
                logger.Error(ex);
                throw; 
            }
        }

        /// <summary>
        /// Entfernt den Wert eines Wert-Namens des gegebenen Registry-Unterschluessels.
        /// </summary>
        /// <param name="subKey">Der Registry-Unterschluessel, der den Registry-Eintrag enthaelt</param>
        /// <param name="subKeyValueName">Der Wert-Name des gegebenen Registry-Unterschluessels</param>
        /// <returns><i>true</i>, wenn der Eintrag geloescht wurde, ansonsten <i>false</i></returns>
        public static bool RemoveValueFromHKLMSubKeyEntry(string subKey, string subKeyValueName)
        {
            if (string.IsNullOrEmpty(subKey))
            {
                throw new ArgumentNullException("subKey", new Exception("RegistryProvider.RemoveValueFromHKLMSubKeyEntry"));
            }
            if (string.IsNullOrEmpty(subKeyValueName))
            {
                throw new ArgumentNullException("subKeyValueName", new Exception("RegistryProvider.RemoveValueFromHKLMSubKeyEntry"));
            }

            try
            {
                // The key is opened writable, as DeleteValue requires. A missing key gives false,
                // but a missing value makes DeleteValue throw an ArgumentException instead of
                // returning false.
                using (RegistryKey subKeyRegistryKey = Registry.CurrentUser.OpenSubKey(subKey, true))
                {
                    if (subKeyRegistryKey == null)
                    {
                        return false;
                    }

                    subKeyRegistryKey.DeleteValue(subKeyValueName);
                    return true;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
