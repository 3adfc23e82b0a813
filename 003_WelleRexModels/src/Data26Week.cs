/*
 * Builds weekly work and absence totals for one user from an OleDb database and derives a rolling
 * 26-week weighted average of working hours from them. LoadData26Week reads activity rows, cuts
 * them into seven-day buckets starting 357 days before the given start, and pads the list to 52
 * weeks. It then calls LoadOtherWork, which adds absence, manual and external work from
 * special-day rows to the same week positions, and finally calls Calculate26WeekCollection. The
 * order matters: the calculation sums card, manual and external work and derives each week's
 * divisor from absence, so those values must be filled first. Each Data26Week instance serves both
 * as a cursor for the row being read and as one week's result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static WelleRex.Models.Base;
using WelleRex.Models;
using System.Configuration;
using System.Globalization;
using NLog;

namespace WelleRex.Models
{
    /// <summary>
    /// One week of results: the private fields hold the last row read into it while loading, and
    /// the public properties hold the week's totals and derived figures.
    /// </summary>
    public class Data26Week : BaseModelData
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Chooses how Calculate26WeekCollection fills positions 25 and later: Prev computes the
        /// weighted average, Trend overwrites each week's total with the hours that would bring the
        /// average to 48.
        /// </summary>
        public enum CalcType
        {
            Prev = 1,
            Trend = 2
        }

        private DateTime Datum;
        /// <summary>
        /// Time stamp of the row being processed; LoadData26Week also gives it to each new week
        /// object as that week's starting reference.
        /// </summary>
        private DateTime Zeit;
        /// <summary>
        /// Activity of the most recent row; LoadData26Week sets it from Taetigkeit_Copy, reading a
        /// null value as Ruhe, and LoadOtherWork sets it from IDSondertagArt.
        /// </summary>
        private ActivityStatus TatArt;
        private ActivityStatus TatArtOrgin;
        private int TatArtOrginID;
        private string FStat;
        private byte KStat;
        private string Platz;
        private int RecID;
        private TimeSpan Delta24;
        private TimeSpan Delta;
        private int Tag;
        private int Monat;
        private int Jahr;
        private bool StateOfCopy;
        private Int64 OdoMeterValueMidnight;
        private int FK_UserID;
        /// <summary>
        /// Backing field for ValidationStates, created on first read.
        /// </summary>
        private List<ValidationState> _validationStates;

        /// <summary>
        /// Card time counted as driving, accumulated as the gap from each Lenkzeit row to the row
        /// that follows it.
        /// </summary>
        public TimeSpan Arbeit_Karte { get; set; }
        /// <summary>
        /// Manual work from special-day rows of type Arbeit_Ausbildung or Arbeit_Intern, set by
        /// LoadOtherWork.
        /// </summary>
        public TimeSpan Arbeit_Manuell { get; set; }
        /// <summary>
        /// External work from ArbeitDritte special-day rows, set by LoadOtherWork.
        /// </summary>
        public TimeSpan Arbeit_Extern { get; set; }
        /// <summary>
        /// Sum of card, manual and external work, capped at 168 hours; Calculate26WeekCollection
        /// may later cap it at 99.9 hours or, for Trend, replace it with the remaining hours.
        /// </summary>
        public TimeSpan Arbeit_Gesamt { get; set; }
        /// <summary>
        /// Absence from holiday, accident, illness, maternity and public-holiday rows; the more
        /// absence, the lower the week's Divisor.
        /// </summary>
        public TimeSpan Absenz { get; set; }
        /// <summary>
        /// Working days counted for the week, from 5 with no absence down to 0 when absence exceeds
        /// four full days.
        /// </summary>
        public int Divisor { get; set; }
        /// <summary>
        /// Weighted 26-week average in hours, set only for positions 25 and later and capped at
        /// 99.9.
        /// </summary>
        public double Arbeit_WochenschnittGewichtet { get; set; }
        public TimeSpan Arbeit_WochenAbweichungGewichtet { get; set; }
        /// <summary>
        /// First day of the week's seven-day span, assigned when the week is closed and added to
        /// the collection.
        /// </summary>
        public DateTime DateWeekStart { get; set; }

        public List<ValidationState> ValidationStates
        {
            get
            {
                if (_validationStates == null)
                {
                    // ID 2 carries the localized work caption and ID 0 the rest caption.
                    _validationStates = new List<ValidationState>()
                    {
                        new ValidationState() { ID = 2, Name = WelleRex.Properties.Resources.CaptionWork },
                        new ValidationState() { ID = 0, Name = WelleRex.Properties.Resources.CaptionRest }
                    };
                }
                return _validationStates;
            }
        }

        private int TatArtID = 0;

        /// <summary>
        /// Every field and total starts at zero or empty, so a new week object accumulates
        /// durations from nothing.
        /// </summary>
        public Data26Week()
            : base()
        {
            Reset();
            Reset26week();
        }

        private void Reset()
        {
            Datum = DateTime.MinValue;
            Zeit = DateTime.MinValue;
            TatArt = ActivityStatus.Ruhe;
            FStat = String.Empty;
            KStat = 0;
            Platz = string.Empty;
            TatArt = ActivityStatus.Ruhe;
            TatArtOrgin = ActivityStatus.Ruhe;
            StateOfCopy = false;
            RecID = 0;
            Delta24 = TimeSpan.Zero;
            Delta = TimeSpan.Zero;
            Tag = 0;
            Monat = 0;
            Jahr = 0;
        
        }
        private void Reset26week()
        {
            Arbeit_Karte = TimeSpan.Zero;
            Arbeit_Manuell = TimeSpan.Zero;
            Arbeit_Extern = TimeSpan.Zero;
            Arbeit_Gesamt = TimeSpan.Zero;
            Absenz = TimeSpan.Zero;
            Divisor = 0;
            Arbeit_WochenschnittGewichtet = 0d;
            Arbeit_WochenAbweichungGewichtet = TimeSpan.Zero;
        }
        /// <summary>
        /// Returns null without querying when the shared database is missing or invalid; otherwise
        /// returns the collection after LoadOtherWork and Calculate26WeekCollection have run on it.
        /// Query errors are logged and rethrown, and the connection is closed if it is still open.
        /// </summary>
        public static Data26WeekCollection LoadData26Week(int userID, ReportTime reportTime, DateTime startDateRO, DateTime endDateRO, CalcType calcType)
        { 
            byte KStat = 0;
            string NameOfZeitkolumne = reportTime.ToString();
            string filter = String.Empty;
            string filterString = String.Empty;
            string TmpStr;
            TmpStr = String.Empty;
            Data26WeekCollection data26WeekCollection = new Data26WeekCollection();
            DateTime startDate = startDateRO;
            DateTime endDate = endDateRO;

            bool success = false;
            OleDatabase TachiDatabase = BaseModelData.Database;

            if (TachiDatabase == null)
            {
                logger.Warn("OleDB is null");
                return null;
            }
            else if (!TachiDatabase.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return null;
            }

            // Both calculation types move the start back 357 days (51 weeks), so the start's own
            // week becomes the 52nd position.
            if (calcType==CalcType.Prev )
            {
                startDate = startDate.AddDays(-357);
            }
            else
            {
                startDate = startDate.AddDays(-357);
            }

            String DatumString = startDate.ToString("yyyy,MM,dd");
            String DatumString2 = String.Empty;
            String DatumString1 = String.Empty;
            // The time column name is DZ plus reportTime's string form plus _Copy; the two
            // placeholders receive the optional date bounds, and the WHERE on
            // Einlesung.FK_IDBenutzer keeps only rows from this user's imports.
            string command = @"SELECT Taetigkeit.* FROM Taetigkeit  LEFT JOIN  Einlesung ON  Taetigkeit.FK_IDEinlesung = Einlesung.IDEinlesung WHERE Einlesung.FK_IDBenutzer = " + userID + @" {0} {1} ORDER BY Taetigkeit.DZ" + reportTime + @"_Copy";
            if (startDate != DateTime.MinValue)
            {
                // DateSerial takes year, month and day as separate arguments, which the
                // "yyyy,MM,dd" format supplies comma-separated.
                DatumString1 = "AND ((Taetigkeit.DZ" + reportTime + @"_Copy)>=DateSerial(" + DatumString + @"))";
            }

            if (endDate != DateTime.MinValue)
            {
                // The upper bound is exclusive and moved one day on, so rows on the end date
                // itself are included.
                endDate = endDate.AddDays(1);
                DatumString2 = endDate.ToString("yyyy,MM,dd");
                filterString = "AND ((Taetigkeit.DZ" + reportTime + @"_Copy)< DateSerial(" + DatumString2 + @"))";
            }
            command = string.Format(command, DatumString1, filterString);

            try
            {
                TmpStr = String.Empty;
                {
                    using (System.Data.OleDb.OleDbDataAdapter dataAdapter = new System.Data.OleDb.OleDbDataAdapter(command, TachiDatabase.Connection))
                    {
                        using (System.Data.DataSet dataSet = new System.Data.DataSet())
                        {
                            dataAdapter.Fill(dataSet, "Taetigkeit");
                            using (System.Data.DataTable dataTableToRead = dataSet.Tables["Taetigkeit"])
                            {
                                // Counts raw query rows, before any weekly bucketing.
                                data26WeekCollection.CountOfDbEntries = dataTableToRead.Rows.Count;
                                filter = String.Empty;
                                String sort =  "DZ" + reportTime + "_Copy";
                                System.Data.DataRow[] result = dataTableToRead.Select(filter, sort);
                                Data26Week data26Week = null;
                                data26Week = new Data26Week();
                                int iCountEmpty = 0;
                                // dateSpltiter is the exclusive end of the week being filled,
                                // timeSpliterOld the previous row's time, and p records whether
                                // that previous row was driving.
                                DateTime dateSpltiter = startDate.AddDays(7);
                                DateTime timeSpliterOld = startDate;
                                bool p = false;
                                foreach (System.Data.DataRow row in result)
                                {
                                    data26Week.Zeit = Convert.ToDateTime(row["DZ" + reportTime + "_Copy"]);
                                    // Closes one week for each seven-day step the row has moved
                                    // past, so weeks without rows still get a position;
                                    // iCountEmpty counts every closed week, including weeks with
                                    // data. Example: a row 16 days after the start closes the
                                    // weeks ending at day 7 and day 14 and falls into the third
                                    // week.
                                    while (data26Week.Zeit > dateSpltiter)
                                    {
                                        data26Week.DateWeekStart = dateSpltiter.AddDays(-7);
                                        dateSpltiter = dateSpltiter.AddDays(7);
                                        data26WeekCollection.Add(data26Week);
                                        data26Week = new Data26Week();
                                        data26Week.Zeit = Convert.ToDateTime(row["DZ" + reportTime + "_Copy"]);
                                        iCountEmpty++;
                                        timeSpliterOld = data26Week.Zeit;
                                    }
                                    data26Week.KStat = Convert.ToByte(row["Kartenstatus_Copy"]);
                                    // A null activity is treated as rest with ID 0.
                                    if (Convert.IsDBNull(row["Taetigkeit_Copy"]))
                                    {
                                        data26Week.TatArt = ActivityStatus.Ruhe;
                                        data26Week.TatArtID = 0;
                                    }
                                    else
                                    {
                                        data26Week.TatArt = (ActivityStatus)Convert.ToInt32(row["Taetigkeit_Copy"]);
                                        data26Week.TatArtID = Convert.ToInt16(row["Taetigkeit_Copy"]);
                                    }

                                    data26Week.StateOfCopy = Convert.ToBoolean(row["StateOfCopy"]);
                                    DateTime time = data26Week.Zeit;
                                    data26Week.Jahr = data26Week.Zeit.Year;
                                    data26Week.Monat = data26Week.Zeit.Month;
                                    data26Week.Tag = data26Week.Zeit.Day;
                                    // After the while loop the row lies at or before the splitter,
                                    // so this branch takes rows inside the week and the else
                                    // branch takes a row exactly on the boundary.
                                    if (data26Week.Zeit < dateSpltiter)
                                    {
                                        ActivityStatus status23;
                                        status23 = data26Week.TatArt;
                                        // The gap since the previous row counts as card work when
                                        // the previous row was driving, whatever the current
                                        // activity; p then records whether the current row drives.
                                        // Example: rows at 08:00 driving, 09:30 rest and 10:00
                                        // driving add 1h30 for the first gap and nothing for the
                                        // second.
                                        switch (status23)
                                        {
                                            case ActivityStatus.Lenkzeit_08:
                                            case ActivityStatus.Lenkzeit_15:
                                                if (p)
                                                {
                                                    data26Week.Arbeit_Karte += (data26Week.Zeit - timeSpliterOld);
                                                }
                                                p = true;
                                                break;
                                            default:
                                                if (p)
                                                {
                                                    data26Week.Arbeit_Karte += (data26Week.Zeit - timeSpliterOld);
                                                }
                                                p = false;
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        // A row exactly on the boundary closes the current week
                                        // without adding a gap for itself.
                                        data26Week.DateWeekStart = dateSpltiter.AddDays(-7);
                                        dateSpltiter = dateSpltiter.AddDays(7);
                                        data26WeekCollection.Add(data26Week);

                                        data26Week = new Data26Week();
                                        // The fresh week object takes this row's time, so the next
                                        // row's interval is measured from the week boundary.
                                        data26Week.Zeit = time;
                                        iCountEmpty++;
                                    }

                                    // Each row becomes the reference point for the next gap.
                                    timeSpliterOld = data26Week.Zeit; 

                                }
                                //wenn es zuwenig Eintraege Data26Week gibt,
                                //soll der Rest mit Nullbelegung befüllt werden.
                                int countToFill;
                                // Both calculation types pad the list to 52 positions.
                                if (calcType == CalcType.Prev)
                                {
                                    countToFill = 52;
                                }
                                else
                                { 
                                    countToFill = 52;
                                }
                                // The first pass adds the week still in progress, and later passes
                                // add empty weeks, each with its own DateWeekStart. Example: with
                                // 40 closed weeks, 12 are added, the open week plus 11 empty ones;
                                // with 52 or more closed weeks, nothing is added.
                                for (int i = iCountEmpty; i < countToFill; i++)
                                {   
                                    data26Week.DateWeekStart = dateSpltiter.AddDays(-7);
                                    dateSpltiter = dateSpltiter.AddDays(7);
                                    data26WeekCollection.Add(data26Week);
                                    data26Week = new Data26Week();
                                }
                            }//end using
                        }//end using
                    }//end using
                }
            }
            catch (Exception exc)
            {
                logger.Error(exc);
                throw exc;
            }
            finally
            {
                if (TachiDatabase != null && TachiDatabase.Connection != null)
                {
                    if (TachiDatabase.Connection.State != System.Data.ConnectionState.Closed)
                    {
                        TachiDatabase.Connection.Close();
                    }
                }
            }
            TmpStr = String.Empty;
            // LoadOtherWork gets the unshifted dates because it applies the same 357-day shift
            // itself, which keeps its weeks aligned with these positions.
            Data26Week.LoadOtherWork(userID, reportTime, startDateRO, endDateRO, data26WeekCollection);
            Data26Week.Calculate26WeekCollection(data26WeekCollection, calcType);
            return data26WeekCollection;
        }

        /// <summary>
        /// Fills Arbeit_Gesamt, Divisor and the weighted average in place. The full-day length
        /// comes from the FullTimeWorkHours app setting, parsed in invariant culture, and is 8.5
        /// hours when the setting is absent. The method returns true whenever it returns;
        /// exceptions are logged and rethrown.
        /// </summary>
        public static bool Calculate26WeekCollection(Data26WeekCollection data26WeekCollection, CalcType calcType)
        {
            bool success = false;

            int divisor=0;
            double FullWorkHours = 8.5;
            String FullTimeWorkHoursStrConfig = ConfigurationManager.AppSettings["FullTimeWorkHours"];
            if (!String.IsNullOrEmpty(FullTimeWorkHoursStrConfig))
            {
                FullWorkHours = double.Parse(FullTimeWorkHoursStrConfig, System.Globalization.CultureInfo.InvariantCulture);
            }
            try
            {
                int countOfWeeks = data26WeekCollection.Count;
                if (calcType == CalcType.Prev)
                {
                    for (int i = 0; i < countOfWeeks; i++)
                    {
                        // More than 168 hours, the length of a week, is cut to seven days.
                        data26WeekCollection.ElementAt(i).Arbeit_Gesamt = data26WeekCollection.ElementAt(i).Arbeit_Karte + data26WeekCollection.ElementAt(i).Arbeit_Manuell + data26WeekCollection.ElementAt(i).Arbeit_Extern;
                        if (data26WeekCollection.ElementAt(i).Arbeit_Gesamt.TotalHours > 168)
                        {
                            data26WeekCollection.ElementAt(i).Arbeit_Gesamt = new TimeSpan(7, 0, 0, 0);
                        }

                        double iHourWork = data26WeekCollection.ElementAt(i).Arbeit_Gesamt.TotalHours;
                        double iHourSick = data26WeekCollection.ElementAt(i).Absenz.TotalHours;
                        // Each started full day of absence removes one day from the divisor. With
                        // 8.5-hour days: up to 8.5 hours gives 4, 10 hours falls in (8.5, 17] and
                        // gives 3, and over 34 hours gives 0.
                        if (iHourSick == 0)
                        {
                            divisor = 5;
                        }
                        else if (iHourSick <= FullWorkHours)
                        {
                            divisor = 4;
                        }
                        else if (iHourSick <= FullWorkHours * 2)
                        {
                            divisor = 3;
                        }
                        else if (iHourSick <= FullWorkHours * 3)
                        {
                            divisor = 2;
                        }
                        else if (iHourSick <= FullWorkHours * 4)
                        {
                            divisor = 1;
                        }
                        else
                        {
                            divisor = 0;
                        }
                        data26WeekCollection.ElementAt(i).Divisor = divisor;
                    }


                    // From index 25 on, each week gets the average over itself and the 25 weeks
                    // before it, scaled to a five-day week as total hours × 5 / sum of divisors.
                    // Example: 26 weeks of 40 hours without absence give 1040 × 5 / 130 = 40.
                    // Positions 0 to 24 keep an average of 0.
                    for (int i = 25; i < countOfWeeks; i++)
                    {
                        int iDivisor = 0;
                        double iWork = 0;
                        for (int j = i - 25; j <= i; j++)
                        {
                            iDivisor += data26WeekCollection.ElementAt(j).Divisor;
                            iWork += data26WeekCollection.ElementAt(j).Arbeit_Gesamt.TotalHours;
                        }
                        // If every divisor in the window is 0, the double division yields positive
                        // infinity, which the cap below turns into 99.9, or NaN when the window
                        // also has no work.
                        data26WeekCollection.ElementAt(i).Arbeit_WochenschnittGewichtet = (iWork * 5) / iDivisor;


                        if (data26WeekCollection.ElementAt(i).Arbeit_WochenschnittGewichtet > 99.9)
                        {
                            data26WeekCollection.ElementAt(i).Arbeit_WochenschnittGewichtet = 99.9;
                        }
                        if (data26WeekCollection.ElementAt(i).Arbeit_Gesamt.TotalHours > 99.9)
                        {
                            // 99 hours 54 minutes equals 99.9 hours, matching the average cap.
                            data26WeekCollection.ElementAt(i).Arbeit_Gesamt = new TimeSpan(99, 54, 0);
                        }
                    }
                }

                else
                {
                    // Trend computes totals and divisors exactly as Prev does.
                    for (int i = 0; i < countOfWeeks; i++)
                    {
                        data26WeekCollection.ElementAt(i).Arbeit_Gesamt = data26WeekCollection.ElementAt(i).Arbeit_Karte + data26WeekCollection.ElementAt(i).Arbeit_Manuell + data26WeekCollection.ElementAt(i).Arbeit_Extern;
                        if (data26WeekCollection.ElementAt(i).Arbeit_Gesamt.TotalHours > 168)
                        {
                            data26WeekCollection.ElementAt(i).Arbeit_Gesamt = new TimeSpan(7, 0, 0, 0);
                        }

                        double iHourWork = data26WeekCollection.ElementAt(i).Arbeit_Gesamt.TotalHours;

                        double iHourSick = data26WeekCollection.ElementAt(i).Absenz.TotalHours;
                        if (iHourSick == 0)
                        {
                            divisor = 5;
                        }
                        else if (iHourSick <= FullWorkHours)
                        { 
                            divisor = 4;
                        }
                        else if (iHourSick <= 2*FullWorkHours)
                        {
                            divisor = 3;
                        }
                        else if (iHourSick <= 3*FullWorkHours)
                        {
                            divisor = 2;
                        }
                        else if (iHourSick <= 4*FullWorkHours)
                        {
                            divisor = 1;
                        }
                        else
                        {
                            divisor = 0;
                        }
                        data26WeekCollection.ElementAt(i).Divisor = divisor;
                    }
                    // For each position from 25 on, divisors D are summed over 26 weeks but work W
                    // over only the 25 weeks before it; iRest, equal to 48·D/5 − W, is the amount
                    // this week may hold for the average to reach 48. Because Arbeit_Gesamt is
                    // overwritten as the loop runs, each later window includes the projected
                    // values of earlier weeks.
                    for (int i = 25; i < countOfWeeks; i++)
                    {
                        int iDivisor = 0;
                        double iWork = 0;
                        for (int j = i - 25; j <= i; j++)
                        {
                            iDivisor += data26WeekCollection.ElementAt(j).Divisor;
                        }

                        for (int j = i-25; j < i; j++)
                        {
                            iWork += data26WeekCollection.ElementAt(j).Arbeit_Gesamt.TotalHours;
                        }

                        // Example: 25 weeks of 48 hours with every divisor 5 give D = 130 and W =
                        // 1200, so iRest = 48 × 130 / 5 − 1200 = 48 hours, and the average becomes
                        // (1200 + 48) × 5 / 130 = 48.
                        double iRest = (48 - ((iWork * 5) / iDivisor)) * iDivisor / 5;

                        // The remaining hours are kept within 0 to 60.
                        if (iRest < 0) { iRest = 0; }
                        if (iRest > 60) { iRest = 60; }
                        // With D = 0 the division makes iRest NaN; comparisons with NaN are false,
                        // so the clamps leave it unchanged and this check skips the week, which
                        // keeps its summed total.
                        if (Double.IsNaN(iRest)) { continue; }
                        // The value is rounded to whole minutes: 7.3333 hours gives 440 minutes,
                        // that is 7 hours 20 minutes.
                        int iRestHour = (int)(iRest * 60 + 0.5) / 60;
                        // Hours and minutes are both taken from the same rounded minute total.
                        int iRestMin = (int)(iRest * 60 + 0.5) % 60;

                        // TimeSpan takes days and hours separately, so hours above 23 are split:
                        // 48 hours become 2 days 0 hours.
                        data26WeekCollection.ElementAt(i).Arbeit_Gesamt = new TimeSpan(iRestHour / 24, iRestHour % 24, iRestMin, 0);
                        data26WeekCollection.ElementAt(i).Arbeit_WochenschnittGewichtet = ((iWork + iRest) * 5) / iDivisor;

                        if (data26WeekCollection.ElementAt(i).Arbeit_WochenschnittGewichtet > 99.9)
                        {
                            data26WeekCollection.ElementAt(i).Arbeit_WochenschnittGewichtet = 99.9;
                        }
                        if (data26WeekCollection.ElementAt(i).Arbeit_Gesamt.TotalHours > 99.9)
                        {
                            data26WeekCollection.ElementAt(i).Arbeit_Gesamt = new TimeSpan(99, 54, 0);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                logger.Error(exc);
                throw;
            }
            finally
            {
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Adds absence, manual and external work from the user's special-day rows to the
        /// collection's existing positions and never adds positions. It returns false only when the
        /// database is missing or invalid; query errors are logged and rethrown.
        /// </summary>
        public static bool LoadOtherWork(int userID, ReportTime reportTime, DateTime startDateRO, DateTime endDateRO, Data26WeekCollection data26WeekCollection)
        {
            string NameOfZeitkolumne = reportTime.ToString();
            string filter = String.Empty;
            string filterString = String.Empty;
            DateTime startDate = startDateRO;
            DateTime endDate = endDateRO;

            bool success = false;
            OleDatabase TachiDatabase = BaseModelData.Database;

            if (TachiDatabase == null)
            {
                logger.Warn("OleDB is null");
                return success;
            }
            else if (!TachiDatabase.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return success;
            }
            // Uses the same 357-day shift as LoadData26Week, so position j here covers the seven
            // days starting 7·j days after the same start.
            startDate = startDate.AddDays(-357);
            String DatumString = String.Empty;
            String DatumString2 = String.Empty;
            String DatumString1 = String.Empty;
            string command = @"SELECT Sondertag.* FROM Sondertag WHERE ((Sondertag.IDBenutzer = " + userID + @") {0} {1}) ORDER BY Sondertag.Datum, Sondertag.Beginn";
            if (startDate != DateTime.MinValue)
            {
                DatumString = startDate.ToString("yyyy,MM,dd");
                DatumString1 = "AND ((Sondertag.Datum)>=DateSerial(" + DatumString + @"))";
            }

            if (endDate != DateTime.MinValue)
            {
                endDate = endDate.AddDays(1);
                DatumString2 = endDate.ToString("yyyy,MM,dd");
                filterString = "AND ((Sondertag.Datum)< DateSerial(" + DatumString2 + @"))";
            }
            command = string.Format(command, DatumString1, filterString);

            try
            {
                {
                    using (System.Data.OleDb.OleDbDataAdapter dataAdapter = new System.Data.OleDb.OleDbDataAdapter(command, TachiDatabase.Connection))
                    {
                        using (System.Data.DataSet dataSet = new System.Data.DataSet())
                        {
                            dataAdapter.Fill(dataSet, "Sondertag");
                            using (System.Data.DataTable dataTableToRead = dataSet.Tables["Sondertag"])
                            {
                                filter = String.Empty;
                                String sort = "Datum";
                                System.Data.DataRow[] result = dataTableToRead.Select(filter, sort);
                                Data26Week data26Week = null;

                                data26Week = new Data26Week();
                                int iCountEmpty = 0;
                                // Each position takes rows whose date lies in [startDate,
                                // dateSpltiter), and both bounds move on by 7 days per position.
                                DateTime dateSpltiter = startDate.AddDays(7);
                                DateTime timeSpliterOld = startDate;
                                bool p = false;
                                TimeSpan duration = new TimeSpan(0L);
                                    
                                // Full-day length from the FullTimeWorkHours setting converted to
                                // minutes, otherwise 8 h 30 min; for example, 8.5 gives 510
                                // minutes.
                                TimeSpan timeFullDay = new TimeSpan();
                                DateTime dateTimeConv = new DateTime();
                                string FullTimeWorkHoursStrConfig = ConfigurationManager.AppSettings["FullTimeWorkHours"];
                                if (!String.IsNullOrEmpty(FullTimeWorkHoursStrConfig))
                                {
                                    double FullWorkHoursTmp = 0;
                                    FullWorkHoursTmp = double.Parse(FullTimeWorkHoursStrConfig, System.Globalization.CultureInfo.InvariantCulture);
                                    // Hours and minutes both come from the same rounded minute total.
                                    timeFullDay = new System.TimeSpan(0, Convert.ToInt32(FullWorkHoursTmp * 60), 0);
                                }
                                else {
                                    timeFullDay = new TimeSpan(8, 30, 0);
                                }

                                int count26Weeks = data26WeekCollection.Count; // of 52 weeks
                                // Every row is checked against every week's window; a fresh
                                // accumulator is filled per week and copied into position j after
                                // the scan.
                                for (int j = 0; j < count26Weeks; j++)
                                {
                                    foreach (System.Data.DataRow row in result)
                                    {
                                        data26Week.Zeit = Convert.ToDateTime(row["Datum"]);
                                        data26Week.TatArt = (ActivityStatus)Convert.ToInt32(row["IDSondertagArt"]);
                                        // Here p marks a full-day entry. Otherwise Dauer is read
                                        // as a time of day, so 02:15 gives 2 h 15 min; without
                                        // Dauer the span Ende − Beginn is used, and without both a
                                        // full day is used.
                                        p = Convert.ToBoolean(row["GanzerTag"]);
                                        if (p)
                                        {
                                            duration = timeFullDay;
                                        }
                                        else
                                        {
                                            if (!Convert.IsDBNull(row["Dauer"]))
                                            { 
                                                dateTimeConv = Convert.ToDateTime(row["Dauer"]);
                                                duration = new TimeSpan(dateTimeConv.Hour, dateTimeConv.Minute, dateTimeConv.Second);
                                            }
                                            else
                                            {
                                                if (!Convert.IsDBNull(row["Beginn"]) && !Convert.IsDBNull(row["Ende"]))
                                                {
                                                    duration = Convert.ToDateTime(row["Ende"]) - Convert.ToDateTime(row["Beginn"]);
                                                }
                                                else
                                                {
                                                    duration = timeFullDay;
                                                }
                                            }
                                        }

                                        // Rows outside the current week are read but not added.
                                        if (data26Week.Zeit >= startDate && data26Week.Zeit < dateSpltiter)
                                        {
                                            // Reserviert1, Reserviert2, Kurzabsenz_Privat and any
                                            // other type add nothing.
                                            switch (data26Week.TatArt)
                                            {
                                                case ActivityStatus.Ferien:
                                                case ActivityStatus.Unfall:
                                                case ActivityStatus.Krankheit:
                                                case ActivityStatus.Mutterschaft:
                                                case ActivityStatus.Feiertag: 
                                                    data26Week.Absenz += duration;
                                                    break;
                                                case ActivityStatus.Arbeit_Ausbildung:
                                                case ActivityStatus.Arbeit_Intern:
                                                    data26Week.Arbeit_Manuell += duration;
                                                    break;
                                                case ActivityStatus.ArbeitDritte:
                                                    data26Week.Arbeit_Extern += duration;
                                                    break;
                                                case ActivityStatus.Reserviert1:
                                                case ActivityStatus.Reserviert2:
                                                case ActivityStatus.Kurzabsenz_Privat:
                                                default:
                                                    break;

                                            }
                                        }
                                    }
                                    // These assignments replace the position's values rather than
                                    // adding to them.
                                    data26WeekCollection.ElementAt(j).Absenz = data26Week.Absenz;
                                    data26WeekCollection.ElementAt(j).Arbeit_Extern = data26Week.Arbeit_Extern;
                                    data26WeekCollection.ElementAt(j).Arbeit_Manuell = data26Week.Arbeit_Manuell;

                                    startDate = startDate.AddDays(7);
                                    dateSpltiter = dateSpltiter.AddDays(7);
                                    data26Week = new Data26Week();

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                logger.Error(exc);
                throw exc;
            }
            finally
            {
                if (TachiDatabase != null && TachiDatabase.Connection != null)
                {
                    if (TachiDatabase.Connection.State != System.Data.ConnectionState.Closed)
                    {
                        TachiDatabase.Connection.Close();
                    }
                }
                success = true;
            }
            return success;
        }
    }
}
