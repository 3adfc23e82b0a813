/*
 * Abstract base for model objects that supplies shared enums, constants and date formatting
 * helpers, plus data binding support through IDataErrorInfo and INotifyPropertyChanged. Validation
 * flows from the indexer to the virtual GetValidationError, so a subclass only overrides that one
 * method to report per-property errors. Change notification goes through OnPropertyChanged, which
 * first checks the property name in Debug builds and then raises PropertyChanged. The program
 * language is read from SettingManager settings on every access.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WelleRex.Models.Directory;
using System.Globalization;

namespace WelleRex.Models
{
    public abstract class Base : IDataErrorInfo, INotifyPropertyChanged
    {
        public enum Language
        {
            DE = 1,
            FR = 2
        }

        #region REGISTRY

        public const string REG_HKLM_SUBKEY_VALUE_NAME_PROGPATH = "ProgramPath";
        public const string REG_HKLM_SUBKEY_VALUE_NAME_USERPATH = "UserStoragePath";
        public const string REG_HKLM_SUBKEY_VALUE_NAME_BACKUPPATH = "UserBackupPath";
        public const string REG_HKLM_SUBKEY_VALUE_NAME_DEFAULT_USERPATH = "DefaultUserStoragePath";
        public const string REG_HKLM_SUBKEY_VALUE_NAME_VERSION = "Version";

        #endregion

        public enum ActivityStatus
        {
            Ruhe = 0,
            Bereitschaft = 1,
            Arbeit = 2,
            Lenken = 3,
            // Beginn einer Lenkzeit, vom 26-Wochen-Schnitt (Data26Week) als Kartenarbeit gezählt;
            // die Werte kommen in den Kartendaten (0..3) nicht vor.
            Lenkzeit_08 = 4,
            Lenkzeit_15 = 5,
            None = 9,
            Ferien = 11,
            Unfall = 12,
            Krankheit = 13,
            Mutterschaft = 14,
            Arbeit_Ausbildung = 15,
            Arbeit_Intern = 16,
            ArbeitDritte = 17,
            Reserviert1 = 18,
            Reserviert2 = 19,
            Feiertag = 20,
            Kurzabsenz_Privat = 30
        }

        public enum ReportTime
        {
            UTC = 1,
            Lokal = 2
        }

        public static CultureInfo DefaultCultureInfo
        {
            get 
            {
                // Creates a fresh de-CH culture on each access instead of caching one.
                return CultureInfo.CreateSpecificCulture("de-CH");
            }
        }

        /// <summary>
        /// Counters of stored and not-stored records for each entity kind, plus the import ID and
        /// date; because this is a struct it is copied on assignment, so changing a copy leaves the
        /// original unchanged.
        /// </summary>
        public struct SaveResult
        {
            public int ImportID { get; set; }

            public String ImportDate { get; set; }

            public int NbrWorkingDayStored { get; set; }

            public int NbrWorkingDayNotStored { get; set; }

            public int NbrActivityStored { get; set; }

            public int NbrActivityNotStored { get; set; }

            public int NbrVehicleStored { get; set; }

            public int NbrVehicleNotStored { get; set; }

            public int NbrUserStored { get; set; }

            public int NbrUserNotStored { get; set; }

            public int NbrInstallationStored { get; set; }

            public int NbrInstallationNotStored { get; set; }

            public int NbrImportStored { get; set; }

            public int NbrImportNotStored { get; set; }

            public bool IsEntryExist { get; set; }
        }

        // This field contains the language used for the GUI
        private Language _language = Language.DE;

        #region STATIC TEXT

        public static String ShortDatePattern
        {
            get
            {
                // Always returns "dd.MM.yyyy"; unlike ConvertDateTimeToShortDate it never consults
                // the current culture.
                String sPattern = "dd.MM.yyyy";
                try
                {
                }
                catch
                {
                }
                return sPattern;
            }
        }

        public static bool IsPro { get; set; }

        #endregion

        #region INDEXER

        public Language ProgramLanguage
        {
            get
            {
                // Reads the Language setting on every call: a missing key gives DE (1), otherwise
                // the stored text is converted to a number and cast, so "2" gives FR.
                Dictionary<String, String> dicSettings = SettingManager.Instance.Settings;
                int iLanguage = (!dicSettings.ContainsKey("Language")) ? (int)Base.Language.DE : Convert.ToInt16(dicSettings["Language"]);

                return (Language)iLanguage; 
            }
            set 
            {
                _language = value;
            }
        }

        #endregion

        #region PROPERTIES

        public String ErrorMessage { get; set; }

        #endregion

        #region FUNCTION

        /// <summary>
        /// Formats with the current culture's short date pattern, falls back to "dd.MM.yyyy" if
        /// that culture cannot be built, and returns an empty string if formatting itself throws.
        /// </summary>
        public static String ConvertDateTimeToShortDate(DateTime dateTime)
        {
            String sPattern = String.Empty;
            String result = String.Empty;
            try
            {
                String sCultureInfoName = CultureInfo.CurrentCulture.Name;
                DateTimeFormatInfo dtfi = new CultureInfo(sCultureInfoName).DateTimeFormat;
                sPattern = dtfi.ShortDatePattern;
            }
            catch
            {
                sPattern = "dd.MM.yyyy";
            }

            try
            {
                result = dateTime.ToString(sPattern);
            }
            catch (Exception)
            {
            }

            return result;

        }

        /// <summary>
        /// Same two-step approach as ConvertDateTimeToShortDate, but with the culture's short time
        /// pattern and an "HH:mm" fallback.
        /// </summary>
        [Obsolete]
        public static String ConvertDateTimeToShortTime(DateTime dateTime)
        {
            String sPattern = String.Empty;
            String result = String.Empty;
            try
            {
                String sCultureInfoName = CultureInfo.CurrentCulture.Name;
                DateTimeFormatInfo dtfi = new CultureInfo(sCultureInfoName).DateTimeFormat;
                sPattern = dtfi.ShortTimePattern;
            }
            catch
            {
                sPattern = "HH:mm";
            }

            try
            {
                result = dateTime.ToString(sPattern);
            }
            catch (Exception)
            {
            }

            return result;

        }

        #endregion

        #region VALIDATION

        protected static bool IsStringMissing(string value)
        {
            // True for null, empty or whitespace-only text; for example "   " trims to empty and
            // counts as missing.
            return String.IsNullOrEmpty(value) || value.Trim() == String.Empty;
        }

        /// <summary>
        /// Checks the path as given first; only when that fails and the path is UNC is it retried
        /// with the name from BaseDirectory.GetUniversalName, otherwise the result is false.
        /// </summary>
        protected static bool IsPathExist(String path)
        {
            if (System.IO.Directory.Exists(path))
            {
                return true;
            }
            else if (BaseDirectory.IsUNCPath(path))
            {
                return System.IO.Directory.Exists(BaseDirectory.GetUniversalName(path));
            }
            return false;
        }

        #endregion

        #region IDataErrorInfo Members

        /// <summary>
        /// The default returns null, meaning no error for any property; subclasses override it to
        /// validate, and the indexer below routes every per-property query here.
        /// </summary>
        public virtual String GetValidationError(String propertyName)
        {
            return null;
        }

        /// <summary>
        /// The object-level error is always null, so errors are reported only per property.
        /// </summary>
        public String Error
        {
            get
            {
                return null;
            }
        }

        public virtual String this[String propertyName]
        {
            get
            {
                return this.GetValidationError(propertyName);
            }
        }

        #endregion

        #region INotifyPropertyChanged

        // Raised when a property on this object has a new value.
        public event PropertyChangedEventHandler PropertyChanged;

        // Raises the PropertyChanged event if needed.
        protected virtual void OnPropertyChanged(String propertyName)
        {
            this.VerifyPropertyName(propertyName);

            // Copying the delegate to a local first means a handler that unsubscribes on another
            // thread between the null check and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        // Warns the developer if this object does not have
        // a public property with the specified name. This
        // method does not exist in a Release build.
        [Conditional("DEBUG")]
        public void VerifyPropertyName(String propertyName)
        {
            // Verify that the property name matches a real,
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                String msg = "Ungültiger Eigenschaftsname: " + propertyName;

                // The exception is thrown only when a subclass overrides
                // ThrowOnInvalidPropertyName to return true; the base property has a private
                // setter that nothing here calls, so it stays false.
                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        #endregion
    }
}
