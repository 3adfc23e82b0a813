// Part of the OleDb replacement on SQLite (see OleDbConnection.cs): turns the Access (Jet) SQL the
// models send into SQLite SQL, and gives SQLite the Access functions they use (DateSerial,
// DatePart, DateValue, First, Last). Text inside '...' literals is left alone. Dates are written
// in the one form Mono.Data.Sqlite gives a DateTime, so they compare and sort as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal static class AccessSql
    {
        // Mono.Data.Sqlite stores a DateTime as this text; every date written here uses it too.
        internal const string DateFormat = "yyyy-MM-dd HH:mm:ss.FFFFFFF";

        // Jet keeps a time without a date on 30.12.1899.
        internal static readonly DateTime TimeBase = new DateTime(1899, 12, 30);

        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        private static readonly Regex StringLiteral = new Regex("'(?:[^']|'')*'");
        private static readonly Regex Masked = new Regex("\u0001(\\d+)\u0001");
        private static readonly Regex DateLiteral = new Regex("#([^#]*)#");
        private static readonly Regex JetDate = new Regex(@"^(\d+)[/,.-](\d+)[/,.-](\d+)(?:\s+(-?)(\d+):(\d+)(?::(\d+))?)?$");
        private static readonly Regex Top = new Regex(@"^(\s*SELECT\s+(?:DISTINCT\s+)?)TOP\s+(\d+)\s+", Options);
        private static readonly Regex BracketQualified = new Regex(@"\[(\w+)\.(\w+)\]");
        private static readonly Regex Update = new Regex(@"^\s*UPDATE\s+(\w+)\s+SET\b", Options);
        private static readonly Regex Delete = new Regex(@"^\s*DELETE\s+(?:(\*|\w+\.\*|\w+\.\w+)\s+)?FROM\s+", Options);
        private static readonly Regex Insert = new Regex(@"^\s*INSERT\s+INTO\s+\[?(\w+)\]?\s*\(([^)]*)\)\s*VALUES\s*\(", Options);
        private static readonly Regex Named = new Regex(@"@\w+");
        private static readonly char[] Blanks = { ' ', '\t', '\r', '\n', ';' };

        internal static void RegisterFunctions()
        {
            SqliteFunction.RegisterFunction(typeof(DateSerialFunction));
            SqliteFunction.RegisterFunction(typeof(DatePartFunction));
            SqliteFunction.RegisterFunction(typeof(DateValueFunction));
            SqliteFunction.RegisterFunction(typeof(FirstFunction));
            SqliteFunction.RegisterFunction(typeof(LastFunction));
        }

        /// <summary>
        /// The SQLite form of an Access statement. values are the parameter values in "?" order;
        /// a culture date string an INSERT writes into a date column is turned into a DateTime.
        /// </summary>
        internal static string Rewrite(string sql, object[] values, Func<string, Dictionary<string, string>> columnTypes)
        {
            List<string> literals = new List<string>();
            string s = StringLiteral.Replace(sql, m =>
            {
                literals.Add(m.Value);
                return "\u0001" + (literals.Count - 1) + "\u0001";
            });

            // #1/31/2024#, #2024,01,31 02:00:00# -> '2024-01-31 02:00:00'
            s = DateLiteral.Replace(s, m =>
            {
                DateTime? date = JetDateValue(m.Groups[1].Value);
                return date.HasValue ? "'" + Format(date.Value) + "'" : m.Value;
            });

            // SELECT TOP n ... -> SELECT ... LIMIT n
            Match top = Top.Match(s);
            if (top.Success)
            {
                // LIMIT n stops at exactly n rows, whereas Access TOP n also returns the rows that
                // tie with the nth row in the ORDER BY.
                s = top.Groups[1].Value + s.Substring(top.Length).TrimEnd(Blanks) + " LIMIT " + top.Groups[2].Value;
            }

            // [Taetigkeit.DZUTC_Copy] -> Taetigkeit.DZUTC_Copy
            s = BracketQualified.Replace(s, "$1.$2");

            // UPDATE T SET T.a = ?, T.b = ? WHERE ... -> UPDATE T SET a = ?, b = ? WHERE ...
            Match update = Update.Match(s);
            if (update.Success)
            {
                int where = TopLevelWhere(s, update.Length);
                int end = where < 0 ? s.Length : where;
                string set = Regex.Replace(s.Substring(update.Length, end - update.Length),
                                           @"\b" + update.Groups[1].Value + @"\.", string.Empty, Options);
                s = s.Substring(0, update.Length) + set + s.Substring(end);
            }

            // DELETE * FROM T ..., DELETE T.* FROM T ... -> DELETE FROM T ...; with a JOIN the rows
            // of T (the DELETE target, else the first table) found by the joined query.
            Match delete = Delete.Match(s);
            if (delete.Success)
            {
                string rest = s.Substring(delete.Length);
                int where = TopLevelWhere(rest, 0);
                string from = where < 0 ? rest : rest.Substring(0, where);
                if (Regex.IsMatch(from, @"\bJOIN\b", Options))
                {
                    string target = delete.Groups[1].Value.Contains(".")
                                        ? delete.Groups[1].Value.Split('.')[0]
                                        : Regex.Match(from, @"^[\s(]*(\w+)").Groups[1].Value;
                    string condition = where < 0 ? string.Empty : " " + rest.Substring(where).TrimEnd(Blanks);
                    s = "DELETE FROM " + target + " WHERE rowid IN (SELECT " + target + ".rowid FROM " +
                        from.Trim() + condition + ")";
                }
                else
                {
                    s = "DELETE FROM " + rest;
                }
            }

            // @Name placeholders are bound by position like "?"
            s = Named.Replace(s, "?");

            Match insert = Insert.Match(s);
            if (insert.Success)
            {
                InsertDates(s, insert, literals, values, columnTypes(insert.Groups[1].Value));
            }

            return Masked.Replace(s, m => literals[int.Parse(m.Groups[1].Value)]);
        }

        /// <summary>
        /// A date given as text (a parameter or a literal) is read in the current culture, as Jet
        /// reads it.
        /// </summary>
        internal static DateTime ParseDate(string text)
        {
            return DateTime.Parse(text, CultureInfo.CurrentCulture);
        }

        private static string Format(DateTime date)
        {
            return date.ToString(DateFormat, CultureInfo.InvariantCulture);
        }

        private static DateTime? JetDateValue(string text)
        {
            Match m = JetDate.Match(text.Trim());
            if (!m.Success)
            {
                return null;
            }
            int a = int.Parse(m.Groups[1].Value);
            int b = int.Parse(m.Groups[2].Value);
            int c = int.Parse(m.Groups[3].Value);
            // year first (yyyy,MM,dd), else the US order m/d/yyyy Jet reads
            DateTime date = a > 31 ? new DateTime(a, b, c) : new DateTime(c, a, b);
            if (m.Groups[5].Success)
            {
                TimeSpan time = new TimeSpan(int.Parse(m.Groups[5].Value), int.Parse(m.Groups[6].Value),
                                             m.Groups[7].Success ? int.Parse(m.Groups[7].Value) : 0);
                date = m.Groups[4].Value == "-" ? date - time : date + time;
            }
            return date;
        }

        private static int TopLevelWhere(string s, int start)
        {
            int depth = 0;
            for (int i = start; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '(')
                {
                    depth++;
                }
                else if (c == ')')
                {
                    depth--;
                }
                else if (depth == 0 && (i == 0 || !char.IsLetterOrDigit(s[i - 1])) &&
                         string.Compare(s, i, "WHERE", 0, 5, StringComparison.OrdinalIgnoreCase) == 0 &&
                         (i + 5 == s.Length || !char.IsLetterOrDigit(s[i + 5])))
                {
                    return i;
                }
            }
            return -1;
        }

        private static void InsertDates(string s, Match insert, List<string> literals, object[] values, Dictionary<string, string> types)
        {
            string[] columns = insert.Groups[2].Value.Split(',');
            int parameter = 0;
            int column = 0;
            int depth = 0;
            int start = insert.Index + insert.Length;
            for (int i = start; i < s.Length && column < columns.Length; i++)
            {
                char c = s[i];
                if (c == '(' || (c == ')' && depth > 0))
                {
                    depth += c == '(' ? 1 : -1;
                    continue;
                }
                if (depth > 0 || (c != ',' && c != ')'))
                {
                    continue;
                }

                string value = s.Substring(start, i - start).Trim();
                string type;
                if (types.TryGetValue(columns[column].Trim().Trim('[', ']'), out type) &&
                    (type.ToUpperInvariant().Contains("DATE") || type.ToUpperInvariant().Contains("TIME")))
                {
                    Match literal = Masked.Match(value);
                    if (value == "?" && parameter < values.Length && values[parameter] is string)
                    {
                        values[parameter] = ParseDate((string)values[parameter]);
                    }
                    else if (literal.Success && literal.Length == value.Length)
                    {
                        int n = int.Parse(literal.Groups[1].Value);
                        DateTime date;
                        string text = literals[n].Substring(1, literals[n].Length - 2).Replace("''", "'");
                        if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
                        {
                            literals[n] = "'" + Format(date) + "'";
                        }
                    }
                }
                foreach (char p in value)
                {
                    if (p == '?')
                    {
                        parameter++;
                    }
                }
                column++;
                start = i + 1;
                if (c == ')')
                {
                    break;
                }
            }
        }

        private static DateTime? ToDate(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return null;
            }
            if (value is DateTime)
            {
                return (DateTime)value;
            }
            return DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture);
        }

        [SqliteFunction(Name = "DateSerial", Arguments = 3, FuncType = FunctionType.Scalar)]
        internal sealed class DateSerialFunction : SqliteFunction
        {
            // Months and days past their range roll over, as in VBA.
            public override object Invoke(object[] args)
            {
                // VBA DateSerial maps two-digit years into 1930–2029 and returns a date value.
                // Here the year is used as given, so 24 stays year 24, and the result is text in
                // DateFormat.
                return Format(new DateTime(Convert.ToInt32(args[0]), 1, 1)
                                  .AddMonths(Convert.ToInt32(args[1]) - 1)
                                  .AddDays(Convert.ToInt32(args[2]) - 1));
            }
        }

        [SqliteFunction(Name = "DatePart", Arguments = 2, FuncType = FunctionType.Scalar)]
        internal sealed class DatePartFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                DateTime? date = ToDate(args[1]);
                if (!date.HasValue)
                {
                    return null;
                }
                // Only "yyyy", "m" and "d" are handled, and only two arguments are taken. Any
                // other interval Access allows, such as "q", "ww", "h" or "n", throws here.
                switch (Convert.ToString(args[0]).ToLowerInvariant())
                {
                    case "yyyy":
                        return date.Value.Year;
                    case "m":
                        return date.Value.Month;
                    case "d":
                        return date.Value.Day;
                    default:
                        throw new ArgumentException("DatePart: interval not supported: " + args[0]);
                }
            }
        }

        [SqliteFunction(Name = "DateValue", Arguments = 1, FuncType = FunctionType.Scalar)]
        internal sealed class DateValueFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                DateTime? date = ToDate(args[0]);
                // ToDate reads a string argument in the invariant culture, whereas Access
                // DateValue reads it by the system's regional settings. The result is text in
                // DateFormat rather than a date value.
                return date.HasValue ? Format(date.Value.Date) : null;
            }
        }

        [SqliteFunction(Name = "First", Arguments = 1, FuncType = FunctionType.Aggregate)]
        internal sealed class FirstFunction : SqliteFunction
        {
            public override void Step(object[] args, int stepNumber, ref object contextData)
            {
                if (stepNumber == 1)
                {
                    contextData = args[0];
                }
            }

            public override object Final(object contextData)
            {
                return contextData;
            }
        }

        [SqliteFunction(Name = "Last", Arguments = 1, FuncType = FunctionType.Aggregate)]
        internal sealed class LastFunction : SqliteFunction
        {
            public override void Step(object[] args, int stepNumber, ref object contextData)
            {
                contextData = args[0];
            }

            public override object Final(object contextData)
            {
                return contextData;
            }
        }
    }
}
