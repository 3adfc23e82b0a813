using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NLog;
using WelleRex.Models.ARV;
using WelleRex.Models.Report.ReportModel;
using WelleRex.Models.TachoDrive.InternalData.DataTypes;
using WelleRex.Models.TachoDrive.InternalData.VehicleUnit;
using WelleRex.Properties;

namespace WelleRex.Models.Report.Movement
{
    /// <summary>
    /// Report f&uuml;r Fahrerbewegungen.
    /// </summary>
    public class MovementExternalDriverReport : BaseReport
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        #region Constructor

        /// <summary>
        ///  Create a new instance of the class <see cref="MovementExternalDriverReport"/> and initializes all
        /// necessary parameters.
        /// </summary>
        /// <param name="startDate"><see cref="startDate"/> contains the start date for reports parameter.</param>
        /// <param name="endDate"><see cref="endDate"/> contains the end date for reports parameter.</param>
        /// <param name="reportTime">Defines whether the report is going to be created in UTC or the time set on the PC.</param>
        /// <param name="isIncludeInactive">Defines whether inactive vehicles are included.</param>
        public MovementExternalDriverReport(DateTime startDate, DateTime endDate, Base.ReportTime reportTime, bool isIncludeInactive)
        {
            StartDate = startDate;
            EndDate = endDate;
            ReportTime = reportTime;
            IsIncludeInactive = isIncludeInactive;
            ProgramName = Resources.ProgramName;
        }

