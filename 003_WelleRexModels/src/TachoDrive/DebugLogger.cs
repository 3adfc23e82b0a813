/*
 * Buffers parser trace text per instance and passes it to NLog one finished line at a time. Print
 * and PrintLn append text as given, while Printf first renders its printf-style format through
 * Format. All three feed Write, which logs every complete line and keeps any unfinished tail in
 * _line for the next call.
 */
using System;
using System.Globalization;
using System.Text;
using NLog;

namespace WelleRex.Models.TachoDrive
{
    /// <summary>
    /// Trace output of the DDD parser. Print/Printf collect text until a line is complete; each
    /// complete line goes to NLog, errors at Error level, the extended information at Trace level.
    /// Printf takes the printf-style formats its callers use (%s, %d, %x with zero padding and width).
    /// </summary>
    public class DebugLogger
    {
        public const int DEBUG_LOGLEVEL_ERROR = 1;
        public const int DEBUG_LOGLEVEL_INFO_EXTENDED = 3;

        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Holds the unfinished tail after the last newline written so far; a call whose text ends
        /// in a newline leaves it empty.
        /// </summary>
        private StringBuilder _line = new StringBuilder();

        public void Print(int level, string text)
        {
            Write(level, text);
        }

        public void Print(int level, char c)
        {
            Write(level, c.ToString());
        }

        public void PrintLn(int level)
        {
            Write(level, "\n");
        }

        public void PrintLn(int level, string text)
        {
            Write(level, text + "\n");
        }

        public void Printf(int level, string format, params object[] args)
        {
            // Formatting costs time on every record, so it is skipped when the level is off.
            if (logger.IsEnabled(GetLogLevel(level)))
            {
                Write(level, Format(format, args));
            }
        }

        private static LogLevel GetLogLevel(int level)
        {
            // Levels 1 and below map to Error, and every other value, including 2 and 3, maps to
            // Trace.
            return level <= DEBUG_LOGLEVEL_ERROR ? LogLevel.Error : LogLevel.Trace;
        }

        private void Write(int level, string text)
        {
            // A line is logged at the level of the call that completes it, so text begun by Print
            // at level 3 and ended by PrintLn at level 1 goes out as Error.
            _line.Append(text);

            string buffer = _line.ToString();
            int newLine = buffer.IndexOf('\n');
            while (newLine >= 0)
            {
                logger.Log(GetLogLevel(level), buffer.Substring(0, newLine));
                // Several newlines in one call give several log entries, and an empty segment, as
                // from "\n\n", is logged as an empty message.
                buffer = buffer.Substring(newLine + 1);
                newLine = buffer.IndexOf('\n');
            }

            _line.Clear();
            _line.Append(buffer);
        }

        /// <summary>
        /// Turns a printf format into text: "%02x" of 10 gives "0a", "%05d" of 42 gives "00042".
        /// </summary>
        private static string Format(string format, params object[] args)
        {
            StringBuilder result = new StringBuilder();
            int argIndex = 0;
            int i = 0;

            while (i < format.Length)
            {
                char c = format[i++];
                // A '%' as the last character is copied literally.
                if (c != '%' || i >= format.Length)
                {
                    result.Append(c);
                    continue;
                }

                bool zeroPad = false;
                while (i < format.Length && format[i] == '0')
                {
                    zeroPad = true;
                    i++;
                }

                int width = 0;
                while (i < format.Length && char.IsDigit(format[i]))
                {
                    width = (width * 10) + (format[i] - '0');
                    i++;
                }

                // A format that ends inside a specifier, such as "%05", drops that specifier and
                // stops.
                if (i >= format.Length)
                {
                    break;
                }

                char conversion = format[i++];
                // Missing arguments become null, which 'd' and 'x' render as 0 and the other
                // conversions as an empty string.
                object arg = argIndex < args.Length ? args[argIndex++] : null;
                string text;

                switch (conversion)
                {
                    case 'd':
                        text = Convert.ToInt64(arg, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                        break;
                    case 'x':
                        text = Convert.ToInt64(arg, CultureInfo.InvariantCulture).ToString("x", CultureInfo.InvariantCulture);
                        break;
                    default:
                        text = Convert.ToString(arg, CultureInfo.InvariantCulture);
                        break;
                }

                if (zeroPad && conversion != 's')
                {
                    bool negative = text.StartsWith("-");
                    // The sign stays in front: "%05d" of -42 gives "-" plus "42" padded to 4
                    // digits, which is "-0042".
                    text = negative ? "-" + text.Substring(1).PadLeft(width - 1, '0') : text.PadLeft(width, '0');
                }
                else
                {
                    // Without a leading zero, or for %s, padding is spaces on the left, so "%4s"
                    // of "ab" gives "  ab".
                    text = text.PadLeft(width);
                }

                result.Append(text);
            }

            return result.ToString();
        }
    }
}
