/*
 * Builds a report of rides made with vehicles whose registration number matches no loaded vehicle
 * unit. BuildXmlStore drives the work. CreateMovementCarsRepData picks those vehicles.
 * LoadMovementExternalRides queries the OleDb database for their usage records and the drivers'
 * activities in the period, grouping the rows per plate. GetDrivingActivitiesAndThereFollowers
 * reduces each group to pairs of a driving entry and the entry that ends it, and
 * CreateMovementCollection keeps the pairs that lie inside a usage window as movements.
 * BuildMovementTables turns each movement into a row with date, times, driver and card number.
 * Header parts are rebuilt on every read, but section, table and legend parts are only filled by
 * BuildXmlStore, which must run before XmlStore is read.
 */
using NLog;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;

using WelleRex.Models.Report.ReportModel;
using WelleRex.Models.TachoDrive.InternalData.VehicleUnit;

using ActivityStatus = WelleRex.Models.Base.ActivityStatus;
using AppRes = WelleRex.Properties.Resources;
using ReportTime = WelleRex.Models.Base.ReportTime;

namespace WelleRex.Models.Report.Movement
{
    /// <summary>
    /// Auswertung der Fahrten mit Fahrzeugen ohne eingelesene Fahrzeugeinheit.
    /// </summary>
    /// <seealso cref="BaseReport" />
    public class MovementExternalRidesReport : BaseReport
    {
        #region Private-Fields

