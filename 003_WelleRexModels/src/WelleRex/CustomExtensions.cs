/*
 * Extension helpers used across the program: time spans to clock text, dates read from file names,
 * the week starts of a month, icons and bitmaps to WPF images, children in WPF trees, colours from
 * hex text or activity status, SQL quote escaping, hex and byte conversion, and copying vehicle
 * data into movement records. The methods share no state apart from the class logger, which the
 * time and date parsers use to record errors, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using NLog;
using WelleRex.Models;
using WelleRex.Models.Content.HolidayModel;
using WelleRex.Models.Content.SpecialDayModel;
using WelleRex.Models.Report.Movement;

namespace WelleRex
{
    public static class CustomExtensions
    {
        static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Produces a clock string clamped to one day: any span above 23:59:59, such as 1 day 2
        /// hours, gives "23:59:59". Negative parts are made positive, so minus 1 hour 30 minutes
        /// gives "01:30:00". A negative span of 24 hours or more still fails in the DateTime
        /// constructor, and that failure is logged and rethrown.
        /// </summary>
        public static string ToExcelTimeFormat(this TimeSpan time)
        {
            int hours, minutes, seconds;
            DateTime date = new DateTime(1899, 12, 31);
            hours = time.Days * 24 + time.Hours;
            minutes = time.Minutes;
            seconds = time.Seconds;

            if (hours == 24 || time > new TimeSpan(23,59,59))
            {
                hours = 23;
                minutes = 59;
                seconds = 59;

            }
            try
            {
                hours = Math.Abs(hours);
                minutes = Math.Abs(minutes);
                seconds = Math.Abs(seconds);

                date = new DateTime(1899, 12, 31, hours, minutes, seconds);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw;
            }

            // Only the time of day of the fixed date reaches the output.
            return date.ToString("HH:mm:ss");
        }

        /// <summary>
        /// Formats total hours and minutes with no day rollover and drops the seconds: 1 day 2
        /// hours 5 minutes gives "26:05", and 100 or more hours give three hour digits.
        /// </summary>
        public static string ToString24TimeFormat(this TimeSpan dt)
        {
            string strTime = "";
            int days = dt.Days;
            int hours = dt.Hours;
            int minutes = dt.Minutes;

            int totalhour = (days * 24) + hours;

            strTime = string.Format("{0,2:00}:{1,2:00}", totalhour, minutes);
            return strTime;
        }

        /// <summary>
        /// Reads a yyyyMMdd date from the first eight characters after the last backslash (or slash,
        /// as Mono lists a folder), e.g. "C:\\data\\20230415_x.ddd" gives 15 April 2023.
        /// </summary>
        public static DateTime ToDateTime(this string dateTimestring)
        {
            string strDate = "";

            // These defaults set the fallbacks. Null input returns the current time. A name with
            // fewer than eight characters after the last separator, or with digits that do not
            // form a valid date, returns 1 January 2100.
            int year = 2100, month = 1, day = 1;
            DateTime result = DateTime.Now;
            try
            {
                if (dateTimestring != null)
                {
                    int pos = dateTimestring.LastIndexOfAny(new[] { '\\', '/' })+1;

                    if (pos + 8 <= dateTimestring.Length)
                    {
                        strDate = dateTimestring.Substring(pos, 8);

                        year = Convert.ToInt16(strDate.Substring(0, 4));
                        month = Convert.ToInt16(strDate.Substring(4, 2));
                        day = Convert.ToInt16(strDate.Substring(6, 2));
                    }
                    result = new DateTime(year, month, day);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                result = new DateTime(2100, 1, 1);
            }
            return result;
        }

        /// <summary>
        /// Works like the one-argument overload, but first skips an optional prefix after the last
        /// separator, so with prefix "M_" a name of "M_" followed by eight date digits is read from
        /// those digits. Null input returns 1 January 2100 instead of the current time. The length
        /// check runs before the prefix is skipped, so a name that is too short after the prefix
        /// fails in Substring before the year is set, and that also ends at 2100.
        /// </summary>
        public static DateTime ToDateTime(this string dateTimestring, string supressStartsWithString)
        {
            string strDate = "";

            int year = 2100, month = 1, day = 1;
            try
            {
                if (dateTimestring != null)
                {
                    int pos = dateTimestring.LastIndexOfAny(new[] { '\\', '/' })+1;

                    if (pos + 8 <= dateTimestring.Length)
                    {
                        if (!String.IsNullOrEmpty(supressStartsWithString))
                        {
                            // suppress leading mode prefix
                            if (dateTimestring.Substring(pos, (dateTimestring.Length - pos)).StartsWith(supressStartsWithString))
                                pos += supressStartsWithString.Length;
                        }

                        strDate = dateTimestring.Substring(pos, 8);
                        year = Convert.ToInt16(strDate.Substring(0, 4));
                        month = Convert.ToInt16(strDate.Substring(4, 2));
                        day = Convert.ToInt16(strDate.Substring(6, 2));
                    }
                    return new DateTime(year, month, day);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return new DateTime(year, month, day);
        }

        /// <summary>
        /// Only the year and month of the argument are used, and the list holds every date in that
        /// month that falls on startOfWeek, which is four or five dates.
        /// </summary>
        public static List<DateTime> GetWeeks(this DateTime month, DayOfWeek startOfWeek)
        {
            DateTime firtstDay = new DateTime(month.Year, month.Month, 1);
            // The offset uses the weekday of the first of the month and is kept in 0..6, so start
            // is the first week start on or after the first of the month.
            int delta = ((startOfWeek - firtstDay.DayOfWeek) % 7 + 7) % 7;
            // Example for a month whose 1st is a Saturday, with startOfWeek Monday: (1 - 6) % 7 =
            // -5, then +7 and % 7 give 2. The weeks start on the 3rd, 10th, 17th and 24th, plus
            // the 31st if the month has one.
            DateTime start = firtstDay.AddDays(delta);

            DateTime current = start;

            List<DateTime> weeks = new List<DateTime>();

            while (current.Month == month.Month)
            {
                weeks.Add(current);
                current = current.AddDays(7);
            }

            return weeks;
        }


        /// <summary>
        /// Decodes the icon's saved form and returns only its first frame, so a multi-size icon
        /// yields the first image stored in it.
        /// </summary>
        public static BitmapSource ToBitmapSource(this System.Drawing.Icon icon)
        {
            BitmapSource bitmapSource;
            MemoryStream stream = new MemoryStream();

            // Icon.Save leaves the stream position at its end; it is rewound before decoding.
            icon.Save(stream);
            stream.Position = 0;

            if (stream != null)
            {
                // BitmapCacheOption.None keeps no in-memory copy of the image, so the frame still
                // depends on this stream, which is left open.
                BitmapDecoder bitmapDecoder = BitmapDecoder.Create(
                    stream, BitmapCreateOptions.None, BitmapCacheOption.None);
                bitmapSource = bitmapDecoder.Frames[0];
                return bitmapSource;
            }
            else
                return null;
        }

        /// <summary>
        /// Goes through a PNG encoding of the icon's bitmap.
        /// </summary>
        public static BitmapImage ToBitmapImage(this System.Drawing.Icon icon)
        {
            System.Drawing.Bitmap bmp = icon.ToBitmap();
            MemoryStream s = new MemoryStream();
            bmp.Save(s, System.Drawing.Imaging.ImageFormat.Png);

            var bi = new BitmapImage();
            bi.BeginInit();
            // The PNG bytes are copied into a fresh stream, so the first stream can be closed
            // below while the image keeps its own source.
            bi.StreamSource = new MemoryStream(s.ToArray());
            bi.CreateOptions = BitmapCreateOptions.None;
            bi.CacheOption = BitmapCacheOption.Default;
            bi.EndInit();
            s.Close();
            return bi;
        }

        public static BitmapImage ToBitmapImage(this System.Drawing.Bitmap source)
        {
            System.Drawing.Bitmap bitmap = source;
            BitmapImage bitmapImage = new BitmapImage();
            MemoryStream ms = new MemoryStream();
            bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            // Save leaves the position at the end, so the stream is rewound for the decoder to
            // read the data from its start. The stream stays open as the image's source.
            ms.Position = 0;
            bitmapImage.BeginInit();
            bitmapImage.StreamSource = ms;
            bitmapImage.EndInit();
            return bitmapImage;
        }

        /// <summary>
        /// Lazily yields only the direct children of parent, or nothing for null. Framework and
        /// content elements are walked through the logical tree. Other objects go through the
        /// visual tree, which expects a Visual or Visual3D.
        /// </summary>
        public static IEnumerable<DependencyObject> GetChildObjects(this DependencyObject parent)
        {
            if (parent == null) yield break;

            if (parent is System.Windows.ContentElement || parent is System.Windows.FrameworkElement)
            {
                //use the logical tree for content / framework elements
                foreach (object obj in LogicalTreeHelper.GetChildren(parent))
                {
                    // Logical children can be plain objects such as strings, and those are
                    // skipped.
                    var depObj = obj as DependencyObject;
                    if (depObj == null)
                        continue;
                    yield return (DependencyObject)obj;
                }
            }
            else
            {
                //use the visual tree per default
                int count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent);
                for (int i = 0; i < count; i++)
                {
                    var obj = System.Windows.Media.VisualTreeHelper.GetChild(parent, i);
                    yield return obj;
                }
            }
        }

        /// <summary>
        /// Parses "AARRGGBB" or "RRGGBB" hex in either case, with or without '#'. "#80FF0000" gives
        /// alpha 0x80 and full red, and "FF0000" gets alpha 0xFF. Digits beyond those needed are
        /// ignored.
        /// </summary>
        public static Color ToColor(this string hexValue)
        {
            byte offset = 0;

            byte a = Convert.ToByte("ff", 16);
            try
            {
                if (hexValue == null)
                {
                    // Null is turned into an exception so that it reaches the same fallback as
                    // malformed text.
                    throw new NullReferenceException();
                }
                if (hexValue.Contains('#'))
                {
                    hexValue = hexValue.Replace("#", string.Empty);
                }
                if (hexValue.Length == 8)
                {
                    a = Convert.ToByte(hexValue.Substring(offset, 2), 16);
                    offset += 2;
                }

                byte r = Convert.ToByte(hexValue.Substring(offset, 2), 16);
                offset += 2;

                byte g = Convert.ToByte(hexValue.Substring(offset, 2), 16);
                offset += 2;

                byte b = Convert.ToByte(hexValue.Substring(offset, 2), 16);
                offset += 2;

                return Color.FromArgb(a, r, g, b);

            }
            catch
            {
                // Null, too-short or non-hex input returns this fixed colour instead of throwing.
                return Color.FromArgb(255, 251, 237, 187);
            }
        }

        public static Color ToColor(this Base.ActivityStatus status)
        {
            switch (status)
            {
                case Base.ActivityStatus.Ruhe:
                    return Colors.Green;
                case Base.ActivityStatus.Bereitschaft:
                    return Colors.Yellow;
                case Base.ActivityStatus.Arbeit:
                    return Colors.DarkBlue;
                case Base.ActivityStatus.Lenken:
                    return Colors.Red;
                default:
                    // Any other status value gets white.
                    return Colors.White;
            }
        }

        /// <summary>
        /// Doubles single quotes so the text can sit inside a SQL string literal, so "it's" becomes
        /// "it''s". Null becomes an empty string.
        /// </summary>
        public static string ToSQLString(this string text)
        {
            if (text != null)
            {
                return text.Replace("'","''");
            }
            else
            {
                return "";
            } 
        }

        /// <summary>
        /// Copies the items in enumeration order, and a null source throws.
        /// </summary>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> enumerable)
        {
            ObservableCollection<T> obs = new ObservableCollection<T>();
            foreach (T t in enumerable)
            {
                obs.Add(t);
            }
            return obs;
        }

        public static SpecialDay ToSpecialDay(this HolidayDay day)
        {
            return new SpecialDay();
        }

        public static MovementType ToMovementType(this Vehicle vehicle)
        {
            return ToMovementType(vehicle, false);
        }

        /// <summary>
        /// Copies the vehicle unit's distance, odometer range, first and last use, nation and
        /// registration into a new record, with the user key as foreign key. With trimNumberplate
        /// every space is removed, so "AB 123" becomes "AB123", and a null registration number then
        /// throws.
        /// </summary>
        public static MovementType ToMovementType(this Vehicle vehicle, bool trimNumberplate)
        {
            MovementType movementType = new MovementType();

            movementType.iKmDistance = vehicle.VuDistance;
            movementType.iKmDistance = vehicle.VuDistance;
            movementType.iKmStart = vehicle.VuOdometerBegin;
            movementType.iKmEnd = vehicle.VuOdometerEnd;
            movementType.dtDateStart = vehicle.VuFirstUse;
            movementType.dtDateEnd = vehicle.VuLastUse;
            movementType.sNationShort = vehicle.VuRegistrationNationShort;
            movementType.sNumberplate = trimNumberplate ? vehicle.VuRegistrationNumber.Replace(" ", string.Empty) : vehicle.VuRegistrationNumber;
            movementType.iId_FK = vehicle.FK_UserID;

            return movementType;
        }

        /// <summary>
        /// Each vehicle is mapped with its number plate untrimmed, in collection order.
        /// </summary>
        public static MovementTypeCollection ToMovementTypeCollection(this VehicleCollection vehicles)
        {
            MovementTypeCollection tmp = new MovementTypeCollection();

            foreach (Vehicle vehicle in vehicles)
            {
                tmp.Add(vehicle.ToMovementType());
            }

            return tmp;
        }

        /// <summary>
        /// Gives uppercase hex, two digits per byte and no separators, so {0x0A, 0xFF} gives
        /// "0AFF".
        /// </summary>
        public static string ToHexString(this byte[] bytes)
        {
            return BitConverter.ToString(bytes, 0, bytes.Count()).Replace("-", "");
        }

        /// <summary>
        /// The reverse of ToHexString, accepting either case: "0aff" gives {0x0A, 0xFF}. With an
        /// odd length the last Substring runs past the end and throws.
        /// </summary>
        public static byte[] ToByteArray(this string hex)
        {
            int hexLength = hex.Length;
            byte[] arr = new byte[hexLength / 2];

            for (int i = 0; i < hexLength; i += 2)
            {
                arr[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            }
            return arr;
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> items)
        {
            // Works on a null reference, since an extension call on null still reaches this
            // method. Any may start enumerating the source.
            return items == null || !items.Any();
        }
    }
}
