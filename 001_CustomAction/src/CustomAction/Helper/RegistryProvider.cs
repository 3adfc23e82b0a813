/*
 * Static helpers that test for, create and delete subkeys of HKEY_LOCAL_MACHINE given as relative
 * paths, and that read, write and delete their string values. Each method rejects null or empty
 * string arguments with ArgumentNullException, opens the key in a using block so the handle is
 * released before returning, and rethrows registry exceptions unchanged. HasHKLMSubKeyEntryValue
 * works through GetValueFromHKLMSubKeyEntry.
 */
using System;
using Microsoft.Win32;


namespace CustomAction.Helper {
	public class RegistryProvider {
		/// <summary>
		/// This array can list the private constants declared below because constant values are
		/// fixed at compile time, not by declaration order.
		/// </summary>
		public static readonly String[] REG_HKLM_SUBKEY_VALUES = { REG_HKLM_SUBKEY_VALUE_NAME_INSTALLATIONNUMBER, REG_HKLM_SUBKEY_VALUE_NAME_PROGRAM, REG_HKLM_SUBKEY_VALUE_NAME_NEXTCOMM, REG_HKLM_SUBKEY_VALUE_NAME_LASTCOMM, REG_HKLM_SUBKEY_VALUE_NAME_MAC };
		public const String REG_HKLM_DEFAULT_SUBKEY = "SOFTWARE\\Solmenia\\TachiFox\\Driver";
		/// <summary>
		/// This key is nested under the default subkey, so deleting that tree also removes it.
		/// </summary>
		public const string INI_SIGN_REG_SUBKEY = REG_HKLM_DEFAULT_SUBKEY + @"\Signature";
		private const String REG_HKLM_SUBKEY_VALUE_NAME_INSTALLATIONNUMBER = "InstNumber";
		private const String REG_HKLM_SUBKEY_VALUE_NAME_PROGRAM = "Program";
		private const String REG_HKLM_SUBKEY_VALUE_NAME_NEXTCOMM = "NextComm";
		private const String REG_HKLM_SUBKEY_VALUE_NAME_LASTCOMM = "ExpireDate";
		private const String REG_HKLM_SUBKEY_VALUE_NAME_MAC = "MAC";

		/// <summary>
		/// A missing subkey, a missing value or a non-string kind such as DWORD all make
		/// GetValueFromHKLMSubKeyEntry return null, so each case gives false.
		/// </summary>
		public static Boolean HasHKLMSubKeyEntryValue(string subKey, string name) {
			if(String.IsNullOrEmpty(subKey)) {
				throw new ArgumentNullException("subKey", new System.Exception("RegistryProvider.HasHKLMSubKeyEntryValue"));
			}
			if(String.IsNullOrEmpty(name)) {
				throw new ArgumentNullException("name", new System.Exception("RegistryProvider.HasHKLMSubKeyEntryValue"));
			}
			try {
				return RegistryProvider.GetValueFromHKLMSubKeyEntry(subKey, name) != null;
			}catch(Exception e) {
				throw;
			}
        }

        /// <summary>
        /// The key is opened read-only just to test that it exists, and the handle is disposed
        /// before returning.
        /// </summary>
        public static Boolean IsHKLMSubKeyEntry(string subKey) {
            if (String.IsNullOrEmpty(subKey))
            {
                throw new ArgumentNullException("subKey", new System.Exception("RegistryProvider.IsHKLMSubKeyEntry"));
            }
            try {
                using (var subkeyEntry = Registry.LocalMachine.OpenSubKey(subKey))
                {
                    if (subkeyEntry == null) return false;
                }
                return true;
            } catch(Exception e) {
                throw;
            }
		}

