/*
 * Represents a moment as seconds after 1970-01-01 00:00:00 UTC, kept three ways: raw seconds, a
 * DateTime, and the text "dd.MM.yyyy HH:mm:ss UTC" that XML serialization carries. Every
 * constructor sets the DateTime first and formats it with the current culture, whose time
 * separator takes the place of each ':'.
 */
using System;
using System.Xml.Serialization;
using System.Globalization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class TimeReal : DataClass
    {
        /// <summary>
        /// Holds the raw seconds from the byte or long constructor; the DateTime constructor leaves
        /// it at 0.
        /// </summary>
        private long _timereal_old;
        private string _timeReal;
        private DateTime _dateTime;

        private DebugLogger debugLogger;

        /// <summary>
        /// Only this constructor creates debugLogger; the others leave it null.
        /// </summary>
        public TimeReal()
        {
            _timereal_old = 0;
            IFormatProvider culture = null;

            culture = new CultureInfo(CultureInfo.CurrentCulture.Name);
            _dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            timeReal = _dateTime.ToString("dd.MM.yyyy HH:mm:ss UTC", culture);
            debugLogger = new DebugLogger();
        }

        /// <summary>
        /// ConvertIntoUnsigned4ByteInt reads value as a count of seconds. For example, 86400 gives
        /// "02.01.1970 00:00:00 UTC".
        /// </summary>
        public TimeReal(byte[] value)
        {
            _timereal_old = ConvertIntoUnsigned4ByteInt(value);
            IFormatProvider culture = null;

            culture = new CultureInfo(CultureInfo.CurrentCulture.Name);
            _dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            _dateTime = _dateTime.AddSeconds(_timereal_old);
            timeReal = _dateTime.ToString("dd.MM.yyyy HH:mm:ss UTC", culture);
        }

        public TimeReal(long i)
        {
            _timereal_old = i;
            IFormatProvider culture = null;

            culture = new CultureInfo(CultureInfo.CurrentCulture.Name);
            _dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            _dateTime = _dateTime.AddSeconds(i);
            timeReal = _dateTime.ToString("dd.MM.yyyy HH:mm:ss UTC", culture);
        }

        /// <summary>
        /// Takes utcDate as given without checking its Kind, yet the text still ends in "UTC".
        /// </summary>
        public TimeReal(DateTime utcDate)
        {
            IFormatProvider culture = null;

            culture = new CultureInfo(CultureInfo.CurrentCulture.Name);
            _dateTime = utcDate;
            timeReal = _dateTime.ToString("dd.MM.yyyy HH:mm:ss UTC", culture);
        }

        public DateTime GetTimeReal()
        {
            return _dateTime;
        }

        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string timeReal { get => _timeReal; set => _timeReal = value; }

        /// <summary>
        /// Hides the inherited size; a TimeReal occupies 4 bytes.
        /// </summary>
        public static new int size = 4;
    }
}
