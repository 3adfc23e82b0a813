/*
 * Builds the movement report as a list of ActionTable objects, in three report classes derived
 * from MovementReportBase. Each class's ActionTables property calls its BuildMovementTables. That
 * method takes movement items from the inherited CreateMovementDriverRepData, sorts them, and
 * writes one table per item with one six-field row per activity interval: date, start, end,
 * duration, kilometres and number plate. When the grouping key changes, it inserts a subtotal
 * table and a spacer table. MovementAllDriverReport and MovementDriverReport group by number
 * plate, and MovementDriverDayReport groups by calendar day. Every list opens with a spacer table
 * and ends with a spacer and a grand-total table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelleRex.Models.Report.ReportModel;
using WelleRex.Models.TachoDrive.InternalData.DataTypes;

namespace WelleRex.Models.Report.Movement
{
    /// <summary>
    /// Serializable holder that bundles activity, vehicle and movement collections under an ID and
    /// a title.
    /// </summary>
    [Serializable]
    public class MovementExternalRidesReportItem
    {
        public int ID { get; set; }

        public string Title { get; set; }

        public ActivityCollection Activities { get; set; }

        public VehicleCollection Vehicles { get; set; }

        public MovementTypeCollection Movements { get; set; }
    }

    [Serializable]
    public class MovementAllDriverReport : MovementReportBase
    {
        /// <summary>
        /// Passes null as the driver name to the base, unlike MovementDriverReport, and sets the
        /// header to "order by driver name" and the footer to the vehicle-changed info text.
        /// </summary>
        public MovementAllDriverReport(int vinID, ActivityCollection collection, DateTime startDate, DateTime endDate, int timeModelID): 
            base(vinID, collection, startDate, endDate, timeModelID, null)
        {
            ReportName = Properties.Resources.ReportMovement_Type_DriverDependent;
            HeadTableLabel = Properties.Resources.Report_OrderBy;
            HeadTableValue = Properties.Resources.Report_OrderBy_DriverName;
            FooterText = Properties.Resources.ReportMovement_VehicleChanged_Info;
        }

        /// <summary>
        /// Fahrerkarte: dieselbe Tabelle für die Fahrten eines Benutzers, je Fahrzeug.
        /// </summary>
        protected MovementAllDriverReport(User user, DateTime startDate, DateTime endDate, int timeModelID, Base.ReportTime reportTime, string plate) :
            base(user, startDate, endDate, timeModelID, reportTime, plate)
        {
        }

        ~MovementAllDriverReport()
        {
            _arv = null;
        }


        /// <summary>
        /// Rebuilds the whole list on every read, so each access runs the base data query and the
        /// table building again.
        /// </summary>
        public override List<ActionTable> ActionTables
        {
            get
            {
                List<ActionTable> retList = new List<ActionTable>();
                retList.AddRange(BuildMovementTables("moveAction"));
                return retList;
            }
        }


        /// <summary>
        /// Walks the plate-sorted movement items. It writes a table of interval rows per item and
        /// closes each plate group with a subtotal table. Running totals feed the final grand-total
        /// table, and the table IDs are numbered in the order the tables are added.
        /// </summary>
        private List<ActionTable> BuildMovementTables(string tableIdent)
        {
            List<ActionField> fieldList = new List<ActionField>();
            List<ActionTable> tableList = new List<ActionTable>();

            ActionField field;

            // Init counting variables
            int FieldCounter = 1;
            // Table IDs are sequential strings; the opening spacer takes "1", so the counter moves
            // to 2 straight after it.
            int TableCounter = 1;
            // Holds the trimmed sNumberplate of the row being written; an empty string means no
            // row has been processed yet.
            string driverName = String.Empty;
            string driverCardNation = String.Empty;
            // Counts groups seen; it rises above 1 only after the first plate change, and that
            // gates the closing subtotal after the last item.
            int driverCounter = 1;
            // totalKM covers every row for the grand total, while sumKM covers the current plate
            // group and is reset after each subtotal.
            int totalKM = 0;
            int sumKM = 0;
            // Set once any written item has IsMovementValid false; it makes the grand-total
            // kilometres carry a " *" marker.
            bool FoundInvalidDrive = false;
            // driverTimeSpan sums durations of the current group and is reset with each subtotal;
            // driverTotalTimeSpan sums all rows for the grand total.
            TimeSpan driverTimeSpan = new TimeSpan();
            TimeSpan driverTotalTimeSpan = new TimeSpan();

            // Build Start Table
            fieldList.AddRange(BaseReport.CreateBlankFields(6));
            // Opening spacer table, built from CreateBlankFields(6), always placed first with ID
            // "1".
            tableList.Add(ActionTable.CreateInstance("1", tableIdent, fieldList));
            fieldList.Clear();
            TableCounter++;


            // Requests the movement data without a driver argument.
            MovementTypeCollection moveTypCol = CreateMovementDriverRepData();

            // Sorting by plate, then start date, keeps all rows of one vehicle contiguous; the
            // change check below compares only adjacent rows, so a plate that reappeared later
            // would start a new group.
            var list = moveTypCol.OrderBy(vehicle => vehicle.sNumberplate).ThenBy(vehicle => vehicle.dtDateStart);
            
            string lastDriverName = String.Empty;
            // Count() runs the ordered query once to learn how many items there are, so the loop
            // can recognise the last item for the closing subtotal.
            int itemCount = list.Count();
            int itemCounter = 0;


            // Movements
            foreach (var collection in list)                
            {
                itemCounter++;
                // Items missing either activity array write no table and add nothing to the
                // totals, but itemCounter still counts them. The loop indexes dtActivityEnd and
                // tsDuration with the same dtCount, so both must be at least as long as
                // dtActivityStart, or an IndexOutOfRangeException is thrown.
                if ((collection.dtActivityStart != null) && (collection.dtActivityEnd != null))
                {
                    // Loop for entries wich have more than one rest time
                    for (int dtCount = 0; dtCount < collection.dtActivityStart.Length; dtCount++)
                    {
                        // build "totals" info
                        lastDriverName = driverName;
                        // Moving the current key into lastDriverName before reading the new plate
                        // lets the check below compare each row with the one before it.
                        driverName = collection.sNumberplate.Trim();
                        driverCardNation = collection.sNationShort;


                        // Writes the finished group's subtotal when the plate changes, but not on
                        // the very first row, where lastDriverName is still empty. For plates A,
                        // A, B: on B's first interval, a table with three blank fields, A's
                        // duration, A's kilometres and "Total A" is added, then a spacer, and both
                        // group accumulators restart at zero.
                        if ((driverName != lastDriverName) && (!String.IsNullOrEmpty(lastDriverName)))
                        {
                            driverCounter++;
                            fieldList.AddRange(BaseReport.CreateBlankFields(3));
                            // Fields 4 to 6 of the subtotal line up with the duration, kilometre
                            // and plate columns of the interval rows.
                            fieldList.Add(ActionField.CreateInstance("4", driverTimeSpan.ToString24TimeFormat()));
                            fieldList.Add(ActionField.CreateInstance("5", sumKM.ToString()));
                            fieldList.Add(ActionField.CreateInstance("6", Properties.Resources.Total + " " + lastDriverName));
                            tableList.Add(ActionTable.CreateInstance(TableCounter.ToString(), tableIdent, fieldList));
                            TableCounter++;
                            fieldList.Clear();
                            driverTimeSpan = new TimeSpan();
                            sumKM = 0;

                            // Spacer table between a subtotal and the next group's rows.
                            fieldList.AddRange(BaseReport.CreateBlankFields(6));
                            tableList.Add(ActionTable.CreateInstance(TableCounter.ToString(), tableIdent, fieldList));
                            fieldList.Clear();
                            TableCounter++;
                        }


                        // First field
                        field = new ActionField();
                        // For the first interval of an item, field IDs run 1 to 6: date, start,
                        // end, duration, kilometres, plate.
                        field.ID = FieldCounter.ToString();
                        field.Value = collection.dtDateStart.ToShortDateString();
                        fieldList.Add(field);
                        FieldCounter++;

                        // Next fields
                        field = new ActionField();
                        field.ID = FieldCounter.ToString();
                        // TimeOfDay.ToString() yields hh:mm:ss, for example 08:15:30. Removing the
                        // three characters that start at the last colon leaves 08:15.
                        field.Value = collection.dtActivityStart[dtCount].TimeOfDay.ToString().Remove(collection.dtActivityStart[dtCount].TimeOfDay.ToString().LastIndexOf(":"), 3);
                        fieldList.Add(field);
                        FieldCounter++;

                        field = new ActionField();
                        field.ID = FieldCounter.ToString();
                        field.Value = collection.dtActivityEnd[dtCount].TimeOfDay.ToString().Remove(collection.dtActivityStart[dtCount].TimeOfDay.ToString().LastIndexOf(":"), 3);
                        fieldList.Add(field);
                        FieldCounter++;

                        field = new ActionField();
                        field.ID = FieldCounter.ToString();
                        // Same trimming on the duration: 02:30:00 becomes 02:30. A span of a day
                        // or more keeps its day prefix, so 1.02:30:00 becomes 1.02:30.
                        field.Value = collection.tsDuration[dtCount].ToString().Remove(collection.tsDuration[dtCount].ToString().LastIndexOf(":"), 3);
                        fieldList.Add(field);
                        // Each interval's duration goes into both the grand and the group
                        // accumulator, so subtotals and the grand total agree.
                        driverTotalTimeSpan += collection.tsDuration[dtCount];
                        driverTimeSpan += collection.tsDuration[dtCount];
                        FieldCounter++;

                        field = new ActionField();
                        field.ID = FieldCounter.ToString();
                        field.Value = collection.iKmDistance.ToString();
                        // The item's iKmDistance is added on every interval pass, to both the
                        // group sum and the grand total.
                        totalKM += collection.iKmDistance;
                        sumKM += collection.iKmDistance;
                        // An invalid movement shows "*" instead of its distance, but the distance
                        // has already been added to the sums above.
                        if (collection.IsMovementValid == false)
                        {
                            field.Value = "*";
                            FoundInvalidDrive = true;
                        }
                        fieldList.Add(field);
                        FieldCounter++;

                        field = new ActionField();
                        field.ID = FieldCounter.ToString();
                        // FieldCounter is not advanced after the plate field and is reset only
                        // after the whole item. A second interval's fields therefore carry IDs 6
                        // to 11.
                        field.Value = collection.sNumberplate;
                        fieldList.Add(field);
                    }

                    // All intervals of one item go into a single table; then the field list and
                    // the field IDs restart for the next item.
                    tableList.Add(ActionTable.CreateInstance(TableCounter.ToString(), tableIdent, fieldList));

                    TableCounter++;
                    fieldList.Clear();
                    FieldCounter = 1;


                    #region Cause of ForLoop is ended - add custom driver total if this is the last driver
                    // After the last item, no further plate change can trigger a subtotal, so the
                    // current group's subtotal is written here. It is written only if an earlier
                    // change happened, so a report with a single plate shows only the grand total.
                    // For plates A, A, B, this writes "Total B".
                    if ((itemCounter == itemCount) && (driverCounter > 1))
                    {
                        driverCounter++;
                        fieldList.AddRange(BaseReport.CreateBlankFields(3));
                        fieldList.Add(ActionField.CreateInstance("4", driverTimeSpan.ToString24TimeFormat()));
                        fieldList.Add(ActionField.CreateInstance("5", sumKM.ToString()));
                        fieldList.Add(ActionField.CreateInstance("6", Properties.Resources.Total + " " + driverName));
                        tableList.Add(ActionTable.CreateInstance(TableCounter.ToString(), tableIdent, fieldList));
                        TableCounter++;
                        fieldList.Clear();
                        driverTimeSpan = new TimeSpan();
                        sumKM = 0;
                    } 
                    #endregion
                }
            }

            // Closing spacer before the grand total.
            fieldList.AddRange(BaseReport.CreateBlankFields(6));
            tableList.Add(ActionTable.CreateInstance(TableCounter.ToString(), tableIdent, fieldList));
            fieldList.Clear();
            TableCounter++;

            //Build End table
            fieldList.AddRange(BaseReport.CreateBlankFields(3));
            // The grand-total duration is the sum of every interval row written.
            fieldList.Add(ActionField.CreateInstance("4", driverTotalTimeSpan.ToString24TimeFormat()));
            string strKm = totalKM.ToString();
            // Marks the grand-total kilometres as including at least one invalid movement.
            if (FoundInvalidDrive)
                strKm += " *";

            fieldList.Add(ActionField.CreateInstance("5", strKm));
            // The grand-total label replaces the plate column used in subtotals.
            fieldList.Add(ActionField.CreateInstance("6", Properties.Resources.TotalComplete));
            tableList.Add(ActionTable.CreateInstance(TableCounter.ToString(), tableIdent, fieldList));

            List<ActionTable> tables;
            tables = tableList;

            return tables;
        }
    }

    [Serializable]
    public class MovementDriverReport : MovementReportBase
	{
        /// <summary>
        /// driverName must not be null, because the header is built from its surname and first
        /// names as "Surname, FirstNames". It is also stored in DriverName, which the builder
        /// passes on to select the data. The footer is left empty.
        /// </summary>
        public MovementDriverReport(int vinID, ActivityCollection collection, DateTime startDate, DateTime endDate, int timeModelID, HolderName driverName):
            base(vinID, collection, startDate, endDate, timeModelID, driverName)
        {
            ReportName = Properties.Resources.ReportMovement_Type_DriverSpecific;
            HeadTableLabel = Properties.Resources.Report_Filter;
            HeadTableValue = driverName.getHolderSurname().name + ", " + driverName.getHolderFirstNames().name;
            FooterText = string.Empty;
            DriverName = driverName;
        }

        ~MovementDriverReport()
        {
            _arv = null;
        }

        /// <summary>
        /// Like the other reports, this rebuilds the tables and queries the data again on every
        /// read.
        /// </summary>
        public override List<ActionTable> ActionTables
        {
            get
            {
                List<ActionTable> retList = new List<ActionTable>();
                retList.AddRange(BuildMovementTables("moveAction"));
                return retList;
            }
        }

        /// <summary>
        /// Uses the same layout, plate grouping and totals as the plate report above; only the data
        /// request differs, because the stored driver name is passed to the base.
        /// </summary>
        private List<ActionTable> BuildMovementTables(string tableIdent)
        {
            List<ActionField> fieldList = new List<ActionField>();
            List<ActionTable> tableList = new List<ActionTable>();

            ActionField field;

            // Init counting variables
            int FieldCounter = 1;
            // The start spacer takes table ID "1", so later tables are numbered from 2.
            int TableCounter = 1;
            string driverName = String.Empty;
            string driverCardNation = String.Empty;
            int driverCounter = 1;
            int totalKM = 0;
            int sumKM = 0;
            bool FoundInvalidDrive = false;
            TimeSpan driverTimeSpan = new TimeSpan();
            TimeSpan driverTotalTimeSpan = new TimeSpan();

            // Build Start Table
            fieldList.AddRange(BaseReport.CreateBlankFields(6));
            tableList.Add(ActionTable.CreateInstance("1", tableIdent, fieldList));
            fieldList.Clear();
            TableCounter++;

            // The base receives DriverName, set in the public constructor, to select this driver's
            // movements.
            MovementTypeCollection moveTypCol = CreateMovementDriverRepData(DriverName);

            // Plate-then-date ordering makes each vehicle's rows contiguous for the change
            // detection.
            var list = moveTypCol.OrderBy(vehicle => vehicle.sNumberplate).ThenBy(vehicle => vehicle.dtDateStart);
            
            string lastDriverName = String.Empty;
            int itemCount = list.Count();
            int itemCounter = 0;

            // Collection Loop
            foreach (var collection in list)                        
            {
                itemCounter++;
                // Items without both activity arrays are skipped but still counted, which matters
                // for the last-item check below.
                if ((collection.dtActivityStart != null) && (collection.dtActivityEnd != null))
                {
                    // Loop for entries wich have more than one rest time
                    for (int dtCount = 0; dtCount < collection.dtActivityStart.Length; dtCount++)
                    {
                        // build "totals" info
                        lastDriverName = driverName;
                        driverName = collection.sNumberplate.Trim();
                        driverCardNation = collection.sNationShort;


                        // A plate change after the first row closes the previous plate's group
                        // with a subtotal labelled with that earlier plate, then a spacer.
                        if ((driverName != lastDriverName) && (!String.IsNullOrEmpty(lastDriverName)))
                        {
                            driverCounter++;
                            fieldList.AddRange(BaseReport.CreateBlankFields(3));
                            fieldList.Add(ActionField.CreateInstance("4", driverTimeSpan.ToString24TimeFormat()));
                            fieldList.Add(ActionField.CreateInstance("5", sumKM.ToString()));
                            fieldList.Add(ActionField.CreateInstance("6", Properties.Resources.Total + " " + lastDriverName));
                            tableList.Add(ActionTable.CreateInstance(TableCounter.ToString(), tableIdent, fieldList));
                            TableCounter++;
                            fieldList.Clear();
                            driverTimeSpan = new TimeSpan();
                            sumKM = 0;

                            fieldList.AddRange(BaseReport.CreateBlankFields(6));
                            tableList.Add(ActionTable.CreateInstance(TableCounter.ToString(), tableIdent, fieldList));
                            fieldList.Clear();
                            TableCounter++;
                        }


                        // First field
                        field = new ActionField();
                        field.ID = FieldCounter.ToString();
                        field.Value = collection.dtDateStart.ToShortDateString();
                        fieldList.Add(field);
                        FieldCounter++;

                        // Next fields
                        field = new ActionField();
                        field.ID = FieldCounter.ToString();
                        // Start time cut to hours and minutes, for example 14:05:00 becomes 14:05.
                        field.Value = collection.dtActivityStart[dtCount].TimeOfDay.ToString().Remove(collection.dtActivityStart[dtCount].TimeOfDay.ToString().LastIndexOf(":"), 3);
                        fieldList.Add(field);
                        FieldCounter++;

                        field = new ActionField();
                        field.ID = FieldCounter.ToString();
                        field.Value = collection.dtActivityEnd[dtCount].TimeOfDay.ToString().Remove(collection.dtActivityStart[dtCount].TimeOfDay.ToString().LastIndexOf(":"), 3);
                        fieldList.Add(field);
                        FieldCounter++;

                        field = new ActionField();
                        field.ID = FieldCounter.ToString();
                        // Duration cut the same way, for example 00:45:00 becomes 00:45.
                        field.Value = collection.tsDuration[dtCount].ToString().Remove(collection.tsDuration[dtCount].ToString().LastIndexOf(":"), 3);
                        fieldList.Add(field);
                        driverTotalTimeSpan += collection.tsDuration[dtCount];
                        driverTimeSpan += collection.tsDuration[dtCount];
                        FieldCounter++;

                        field = new ActionField();
                        field.ID = FieldCounter.ToString();
                        field.Value = collection.iKmDistance.ToString();
                        totalKM += collection.iKmDistance;
                        sumKM += collection.iKmDistance;
                        // Invalid movements show "*" and set the flag that adds " *" to the
                        // grand-total kilometres.
                        if (collection.IsMovementValid == false)
                        {
                            field.Value = "*";
                            FoundInvalidDrive = true;
                        }
                        fieldList.Add(field);
                        FieldCounter++;

                        field = new ActionField();
                        field.ID = FieldCounter.ToString();
                        field.Value = collection.sNumberplate;
                        fieldList.Add(field);
                    }

                    // One table per item, holding all its interval rows; the field IDs restart at
                    // 1 afterwards.
                    tableList.Add(ActionTable.CreateInstance(TableCounter.ToString(), tableIdent, fieldList));

                    TableCounter++;
                    fieldList.Clear();
                    FieldCounter = 1;


                    #region Cause of ForLoop is ended - add custom driver total if this is the last driver
                    // The subtotal for the last plate group is written only when there was more
                    // than one group.
                    if ((itemCounter == itemCount) && (driverCounter > 1))
                    {
                        driverCounter++;
                        fieldList.AddRange(BaseReport.CreateBlankFields(3));
                        fieldList.Add(ActionField.CreateInstance("4", driverTimeSpan.ToString24TimeFormat()));
                        fieldList.Add(ActionField.CreateInstance("5", sumKM.ToString()));
                        fieldList.Add(ActionField.CreateInstance("6", Properties.Resources.Total + " " + driverName));
                        tableList.Add(ActionTable.CreateInstance(TableCounter.ToString(), tableIdent, fieldList));
                        TableCounter++;
                        fieldList.Clear();
                        driverTimeSpan = new TimeSpan();
                        sumKM = 0;
                    } 
                    #endregion
                }

            }

            fieldList.AddRange(BaseReport.CreateBlankFields(6));
            tableList.Add(ActionTable.CreateInstance(TableCounter.ToString(), tableIdent, fieldList));
            fieldList.Clear();
            TableCounter++;

            //Build End table
            fieldList.AddRange(BaseReport.CreateBlankFields(3));
            fieldList.Add(ActionField.CreateInstance("4", driverTotalTimeSpan.ToString24TimeFormat()));
            string strKm = totalKM.ToString();
            // The marker appears once, whichever and however many items were invalid.
            if (FoundInvalidDrive)
                strKm += " *";

            fieldList.Add(ActionField.CreateInstance("5", strKm));
            fieldList.Add(ActionField.CreateInstance("6", Properties.Resources.TotalComplete));
            tableList.Add(ActionTable.CreateInstance(TableCounter.ToString(), tableIdent, fieldList));

            List<ActionTable> tables;
            tables = tableList;

            return tables;
        }
	}

    [Serializable]
    public class MovementDriverDayReport : MovementReportBase
	{
        /// <summary>
        /// Passes no driver name and sets the header to "order by date"; FooterText is not assigned
        /// here.
        /// </summary>
        public MovementDriverDayReport(int vinID, ActivityCollection collection, DateTime startDate, DateTime endDate, int timeModelID) : 
            base(vinID, collection, startDate, endDate, timeModelID, null)
        {
            ReportName = Properties.Resources.ReportMovement_Type_DriverIndependent;
            HeadTableLabel = Properties.Resources.Report_OrderBy;
            HeadTableValue = Properties.Resources.Report_OrderBy_Date;
        }
        
        /// <summary>
        /// Fahrerkarte: dieselbe Tabelle für die Fahrten eines Benutzers, nach Tag.
        /// </summary>
        protected MovementDriverDayReport(User user, DateTime startDate, DateTime endDate, int timeModelID, Base.ReportTime reportTime) :
            base(user, startDate, endDate, timeModelID, reportTime, null)
        {
        }

        /// <summary>
        /// The finalizer clears the inherited _arv reference, as in the other two report classes.
        /// </summary>
        ~MovementDriverDayReport()
        {
            _arv = null;
        }

        /// <summary>
        /// Calls the day-grouped builder afresh on each read.
        /// </summary>
        public override List<ActionTable> ActionTables
        {
            get
            {
                List<ActionTable> retList = new List<ActionTable>();
                retList.AddRange(BuildMovementTables("moveAction"));
                return retList;
            }
        }

        /// <summary>
        /// Same structure as the plate builders, but rows are grouped by the calendar day of
        /// dtDateStart. Day subtotals carry the date in field 1, and invalid movements show an
        /// empty distance cell with no marker.
        /// </summary>
        private List<ActionTable> BuildMovementTables(string tableIdent)
        {
            List<ActionField> fieldList = new List<ActionField>();
            List<ActionTable> tableList = new List<ActionTable>();

            ActionField field;

            // Init counting variables
            int FieldCounter = 1;
            int TableCounter = 1;
            // The group key here is a date, held in driverName. default(DateTime) is the sentinel
            // for "no row yet".
            DateTime driverName = new DateTime();
            string driverCardNation = String.Empty;
            int driverCounter = 1;
            int totalKM = 0;
            int sumKM = 0;
            // sumTimeSpan collects durations for the current day and is reset with each day
            // subtotal.
            TimeSpan sumTimeSpan = new TimeSpan();
            TimeSpan driverTotalTimeSpan = new TimeSpan();

            // Build Start Table
            fieldList.AddRange(BaseReport.CreateBlankFields(6));
            tableList.Add(ActionTable.CreateInstance("1", tableIdent, fieldList));
            fieldList.Clear();
            TableCounter++;


            MovementTypeCollection moveTypCol = CreateMovementDriverRepData();
            // Ordering by start date, then plate, keeps every row of one day together so the day
            // change can be detected between adjacent rows.
            var list = moveTypCol.OrderBy(vehicle => vehicle.dtDateStart).ThenBy(vehicle => vehicle.sNumberplate);
            var tmpDate = new DateTime();
            int itemCount = list.Count();
            int itemCounter = 0;


            // Movements
            foreach (var collection in list)            
            {
                itemCounter++;
                if ((collection.dtActivityStart != null) && (collection.dtActivityEnd != null))
                {
                    // Loop for entries wich have more than one rest time
                    for (int dtCount = 0; dtCount < collection.dtActivityStart.Length; dtCount++)
                    {
                        // build "totals" info
                        tmpDate = driverName;
                        // .Date drops the time of day, so all items starting on the same day share
                        // one key.
                        driverName = collection.dtDateStart.Date;
                        driverCardNation = collection.sNationShort;


                        // On the first row of a new day, this writes the previous day's subtotal,
                        // unless the previous key is still the sentinel. For days D1, D1, D2: at
                        // D2's first interval, a table dated D1 with D1's duration and kilometres
                        // and the day-total label is added, then a spacer.
                        if ((driverName != tmpDate) && (tmpDate != new DateTime()))
                        {
                            driverCounter++;


                            // The date is formatted explicitly as dd.MM.yyyy, independent of
                            // culture, while the row dates use ToShortDateString.
                            fieldList.Add(ActionField.CreateInstance("1", tmpDate.ToString("dd.MM.yyyy")));
                            // The CreateBlankFields(2, 2) call stands between field 1 and field 4
                            // of the day subtotal.
                            fieldList.AddRange(BaseReport.CreateBlankFields(2, 2));
                            fieldList.Add(ActionField.CreateInstance("4", sumTimeSpan.ToString24TimeFormat()));
                            fieldList.Add(ActionField.CreateInstance("5", sumKM.ToString()));
                            fieldList.Add(ActionField.CreateInstance("6", Properties.Resources.Report_TotalDay));
                            tableList.Add(ActionTable.CreateInstance(TableCounter.ToString(), tableIdent, fieldList));
                            TableCounter++;
                            fieldList.Clear();
                            sumTimeSpan = new TimeSpan();
                            sumKM = 0;

                            fieldList.AddRange(BaseReport.CreateBlankFields(6));
                            tableList.Add(ActionTable.CreateInstance(TableCounter.ToString(), tableIdent, fieldList));
                            fieldList.Clear();
                            TableCounter++;
                        }


                        // First field
                        field = new ActionField();
                        field.ID = FieldCounter.ToString();
                        field.Value = collection.dtDateStart.ToShortDateString();
                        fieldList.Add(field);
                        FieldCounter++;

                        // Next fields
                        field = new ActionField();
                        field.ID = FieldCounter.ToString();
                        field.Value = collection.dtActivityStart[dtCount].TimeOfDay.ToString().Remove(collection.dtActivityStart[dtCount].TimeOfDay.ToString().LastIndexOf(":"), 3);
                        fieldList.Add(field);
                        FieldCounter++;

                        field = new ActionField();
                        field.ID = FieldCounter.ToString();
                        field.Value = collection.dtActivityEnd[dtCount].TimeOfDay.ToString().Remove(collection.dtActivityStart[dtCount].TimeOfDay.ToString().LastIndexOf(":"), 3);
                        fieldList.Add(field);
                        FieldCounter++;

                        field = new ActionField();
                        field.ID = FieldCounter.ToString();
                        field.Value = collection.tsDuration[dtCount].ToString().Remove(collection.tsDuration[dtCount].ToString().LastIndexOf(":"), 3);
                        fieldList.Add(field);
                        // Only the grand duration is updated here; the day's duration is added
                        // further down, together with the kilometres.
                        driverTotalTimeSpan += collection.tsDuration[dtCount];
                        FieldCounter++;

                        field = new ActionField();
                        field.ID = FieldCounter.ToString();
                        field.Value = collection.iKmDistance.ToString();
                        totalKM += collection.iKmDistance;
                        sumKM += collection.iKmDistance;
                        // Each interval adds its duration and the item's distance to the day
                        // accumulators.
                        sumTimeSpan += collection.tsDuration[dtCount];

                        // An invalid movement leaves the kilometre cell empty. Its distance still
                        // counts toward the day and grand totals, and nothing in the grand total
                        // flags it.
                        if (collection.IsMovementValid == false)
                        {
                            field.Value = String.Empty;
                        }
                        fieldList.Add(field);
                        FieldCounter++;

                        field = new ActionField();
                        field.ID = FieldCounter.ToString();
                        field.Value = collection.sNumberplate;
                        fieldList.Add(field);
                    }

                    // One table per item for all its intervals; afterwards the field numbering
                    // restarts at 1.
                    tableList.Add(ActionTable.CreateInstance(TableCounter.ToString(), tableIdent, fieldList));

                    TableCounter++;
                    fieldList.Clear();
                    FieldCounter = 1;


                    #region Cause of ForLoop is ended - add custom driver total if this is the last driver
                    // After the last item, the final day's subtotal is written with that day's
                    // date, but only if at least one earlier day change occurred. With a single
                    // day, only the grand total appears.
                    if ((itemCounter == itemCount) && (driverCounter > 1))
                    {
                        driverCounter++;
                        fieldList.Add(ActionField.CreateInstance("1", driverName.ToString("dd.MM.yyyy")));
                        fieldList.AddRange(BaseReport.CreateBlankFields(2, 2));
                        fieldList.Add(ActionField.CreateInstance("4", sumTimeSpan.ToString24TimeFormat()));
                        fieldList.Add(ActionField.CreateInstance("5", sumKM.ToString()));
                        fieldList.Add(ActionField.CreateInstance("6", Properties.Resources.Report_TotalDay));
                        tableList.Add(ActionTable.CreateInstance(TableCounter.ToString(), tableIdent, fieldList));
                        TableCounter++;
                        fieldList.Clear();
                        sumTimeSpan = new TimeSpan();
                        sumKM = 0;
                    }
                    #endregion
                }
            }

            // Closing spacer before the grand total.
            fieldList.AddRange(BaseReport.CreateBlankFields(6));
            tableList.Add(ActionTable.CreateInstance(TableCounter.ToString(), tableIdent, fieldList));
            fieldList.Clear();
            TableCounter++;

            //Build End table
            fieldList.AddRange(BaseReport.CreateBlankFields(3));
            // The grand total sums every interval duration and every added distance, with no
            // invalid-movement marker in this report.
            fieldList.Add(ActionField.CreateInstance("4", driverTotalTimeSpan.ToString24TimeFormat()));
            fieldList.Add(ActionField.CreateInstance("5", totalKM.ToString()));
            fieldList.Add(ActionField.CreateInstance("6", Properties.Resources.TotalComplete));
            tableList.Add(ActionTable.CreateInstance(TableCounter.ToString(), tableIdent, fieldList));

            List<ActionTable> tables;
            tables = tableList;

            return tables;
        }
	}
}