		/// <summary>
		/// CreateSubKey also creates missing parent keys and just opens a key that already exists,
		/// so repeating the call changes nothing; the returned handle is disposed at once.
		/// </summary>
		public static void CreateHKLMSubKeyEntry(string subKey) {
			if(String.IsNullOrEmpty(subKey)) {
				throw new ArgumentNullException("subKey", new System.Exception("RegistryProvider.CreateHKLMSubKeyEntry"));
			}
			try {
				using (Registry.LocalMachine.CreateSubKey(subKey)) {
				}
			}catch(Exception e) {
				throw;
			}
		}

		/// <summary>
		/// Removes the key with all its child keys and values; with this overload a missing key
		/// raises ArgumentException, which reaches the caller.
		/// </summary>
		public static void RemoveHKLMSubKeyEntry(string subKey) {
			if(String.IsNullOrEmpty(subKey)) {
				throw new ArgumentNullException("subKey", new System.Exception("RegistryProvider.RemoveHKLMSubKeyEntry"));
			}
			try {
				Registry.LocalMachine.DeleteSubKeyTree(subKey);
			}catch(Exception e) {
				throw;
			}
		}

		/// <summary>
		/// Expects the subkey to exist already, for example from CreateHKLMSubKeyEntry, and opens
		/// it writable for SetValue; an empty value can't be stored because it is rejected above.
		/// </summary>
		public static void SetValueToHKLMSubKeyEntry(string subKey, string name, string value, RegistryValueKind valueKind) {
			if(String.IsNullOrEmpty(subKey)) {
				throw new ArgumentNullException("subKey", new System.Exception("RegistryProvider.SetValueToHKLMSubKeyEntry"));
			}
			if(String.IsNullOrEmpty(name)) {
				throw new ArgumentNullException("name", new System.Exception("RegistryProvider.SetValueToHKLMSubKeyEntry"));
			}
			if(String.IsNullOrEmpty(value)) {
				throw new ArgumentNullException("value", new System.Exception("RegistryProvider.SetValueToHKLMSubKeyEntry"));
			}
			try {
				using (var subkeyEntry = Registry.LocalMachine.OpenSubKey(subKey, true)) {
					subkeyEntry.SetValue(name, value, valueKind);
				}
			}catch(Exception e) {
				throw;
			}
		}

		public static String GetValueFromHKLMSubKeyEntry(string subKey, string subKeyValueName) {
			if(String.IsNullOrEmpty(subKey)) {
				throw new ArgumentNullException("subKey", new System.Exception("RegistryProvider.GetValueFromHKLMSubKeyEntry"));
			}
			if(String.IsNullOrEmpty(subKeyValueName)) {
				throw new ArgumentNullException("subKeyValueName", new System.Exception("RegistryProvider.GetValueFromHKLMSubKeyEntry"));
			}
			try {
				using (var subkeyEntry = Registry.LocalMachine.OpenSubKey(subKey)) {
					// The as cast turns a non-string value into null: a DWORD 5 comes back as
					// null, not "5".
					return subkeyEntry == null ? null : subkeyEntry.GetValue(subKeyValueName) as String;
				}
			}catch(Exception e) {
				throw;
			}
		}

		public static Boolean RemoveValueFromHKLMSubKeyEntry(string subKey, string subKeyValueName) {
			if(String.IsNullOrEmpty(subKey)) {
				throw new ArgumentNullException("subKey", new System.Exception("RegistryProvider.RemoveValueFromHKLMSubKeyEntry"));
			}
			if(String.IsNullOrEmpty(subKeyValueName)) {
				throw new ArgumentNullException("subKeyValueName", new System.Exception("RegistryProvider.RemoveValueFromHKLMSubKeyEntry"));
			}
			try {
				// ReadWriteSubTree gives DeleteValue write access; false means only that the
				// subkey is missing, since a missing value makes DeleteValue throw
				// ArgumentException.
				using (var subkeyEntry = Registry.LocalMachine.OpenSubKey(subKey, RegistryKeyPermissionCheck.ReadWriteSubTree)) {
					if (subkeyEntry == null) return false;

					subkeyEntry.DeleteValue(subKeyValueName);
					return true;
				}
			}catch(Exception e) {
				throw;
			}
		}
	}
}