        /// <summary>
        /// Release all the reference for the instance.
        /// </summary>
        ~MovementExternalDriverReport()
        {
            _arv = null;
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Defines whether the report is going to be created in UTC or the time set on the PC.
        /// </summary>
        public Base.ReportTime ReportTime { get; private set; }

        /// <summary>
        /// Start-Datum.
        /// </summary>
        public DateTime StartDate { get; private set; }

        /// <summary>
        /// End-Datum.
        /// </summary>
        public DateTime EndDate { get; private set; }

        /// <summary>
        /// Sollen auch bereits inaktive Datensätze mit einfliessen.
        /// </summary>
        public bool IsIncludeInactive { get; private set; }

        /// <summary>
        /// Gets Main text for the report.
        /// </summary>
        /// <returns> MainTextTable object.</returns>
        public MainTextTable MainText
        {
            get { return BuildMainText(); }
        }

        /// <summary>
        /// Gets Section Info for the report.
        /// </summary>
        /// <returns> SectionInfo object.</returns>
        public SectionInfo SectionInfo { get; private set; }

        /// <summary>
        /// Gets Info for the report header table.
        /// </summary>
        /// <returns> Table object.</returns>
        public Table HeadTableInfo
        {
            get { return BuildHeadTableInfo(); }
        }

        /// <summary>
        /// Gets tables for the report header.
        /// </summary>
        /// <returns> HeadTable objects.</returns>
        public List<HeadTable> HeadTables
        {
            // Rebuilt on every read, so the print time is the time the property is read.
            get { return BuildHeadTables(IsIncludeInactive); }
        }

        /// <summary>
        /// Gets Table of action headers for the report.
        /// </summary>
        /// <returns> Table object.</returns>
        public List<Table> ActionInfos { get; private set; }

        /// <summary>
        /// Gets Action tables for the report.
        /// </summary>
        /// <returns> ActionTable objects.</returns>
        public List<ActionTable> ActionTables { get; private set; }

        /// <summary>
        /// Gets the Report Legend.
        /// </summary>
        public LegendTable LegendTable { get; private set; }

        /// <summary>
        /// XmlStore.
        /// </summary>
        /// <returns>XmlStore object.</returns>
        public XmlStore XmlStore
        {
            get
            {
                // The two nulls fill slots of the store that this report does not use.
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

        #endregion

        #region Private Report Builder Methods

        /// <summary>
        /// MainText soll die fixe Überschrift der Reports sein.
        /// </summary>
        /// <returns> MainTextTable object.</returns>
        private static MainTextTable BuildMainText()
        {
            List<MainTextField> mtFields = new List<MainTextField>
            {
                new MainTextField()
                {
                    Name = "ProducName",
                    Value = ProgramName,
                    Size = 16,
                    LeftPos = 000
                },
                new MainTextField()
                {
                    Name = "ReportName",
                    Value = Resources.ReportMovementExternalDriver,
                    Size = 16,
                    LeftPos = 300
                },
                new MainTextField()
                {
                    Name = "Page",
                    Value = Resources.Report_Page,
                    Size = 10,
                    LeftPos = 450
                },
                new MainTextField()
                {
                    Name = "ReportType",
                    Value = "7",
                    Size = 0,
                    LeftPos = 0
                }
            };

            return MainTextTable.CreateInstance("MainText", mtFields);
        }

        /// <summary>
        /// SectionInfo soll Zeit-Infos und Titel je Abschnitt darstellen.
        /// </summary>
        /// <returns> SectionInfo object.</returns>
        private SectionInfo BuildSectionInfo(List<SectionInfoField> fields)
        {
            SectionInfo sectionInfo = new SectionInfo("SectionInfo");
            if (fields == null) { return sectionInfo; }

            sectionInfo.SectionInfoFields.AddRange(fields);

            return sectionInfo;
        }

        /// <summary>
        /// Kopfdatenfeld der letzten SectionInfo
        /// </summary>
        private SectionInfoField GetHeadTable()
        {
            return SectionInfoField.CreateInstance("headtable", ProgramName, 14, Resources.Report_Info, 11);
        }

        /// <summary>
        /// Baut ein <see cref="SectionInfoField"/>.
        /// </summary>
        /// <param name="tableIdent"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        private SectionInfoField GetSectionInfoField(string tableIdent, string title)
        {
            var accViolationsWarningEncouragementInfo = Resources.TimeType_UTC;
            // Only local time mode adds a note to the section subtitle; in UTC mode the subtitle
            // stays empty.
            var strTmp = string.Empty;

            if (ReportTime == Base.ReportTime.Lokal)
            {
                accViolationsWarningEncouragementInfo = Resources.TimeType_Local;
                strTmp += Environment.NewLine + Environment.NewLine + Resources.ReportMovement_TimeType_Info;
            }
            return SectionInfoField.CreateInstance(tableIdent, title, 14, strTmp, 11);
        }

        /// <summary>
        /// Baut ein <see cref="Table"/> das Movement-Berichtskopf-Tabellen enthält.
        /// </summary>
        /// <returns></returns>
        private static Table BuildHeadTableInfo()
        {
            List<TableField> fields = new List<TableField>
            {
                new TableField() { ID = "1", Title = "", Width = 20 },
                new TableField() { ID = "2", Title = "", Width = 30 }
            };

            return Table.CreateInstance("1", "headtable", fields);
        }

        /// <summary>
        /// Baut Tabelle für Header-Infomationen für einen Driving-Report
        /// </summary>
        /// <returns> HeadTable object.</returns>
        private List<HeadTable> BuildHeadTables(bool isIgnoreInactives)
        {
            List<HeadTable> headTabs = new List<HeadTable>();
            List<ActionField> actionFields = new List<ActionField>();
            List<ActionField> actionFields2 = new List<ActionField>();

            // Row header
            actionFields.Add(ActionField.CreateInstance("1", Resources.Date));
            actionFields.Add(ActionField.CreateInstance("2", Resources.Report_PrintDate));
            actionFields.Add(ActionField.CreateInstance("3", Resources.Inactive));
            
            headTabs.Add(HeadTable.CreateInstance("1", "", actionFields));

            // Second row header
            actionFields2.Add(ActionField.CreateInstance("1", StartDate.ToShortDateString() + " - " + EndDate.ToShortDateString()));
            // The print date uses the current local time, in a fixed day.month.year format
            // regardless of the report time mode.
            actionFields2.Add(ActionField.CreateInstance("2", DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss")));
            // The flag passed in is IsIncludeInactive, so "Yes" means inactive vehicles were
            // included.
            actionFields2.Add(ActionField.CreateInstance("3", isIgnoreInactives ? Resources.Btn_Yes : Resources.Btn_No));

            headTabs.Add(HeadTable.CreateInstance("2", "", actionFields2));

            return headTabs;
        }

        /// <summary>
        /// Erstellt eine neue <see cref="Table"/> für das aktuelle Movement-Zeitintervall
        /// </summary>
        /// <param name="idx"></param>
        /// <param name="tableIdent"></param>
        /// <returns></returns>
        private Table BuildMovementInfo(int idx, string tableIdent)
        {
            var dActionType = string.Empty;
            var driverName = string.Empty;
            var driverSurname = string.Empty;

            List<TableField> fields = new List<TableField>();

            fields.Add(new TableField() {Name = "Col01", Title = Resources.Date, Width = 13});
            fields.Add(new TableField() {Name = "Col02", Title = Resources.From, Width = 8});
            fields.Add(new TableField() {Name = "Col03", Title = Resources.To, Width = 8});
            fields.Add(new TableField() {Name = "Col04", Title = Resources.Vehicle, Width = 35});
            fields.Add(new TableField() {Name = "Col05", Title = Resources.Report_Alias, Width = 35});

            return Table.CreateInstance(idx.ToString(), tableIdent, fields);
        }

        /// <summary>
        /// Baut die Bewegungstabellen.
        /// </summary>
        /// <param name="tableIdent">SectionInfo Feldname.</param>
        /// <param name="movements"></param>
        /// <returns>ActionTable Liste (mehrere SectionInfos).</returns>
        private List<ActionTable> BuildMovementTables(string tableIdent, MovementTypeCollection movements)
        {
            var actionFields = new List<ActionField>();
            var actionTables = new List<ActionTable>();

            // With no movements no table is built, not even the blank header table, so the section
            // has only its column info.
            if (movements.IsNullOrEmpty()) { return actionTables; }

            // 1. TableField
            var blankCerationStart = 5;
            var startId = 1;
            var ident = tableIdent;
            actionFields = new List<ActionField>();
            // Each section starts with a blank table under id 1, and the data tables count up from
            // 2.
            actionFields.AddRange(CreateBlankFields(blankCerationStart));
            actionTables.Add(ActionTable.CreateInstance("1", ident, actionFields));
            actionFields.Clear();
            startId++;

            ActionField actionField;
            var id = 1;
            var nummerplate = string.Empty;
            var nation = string.Empty;
            var TableId = ident;

            // Content
            try
            {
                var lastCarId = 0;

                foreach (var movement in movements)
                {
                    // Movements without activity times produce no table.
                    if (movement.dtActivityStart == null || movement.dtActivityEnd == null)
                    {
                        lastCarId++;
                        continue;
                    }

                    for (var x = 0; x < movement.dtActivityStart.Length; x++)
                    {
                        nummerplate = movement.sNumberplate.Trim();
                        nation = movement.sNationShort;

                        // Datum
                        actionField = new ActionField
                        {
                            ID = id.ToString(),
                            Value = movement.dtDateStart.ToShortDateString()
                        };

                        actionFields.Add(actionField);
                        id++;
                        // Von
                        actionField = new ActionField
                        {
                            ID = id.ToString(),
                            Value = movement.dtActivityStart[x].TimeOfDay.ToString().Remove(movement.dtActivityStart[x].TimeOfDay.ToString().LastIndexOf(@":"), 3)
                        };

                        actionFields.Add(actionField);
                        id++;
                        // Bis
                        actionField = new ActionField
                        {
                            ID = id.ToString(),
                            Value = movement.dtActivityEnd[x].TimeOfDay.ToString().Remove(movement.dtActivityStart[x].TimeOfDay.ToString().LastIndexOf(@":"), 3)
                        };

                        actionFields.Add(actionField);
                        id++;
                        // Nummerplate
                        actionField = new ActionField
                        {
                            ID = id.ToString(),
                            Value = movement.sNumberplate
                        };

                        actionFields.Add(actionField);
                        id++;
                        // Nummerplate Nation
                        actionField = new ActionField
                        {
                            ID = id.ToString(),
                            Value = movement.sNationShort
                        };

                        actionFields.Add(actionField);
                    }
                    // jede Tabelle muss einen Header haben- wird dieser nicht belegt verbauen sich folgende Tabellen die Darstellung
                    actionTables.Add(ActionTable.CreateInstance(startId.ToString(), TableId, actionFields));

                    startId++;
                    actionFields.Clear();
                    id = 1;
                    lastCarId++;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return actionTables;
        }

        #region Xml Export

        /// <summary>
        /// Fuellt die projekt-spezifischen Local Variable unv ruft dann den BaseReport GetXmlStore() (abstraktes Basisobjekt zum
        /// Herstellen eines XmlStore-Objekts, mit dem PDF und Excel Reports gebaut werden koennen.
        /// </summary>
        /// <returns>XmlStore object.</returns>
        public XmlStore BuildXmlStore()
        {
            // The ids must match those given to BuildMovementInfo and BuildMovementTables so that
            // header, columns and rows of a card end up in the same section.
            var unknownDrivers = VIN.LoadAll(false, false);
            var movementRidesReportItems = CreateMovementCarsRepData(StartDate, EndDate);

            // SectionInfos sind die Überschriften der Tabelle in einer SectionInfo
            var sectionInfoFields = new List<SectionInfoField>();

            sectionInfoFields.Add(GetHeadTable());

            ActionInfos = new List<Table>();
            ActionTables = new List<ActionTable>();

            // The legend is set only when no card is found; otherwise LegendTable stays as it was.
            if (!movementRidesReportItems.IsNullOrEmpty())
            {
                // Pro Fahrerkarte eine neue Section hinzufuegen
                foreach (var movementRidesReportItem in movementRidesReportItems)
                {
                    sectionInfoFields.Add(GetSectionInfoField("externalMoveAction" + movementRidesReportItem.ID, movementRidesReportItem.Title));
                    ActionInfos.Add(BuildMovementInfo(movementRidesReportItem.ID, "externalMoveAction" + movementRidesReportItem.ID));
                    ActionTables.AddRange(BuildMovementTables("externalMoveAction" + movementRidesReportItem.ID, movementRidesReportItem.Movements));
                }
            }
            else
            {
                // keine Fahrer gefunden
                var pdfInfoFields = new List<PdfInfoField>
                {
                    new PdfInfoField()
                    {
                        ID = "0",
                        Name = Resources.ReportMovementExternalDriver_NoDriverFound
                    }
                };

                LegendTable = LegendTable.CreateInstance("LegendInfo", pdfInfoFields);
            }

            SectionInfo = BuildSectionInfo(sectionInfoFields);

            return XmlStore;
        }

        /// <summary>
        /// Liefert eine Liste der unbekannten Fahrkarten.
        /// </summary>
        /// <returns>Representing the list of all Card Holders.</returns>
        private List<VuCardIWRecord> GetUnknownDrivers()
        {
            // hole alle Karteninhaberinformationen, die mindestens eine vuCardIWData Funktion besitzen
            var unknownDrivers = new List<VuCardIWRecord>();
            var tachographDrivers = VuCardIWData.GetVuCardHolderInformationsWithVIN(true, true);

            if (tachographDrivers.IsNullOrEmpty()) { return unknownDrivers; }

            // gibt es bereits Fahrer?
            var drivers = User.LoadCollection();

            // With no registered drivers every card holder counts as unknown.
            if (drivers.IsNullOrEmpty())
            {
                return tachographDrivers;
            }

            foreach (var tachographDriver in tachographDrivers)
            {
                // suche in der Datenbanktabelle nach Fahrkarte, ob der Eintrag bereits vorhanden ist
                if (drivers.FirstOrDefault(d => d.CardIdentificationNumber == tachographDriver.getFullCardNumber().cardNumber.getDriverIdentification()) != null)
                {
                    continue;
                }

                unknownDrivers.Add(tachographDriver);
            }

            return unknownDrivers;
        }
        #endregion
        #endregion

        #region Data Preparing

        /// <summary>
        /// Creates a new list of <see cref="MovementExternalRidesReportItem"/> for the selected date intervals.
        /// </summary>
        /// <param name="startDate">Gets the start date of the intervals.</param>
        /// <param name="endDate">Gets the end date of the intervals.</param>
        /// <returns></returns>
        protected List<MovementExternalRidesReportItem> CreateMovementCarsRepData(DateTime startDate, DateTime endDate)
        {
            var strId = string.Empty;
            List<VuCardIWRecord> unknownDrivers = null;
            List<MovementExternalRidesReportItem> ms = null;

            try
            {
                unknownDrivers = GetUnknownDrivers();
                if (unknownDrivers == null) { return null; }

                var vehicles = VIN.LoadAll(!IsIncludeInactive, true);
                if (vehicles == null) { return null; }

                ms = LoadMovementExternalRides(unknownDrivers, vehicles, ReportTime, startDate, endDate);

                if (ms != null)
                {
                    // Sections appear in alphabetical order of name and card number.
                    ms = ms.OrderBy(i => i.Title).ToList();
                }

                var movementRidesReportItemCount = ms.Count;

                for (int n = 0; n < movementRidesReportItemCount; n++)
                {
                    // Empty movement collections are replaced so later code can iterate without
                    // null checks.
                    if (ms[n].Movements == null)
                    {
                        ms[n].Movements = new MovementTypeCollection();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (unknownDrivers != null)
                {
                    unknownDrivers.Clear();
                    unknownDrivers = null;
                }
            }
            return ms;
        }
        #endregion

        #region Berechnung der Bewegungen

        /// <summary>
        /// Erstellt die Bewegungen aus einer Kollektion von <see cref="MovementType"/> und passt diese auf die der Karte an.
        /// </summary>
        /// <param name="movements">Gets the movements created by movement creator.</param>
        /// <param name="cardDatas">Gets the VU-Card-Informations Content.</param>
        /// <param name="vehicle">Gets the Verhicle on VU-Card-Informations.</param>
        /// <returns>Gibt die Bewegungen zurück.</returns>
        protected MovementTypeCollection CreateMovements(MovementTypeCollection movements, List<VuCardIWRecord> cardDatas, VIN vehicle)
        {
            var counter = 0;
            var lastMovementEndDate = new DateTime();
            var resultMovements = new MovementTypeCollection();
            MovementType currentMovement = null;

            if ((movements == null) || movements.IsNullOrEmpty()) { return resultMovements; }

            // alle Bewegungen identifizieren, die den Bewegungen in den VUCardIWData enthalten sind

            var movementsCheck = new MovementTypeCollection();
            counter = 0;
            long id = 0;

            try
            {
                #region Geht alle Bewegungen durch und bildet das Mittelmass (Schnittmenge) zwischen Fahrkarte und VIN
                foreach (var m in movements)
                {
                    #region Sortiere die Tabelle nach dem Datum des Tacho-Eintrags

                    id = m.iId;
                    if (movements.IsNullOrEmpty()) { return resultMovements; }

                    // Card records are sorted by insertion time so the matching below sees them in
                    // chronological order; the list is rebuilt for every movement.
                    var lstCarsEntries = cardDatas.OrderBy(o => o.getCardInsertionTime().GetTimeReal()).ToList();

                    #endregion

                    // durchlaufe alle Movements und ermittle, welche innerhalb der durch die Fahrerkarten-Daten
                    // gegebenen Zeiten liegen

                    // Pruefung, ob der in VU gepflegte Taeter auch die Karte hatte
                    // damit kann ein Missbrauch aufgezeigt werden

                    int tachosecond = 0;
                    int tachowithdrawalsecond = 0;

                    for (var i = 0; i < m.dtActivityStart.Length; i++)
                    {
                        foreach (var data in lstCarsEntries)
                        {
                            tachosecond = data.getCardInsertionTime().GetTimeReal().Second;
                            tachowithdrawalsecond = data.getCardWithdrawalTime().GetTimeReal().Second;

                            // movement im gueltigen Bereich; wenn ja kommt es in die movementsCheck Tabelle
                            if ((data.getCardInsertionTime().GetTimeReal().AddSeconds(-tachosecond) <= m.dtActivityStart[i])
                                && (data.getCardWithdrawalTime().GetTimeReal().AddSeconds(-tachowithdrawalsecond) >= m.dtActivityEnd[i]))
                            {
                                currentMovement = new MovementType()
                                {
                                    iId = m.iId,
                                    dtDateStart = m.dtActivityStart[i],
                                    dtDateEnd = m.dtActivityEnd[i],
                                    iOdoMeterValueMidnight = m.iOdoMeterValueMidnight,
                                    dtActivityStart = m.dtActivityStart,
                                    dtActivityEnd = m.dtActivityEnd,
                                    iKmStart = m.iKmStart,
                                    iKmEnd = m.iKmEnd,
                                    sNumberplate = (vehicle == null) ? string.Empty : vehicle.VehicleRegistrationNumber.vehicleRegNumber,
                                    sNationShort = (vehicle == null) ? string.Empty : (vehicle.HasAlias) ? vehicle.Alias : string.Empty,
                                    dtCardWithdrawalTime = data.getCardWithdrawalTime().GetTimeReal()
                                };

                                // wenn es die Bewegung nicht das erste mal in diese Tabelle gelangt,
                                // darf diese nicht aufgenommen werden
                                if (!movementsCheck.Contains(currentMovement))
                                {
                                    if (movementsCheck.Where(q => q.sNumberplate == currentMovement.sNumberplate && q.dtDateStart.Date == currentMovement.dtDateStart.Date && q.iKmDistance == counter).FirstOrDefault() == null)
                                    {
                                        counter++;
                                    }
                                }

                                currentMovement.iKmDistance = counter;
                                movementsCheck.Add(currentMovement);
                            }
                        }
                    }
                }

                #endregion

                if (movementsCheck.IsNullOrEmpty()) { return resultMovements; }

                #region Summiert nach KmDistanz

                var lastKmDistance = -1;
                var tempEnd = new DateTime();
                var tempStart = new DateTime();
                var tempBegin = new DateTime();
                var movementResult = new MovementType();
                counter = 0;

                foreach (var checkMovement in movementsCheck)
                {
                    // wenn der km-Wert der vorherigen Bewegung nicht dem aktuellen entspricht,
                    // haeng die aktuelle am Ergbenis unter
                    if ((checkMovement.iKmDistance != lastKmDistance
                                && lastKmDistance > -1 && counter != movementsCheck.Count - 1)
                                || counter == movementsCheck.Count - 1)
                    {
                        if (counter == movementsCheck.Count - 1)
                        {
                            if (checkMovement.iKmDistance != lastKmDistance && lastKmDistance > -1)
                            {
                                movementResult.dtDateStart = tempStart;
                                movementResult.dtDateEnd = tempEnd;
                                movementResult.dtActivityStart = new DateTime[] {tempStart};
                                movementResult.dtActivityEnd = new[] {tempEnd};
                                movementResult.tsDuration = new TimeSpan[] {tempEnd.Subtract(tempStart)};
                                resultMovements.Add(movementResult);
                                tempStart = checkMovement.dtDateStart;
                            }
                            else if (checkMovement.dtDateStart < tempStart || tempStart == tempBegin)
                            {
                                tempStart = checkMovement.dtDateStart;
                            }

                            // For the last element its own end time closes the range, so the final
                            // group includes it.
                            tempEnd = checkMovement.dtDateEnd;
                            movementResult = checkMovement;
                        }

                        // movementResult refers to the last element of the group that just ended,
                        // so its fields are overwritten with the span of that group.
                        movementResult.dtDateStart = tempStart;
                        movementResult.dtDateEnd = tempEnd;
                        movementResult.dtActivityStart = new DateTime[] {tempStart};
                        movementResult.dtActivityEnd = new[] {tempEnd};
                        movementResult.tsDuration = new TimeSpan[] {movementResult.dtDateEnd.Subtract(movementResult.dtDateStart)};

                        resultMovements.Add(movementResult);

                        tempStart = checkMovement.dtDateStart;
                        tempEnd = checkMovement.dtDateEnd;
                    }

                    // tempBegin stays at the default DateTime and marks an unset start or end; the
                    // range then widens to the earliest start and the latest end in the group.
                    if (checkMovement.dtDateStart < tempStart || tempStart == tempBegin)
                    {
                        tempStart = checkMovement.dtDateStart;
                    }

                    if (checkMovement.dtDateEnd > tempEnd || tempEnd == tempBegin)
                    {
                        tempEnd = checkMovement.dtDateEnd;
                    }

                    lastKmDistance = checkMovement.iKmDistance;
                    movementResult = checkMovement;
                    counter++;
                }

                var resultCount = resultMovements.Count;

                // gibt es mehr als 1 Eintrag in der Ergebnistabelle
                for (var j = 0; j < resultCount; j++)
                {
                    // Movements that start on the same date as the one before are marked invalid
                    // and their distance set to 0, because the card data for that day cannot be
                    // assigned to one vehicle.
                    if (lastMovementEndDate.Date.Equals(resultMovements.ElementAt(j).dtDateStart.Date))
                    {
                        //Wenn die letzte Bewegung am selben Tag wie die unsere endet, dann soll sie auch ignoriert
                        //werden, da die Kartendaten nicht gueltig sind.
                        resultMovements.ElementAt(j).IsMovementValid = false;
                        resultMovements.ElementAt(j).iKmDistance = 0;

                        if (resultCount - 1 > 0)
                        {
                            // The first element can never reach this check, because
                            // lastMovementEndDate starts at the default date and so never matches
                            // a real start date.
                            if (resultMovements.ElementAt(j - 1).IsMovementValid)
                            {
                                resultMovements.ElementAt(j - 1).IsMovementValid = false;
                            }
                        }
                    }
                    lastMovementEndDate = resultMovements.ElementAt(j).dtDateStart.Date;
                }

                #endregion
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                movementsCheck = null;
            }

            return resultMovements;
        }

        /// <summary>
        /// Ermittelt die Fahrt-Aktivitäten.
        /// </summary>
        /// <param name="activities">Beinhaltet alle Aktivitäten.</param>
        /// <param name="nbrOfActivities"></param>
        /// <returns>Liefert eine ActivityCollection.</returns>
        public static ActivityCollection GetDrivingActivitiesAndThereFollowers(ActivityCollection activities, ref int nbrOfActivities)
        {
            // alle Esten Aktivitaeten mit Authoritaetswechsel
            // entweder direkt zum Wechsel holen zwei Eintraege verwenden
            // oder die Aktivitaet vor dem Block und eine Null-Wert Aktivitaet gefolgt
            var activitiesResult = new ActivityCollection();
            var tempActivities = activities.Count;
            var activityTimeCalculater = new DateTime();
            nbrOfActivities = 0;
            Activity currentActivity = null;

            for (var i = 0; i < tempActivities; i++)
            {
                currentActivity = activities.ElementAt(i);
                // Only driving (Lenken) entries start a pair; every other status is skipped here,
                // unless it is taken as the follower below.
                if (!currentActivity.TatArt.Equals(Base.ActivityStatus.Lenken))
                {
                    continue;
                }

                // die Events die hier auftauchen, sind gemeinerten Fahrten
                activitiesResult.Add(currentActivity);

                // wenn es noch weitere Events gibt und
                if (i + 1 < tempActivities)
                {
                    // die Folgende auch Fahren ist, dann die Folgende ueberspringen
                    if (activities.ElementAt(i + 1).TatArt.Equals(Base.ActivityStatus.Lenken) && !(activities.ElementAt(i + 1).Zeit.Equals(activityTimeCalculater)))
                    {
                        i += 1;
                    }

                    // wenn die folgende Eintrag keine Aussage ueber den Fahrer liefert,
                    // dann nimm den naechsten
                    if ((i + 1 < tempActivities) && !activities.ElementAt(i + 1).TatArt.Equals(Base.ActivityStatus.Lenken) && !(activities.ElementAt(i + 1).Zeit.Equals(activityTimeCalculater)))
                    {
                        activitiesResult.Add(activities.ElementAt(i + 1));
                        nbrOfActivities++;
                    }
                }

                nbrOfActivities++;
            }

            // an die Collection einen dummy-Eintrag anhaengen
            if (nbrOfActivities > 0)
            {
                // A default Activity is appended as a closing entry when anything was found; it is
                // not counted in nbrOfActivities.
                activitiesResult.Add(new Activity());
            }

            return activitiesResult;
        }

        /// <summary>
        /// Erstellt aus Aktivitäten und Fahrzeugen eine Rad-Bewegungs-Kollektion.
        /// </summary>
        /// <param name="activities">referenziert auf das Aktivitaetem-Objekt.</param>
        /// <param name="vehicles">eferenziert auf das Fahrzeug-Objekt.</param>
        /// <param name="reportTime"></param>
        /// <param name="nbrOfDrivingActivities">enthält die Anzahl der gefilterten Aktivitaeten innerhalb der beiden Fahrzeuge.</param>
        /// <returns>Gibt eine Kollektion der Bewegungen zurück.</returns>
        protected static MovementTypeCollection CreateMovementCollection(ActivityCollection activities, VehicleCollection vehicles, Base.ReportTime reportTime, int nbrOfDrivingActivities)
        {
            var checkDateTime = new DateTime();
            var resNbrOfTats = 0;
            var nbrOfTats = activities.Count;

            Activity currentActivity = null;
            Activity nextActivity = null;

            MovementType tempMovement = null;
            MovementType lastMovement = null;

            var oldDateTime = new DateTime();
            var correctedEndTime = new DateTime();

            var timeStartList = new ArrayList();
            var timeEndList = new ArrayList();

            var timeFix = new TimeSpan(0, 0, 0);
            var timeRaise = new TimeSpan(0, 0, 1);

            var universalTimeDifference = new TimeSpan();
            var last = false;

            // gibt alle Bewegungen zurück
            var movementCollection = new MovementTypeCollection();

            if (activities == null || vehicles == null) { return movementCollection; }

            #region gehe alle Fahrzeuge durch

            Vehicle currentVehicle = null;
            var nextVehicle = new Vehicle();

            for (var k = 0; k < vehicles.Count; k++)
            {
                currentVehicle = vehicles.ElementAt(k);

                // A vehicle whose first use, last use and registration all equal the previous
                // vehicle is a duplicate and is skipped. nextVehicle starts as an empty Vehicle,
                // so the first entry is compared against default values.
                if (currentVehicle != null && (currentVehicle.VuLastUse.Equals(nextVehicle.VuLastUse)
                        && currentVehicle.VuFirstUse.Equals(nextVehicle.VuFirstUse)
                        && currentVehicle.VuRegistrationNumber.Equals(nextVehicle.VuRegistrationNumber)))
                {
                    continue;
                }
                nextVehicle = vehicles.ElementAt(k);

                // Activities are read in pairs (i, i + 1), and resNbrOfTats carries the position
                // over between vehicles so that a matched pair is not assigned to a second
                // vehicle. activities must therefore hold one entry beyond nbrOfDrivingActivities.
                for (var i = resNbrOfTats; i < nbrOfDrivingActivities; i++)
                {
                    currentActivity = activities.ElementAt(i);
                    nextActivity = activities.ElementAt(i + 1);

                    // A pair with a default time is skipped.
                    if (currentActivity.Zeit.Equals(checkDateTime) || nextActivity.Zeit.Equals(checkDateTime)) { continue; }

                    tempMovement = vehicles.ElementAt(k).ToMovementType();
                    if (reportTime == Base.ReportTime.Lokal)
                    {
                        // In local time mode the difference between the start date at midnight and
                        // the end in UTC is used below to shift the end back onto the activity
                        // date.
                        universalTimeDifference = (tempMovement.dtDateStart.Date.Subtract(tempMovement.dtDateEnd.ToUniversalTime()));
                    }

                    // Bewegung deckt sich mit den Events
                    if ((tempMovement.dtDateStart.Date.Equals(currentActivity.Zeit.Date))
                        && (tempMovement.dtDateEnd.Date.Equals(nextActivity.Zeit.Date)))
                    {
                        // The seconds of the vehicle start are cut off so that an activity
                        // starting inside the same minute still matches.
                        if ((tempMovement.dtDateStart.Subtract(new TimeSpan(0, 0, tempMovement.dtDateStart.Second)) <= currentActivity.Zeit)
                            && (tempMovement.dtDateEnd >= nextActivity.Zeit))
                        {
                            timeStartList.Add(currentActivity.Zeit);
                            timeEndList.Add(nextActivity.Zeit);

                            i += 1; // Durchgang ueberspringen,
                            resNbrOfTats += 2;
                        }
                    }

                    // die Zeiten des Fahrzeugs und der Aktivitaet (Tätigkeiten) sind nicht gleich; da die Movement
                    // die in UTC gespeichert wurde ein Datum zuviel hat, kommt es zu dieser Abweichung
                    else if ((tempMovement.dtDateStart.Date.Equals(currentActivity.Zeit.Date))
                        && (tempMovement.dtDateEnd.Subtract(universalTimeDifference).Date.Equals(nextActivity.Zeit.Date)))
                    {
                        if ((tempMovement.dtDateStart.Subtract(new TimeSpan(0, 0, tempMovement.dtDateStart.Second)) <= currentActivity.Zeit)
                            && ((tempMovement.dtDateEnd.Subtract(universalTimeDifference)) >= nextActivity.Zeit))
                        {
                            timeStartList.Add(currentActivity.Zeit);
                            timeEndList.Add(nextActivity.Zeit);

                            i += 1; // Durchgang ueberspringen,
                            resNbrOfTats += 2;
                        }
                    }
                    else
                    {
                        // An end at exactly midnight belongs to the previous day, so it is moved
                        // back one second to 23:59:59 of the day before and checked again below.
                        if (nextActivity.Zeit.TimeOfDay.Equals(checkDateTime.TimeOfDay))
                        {
                            last = true;
                            correctedEndTime = nextActivity.Zeit.Subtract(timeRaise);
                        }
                    }

                    if ((tempMovement.dtDateStart.Date.Equals(currentActivity.Zeit.Date))
                        && (tempMovement.dtDateEnd.Date.Equals(correctedEndTime.Date)) && last)
                    {
                        if ((tempMovement.dtDateStart.Subtract(new TimeSpan(0, 0, tempMovement.dtDateStart.Second)) <= currentActivity.Zeit) && (tempMovement.dtDateEnd >= correctedEndTime))
                        {
                            timeStartList.Add(currentActivity.Zeit);
                            timeEndList.Add(correctedEndTime);

                            resNbrOfTats += 1;
                        }
                    }
                    last = false;
                }

                if (tempMovement == null) { continue; }

                // wenn der Fahrer am oldDateTime sein Fahrzeug wechselt, dann nehmen wir diese Wechseltag (oldDateTime)
                // aus unseren Error-Prone Berechnungen raus
                if (oldDateTime.Date.Equals(tempMovement.dtDateStart.Date))
                {
                    if (timeStartList.Count != 0)
                    {
                        tempMovement.IsMovementValid = false;
                        tempMovement.iKmDistance = 0;

                        // checken, ob das Vorgaengerfahrzeug am oldDateTime ebenfalls verwendet wurde, wenn ja auch dieses Eintrag aus
                        // der Statistik entfernen

                        lastMovement = vehicles.ElementAt(k - 1).ToMovementType();
                        if (lastMovement.IsMovementValid)
                        {
                            lastMovement.IsMovementValid = false;
                            lastMovement.iKmDistance = 0;
                        }
                    }
                }

                oldDateTime = tempMovement.dtDateStart.Date;

                // verhindere "IndexOutOfRange"-Exception
                if ((timeStartList.Count == 0) || (timeEndList.Count == 0))
                {
                    continue;
                }
                tempMovement.dtActivityStart = new DateTime[1];
                tempMovement.dtActivityEnd = new DateTime[1];
                tempMovement.tsDuration = new TimeSpan[1];

                // Start and end are the first start and the last end of all matched pairs, so one
                // interval per vehicle covers every matched drive.
                tempMovement.dtActivityStart[0] = (DateTime)timeStartList[0];
                tempMovement.dtActivityEnd[0] = (DateTime)timeEndList[timeEndList.Count - 1];

                // A negative span means the pairs went out of order; this is logged and the report
                // is stopped with an exception.
                if (tempMovement.dtActivityEnd[0].Subtract(tempMovement.dtActivityStart[0]).CompareTo(timeFix) >= 0)
                {
                    tempMovement.tsDuration[0] = tempMovement.dtActivityEnd[0].Subtract(tempMovement.dtActivityStart[0]);
                }
                else
                {
                    logger.Fatal("Die Konstante nbrOfTaten muss erhöht werden. Das Limit ist erreicht. DB Einträge: {0}", nbrOfTats);
                    throw new Exception(Resources.Report_TimeInterval_OutOfRange);
                }

                timeStartList.Clear();
                timeEndList.Clear();

                movementCollection.Add(tempMovement);
            }

            #endregion

            return movementCollection;
        }

        /// <summary>
        /// Lädt die externen Fahrten.
        /// </summary>
        /// <param name="unknownDrivers">Defines the unknown drivers.</param>
        /// <param name="vehicles">Defines the vehicles.</param>
        /// <param name="reportTime">Defines the report time.</param>
        /// <param name="startDate">Defines the start date.</param>
        /// <param name="endDate">Defines the end date.</param>
        /// <returns></returns>
        public List<MovementExternalRidesReportItem> LoadMovementExternalRides(List<VuCardIWRecord> unknownDrivers, List<VIN> vehicles, Base.ReportTime reportTime, DateTime startDate, DateTime endDate)
        {
            var date = reportTime.ToString();
            var cardNumber = string.Empty;
            string driverName;
            var driverId = string.Empty;
            var movementsRidesReportItemReturn = new List<MovementExternalRidesReportItem>();
            List<VuCardIWRecord> vuCardIwDatas = null;
            MovementTypeCollection m = null;
            var movementsExternalRidesReportItem = new MovementExternalRidesReportItem(); // pro Fahrkarte kommt ein Eintrag in die Liste
            var itemId = 0;
            var lastVIN = 0;
            ActivityCollection activitiesComplete = null;
            ActivityCollection activitiesDriving = null;
            VIN vehicle = null;
            int maxNbr;

            try
            {
                // order by VIN
                // Aktivitäten hängen immer an VINs, d.h. nur, wenn der VIN gewechselt habe (im Anschluss ist daher
                // auch die erste Karte mit diesem VIN zu verarbeiten
                unknownDrivers = unknownDrivers.OrderBy(d => d.ID_VIN).ToList();
                maxNbr = 0;

                foreach (var unknownDriver in unknownDrivers)
                {
                    // lastVIN starts at 0, so the first driver always triggers a load unless its
                    // ID_VIN is 0.
                    if (lastVIN != unknownDriver.ID_VIN)
                    {
                        // Liste der Aktivitäten je VIN holen
                        activitiesComplete = PRDT_Activities.LoadActivities(unknownDriver.ID_VIN, -1, startDate, endDate, true, false, false);
                        lastVIN = unknownDriver.ID_VIN;
                        activitiesDriving = null;

                        // If loading yields nothing or the vehicle is not in the list, lastVIN is
                        // already set, so later cards on this VIN skip the load. They are then
                        // skipped as well, because activitiesDriving stays empty.
                        if (activitiesComplete.IsNullOrEmpty())
                        {
                            continue;
                        }

                        vehicle = vehicles.Where(v => v.ID == lastVIN).FirstOrDefault();

                        if (vehicle == null)
                        {
                            continue;
                        }

                        activitiesDriving = new ActivityCollection();

                        // loesche alle Activities; die keine Driving-Activities liefern
                        // nun holen wir uns die "Rufnahme Aktivitaeten" fuer den ARVBase Content und streichen die nicht wechselnden Aktivitaeten,
                        // z.B. Start/Stop Tatic, Fahrer wechselt etc...
                        activitiesDriving.AddRange(
                            activitiesComplete
                             .Where(a =>
                                 a.Zeit.Date >= startDate.Date && a.Zeit.Date <= endDate.Date &&
                                 activitiesComplete.Where(
                                     c => c.ImportID == a.ImportID && c.TatArt == Base.ActivityStatus.Lenken).Count() > 0).ToList());

                        // _arv holds the activity table computed for the current VIN;
                        // CreateContent below reads its tatTab and uses maxNbr as the highest
                        // index.
                        _arv = BaseReport.CreateARVInstance(1, activitiesDriving);
                        maxNbr = _arv.nbrOfItems;

                        //Separate Tage hervorheben -> Beginn und Ende der Daten in einem -> Tag verwenden
                        _arv.CalcDeltaTime(maxNbr);
                    }

                    if (activitiesDriving.IsNullOrEmpty()) { continue; }

                    if (maxNbr > 0)
                    {
                        // Alle "vuCardIWData" mit "getCardHolderIdentification().getDriverIdentification()" und
                        // der aktuellen "ID_VIN" abrufen
                        vuCardIwDatas = VuCardIWData.GetVuCardIWDataByActivityIDAndCardNumber
                            (
                                activitiesDriving.ElementAt(0).ImportID,
                                activitiesDriving.ElementAt(activitiesDriving.Count - 1).ImportID,
                                unknownDriver.ID_VIN,
                                unknownDriver.getFullCardNumber().cardNumber,
                                false,
                                true
                            );

                        if (vuCardIwDatas.IsNullOrEmpty()) { continue; }

                        // Hole alle Bewegungen dieses Fahrers, in diesem Bewegungsausschnitt, in diesem Fahrzeug
                        movementsExternalRidesReportItem = new MovementExternalRidesReportItem();
                        movementsExternalRidesReportItem.Vehicles = new VehicleCollection();
                        movementsExternalRidesReportItem.Movements = new MovementTypeCollection();

                        // itemId is raised before the empty check below, so the section ids of the
                        // listed cards can have gaps.
                        itemId++;
                        driverName = unknownDriver.getHolderName().getHolderSurname().name + ", " + unknownDriver.getHolderName().getHolderFirstNames().name;
                        cardNumber = unknownDriver.getFullCardNumber().cardNumber.getCardNumberComplete();
                        driverId = unknownDriver.getFullCardNumber().cardNumber.getDriverIdentification();

                        // Liste mit Bewegungen anlegen
                        m = CreateContent(_arv.tatTab, maxNbr, vuCardIwDatas);

                        // Ermittelt den tatsächlichen Einsatz der Fahrkarte. Wenn sich der Fahrer an den Bewegungstagen
                        // abmeldet sind die Missbrauchsdaten hier nicht gelistet
                        m = CreateMovements(m, vuCardIwDatas, vehicle);

                        movementsExternalRidesReportItem.Movements.AddRange(m);

                        if (movementsExternalRidesReportItem.Movements.IsNullOrEmpty())
                        {
                            continue;
                        }

                        movementsExternalRidesReportItem.ID = itemId;
                        // Sections are later sorted by this title, which is the name followed by
                        // the card number.
                        movementsExternalRidesReportItem.Title = driverName + " - " + cardNumber;

                        // Liste muss mit anzuzeigenden Informationen gefuellt sein
                        movementsRidesReportItemReturn.Add(movementsExternalRidesReportItem);
                    }

                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw ex;
            }

            return movementsRidesReportItemReturn;
        }

        /// <summary>
        /// Erstellt aus der CARINFO-Tabelle die movements/Bewegungen der einzelnen Wagen wieder
        /// </summary>
        /// <param name="activities">Die Aktivitäten.</param>
        /// <param name="maxNbr">Höchster Index der auszuwertenden Aktivitäten.</param>
        /// <param name="cardDataList">Fahrkarten Liste der Karte fuer die auswertung.</param>
        /// <returns>Gibt eine Kollektion der Bewegungen zurück.</returns>
        protected MovementTypeCollection CreateContent(ARVBase.tatType[] activities, int maxNbr, List<VuCardIWRecord> cardDataList)
        {
            string strtime;
            string endTime;
            var oneDaySpan = new TimeSpan(24, 0, 0);
            var oldDateTime = new DateTime();
            DateTime currentTime;
            DateTime resetTime;
            var timeStartList = new List<DateTime>();
            var timeEndList = new List<DateTime>();
            MovementType tempMovement = null;
            // um die Bewegung anzulegen werden Anfangs-, Endzeit, sowie das Odometer des Fzg. benoetigt
            long odoMidnight = 0;
            long oldOdoMidnight = 0;
            long modifiedActivityId = 0;
            long oldModifiedActivityId = 0;
            // gibt alle Bewegungen zurück
            var movements = new MovementTypeCollection();

            // gehe alle Aktivitaeten (hoechstens maxNbr) zurueck
            for (var i = 0; i <= maxNbr; i++)
            {
                // immer wenn es einen Wechsel in der Aktivitaet gibt (entweder FAHREN/PAUSE oder Fahrerwechsel)
                // wird uns das auch angezeigt (mode=0), da wir aber nur Fahrzeiten in unserer statistik verwenden,
                // z.B. die errechneten Rufnahmen der Aktivitaeten + Wechsel des Fahrzeugs schauen wir uns den neuen Eintrag,
                // ob dieser nun eine Aktivitaet is, sprich Rufnahme ist

                if (activities[i].wTat == Base.ActivityStatus.Lenken && activities[i].bKartenstatus == 0)
                {
                    currentTime = activities[i].time;

                    // während der Suche entstehen immer wieder Start/Endzeiten
                    // normalerweise wird eine Bewegung dann erst gebildet, wenn ein neuer Wagen gewählt wird, oder ein anderer Fahrer,
                    // um eine neue Bewegung anzulegen müssen STATUSWERTE verglichen werken (Statuswerte sind Zeiten)

                    odoMidnight = activities[i].iOdoMeterValueMidnight;
                    modifiedActivityId = activities[i].iImportId;

                    if (cardDataList.IsNullOrEmpty()) { return movements; }

                    #region Sortiere die Tabelle nach dem Datum des Tacho-Eintrags
                    // The card records are re-sorted by insertion time for every driving activity,
                    // so the order of cardDataList is the same on each pass; the result only
                    // depends on which record matches, not on the order of the loop.
                    cardDataList = cardDataList.OrderBy(o => o.getCardInsertionTime().GetTimeReal()).ToList();
                    #endregion

                    // durchlaufe alle Movements und ermittle, welche innerhalb der durch die Fahrerkarten-Daten
                    // gegebenen Zeiten liegen

                    // Pruefung, ob der in VU gepflegte Taeter auch die Karte hatte
                    // damit kann ein Missbrauch aufgezeigt werden

                    int tachosecond = 0;
                    int tachowithdrawalsecond = 0;
                    foreach (var data in cardDataList)
                    {
                        tachosecond = data.getCardInsertionTime().GetTimeReal().Second;
                        tachowithdrawalsecond = data.getCardWithdrawalTime().GetTimeReal().Second;

                        // movement im gueltigen Bereich
                        if (data.getCardInsertionTime().GetTimeReal().AddSeconds(-tachosecond) <= currentTime && data.getCardWithdrawalTime().GetTimeReal().AddSeconds(-tachowithdrawalsecond) >= currentTime)
                        {
                            // A new calendar day closes the open movement; the default DateTime
                            // value of oldDateTime marks "nothing collected yet", so the first
                            // matching activity never emits an empty movement.
                            if ((currentTime.Date != oldDateTime.Date) && (oldDateTime > new DateTime()))
                            {
                                tempMovement = new MovementType();
                                // Start and end lists grow in step, one entry each per matching
                                // activity, so index 0 and the last index belong to the first and
                                // last activity of that day.
                                tempMovement.dtDateStart = timeStartList[0];
                                tempMovement.dtDateEnd = timeEndList[timeEndList.Count - 1];
                                tempMovement.iOdoMeterValueMidnight = oldOdoMidnight;
                                tempMovement.iId = oldModifiedActivityId;
                                tempMovement.dtActivityStart = timeStartList.ToArray();
                                tempMovement.dtActivityEnd = timeEndList.ToArray();
                                movements.Add(tempMovement);
                                timeStartList.Clear();
                                timeEndList.Clear();
                            }

                            // speicher den aktuellen Start-Eintrag der neuen Aktivitaet
                            timeStartList.Add(activities[i].time);

                            strtime = activities[i].time.ToString("HH:mm");

                            // pruefen, ob das Datum ueberschritten wird
                            if (activities[i].delta24 < oneDaySpan)
                            {
                                resetTime = activities[i].time.Add(activities[i].delta24);
                                endTime = resetTime.ToString("HH:mm");

                                // wenn der Tag zu Ende ist, exakt auf "23:59:59" setzen
                                if (((resetTime.Date > currentTime.Date) && (endTime == "00:00")) || (resetTime.Date == currentTime.Date) && (resetTime.TimeOfDay < currentTime.TimeOfDay))
                                {
                                    timeEndList.Add(new DateTime(resetTime.Year, resetTime.Month, resetTime.Day, 23, 59, 59));
                                }
                                else
                                {
                                    timeEndList.Add(resetTime);
                                }
                            }
                            else
                            {
                                timeEndList.Add(new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, 23, 59, 59));
                            }
                            // These three values are read only when the movement is emitted, so
                            // the odometer and import id come from the last matching activity of
                            // the day, not the first.
                            oldDateTime = currentTime;
                            oldModifiedActivityId = modifiedActivityId;
                            oldOdoMidnight = odoMidnight;
                        }
                    }
                }
            }

            // Flushes the movement of the last collected day, which the date-change check above
            // never closes.
            if (timeStartList != null && timeStartList.Count > 0 && timeEndList != null && timeEndList.Count > 0)
            {
                tempMovement = new MovementType();
                tempMovement.dtDateStart = timeStartList[0];
                tempMovement.dtDateEnd = timeEndList[timeEndList.Count - 1];
                tempMovement.iOdoMeterValueMidnight = oldOdoMidnight;
                tempMovement.iId = oldModifiedActivityId;
                tempMovement.dtActivityStart = timeStartList.ToArray();
                tempMovement.dtActivityEnd = timeEndList.ToArray();
                movements.Add(tempMovement);
                timeStartList.Clear();
                timeEndList.Clear();
            }

            return movements;
        }
        #endregion
    }
}