        /// <summary>
        /// Class-wide NLog logger; it records the database warnings in LoadMovementExternalRides,
        /// the duration warning in CreateMovementCollection and query errors before they are
        /// rethrown.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        #endregion Private-Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MovementExternalRidesReport" /> class.
        /// </summary>
        /// <param name="startDate">The start date.</param>
        /// <param name="endDate">The end date.</param>
        /// <param name="reportTime">The report time.</param>
        /// <param name="isIncludeInactive">if set to <c>true</c> inactive users are included.</param>
        public MovementExternalRidesReport(DateTime startDate, DateTime endDate, ReportTime reportTime, Boolean isIncludeInactive)
        {
            // The period, time basis and inactive flag are only stored here; nothing is loaded
            // until BuildXmlStore runs, and CreateMovementCarsRepData reads ReportTime and
            // IsIncludeInactive from these properties.
            StartDate = startDate;
            EndDate = endDate;
            ReportTime = reportTime;
            IsIncludeInactive = isIncludeInactive;

            // ProgramName is also read by the static BuildMainText, so it is a shared member and
            // this assignment applies to every report, not only this instance.
            ProgramName = AppRes.ProgramName;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="MovementExternalRidesReport" /> class.
        /// </summary>
        ~MovementExternalRidesReport()
        {
            // Drops the reference held in _arv when the garbage collector finalizes the report.
            _arv = null;
        }

        #endregion Constructors

        #region Public-Properties

        /// <summary>
        /// Chooses between UTC and local time columns in the query and switches on the local-time
        /// shift in CreateMovementCollection and the extra note in GetSectionInfoField.
        /// </summary>
        public ReportTime ReportTime { get; private set; }

        public DateTime StartDate { get; private set; }

        public DateTime EndDate { get; private set; }

        public Boolean IsIncludeInactive { get; private set; }

        /// <summary>
        /// MainText, HeadTableInfo and HeadTables are rebuilt on every read, so each access to
        /// XmlStore stamps a fresh print time into the head table.
        /// </summary>
        public MainTextTable MainText { get { return BuildMainText(); } }
        /// <summary>
        /// SectionInfo, ActionInfos, ActionTables and LegendTable stay unset until BuildXmlStore
        /// fills them; LegendTable is only assigned there when no rides are found.
        /// </summary>
        public SectionInfo SectionInfo { get; private set; }

        public Table HeadTableInfo { get { return BuildHeadTableInfo(); } }
        /// <summary>
        /// HeadTables passes IsIncludeInactive into the parameter named isIgnoreInactives, so the
        /// printed Yes or No follows the include flag.
        /// </summary>
        public List<HeadTable> HeadTables { get { return BuildHeadTables(this.IsIncludeInactive); } }

        public List<Table> ActionInfos { get; private set; }
        public List<ActionTable> ActionTables { get; private set; }
        public LegendTable LegendTable { get; private set; }

        /// <summary>
        /// Bundles the built parts into one store; if read before BuildXmlStore, the section, table
        /// and legend properties declared here are still null.
        /// </summary>
        public XmlStore XmlStore
        {
            get
            {
                return XmlStore.CreateInstance(
                    PdfInfo,
                    MainText,
                    PicTable,
                    ColorTable,
                    SectionInfo,
                    HeadTableInfo,
                    HeadTables,
                    null,
                    null,
                    ActionInfos,
                    ActionTables,
                    LegendTable);
            }
        }

        #endregion Public-Properties

        #region Private-Methoden

        /// <summary>
        /// Factory-Methode zum erzeugen der Feldüberschriften.
        /// </summary>
        private static MainTextTable BuildMainText()
        {
            // The report name uses font size 16, reduced to 10 when ProgramLanguageID is 2;
            // program name and page label keep their fixed sizes.
            Int32 size = 16;
            if (ProgramLanguageID == 2)
            {
                size = 10;
            }

            // LeftPos spreads the header: program name at 0, report name at 300 and page label at
            // 450.
            List<MainTextField> listFields = new List<MainTextField>()
            {
                new MainTextField() { Name = "ProducName", Value = ProgramName, Size = 16, LeftPos = 0                          },
                new MainTextField() { Name = "ReportName", Value = AppRes.ReportMovementExternalRides, Size = size, LeftPos = 300       },
                new MainTextField() { Name = "Page", Value = AppRes.Report_Page, Size = 10, LeftPos = 450                },
                new MainTextField() { Name = "ReportType", Value = "7", Size = 0, LeftPos = 0                           }
            };

            return MainTextTable.CreateInstance("MainText", listFields);
        }

        /// <summary>
        /// Factory-Methode zum erzeugen der Sectioninfo
        /// </summary>
        /// <returns></returns>
        private SectionInfo BuildSectionInfo(List<SectionInfoField> fields)
        {
            // A null field list yields a SectionInfo without fields instead of failing.
            SectionInfo item = new SectionInfo("SectionInfo");

            if (fields == null)
            {
                return item;
            }

            item.SectionInfoFields.AddRange(fields);

            return item;
        }

        /// <summary>
        /// Factory-Methode zum erzeugen eines einzelnen SectionInfoField für die Tabelle
        /// </summary>
        /// <returns></returns>
        private SectionInfoField GetHeadTable()
        {
            // Section entry of the head table: program name as title in size 14 and the report
            // info text in size 11, keyed "headtable" like the table from BuildHeadTableInfo.
            return SectionInfoField.CreateInstance("headtable", ProgramName, 14, AppRes.Report_Info, 11);
        }

        /// <summary>
        /// Factory-Methode zum erzeugen eines einzelnen SectionInfoField
        /// </summary>
        /// <returns></returns>
        private SectionInfoField GetSectionInfoField(String tableIdent, String title)
        {
            // For UTC the info text stays empty; for local time it gets two line breaks and a note
            // on the time basis. The title is the vehicle title from LoadMovementExternalRides,
            // e.g. "(X) AB123".
            String baseMessage = AppRes.TimeType_UTC;
            String info = String.Empty;
            if (ReportTime == ReportTime.Lokal)
            {
                baseMessage = AppRes.TimeType_Local;
                info += Environment.NewLine + Environment.NewLine + AppRes.ReportMovement_TimeType_Info;
            }

            return SectionInfoField.CreateInstance(tableIdent, title, 14, info, 11);
        }

        /// <summary>
        /// Two untitled columns, 20 and 30 wide, whose IDs 1 and 2 match the IDs of the two head
        /// tables from BuildHeadTables.
        /// </summary>
        private static Table BuildHeadTableInfo()
        {
            List<TableField> listFields = new List<TableField>()
            {
                new TableField() { ID = "1", Title = "", Width = 20 },
                new TableField() { ID = "2", Title = "", Width = 30 },
            };

            return Table.CreateInstance("1", "headtable", listFields);
        }

        /// <summary>
        /// Factory-Methode zum erzeugen der Kopfzeileninfo für die Auswertung.
        /// </summary>
        private List<HeadTable> BuildHeadTables(Boolean isIgnoreInactives)
        {
            //Kopfzeile Datum erstellen
            List<HeadTable> tables = new List<HeadTable>();
            // Two parallel tables: the left one holds the labels and the right one the values,
            // paired through the field IDs 1 to 3.
            List<ActionField> fieldsLeft = new List<ActionField>();
            List<ActionField> fieldsRight = new List<ActionField>();
            fieldsLeft.Add(ActionField.CreateInstance("1", AppRes.Date));
            fieldsLeft.Add(ActionField.CreateInstance("2", AppRes.Report_PrintDate));
            fieldsLeft.Add(ActionField.CreateInstance("3", AppRes.Inactive));
            tables.Add(HeadTable.CreateInstance("1", "", fieldsLeft));

            //Druckdatum, Nutzereingabe DateTimePicker
            fieldsRight.Add(ActionField.CreateInstance("1", StartDate.ToShortDateString() + " - " + EndDate.ToShortDateString()));
            // The print time is taken at the moment of the call, so every read of HeadTables shows
            // a new one.
            fieldsRight.Add(ActionField.CreateInstance("2", DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss")));
            // Yes is printed when the flag passed in is true.
            fieldsRight.Add(ActionField.CreateInstance("3", (isIgnoreInactives ? AppRes.Btn_Yes : AppRes.Btn_No)));
            tables.Add(HeadTable.CreateInstance("2", "", fieldsRight));

            return tables;
        }

        /// <summary>
        /// Factory-Methode zum erzeugen des Tabellenaufbaus für die Auswertung
        /// </summary>
        private Table BuildMovementInfo(Int32 idx, String tableIdent)
        {
            String info1 = String.Empty, info2 = String.Empty, info3 = String.Empty;

            //Auswertungstabelle
            List<TableField> tableFields = new List<TableField>();
            // Five columns in the order of the five values each row gets in BuildMovementTables:
            // date, from, to, driver, card number; widths 13+8+8+50+20 add up to 99.
            tableFields.Add(new TableField() { Name = "Col01", Title = AppRes.Date, Width = 13 });
            tableFields.Add(new TableField() { Name = "Col02", Title = AppRes.From, Width = 8 });
            tableFields.Add(new TableField() { Name = "Col03", Title = AppRes.To, Width = 8 });
            tableFields.Add(new TableField() { Name = "Col04", Title = AppRes.Driver, Width = 50 });
            tableFields.Add(new TableField() { Name = "Col05", Title = AppRes.Card_DataInfo_CardNo, Width = 20 });

            // The table ID is the item ID, and tableIdent is the "externalMoveAction" key that
            // also tags the section entry and the row tables of the same vehicle.
            return Table.CreateInstance(idx.ToString(), tableIdent, tableFields);
        }

        /// <summary>
        /// Factory-Methode zum erzeugen der Tabelleninhalte für die Auswertung
        /// </summary>
        private List<ActionTable> BuildMovementTables(String tableIdent, MovementExternalRidesReportItem item, UserCollection users)
        {
            // One ActionTable per movement is produced, all tagged with tableIdent; table 1 holds
            // blank fields and the rides start at table 2.
            List<ActionField> tableFields = new List<ActionField>();
            List<ActionTable> actionTables = new List<ActionTable>();
            ActionField actionField;

            Int32 itemCounter = 1;
            Int32 tableCounter = 1;

            //Kennzeichen und Nation
            String vehicleNr = String.Empty;
            String vehicleNationShort = String.Empty;

            String tableID = tableIdent;

            tableFields = new List<ActionField>();
            // Without an item or movements nothing is returned, not even the blank table.
            if ((item == null) || (item.Movements == null))
            {
                return actionTables;
            }
            else
            {
                // The first table holds the five fields from BaseReport.CreateBlankFields before
                // any ride rows.
                tableFields.AddRange(BaseReport.CreateBlankFields(5));
                actionTables.Add(ActionTable.CreateInstance("1", tableID, tableFields));
                tableFields.Clear();
                tableCounter++;

                try
                {
                    Int32 rowCount = item.Movements.Count();
                    Int32 skipIndex = 0;

                    Int32 userID = 0;
                    User user = null;

                    foreach (MovementType movement in item.Movements)
                    {
                        // Movements without activity arrays had no matched interval in
                        // CreateMovementCollection and are left out; tableCounter does not advance
                        // for them.
                        if ((movement.dtActivityStart == null) || (movement.dtActivityEnd == null))
                        {
                            skipIndex++;
                            continue;
                        }

                        // The driver is looked up only when iId_FK differs from the previous
                        // movement, so consecutive rides of one driver reuse the lookup; userID
                        // starts at 0, so a movement with iId_FK 0 keeps user null and gets empty
                        // name and card.
                        if (movement.iId_FK != userID)
                        {
                            userID = movement.iId_FK;
                            user = users.Where(u => u.ID == userID).FirstOrDefault();
                        }

                        // Each interval adds five fields whose IDs count up from itemCounter;
                        // movements built by CreateMovementCollection carry exactly one interval.
                        for (Int32 i = 0; i < movement.dtActivityStart.Length; i++)
                        {
                            vehicleNr = movement.sNumberplate.Trim();
                            vehicleNationShort = movement.sNationShort;

                            //1 - Datum
                            actionField = new ActionField();
                            actionField.ID = itemCounter.ToString();
                            actionField.Value = movement.dtDateStart.ToShortDateString();
                            tableFields.Add(actionField);

                            itemCounter++;

                            //2- From
                            actionField = new ActionField();
                            actionField.ID = itemCounter.ToString();
                            // For a time of day in whole seconds, TimeOfDay prints as hh:mm:ss,
                            // and removing three characters from the last colon leaves hh:mm, e.g.
                            // 13:29:00 becomes 13:29.
                            actionField.Value = movement.dtActivityStart[i].TimeOfDay.ToString().Remove(movement.dtActivityStart[i].TimeOfDay.ToString().LastIndexOf(":"), 3);
                            tableFields.Add(actionField);

                            itemCounter++;

                            //3- To
                            actionField = new ActionField();
                            actionField.ID = itemCounter.ToString();
                            actionField.Value = movement.dtActivityEnd[i].TimeOfDay.ToString().Remove(movement.dtActivityStart[i].TimeOfDay.ToString().LastIndexOf(":"), 3);
                            tableFields.Add(actionField);

                            itemCounter++;

                            //4- Driver
                            actionField = new ActionField();
                            actionField.ID = itemCounter.ToString();
                            // Name and card number come from the looked-up user; both stay empty
                            // when no user with that ID exists in the collection.
                            actionField.Value = (user != null) ? user.CompleteNameWithLastNameFirst : String.Empty;
                            tableFields.Add(actionField);

                            itemCounter++;

                            //5- Card No
                            actionField = new ActionField();
                            actionField.ID = itemCounter.ToString();
                            actionField.Value = (user != null) ? user.CardNumber : String.Empty;
                            tableFields.Add(actionField);
                        }

                        // All fields of one movement go into one table numbered by tableCounter;
                        // the field list is then cleared and field IDs restart at 1 for the next
                        // movement.
                        actionTables.Add(ActionTable.CreateInstance(tableCounter.ToString(), tableID, tableFields));
                        tableCounter++;
                        tableFields.Clear();

                        itemCounter = 1;
                        skipIndex++;
                    }
                }
                finally
                {
                }

                return actionTables;
            }
        }

        #endregion Private-Methoden

        #region INTERNAL-METHODS

        /// <summary>
        /// Entry point: loads all users for the driver lookup and the ride data for the period,
        /// then fills SectionInfo, ActionInfos and ActionTables before returning the combined
        /// store.
        /// </summary>
        public XmlStore BuildXmlStore()
        {
            UserCollection users = User.LoadCollection();
            List<MovementExternalRidesReportItem> items = CreateMovementCarsRepData(this.StartDate, this.EndDate);
            List<SectionInfoField> fields = new List<SectionInfoField>();

            // The head table's section entry always comes first, ahead of one entry per vehicle.
            fields.Add(this.GetHeadTable());

            // The lists are recreated, so calling BuildXmlStore again replaces earlier tables
            // instead of adding to them.
            this.ActionInfos = new List<Table>();
            this.ActionTables = new List<ActionTable>();

            if (!items.IsNullOrEmpty())
            {
                foreach (MovementExternalRidesReportItem item in items)
                {
                    // Section entry, table layout and row tables of one vehicle share the key
                    // "externalMoveAction" plus the item ID, e.g. externalMoveAction3 for the item
                    // with ID 3.
                    fields.Add(this.GetSectionInfoField("externalMoveAction" + item.ID, item.Title));
                    this.ActionInfos.Add(this.BuildMovementInfo(item.ID, "externalMoveAction" + item.ID));
                    this.ActionTables.AddRange(this.BuildMovementTables("externalMoveAction" + item.ID, item, users));
                }
            }
            else
            {
                // Without rides the legend carries only the not-found message and no vehicle
                // sections are added.
                List<PdfInfoField> listFields = new List<PdfInfoField>()
                {
                    new PdfInfoField() {  ID = "1", Name = AppRes.ReportMovementExternalRides_NoRidesFound}
                };

                this.LegendTable = LegendTable.CreateInstance("LegendInfo", listFields);
            }

            SectionInfo = this.BuildSectionInfo(fields);

            return this.XmlStore;
        }

        private VehicleCollection GetUnknownDriverVehicles()
        {
            // Collects the vehicles whose registration number matches no loaded vehicle unit.
            VehicleCollection driverVehicles = new VehicleCollection();

            VehicleCollection vehicles = Vehicle.GetVehicleRegistrationNumbers();

            // No vehicles at all gives an empty collection.
            if (vehicles.IsNullOrEmpty())
            {
                return driverVehicles;
            }

            List<VIN> vehicleUnits = VIN.LoadAll();

            // With no vehicle units loaded, every vehicle counts as unknown and the full
            // collection is returned.
            if (vehicleUnits.IsNullOrEmpty())
            {
                return vehicles;
            }

            foreach (Vehicle driverVehicle in vehicles)
            {
                // Only letter case is ignored, not spacing: a plate "ab 123" matches a unit
                // registered as "AB 123" but not one registered as "AB123".
                if ((vehicleUnits.FirstOrDefault(v => v.VehicleRegistrationNumber.vehicleRegNumber.ToLower() == driverVehicle.VuRegistrationNumber.ToLower())) == null)
                {
                    driverVehicles.Add(driverVehicle);
                }
            }

            return driverVehicles;
        }

        protected List<MovementExternalRidesReportItem> CreateMovementCarsRepData(DateTime startDate, DateTime endDate)
        {
            /*
             Dieser Algorithmus betrachtet jedes Fahrzeug für den angefragten Zeitraum einzeln.
             Es lädt zuerst (Für Performance zugunsten) alle gesetzten fahrzeuge in diesem Zeitraum.
             Dannach  ordnet er den Fahrzeugen alle Activities vom jeweiligen Fahrer zu.
             Anhand dieser Activities zwischen der die Fahrttätigkeit liegt, kann eine Fahrt ermittelt werden.
             "nbrOfDrivingActivities" ermittelt ob das Fahrzeug überhaupt zum verplanen in Frage kommt. nbrOfDrivingActivities ==0 -> kein Vorgang
             */
            String licensePlate = String.Empty;
            VehicleCollection unkownVehicles = null;
            List<MovementExternalRidesReportItem> vehiclesWithActivities = null;

            try
            {
                // Only vehicles without a vehicle unit are queried; when there are none the method
                // returns null rather than an empty list.
                unkownVehicles = this.GetUnknownDriverVehicles();

                if (unkownVehicles.IsNullOrEmpty())
                {
                    return null;
                }

                vehiclesWithActivities = LoadMovementExternalRides(unkownVehicles, this.ReportTime, startDate, endDate, this.IsIncludeInactive);

                // An empty result is handed back unchanged.
                if (vehiclesWithActivities.IsNullOrEmpty())
                {
                    return vehiclesWithActivities;
                }

                // Sorting by Title orders the report by nation code and then plate; the item IDs
                // assigned while loading keep their query order.
                vehiclesWithActivities = vehiclesWithActivities.OrderBy(i => i.Title).ToList();

                Int32 vehicleCount = vehiclesWithActivities.Count;
                Int32 nbrOfDrivingActivities = 0;
                Int32 totalDrivingActivities = 0;

                for (Int32 i = 0; i < vehicleCount; i++)
                {
                    // The count is reset for each vehicle and summed into totalDrivingActivities
                    // for the final check.
                    nbrOfDrivingActivities = 0;
                    // Reduces the vehicle's activities to driving entries and their following
                    // non-driving entries, closed by an extra Activity at the end.
                    ActivityCollection loggedInDrivingActivities = GetDrivingActivitiesAndThereFollowers(vehiclesWithActivities[i].Activities, ref nbrOfDrivingActivities);
                    totalDrivingActivities += nbrOfDrivingActivities;

                    // Items without driving keep their Movements untouched; they still get a
                    // section and table layout in BuildXmlStore, but BuildMovementTables adds no
                    // rows for them.
                    if ((loggedInDrivingActivities == null) || (loggedInDrivingActivities.Count == 0))
                    {
                        continue;
                    }

                    MovementTypeCollection activityMovement = null;

                    //Erzeugen einer Zusammenfassung der Gesamtfahrzeiten des jeweiligen Fahrzeuges
                    activityMovement = CreateMovementCollection(loggedInDrivingActivities, vehiclesWithActivities[i].Vehicles, this.ReportTime, nbrOfDrivingActivities);

                    //Liste erzeugen falls noch nicht besehend
                    if (vehiclesWithActivities[i].Movements == null)
                    {
                        vehiclesWithActivities[i].Movements = new MovementTypeCollection();
                    }

                    //Übergeben der neue gewonnenen Movements in das Datenframework zurück
                    vehiclesWithActivities[i].Movements.AddRange(activityMovement);
                }

                // If no vehicle has any driving activity, null is returned instead of the item
                // list.
                if (totalDrivingActivities <= 0)// Sollten garkeine Activities gefunden worden sein sende 0
                {
                    vehiclesWithActivities = null;
                }

                return vehiclesWithActivities;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Clears the unknown-vehicle collection whether the method returns or throws; the
                // items hold their own Vehicle objects built from query rows, so they are not
                // emptied.
                if (unkownVehicles != null)
                {
                    unkownVehicles.Clear();
                    unkownVehicles = null;
                }
            }
        }

        /// <summary>
        /// Lädt alle Aktivitäten.
        /// Fortlaufende Fahrten werden ausgeschlossen.
        /// </summary>
        /// <param name="activities">The activities.</param>
        /// <param name="nbrOfActivities">The NBR of activities.</param>
        /// <returns></returns>
        public static ActivityCollection GetDrivingActivitiesAndThereFollowers(ActivityCollection activities, ref Int32 nbrOfActivities)
        {
            // Walks the activities in order and keeps each Lenken entry plus the non-Lenken entry
            // that ends it; nbrOfActivities counts the kept entries and is reset here, whatever
            // the caller passed.
            ActivityCollection loggedInDrivingActivities = new ActivityCollection();
            Int32 nbrAct = activities.Count;
            // A default DateTime marks an entry without a time; such entries are never merged into
            // a driving run or taken as follower.
            DateTime allActivityZeit = new DateTime();
            nbrOfActivities = 0;

            Activity act = null;

            //Datasets in der Aktivitätenliste durchlaufen
            for (Int32 i = 0; i < nbrAct; i++)
            {
                //Datasätze in der Aktivitätenliste durchingen
                act = activities.ElementAt(i);

                // Only Lenken entries start a pair; all other entries are reached only as
                // followers.
                if (!act.TatArt.Equals(ActivityStatus.Lenken))//Lenkzeit definieren
                {
                    continue;
                }

                loggedInDrivingActivities.Add(act);//Liste mit zusammengehörigen Taten erstellen.

                // A directly following Lenken entry with a time is skipped, so two adjacent
                // driving records yield one start; a third one in a row is picked up on the next
                // pass as a new start.
                if (i + 1 < nbrAct)//Fortlaufende Fahrzeiten sortieren.
                {
                    //Auswertung der fortlaufenden Tätigkeit
                    if (activities.ElementAt(i + 1).TatArt.Equals(ActivityStatus.Lenken) && !activities.ElementAt(i + 1).Zeit.Equals(allActivityZeit))
                    {
                        i++;
                    }

                    //Die Zeit der Tätigkeit darf auch nicht "genau" 00:00 sein. Sollte das Movement an einem Tag starten an dem ein Fahrer arbeiten sollte.
                    if ((i + 1 < nbrAct)
                        && !activities.ElementAt(i + 1).TatArt.Equals(ActivityStatus.Lenken) && !activities.ElementAt(i + 1).Zeit.Equals(allActivityZeit))
                    {
                        loggedInDrivingActivities.Add(activities.ElementAt(i + 1));
                        nbrOfActivities++;
                    }
                }

                // A driving entry without follower, e.g. the last one in the list, is still
                // counted, so CreateMovementCollection pairs it with the next kept entry.
                nbrOfActivities++;
            }

            // The appended Activity is not counted, so the collection holds count + 1 entries and
            // the j + 1 read in CreateMovementCollection stays in range for the last pair.
            if (nbrOfActivities > 0)
            {
                loggedInDrivingActivities.Add(new Activity());
            }

            return loggedInDrivingActivities;
        }

        /// <summary>
        /// Erstellt eine Liste indem die PKW-Fahrzeiten gesammelt sind.
        /// </summary>
        /// <param name="activities">Liste der Aktivitäten inkl. der Nachfolger.</param>
        /// <param name="vehicles">Liste der gestellten Fahrzeuge </param>
        /// <param name="reportTime">Zeitbezug der Auswertung</param>
        /// <param name="nbrOfDrivingActivities">Zahl der ermittelten Aktivitäten</param>
        /// <returns>Liste mit PKW-Fahrzeugzeit</returns>
        protected internal static MovementTypeCollection CreateMovementCollection(ActivityCollection activities, VehicleCollection vehicles, ReportTime reportTime, Int32 nbrOfDrivingActivities)
        {
            // A default DateTime marks activity entries without a time; pairs containing one are
            // skipped.
            DateTime noTachDataInVuTime = new DateTime();

            // driverActivityIdx carries over between vehicles, so each vehicle resumes the pair
            // search after the pairs that earlier vehicles took.
            Int32 driverActivityIdx = 0;
            Int32 nbrOfTim = activities.Count;
            Activity tatStart = null;
            Activity tatEnde = null;
            MovementType lastMovementType = null;
            MovementType tempMovementType = null;

            DateTime lastDaylastDriveDate = new DateTime();
            DateTime tempLastMovement = new DateTime();

            // lastMovementesEnd collects the matched pair start times and lastMovementsStart the
            // matched end times; they always grow together and are cleared once a movement is
            // emitted.
            ArrayList lastMovementesEnd = new ArrayList();
            ArrayList lastMovementsStart = new ArrayList();
            // The limit is zero, so only an end before its start, i.e. a negative duration, aborts
            // with an exception.
            TimeSpan minDrivingTime = new TimeSpan(0, 0, 0);
            TimeSpan oneSeconds = new TimeSpan(0, 0, 1);

            TimeSpan timeSpanVUTACHOZeit = new TimeSpan();

            Boolean isEnd = false;

            //neue Liste mit allen Taten Fahrzeug-Tataktivity
            MovementTypeCollection tempVehicleActivityList = new MovementTypeCollection();

            // Null inputs give an empty result.
            if ((activities == null) || (vehicles == null))
            {
                return tempVehicleActivityList;
            }

            //Taten in der Fahrzeugliste durchlaufen
            Vehicle tempVehicle = null;
            Vehicle tempLastVehicle = new Vehicle();

            for (Int32 i = 0; i < vehicles.Count; i++)
            {
                tempVehicle = vehicles.ElementAt(i);

                // The query yields one Vehicle per activity row, so consecutive rows with the same
                // first use, last use and plate describe one usage and are skipped; the first
                // vehicle is compared with a default Vehicle.
                if ((tempVehicle != null) &&
                    tempVehicle.VuLastUse.Equals(tempLastVehicle.VuLastUse) &&
                    tempVehicle.VuFirstUse.Equals(tempLastVehicle.VuFirstUse) &&
                    tempVehicle.VuRegistrationNumber.Equals(tempLastVehicle.VuRegistrationNumber))
                {
                    continue;
                }

                tempLastVehicle = vehicles.ElementAt(i);

                //Schnittmengen der Taten ermitteln.
                for (Int32 j = driverActivityIdx; j < nbrOfDrivingActivities; j++)
                {
                    tatStart = activities.ElementAt(j);//erste Tat
                    tatEnde = activities.ElementAt(j + 1);//zweite Tat

                    if (tatStart.Zeit.Equals(noTachDataInVuTime) || tatEnde.Zeit.Equals(noTachDataInVuTime))
                    {
                        continue;
                    }

                    // Rebuilt from the vehicle's usage window for every pair checked; after the
                    // loop it holds the movement of the last pair examined.
                    lastMovementType = vehicles.ElementAt(i).ToMovementType();

                    if (reportTime == ReportTime.Lokal)
                    {
                        // With local time, timeSpanVUTACHOZeit is the start day's midnight minus
                        // the end passed through ToUniversalTime; with UTC it keeps its zero
                        // value.
                        timeSpanVUTACHOZeit = lastMovementType.dtDateStart.Date.Subtract(lastMovementType.dtDateEnd.ToUniversalTime());
                    }

                    #region Overlapping Timings
                    //Optimalfall: Gehalbte Vorgänge in einer Tätigkeit 08.12.2015 13:00 bis 15:55 - 09.12.2015 14:00 Uhr in einer Taet 08.12.2015 13:29 bis 09.12.2015 14:29
                    if (lastMovementType.dtDateStart.Date.Equals(tatStart.Zeit.Date) && lastMovementType.dtDateEnd.Date.Equals(tatEnde.Zeit.Date))
                    {
                        if ((lastMovementType.dtDateStart.Subtract(new TimeSpan(0, 0, (Int32)lastMovementType.dtDateStart.Second)) <= tatStart.Zeit) && (lastMovementType.dtDateEnd >= tatEnde.Zeit))
                        {
                            lastMovementesEnd.Add(tatStart.Zeit);
                            lastMovementsStart.Add(tatEnde.Zeit);
                            // j++ steps over the end entry just used, and driverActivityIdx moves
                            // two ahead so the next vehicle starts after this pair.
                            j++;
                            driverActivityIdx += 2;
                        }
                    }
                    //Berücksichtigung verzögerter Daten: Vorgang 08.12.2015 13:00 bis 15:55 - 09.12.2015 14:00 Uhr in einer Taet 08.12.2015 13:29 bis 14.12.2015 14:29
                    else if (lastMovementType.dtDateStart.Date.Equals(tatStart.Zeit.Date)
                        && lastMovementType.dtDateEnd.Subtract(timeSpanVUTACHOZeit).Date.Equals(tatEnde.Zeit.Date))
                    {
                        if ((lastMovementType.dtDateStart.Subtract(new TimeSpan(0, 0, (Int32)lastMovementType.dtDateStart.Second)) <= tatStart.Zeit) && (lastMovementType.dtDateEnd.Subtract(timeSpanVUTACHOZeit) >= tatEnde.Zeit))
                        {
                            lastMovementesEnd.Add(tatStart.Zeit);
                            lastMovementsStart.Add(tatEnde.Zeit);
                            j++;
                            driverActivityIdx += 2;
                        }
                    }
                    //Unterstützung genau 14.12.2015 00:00 Uhr mit 1sec verkürzen
                    else if (tatEnde.Zeit.TimeOfDay.Equals(noTachDataInVuTime.TimeOfDay))
                    {
                        tempLastMovement = tatEnde.Zeit.Subtract(oneSeconds);
                        isEnd = true;
                    }
                    #endregion
                    #region Starting time alignment
                    //Vorgang mit dem um 1sec verkürzten Ende abgleichen
                    if (lastMovementType.dtDateStart.Date.Equals(tatStart.Zeit.Date)
                        && lastMovementType.dtDateEnd.Date.Equals(tempLastMovement.Date)
                        && isEnd)
                    {
                        if ((lastMovementType.dtDateStart.Subtract(new TimeSpan(0, 0, (Int32)lastMovementType.dtDateStart.Second)) <= tatStart.Zeit) && (lastMovementType.dtDateEnd >= tempLastMovement))
                        {
                            lastMovementesEnd.Add(tatStart.Zeit);
                            lastMovementsStart.Add(tempLastMovement);
                            driverActivityIdx++;
                        }
                    }
                    #endregion

                    // isEnd is reset for each pair, so the shortened end is used only by the pair
                    // that produced it.
                    isEnd = false;
                }

                // lastMovementType stays null until some pair has been examined, e.g. when every
                // pair so far had a missing time.
                if (lastMovementType == null)
                {
                    continue;
                }

                // When a vehicle with matches starts on the same day as the previously handled
                // vehicle, its movement is marked invalid with 0 km, and a valid movement
                // converted from the vehicle before it is set the same way.
                if (lastDaylastDriveDate.Date.Equals(lastMovementType.dtDateStart.Date) && !lastMovementesEnd.Count.Equals(0))
                {
                    lastMovementType.IsMovementValid = false;
                    lastMovementType.iKmDistance = 0;

                    tempMovementType = vehicles.ElementAt(i - 1).ToMovementType();

                    if (tempMovementType.IsMovementValid)
                    {
                        tempMovementType.IsMovementValid = false;
                        tempMovementType.iKmDistance = 0;
                    }
                }

                // The start day is remembered for the next vehicle's same-day check, also when
                // this vehicle had no matches.
                lastDaylastDriveDate = lastMovementType.dtDateStart.Date;

                if (!(lastMovementesEnd.Count == 0) && !(lastMovementsStart.Count == 0))
                {
                    // All matches of one usage collapse into a single interval from the first
                    // matched start to the last matched end, so every emitted movement has arrays
                    // of length one.
                    lastMovementType.dtActivityStart = new DateTime[1];
                    lastMovementType.dtActivityEnd = new DateTime[1];
                    lastMovementType.tsDuration = new TimeSpan[1];

                    lastMovementType.dtActivityStart[0] = (DateTime)lastMovementesEnd[0];
                    lastMovementType.dtActivityEnd[0] = (DateTime)lastMovementsStart[lastMovementsStart.Count - 1];

                    if (lastMovementType.dtActivityEnd[0].Subtract(lastMovementType.dtActivityStart[0]).CompareTo(minDrivingTime) >= 0)
                    {
                        lastMovementType.tsDuration[0] = lastMovementType.dtActivityEnd[0].Subtract(lastMovementType.dtActivityStart[0]);
                    }
                    else
                    {
                        logger.Warn("Die nbrOfTaten muss erhöht werde. Das Limit ist erreicht. DB Einträge: {0}", nbrOfTim);
                        // A negative duration stops the whole report with the out-of-range
                        // message.
                        throw new Exception(AppRes.Report_TimeInterval_OutOfRange);
                    }

                    lastMovementesEnd.Clear();
                    lastMovementsStart.Clear();

                    tempVehicleActivityList.Add(lastMovementType);
                }
            }

            return tempVehicleActivityList;
        }

        public static List<MovementExternalRidesReportItem> LoadMovementExternalRides(Vehicle vehicle, ReportTime reportTime, DateTime startDate, DateTime endDate, Boolean ignoreInactive)
        {
            // Wraps the single vehicle in a collection and delegates; the last argument is passed
            // on as includeInactive.
            return LoadMovementExternalRides(new VehicleCollection { vehicle }, reportTime, startDate, endDate, ignoreInactive);
        }

        public static List<MovementExternalRidesReportItem> LoadMovementExternalRides(VehicleCollection vehicles, ReportTime reportTime, DateTime startDate, DateTime endDate, Boolean includeInactive)
        {
            // The enum name is spliced into column names, e.g. ReportTime.Lokal reads
            // DatumLokalBeginn, DatumLokalEnde and DZLokal_Copy, so it must match the spellings in
            // the SELECT.
            var timeString = reportTime.ToString();
            String strDateBegin = String.Empty;
            String strDateEnd = String.Empty;
            var result = new List<MovementExternalRidesReportItem>();

            // Datenbank abfragen
            OleDatabase db = BaseModelData.Database;
            // Without a usable database an empty list is returned and only a warning is logged.
            if (db == null)
            {
                logger.Warn("OleDB is null");
                return result;
            }

            if (!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return result;
            }

            // Only the date parts go into the query, as comma lists for DateSerial; month and day
            // keep two digits, as in DateSerial(2021,03,08).
            strDateBegin = startDate.ToString("yyyy,MM,dd");
            strDateEnd = endDate.ToString("yyyy,MM,dd");

            String builtVehicleName = String.Empty;
            List<String> registrationNumbers = new List<String>();

            #region Query-Command

            // Activities are joined to work days by user and by the date of their UTC time, and
            // work days to vehicle records by date and FK_IDEinlesung. The ordering by plate, date
            // and UTC time is what the grouping loop below relies on; {0} receives the plate
            // filter.
            String builtCmd = @"SELECT Benutzer.IDBenutzer, Benutzer.KartenNummer, Benutzer.Name, Benutzer.Vorname, Benutzer.Geburtstag, Benutzer.Active, Arbeitstage.Distanz, 
                            Arbeitstage.Datum AS Dat1, qryFahrzeug.IDFahrzeug, qryFahrzeug.FK_IDEinlesung, Taetigkeit.DZUTC_Copy, Taetigkeit.Taetigkeit_Copy, Taetigkeit.DZLokal_Copy,
                            Taetigkeit.FK_IDBenutzer, qryFahrzeug.KmBeginn, qryFahrzeug.KmEnde, qryFahrzeug.DatumUTCBeginn, qryFahrzeug.DatumUTCEnde, qryFahrzeug.Kennzeichen, 
                            qryFahrzeug.DatumLokalBeginn, qryFahrzeug.DatumLokalEnde, qryFahrzeug.NationCode, qryFahrzeug.NationShort                            
                    FROM Benutzer 
                    INNER JOIN ((qryFahrzeug INNER JOIN Arbeitstage ON (qryFahrzeug.Datum = Arbeitstage.Datum) 
                                                                    AND (qryFahrzeug.FK_IDEinlesung = Arbeitstage.FK_IDEinlesung)) 
                    INNER JOIN Taetigkeit ON (Arbeitstage.FK_IDBenutzer = Taetigkeit.FK_IDBenutzer) 
                                          AND (Arbeitstage.Datum = DateValue(Taetigkeit.DZUTC_Copy))) 
                    ON Benutzer.IDBenutzer = Arbeitstage.FK_IDBenutzer
                    WHERE (((Arbeitstage.Datum)>=DateSerial(" + strDateBegin + ") And (Arbeitstage.Datum)<=DateSerial(" + strDateEnd + ")) {0} )" +
                    "ORDER BY qryFahrzeug.Kennzeichen,  Arbeitstage.Datum, Taetigkeit.DZUTC_Copy;";

            var vehicleCount = vehicles.Count;
            if (vehicles != null && vehicleCount > 0)
            {
                for (var i = 0; i < vehicles.Count; i++)
                {
                    // Each vehicle adds one positional ? placeholder, and the {0} before it
                    // becomes " AND (" for the first plate and " OR " for later ones. Two plates
                    // give " AND ( ((qryFahrzeug.Kennzeichen)=?) OR
                    // ((qryFahrzeug.Kennzeichen)=?))".
                    builtVehicleName += "{0} ((qryFahrzeug.Kennzeichen)=?)";
                    registrationNumbers.Add(vehicles.ElementAt(i).VuRegistrationNumber);

                    // With exactly one vehicle the i > 0 branch never runs, so the first branch
                    // also closes the group opened by " AND (".
                    if (i > 0)
                    {
                        builtVehicleName = String.Format(builtVehicleName, " OR ");
                        if (i == vehicleCount - 1)
                        {
                            builtVehicleName += ")";
                        }
                    }
                    else if (i == 0)
                    {
                        builtVehicleName = String.Format(builtVehicleName, " AND (");
                        if (i == vehicleCount - 1)
                        {
                            builtVehicleName += ")";
                        }
                    }
                }
            }

            // With no vehicles the filter is empty and only the date range restricts the query.
            builtCmd = String.Format(builtCmd, builtVehicleName);

            #endregion Query-Command

            try
            {
                using (var adapter = new OleDbDataAdapter(builtCmd, db.Connection))
                {
                    // OleDb binds ? by position, so parameters are added in the same order as the
                    // plates in the filter; a null plate is sent as an empty string.
                    foreach (String registrationNumber in registrationNumbers)
                    {
                        adapter.SelectCommand.Parameters.AddWithValue("?", registrationNumber ?? String.Empty);
                    }

                    using (var tableDataSet = new DataSet())
                    {
                        adapter.Fill(tableDataSet, "MovementExternalRides");
                        using (var queriedActData = tableDataSet.Tables["MovementExternalRides"])
                        {
                            Activity activityFrom = null;
                            Vehicle vehicle = null;
                            Vehicle tempVehicle = null;
                            var operaations = new MovementExternalRidesReportItem();
                            operaations.Vehicles = new VehicleCollection();
                            operaations.Activities = new ActivityCollection();

                            var lastBatch = String.Empty;
                            Int32 idx = 0;
                            Int32 id = 0;
                            // Rows are grouped into one item per plate in query order; each row
                            // adds one Vehicle with its usage window and odometer values and one
                            // Activity to the current item.
                            foreach (DataRow items in queriedActData.Rows)
                            {
                                id++;
                                // When inactive drivers are left out, rows of drivers whose Active
                                // column is false are skipped. The row counter id still counts
                                // them.
                                if (!includeInactive && !Convert.ToBoolean(items["Active"]))
                                {
                                    continue;
                                }
                                //Die übergebene ID in Operation (Vehicle) abspeichern
                                vehicle = new Vehicle();
                                vehicle.VuDistance = Convert.ToInt32(items["Distanz"].ToString().Trim());
                                vehicle.VuOdometerBegin = Convert.ToInt32(items["KmBeginn"].ToString().Trim());
                                vehicle.VuOdometerEnd = Convert.ToInt32(items["KmEnde"].ToString().Trim());
                                
                                vehicle.VuFirstUse = Convert.ToDateTime(items["Datum" + timeString + "Beginn"].ToString().Trim());
                                vehicle.VuLastUse = Convert.ToDateTime(items["Datum" + timeString + "Ende"].ToString().Trim());

                                vehicle.VuRegistrationNationShort = items["NationShort"].ToString().Trim();
                                vehicle.VuRegistrationNumber = items["Kennzeichen"].ToString().Trim();
                                vehicle.FK_UserID = Convert.ToInt32(items["IDBenutzer"].ToString().Trim());

                                // tempVehicle holds the first row of the current group and
                                // supplies the group's title.
                                if (tempVehicle == null)
                                {
                                    tempVehicle = vehicle;
                                }

                                //DB werte in die Activity umkopieren.
                                activityFrom = new Activity();
                                activityFrom.Zeit = Convert.ToDateTime(items["DZ" + timeString + "_Copy"]);
                                activityFrom.TatArt = (ActivityStatus)Convert.ToInt32(items["Taetigkeit_Copy"]);
                                activityFrom.TatArtID = Convert.ToInt16(items["Taetigkeit_Copy"]);
                                activityFrom.FK_UserID = Convert.ToInt16(items["FK_IDBenutzer"]);
                                var tempDateTime = activityFrom.Zeit;
                                activityFrom.Jahr = activityFrom.Zeit.Year;
                                activityFrom.Monat = activityFrom.Zeit.Month;
                                activityFrom.Tag = activityFrom.Zeit.Day;

                                // The group of the previous plate is closed before the current row
                                // is added, so the first row of a new plate opens the new item.
                                if (tempVehicle.VuRegistrationNumber != vehicle.VuRegistrationNumber)
                                {
                                    if (!operaations.Activities.IsNullOrEmpty())
                                    {
                                        operaations.ID = idx;
                                        // The title puts the nation code in parentheses and drops
                                        // spaces from the plate, e.g. nation X and plate AB 123
                                        // give "(X) AB123"; the ID is the running group number
                                        // starting at 0.
                                        operaations.Title = "(" + tempVehicle.VuRegistrationNationShort + ") " + tempVehicle.VuRegistrationNumber.Replace(" ", String.Empty);
                                        result.Add(operaations);
                                    }

                                    operaations = new MovementExternalRidesReportItem();
                                    operaations.Vehicles = new VehicleCollection();
                                    operaations.Activities = new ActivityCollection();
                                    idx++;

                                    tempVehicle = vehicle;
                                }

                                operaations.Activities.Add(activityFrom);
                                // CountOfDbEntries gets the running row number of the row just
                                // added, counting skipped inactive rows too, not the size of this
                                // group.
                                operaations.Activities.CountOfDbEntries = id;
                                operaations.Vehicles.Add(vehicle);
                            }

                            // The last vehicle's group is closed after all rows have been read.
                            if (!operaations.Activities.IsNullOrEmpty())
                            {
                                // Same closing step as on a plate change, applied to the group
                                // still open after the last row.
                                operaations.ID = idx;
                                operaations.Title = "(" + tempVehicle.VuRegistrationNationShort + ") " + tempVehicle.VuRegistrationNumber.Replace(" ", String.Empty);
                                result.Add(operaations);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and rethrown; the finally block still closes the connection.
                logger.Error(ex);
                throw ex;
            }
            finally
            {
                // The connection belongs to BaseModelData.Database and is closed after each load
                // if it is still open.
                if (db != null)
                {
                    if (db.Connection != null)
                    {
                        if (db.Connection.State != ConnectionState.Closed)
                        {
                            db.Connection.Close();
                        }
                    }
                }
            }

            return result;
        }

        #endregion INTERNAL-METHODS
    }
}
