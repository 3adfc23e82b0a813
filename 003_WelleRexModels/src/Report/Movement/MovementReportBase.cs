/*
 * Turns tachograph driving activities into a movement report: one movement per day, a list of
 * driving intervals, and the report blocks built from them. The first constructor narrows the
 * activity collection, builds the ARV activity table and loads card insertion and withdrawal
 * records. It then groups the driving entries inside card windows into movements with
 * CreateContent. The second constructor builds the movements for a user's driver card from that
 * user's activities and vehicles. The property getters rebuild each table from the stored
 * movements on every access. CreateMovementDriverRepData splits the movements per card holder and
 * interval for subclasses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelleRex.Models.ARV;
using WelleRex.Models.Report.ReportModel;
using WelleRex.Models.TachoDrive.InternalData.DataTypes;
using WelleRex.Models.TachoDrive.InternalData.VehicleUnit;
using Base = WelleRex.Models.Base;

namespace WelleRex.Models.Report.Movement
{
    /// <summary>
    /// Base for movement reports. Subclasses supply ActionTables and the report texts, and XmlStore
    /// combines them with the sections built here.
    /// </summary>
    public abstract class MovementReportBase : BaseReport
    {
        #region Fields

        /// <summary>
        /// The vehicle ID passed to the first constructor; CalcDistanceFromMovement uses it to look
        /// up activities and card records.
        /// </summary>
        private int _vinID = 0;
        /// <summary>
        /// The first vehicle loaded for _vinID, or null if none was found; BuildHeadTables reads
        /// the registration number and alias from it.
        /// </summary>
        private VIN _vin = null;
        /// <summary>
        /// The movements built by one of the constructors; the graphic tables and
        /// CreateMovementDriverRepData read from it.
        /// </summary>
        private MovementTypeCollection _movements = null;
        /// <summary>
        /// Card insertion and withdrawal records for the report range; the first constructor fills
        /// it and the movement builders match activity times against it.
        /// </summary>
        private List<VuCardIWRecord> _cardDataList = new List<VuCardIWRecord>();

        #endregion

        #region Constructors
        /// <summary>
        /// Konstruktor:
        /// </summary>
        /// <param name="vinID"></param>
        /// <param name="collection"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="timeModelID"></param>
        /// <param name="driverName"></param>
        public MovementReportBase(int vinID, ActivityCollection collection, DateTime startDate, DateTime endDate, int timeModelID, HolderName driverName)
        {
            this.StartDate = startDate;
            this.EndDate = endDate;
            this.DriverName = driverName;

            this.TimeModelID = (int)timeModelID;

            ActivityCollection tempCollection = new ActivityCollection();
            // Keeps activities whose date lies between the start and end dates, inclusive. An
            // activity is also kept only if its import has at least one driving (Lenken) entry
            // anywhere in the unfiltered collection, so imports without driving drop out
            // completely.
            tempCollection.AddRange(collection.Where(a => a.Zeit.Date >= startDate.Date && a.Zeit.Date <= endDate.Date && collection.Where(c => c.ImportID == a.ImportID && c.TatArt == Base.ActivityStatus.Lenken).Count() > 0).ToList());

            this._vinID = vinID;
            // LoadAll can return several records; only the first one is kept, and _vin stays null
            // when the list is null or empty.
            List<VIN> vinList = VIN.LoadAll(false, vinID);
            if (vinList != null && vinList.Count > 0)
            {
                this._vin = vinList[0];
            }

            // The time model ID and the filtered activities decide the ARV activity table; its
            // tatTab and nbrOfItems drive everything below.
            _arv = CreateARVInstance(timeModelID, tempCollection);

            int nbrOfItems = (int)_arv.nbrOfItems;
            this._arv.CalcDeltaTime(nbrOfItems);

            // Card records are loaded only if the table has entries. The import IDs of the first
            // entry and of the entry at nbrOfItems - 1 bound the query.
            if (nbrOfItems > 0)
            {

                if (this.DriverName == null)
                {
                    this._cardDataList = VuCardIWData.GetVuCardIWDataByActivityID(_arv.tatTab[0].iImportId, _arv.tatTab[nbrOfItems - 1].iImportId, vinID, null, false, true);
                }
                else
                {
                    this._cardDataList = VuCardIWData.GetVuCardIWDataByActivityID(_arv.tatTab[0].iImportId, _arv.tatTab[nbrOfItems - 1].iImportId, vinID, DriverName, false, true);
                }
            }

            // Without a driver, each driving entry with a nonzero card status also gets a
            // synthetic card record with an empty holder name. This lets CreateContent match it
            // even if no stored record covers it.
            if (DriverName == null)
            {
                foreach (ARVBase.tatType tatType in _arv.tatTab)
                {
                    if (tatType.wTat != Base.ActivityStatus.Lenken)
                    {
                        continue;
                    }
                    if (tatType.bKartenstatus == 0)
                    {
                        continue;
                    }

                    VuCardIWRecord cardRecord = new VuCardIWRecord();
                    HolderName name = new HolderName();
                    name.setHolderFirstNames(new global::WelleRex.Models.TachoDrive.InternalData.DataTypes.Name { name = "" });
                    name.setHolderSurname(new global::WelleRex.Models.TachoDrive.InternalData.DataTypes.Name { name = "" });
                    cardRecord.setHolderName(name);
                    cardRecord.setCardInsertionTime(new TimeReal(tatType.time));
                    // The synthetic window runs from the entry's time to time + delta24. For
                    // example, 08:00 with a delta24 of 2:30 gives 08:00 to 10:30.
                    cardRecord.setCardWithdrawalTime(new TimeReal(tatType.time.Add(tatType.delta24)));

                    // A synthetic record is added only if no record in the list has exactly the
                    // same insertion and withdrawal times. A stored record with an identical
                    // window therefore takes precedence.
                    if (!_cardDataList.Any(x => x.getCardInsertionTime().GetTimeReal() == cardRecord.getCardInsertionTime().GetTimeReal() &&
                                                x.getCardWithdrawalTime().GetTimeReal() == cardRecord.getCardWithdrawalTime().GetTimeReal()))
                        _cardDataList.Add(cardRecord);
                }
            }

            // CreateContent reads activities[nbrOfItems] inclusive, so tatTab must hold at least
            // nbrOfItems + 1 entries.
            this._movements = CreateContent(_arv.tatTab, nbrOfItems, this._cardDataList); 

            ProgramName = Properties.Resources.ProgramName;
        }

        /// <summary>
        /// Konstruktor für die Fahrerkarte: die Fahrten des Benutzers aus seinen Lenkzeiten und den
        /// Fahrzeugen seiner Karte (plate null = alle Fahrzeuge), je Fahrzeug und Tag eine Fahrt.
        /// </summary>
        protected MovementReportBase(User user, DateTime startDate, DateTime endDate, int timeModelID, Base.ReportTime reportTime, string plate)
        {
            this.StartDate = startDate;
            this.EndDate = endDate;
            this.TimeModelID = timeModelID;
            this.ReportTime = reportTime;
            // A null user is replaced by a new User, so _currentUser is never null after this
            // constructor. BuildMovementInfo and CreateMovementDriverRepData test exactly that to
            // tell the driver card mode from the vehicle mode.
            _currentUser = user ?? new User();

            int nbrOfDrivingActivities = 0;
            ActivityCollection activities = Activity.LoadActivities(_currentUser.ID, reportTime, startDate, endDate, true, false);
            // nbrOfDrivingActivities is filled by reference here and then passed on to
            // CreateMovementCollection.
            ActivityCollection drivingActivities = MovementExternalRidesReport.GetDrivingActivitiesAndThereFollowers(activities, ref nbrOfDrivingActivities);
            VehicleCollection vehicles = Vehicle.LoadVehicles(_currentUser.ID, startDate, endDate, reportTime, plate);
            if (vehicles != null)
            {
                // CreateMovementCollection läuft die Fahrzeuge in der Reihenfolge ihres Beginns ab
                // (VuFirstUse im Zeitbezug der Auswertung); die Abfrage liefert sie ungeordnet.
                VehicleCollection loaded = vehicles;
                vehicles = new VehicleCollection();
                foreach (Vehicle vehicle in loaded.OrderBy(v => v.VuFirstUse))
                {
                    vehicles.Add(vehicle);
                }
            }
            // In this mode _vin, _vinID and DriverName are not set, so the head table shows empty
            // registration and alias values.
            this._movements = MovementExternalRidesReport.CreateMovementCollection(drivingActivities, vehicles, reportTime, nbrOfDrivingActivities);

            ProgramName = Properties.Resources.ProgramName;
        }
        #endregion

        #region Properties

        /// <summary>
        /// ReportTime:
        /// </summary>
        public Base.ReportTime ReportTime
        {
            get;
            private set;
        }

        /// <summary>
        /// TimeModelID:
        /// </summary>
        public int TimeModelID
        {
            get;
            private set;
        }

        /// <summary>
        /// StartDate:
        /// </summary>
        public DateTime StartDate
        {
            get;
            private set;
        }

        /// <summary>
        /// EndDate:
        /// </summary>
        public DateTime EndDate
        {
            get;
            private set;
        }

        public string ReportName { get; set; }
        public string HeadTableLabel { get; set; }
        public string HeadTableValue { get; set; }
        public string FooterText { get; set; }


        public HolderName DriverName
        {
            get;
            protected set;
        }

        #region abstract props

        /// <summary>
        /// Supplied by each subclass and passed last into XmlStore.CreateInstance.
        /// </summary>
        public abstract List<ActionTable> ActionTables { get; }
        #endregion

        #endregion

        #region Umsetzung IXmlSerializable Members

        /// <summary>
        /// MainText:
        /// </summary>
        public MainTextTable MainText
        {
            get
            {
                return BuildMainText(this.ReportName);
            }
        }

        /// <summary>
        /// SectionInfo:
        /// </summary>
        public SectionInfo SectionInfo
        {
            get
            {
                return BuildSectionInfo(this.FooterText);
            }
        }

        /// <summary>
        /// HeadTableInfo:
        /// </summary>
        public Table HeadTableInfo
        {
            get
            {
                return BuildHeadTableInfo();
            }
        }

        /// <summary>
        /// HeadTables:
        /// </summary>
        public List<HeadTable> HeadTables
        {
            get
            {
                return BuildHeadTables(this.HeadTableLabel, this.HeadTableValue);
            }
        }

        public List<Table> ChartTables
        {
            get
            {
                return BuildChartTables();
            }
        }

        public List<Graphic> GraphicTables
        {
            get
            {
                return BuildGraphicTables(this._movements);
            }
        }

        public List<Table> ActionInfos
        {
            get
            {
                return new List<Table> { BuildMovementInfo("moveAction") };
            }
        }

        public XmlStore XmlStore
        {
            // Every access rebuilds all sections, including the print date in the head tables, so
            // two reads can differ in that timestamp.
            get { return XmlStore.CreateInstance(this.PdfInfo, this.MainText, this.PicTable, this.ColorTable, this.SectionInfo, this.HeadTableInfo, this.HeadTables, this.ChartTables, this.GraphicTables, this.ActionInfos, this.ActionTables); }
        }


        #endregion

        #region Protected methods

        /// <summary>
        /// BuildMainText:
        /// </summary>
        /// <returns></returns>
        private static MainTextTable BuildMainText(string reportName)
        {
            // The order and positions are fixed: product name at 0, report name at 300 and page
            // label at 450. ReportType is a field of size 0 placed at 0.
            List<MainTextField> fields = new List<MainTextField>
                                        {    
                                            new MainTextField { Name = "ProducName", Value = BaseReport.ProgramName, Size = 16, LeftPos = 0},
                                            new MainTextField { Name = "ReportName", Value = reportName, Size = 13, LeftPos = 300 }, 
                                            new MainTextField { Name = "Page", Value =  Properties.Resources.Report_Page, Size = 10, LeftPos =  450}, 
                                            new MainTextField { Name = "ReportType", Value =  "3", Size = 0, LeftPos =  0}
                                         };

            return MainTextTable.CreateInstance("MainText", fields);
        }

        /// <summary>
        /// BuildSectionInfo:
        /// </summary>
        /// <returns></returns>
        private SectionInfo BuildSectionInfo(string footerText)
        {
            SectionInfo info = new SectionInfo("SectionInfo");
            // Three sections are emitted in order: headtable, chart and moveAction. Their
            // identifiers match the tables built by BuildHeadTableInfo, BuildChartTables and
            // BuildMovementInfo.
            SectionInfoField infoField = SectionInfoField.CreateInstance("headtable", BaseReport.ProgramName, 14, Properties.Resources.Report_Info, 11);
            info.SectionInfoFields.Add(infoField);

            infoField = SectionInfoField.CreateInstance("chart", Properties.Resources.Report_MovementGraphics, 14, String.Empty, 11);
            info.SectionInfoFields.Add(infoField);

            string timeType = Properties.Resources.TimeType_UTC;

            // Only Lokal switches the label to local time; any other ReportTime value keeps the
            // UTC label. The first constructor never sets ReportTime, so it holds the enum's
            // default value there.
            if (this.ReportTime == Base.ReportTime.Lokal)
            {
                timeType = Properties.Resources.TimeType_Local;

                // The time-type note is appended only to a non-empty footer. The parameter is a
                // local copy, so the FooterText property itself stays unchanged.
                if (!string.IsNullOrEmpty(footerText))
                {
                    footerText += Environment.NewLine + Environment.NewLine + Properties.Resources.ReportMovement_TimeType_Info;
                }
            }

            infoField = SectionInfoField.CreateInstance("moveAction", Properties.Resources.Report_Movement + " (" + timeType + ")", 14, footerText, 11);
            info.SectionInfoFields.Add(infoField);

            return info;
        }

        /// <summary>
        /// BuildHeadTableInfo:
        /// </summary>
        /// <returns></returns>
        private static Table BuildHeadTableInfo()
        {
            //Definition der einzelnen Spaltenbreiten
            List<TableField> fields = new List<TableField>
                                        {     
                                            new TableField { ID = "1", Title = String.Empty, Width = 20 },
                                            new TableField { ID = "2", Title = String.Empty, Width = 30 },
                                        };

            // A two-column layout for the head block, 20 and 30 wide and without titles. The
            // labels and values come from BuildHeadTables.
            return Table.CreateInstance("1", "headtable", fields);
        }


        /// <summary>
        /// Returns two head tables whose field IDs 1 to 5 pair up: table "1" holds the labels and
        /// table "2" the values. Both must keep the same order.
        /// </summary>
        private List<HeadTable> BuildHeadTables(string label, string value)
        {
            var headTables = new List<HeadTable>();
            var actionFieldInfo = new List<ActionField>();
            var actionFieldValues = new List<ActionField>();

            // Die einzelne Kopfzeilen, bzw. hier die Überschrift erstellen.
            string alias = String.Empty;
            string vinNumber = String.Empty;
            actionFieldInfo.Add(ActionField.CreateInstance("1", Properties.Resources.Report_RegistrationNbr));
            actionFieldInfo.Add(ActionField.CreateInstance("2", Properties.Resources.Report_Alias));
            actionFieldInfo.Add(ActionField.CreateInstance("3", label));
            actionFieldInfo.Add(ActionField.CreateInstance("4", Properties.Resources.Date));
            actionFieldInfo.Add(ActionField.CreateInstance("5", Properties.Resources.Report_PrintDate));
            headTables.Add(HeadTable.CreateInstance("1", String.Empty, actionFieldInfo));

            // Registration and alias stay empty strings when there is no VIN or the values are
            // empty, so the value row always has five fields.
            if (_vin != null)
            {
                if (!string.IsNullOrEmpty(_vin.Alias))
                {
                    alias = _vin.Alias;
                }

                if (_vin.VehicleRegistrationNumber != null && !string.IsNullOrEmpty(this._vin.VehicleRegistrationNumber.vehicleRegNumber))
                {
                    vinNumber = _vin.VehicleRegistrationNumber.vehicleRegNumber;
                }
            }

            // Die Werte für die einzelnen Kopfzeilen, 
            actionFieldValues.Add(ActionField.CreateInstance("1", vinNumber));
            actionFieldValues.Add(ActionField.CreateInstance("2", alias));
            actionFieldValues.Add(ActionField.CreateInstance("3", value));
            actionFieldValues.Add(ActionField.CreateInstance("4", StartDate.ToShortDateString() + " - " + EndDate.ToShortDateString()));
            // The date range uses the current culture's short date format, but the print date
            // always uses dd.MM.yyyy HH:mm:ss.
            actionFieldValues.Add(ActionField.CreateInstance("5", DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss")));
            headTables.Add(HeadTable.CreateInstance("2", String.Empty, actionFieldValues));

            return headTables;
        }

        private static List<Table> BuildChartTables()
        {
            var tables = new List<Table>();
            var chartTableFields = new List<TableField>();

            // Builds 25 columns, numbered 0 to 24 inclusive, each 5 wide. For example, column 7
            // gets the name Col07 and the title 7.
            for (int column = 0; column < 25; column++)
            {
                chartTableFields.Add(TableField.CreateInstance("Col" + String.Format("{0:00}", column), column.ToString(), 5));
            }

            tables.Add(Table.CreateInstance("1", "chart", chartTableFields));
            return tables;
        }

        /// <summary>
        /// Emits one chart row per movement, numbered from 1 and labelled with the movement's start
        /// date. Each driving interval becomes a start and end pair in HH:mm with the value 3.
        /// </summary>
        private List<Graphic> BuildGraphicTables(MovementTypeCollection movements)
        {
            TimeSpan ts24h = new TimeSpan(24, 0, 0);

            int counter = 1;
            List<Graphic> graphicFields = new List<Graphic>();
            List<GraphicField> graphicValues = new List<GraphicField>();
            foreach (MovementType movement in movements)
            {
                for (int i = 0; i < movement.dtActivityStart.Length; i++)
                {
                    graphicValues.Add(GraphicField.CreateInstance(movement.dtActivityStart[i].ToString("HH:mm"), movement.dtActivityEnd[i].ToString("HH:mm"), 3));
                }

                graphicFields.Add(Graphic.CreateInstance(counter.ToString(), "chart", movement.dtDateStart.ToString("dd.MM.yyyy"), graphicValues));
                // A new list is started instead of clearing the old one. The Graphic just added
                // keeps its own reference, and clearing would empty it.
                graphicValues = new List<GraphicField>();
                counter++;
            }

            return graphicFields;
        }

        /// <summary>
        /// Defines the six columns of the movement table. The last column is titled Vehicle in
        /// driver card mode, where _currentUser is set, and Driver otherwise.
        /// </summary>
        private Table BuildMovementInfo(string tableIdent)
        {
            string alias = String.Empty;
            string registration = String.Empty;
            string ident = String.Empty;

            //Definition der einzelnen Spaltenbreiten
            List<TableField> fields = new List<TableField>
            { 
                new TableField { Name = "Col01", Title = Properties.Resources.Date, Width = 13 },
                new TableField { Name = "Col02", Title = Properties.Resources.From, Width = 13 },
                new TableField { Name = "Col03", Title = Properties.Resources.To, Width = 13 },
                new TableField { Name = "Col04", Title = Properties.Resources.Duration, Width = 13 },
                new TableField { Name = "Col05", Title = Properties.Resources.Distance, Width = 13 },
                new TableField { Name = "Col06", Title = _currentUser != null ? Properties.Resources.Vehicle : Properties.Resources.Driver, Width = 35 },
            };

            return Table.CreateInstance("1", tableIdent, fields);
        }

        /// <summary>
        /// Same as the overload with a driver name. That argument is not read by the overload.
        /// </summary>
        protected MovementTypeCollection CreateMovementDriverRepData()
        {
            return this.CreateMovementDriverRepData(null);
        }

        protected MovementTypeCollection CreateMovementDriverRepData(HolderName driverName)
        {
            MovementTypeCollection movementList = new MovementTypeCollection();

            // Fahrerkarte: die Fahrten sind schon je Fahrzeug und Tag gebildet.
            if (_currentUser != null)
            {
                // In driver card mode the stored collection itself is returned, not a copy, so
                // callers that change it also change _movements.
                return _movements;
            }

            // An empty result is returned when there are no movements or no card records; the
            // caller always gets a collection, never null.
            if (_movements == null || _movements.IsNullOrEmpty())
            {
                return movementList;
            }

            if (this._cardDataList.IsNullOrEmpty())
            {
                return movementList;
            }

            // Cards are checked in order of insertion time, so for each interval the entries are
            // added in that order.
            List<VuCardIWRecord> currentCardDataList = this._cardDataList.OrderBy(o => o.getCardInsertionTime().GetTimeReal()).ToList();

            MovementTypeCollection driverMovementList = new MovementTypeCollection();

            try
            {
                int counter = 0;
                long odo = 0;

                foreach (MovementType movement in _movements)
                {
                    for (int i = 0; i < movement.dtActivityStart.Length; i++)
                    {
                        foreach (VuCardIWRecord cardRecord in currentCardDataList)
                        {
                            int insertionSecond = (int)cardRecord.getCardInsertionTime().GetTimeReal().Second;
                            int withdrawalSecond = (int)cardRecord.getCardWithdrawalTime().GetTimeReal().Second;
                            // Seconds are cut from both card times before comparing. For example,
                            // an insertion at 08:14:37 counts as 08:14:00, and the card must cover
                            // the interval from its start to its end.
                            if (cardRecord.getCardInsertionTime().GetTimeReal().AddSeconds(-insertionSecond) <= movement.dtActivityStart[i] && cardRecord.getCardWithdrawalTime().GetTimeReal().AddSeconds(-withdrawalSecond) >= movement.dtActivityEnd[i])
                            {
                                string name = "";
                                // The name is "Surname, First names" only when both parts are
                                // non-empty. Synthetic card records therefore yield an empty name.
                                if (cardRecord.getHolderName().getHolderFirstNames().name != "" && cardRecord.getHolderName().getHolderSurname().name != "")
                                {
                                    name = cardRecord.getHolderName().getHolderSurname().name + ", " + cardRecord.getHolderName().getHolderFirstNames().name;
                                }

                                // The new entry gets this interval as its start and end. It keeps
                                // references to the original interval arrays, and sNumberplate
                                // holds the card holder's name here.
                                MovementType currentMovement = new MovementType()
                                {
                                    iId = movement.iId,
                                    dtDateStart = movement.dtActivityStart[i],
                                    dtDateEnd = movement.dtActivityEnd[i],
                                    iOdoMeterValueMidnight = movement.iOdoMeterValueMidnight,
                                    dtActivityStart = movement.dtActivityStart,
                                    dtActivityEnd = movement.dtActivityEnd,
                                    sNumberplate = name,
                                    iKmStart = movement.iKmStart,
                                    iKmEnd = movement.iKmEnd,
                                    dtCardWithdrawalTime = cardRecord.getCardWithdrawalTime().GetTimeReal(),
                                };

                                // Each added entry gets iKmDistance = ++counter, so only the most
                                // recently added entry has iKmDistance equal to counter. The
                                // second check therefore skips an entry only when it repeats the
                                // name and start of the last one added.
                                if (!driverMovementList.Contains(currentMovement) && driverMovementList.FirstOrDefault(q => q.sNumberplate == currentMovement.sNumberplate && q.dtDateStart == currentMovement.dtDateStart && q.iKmDistance == counter) == null)
                                {
                                    currentMovement.iKmDistance = ++counter;
                                    driverMovementList.Add(currentMovement);
                                }
                            }
                        }
                    }
                }

                if (driverMovementList.IsNullOrEmpty())
                {
                    return movementList;
                }

                int prevKmDistance = -1;
                DateTime prevStartDate = DateTime.MaxValue;
                DateTime prevEndDate = DateTime.MinValue;

                counter = 0;

                foreach (MovementType driverMovement in driverMovementList)
                {
                    // currentMovement is the same object as driverMovement, so these assignments
                    // change the entries in driverMovementList. iKmDistance stops being a sequence
                    // number and becomes the computed distance.
                    MovementType currentMovement = driverMovement;
                    currentMovement.dtDateStart = driverMovement.dtDateStart;
                    currentMovement.dtDateEnd = driverMovement.dtDateEnd;
                    currentMovement.dtActivityStart = new DateTime[] { driverMovement.dtDateStart };
                    currentMovement.dtActivityEnd = new DateTime[] { driverMovement.dtDateEnd };
                    // The interval arrays are reduced to this one interval, and its duration is
                    // the end minus the start.
                    currentMovement.iKmDistance = CalcDistanceFromMovement(currentMovement);
                    currentMovement.tsDuration = new TimeSpan[] { currentMovement.dtDateEnd.Subtract(currentMovement.dtDateStart) };

                    movementList.Add(currentMovement);


                    prevKmDistance = driverMovement.iKmDistance;
                    counter++;
                }


                int listCount = movementList.Count;
                DateTime prevDate = new DateTime();

                for (int i = 0; i < listCount; i++)
                {
                    // When two or more entries start on the same date, all of them are marked not
                    // valid, and every one except the first has its distance set to 0. For
                    // example, starts on 03.05, 03.05 and 04.05: entries 0 and 1 become not valid,
                    // entry 1 gets 0 km, and entry 2 stays valid.
                    if (prevDate.Date.Equals(movementList.ElementAt(i).dtDateStart.Date))
                    {
                        movementList.ElementAt(i).IsMovementValid = false;
                        movementList.ElementAt(i).iKmDistance = 0;
                        if ((listCount - 1) > 0 && movementList.ElementAt(i - 1).IsMovementValid)
                        {
                            movementList.ElementAt(i - 1).IsMovementValid = false;
                        }
                    }
                    prevDate = movementList.ElementAt(i).dtDateStart.Date;
                }

                return movementList;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                driverMovementList = null;
            }
        }

        /// <summary>
        /// Groups driving entries into one movement per calendar day. For example, entries on 03.05
        /// at 08:00 (2h) and 14:00 (1h), then 04.05 at 07:00 (3h), give movement 03.05 with
        /// 08:00–10:00 and 14:00–15:00, and movement 04.05 with 07:00–10:00.
        /// </summary>
        protected MovementTypeCollection CreateContent(ARVBase.tatType[] activities, int maxNbr, List<VuCardIWRecord> cardDataList)
        {
            string timeDate;
            string endTimeDate;
            TimeSpan ts24h = new TimeSpan(24, 0, 0);
            DateTime dtStart;
            DateTime currentEndTime;
            DateTime endTime;
            dtStart = new DateTime();
            currentEndTime = new DateTime();
            endTime = new DateTime();
            List<DateTime> startTimeList = new List<DateTime>();
            List<DateTime> endTimeList = new List<DateTime>();
            MovementType activity = null;

            long iOdoMeterValueMidnight = 0;
            long currOdoMeterValueMidnight = 0;
            long currImportId = 0;
            long importId = 0;

            MovementTypeCollection movements = new MovementTypeCollection();

            // Without card records nothing can be matched, so no movements are produced even if
            // driving entries exist.
            if (cardDataList.IsNullOrEmpty())
            {
                return movements;
            }

            List<VuCardIWRecord> currentCardDataList = cardDataList.OrderBy(o => o.getCardInsertionTime().GetTimeReal()).ToList();

            // The bound is inclusive: the entry at index maxNbr is read as well.
            for (int i = 0; i <= maxNbr; i++)
            {
                ARVBase.tatType currentTat = activities[i];
                if (currentTat.wTat != Base.ActivityStatus.Lenken)
                    continue;

                // Only driving entries with card status 0 or 1 are used; any other status is
                // skipped.
                if (currentTat.bKartenstatus == 0 || currentTat.bKartenstatus == 1)
                {
                    // endTime holds the entry's start time. Once an entry matches a card, it
                    // becomes dtStart, which is compared with the next matching entry's date to
                    // detect a day change.
                    endTime = activities[i].time;
                    currOdoMeterValueMidnight = activities[i].iOdoMeterValueMidnight;
                    currImportId = activities[i].iImportId;

                    foreach (VuCardIWRecord cardRecord in currentCardDataList)
                    {
                        int insertionSecond = (int)cardRecord.getCardInsertionTime().GetTimeReal().Second;
                        int withdrawalSecond = (int)cardRecord.getCardWithdrawalTime().GetTimeReal().Second;
                        if (cardRecord.getCardInsertionTime().GetTimeReal().AddSeconds(-insertionSecond) <= endTime && cardRecord.getCardWithdrawalTime().GetTimeReal().AddSeconds(-withdrawalSecond) >= endTime)
                        {
                            // On the first match of a new date, the collected intervals are stored
                            // as one movement. The import ID and midnight odometer come from the
                            // last matched entry of the previous day. The check against the
                            // default DateTime prevents a flush before anything has been
                            // collected.
                            if (endTime.Date != dtStart.Date && dtStart > new DateTime())
                            {
                                activity = new MovementType();
                                activity.dtDateStart = startTimeList[0];
                                activity.dtDateEnd = endTimeList[endTimeList.Count - 1];
                                activity.iOdoMeterValueMidnight = iOdoMeterValueMidnight;
                                activity.iId = importId;
                                activity.dtActivityStart = startTimeList.ToArray();
                                activity.dtActivityEnd = endTimeList.ToArray();

                                movements.Add(activity);

                                startTimeList.Clear();
                                endTimeList.Clear();
                            }


                            startTimeList.Add(activities[i].time);
                            timeDate = activities[i].time.ToString("HH:mm");
                            // delta24 of 24 hours or more ends the interval at 23:59:59 on the
                            // start's date. For example, 06:00 with 30h gives 06:00–23:59:59.
                            if (activities[i].delta24 < ts24h)
                            {
                                currentEndTime = activities[i].time.Add(activities[i].delta24);
                                endTimeDate = currentEndTime.ToString("HH:mm");

                                // An end that falls at 00:00 on a later date, or before the start
                                // on the same date, is stored as 23:59:59 on currentEndTime's
                                // date. Any other end is start + delta24.
                                if ((currentEndTime.Date > endTime.Date && endTimeDate == "00:00")
                                    || (currentEndTime.Date == endTime.Date && currentEndTime.TimeOfDay < endTime.TimeOfDay))
                                {
                                    endTimeList.Add(new DateTime(currentEndTime.Year, currentEndTime.Month, currentEndTime.Day, 23, 59, 59));
                                }
                                else
                                {
                                    endTimeList.Add(currentEndTime);
                                }
                            }
                            else
                            {
                                endTimeList.Add(new DateTime(endTime.Year, endTime.Month, endTime.Day, 23, 59, 59));
                            }

                            // These values record the last matched entry, so a stored movement
                            // gets that entry's import ID and odometer value.
                            dtStart = endTime;
                            importId = currImportId;
                            iOdoMeterValueMidnight = currOdoMeterValueMidnight;
                        }
                    }
                }
            }

            // The intervals of the last day are never closed by a date change, so they are stored
            // here after the loop.
            if (startTimeList != null && startTimeList.Count > 0 && endTimeList != null && endTimeList.Count > 0)
            {
                activity = new MovementType();
                activity.dtDateStart = startTimeList[0];
                activity.dtDateEnd = endTimeList[endTimeList.Count - 1];
                activity.iOdoMeterValueMidnight = iOdoMeterValueMidnight;
                activity.iId = importId;
                activity.dtActivityStart = startTimeList.ToArray();
                activity.dtActivityEnd = endTimeList.ToArray();

                movements.Add(activity);

                startTimeList.Clear();
                endTimeList.Clear();
            }

            return movements;
        }

        /// <summary>
        /// Returns the kilometres for a movement as the midnight odometer minus a reference
        /// reading. It returns 0 when no reference is found.
        /// </summary>
        private int CalcDistanceFromMovement(MovementType currentActivity)
        {
            int currentKm = 0;
            List<VuCardIWRecord> cardRecords = null;
            List<global::WelleRex.Models.TachoDrive.InternalData.DataTypes.VuPlaceDailyWorkPeriodRecord> placeRecords = null;
            Activity prevActivity;

            Activity current = PRDT_Activities.GetActivityByID(_vinID, currentActivity.iId, false);
            int i = 1;

            // Walks back through the import IDs (iId - 1, iId - 2, …) until an activity is missing
            // or lies on a different date than the current one. The result is the nearest
            // earlier-ID activity from another day.
            do
            {
                prevActivity = PRDT_Activities.GetActivityByID(_vinID, currentActivity.iId - i, false);
                i++;
            } while (prevActivity != null && current.Zeit.Date == prevActivity.Zeit.Date);

            try
            {
                if (prevActivity != null)
                {
                    // Uses the difference between midnight odometer readings, for example 152340 -
                    // 152100 = 240 km. Convert.ToInt32 throws OverflowException for values outside
                    // the int range.
                    currentKm = Convert.ToInt32(currentActivity.iOdoMeterValueMidnight) - Convert.ToInt32(prevActivity.OdoMeterValueMidnight);
                }
                else
                {
                    // Without an earlier activity, the reference comes from the card records or
                    // the daily work period place records of this import.
                    cardRecords = VuCardIWData.GetVuCardIWDataByActivityID(currentActivity.iId, _vinID, false);
                    placeRecords = VuPlaceDailyWorkPeriodData.GetVuPlaceDailyWorkPeriodRecordByActivityID(currentActivity.iId, false);

                    if (cardRecords == null)
                    {
                        return currentKm;
                    }

                    // Each card record overwrites currentKm, so the last record in the list
                    // decides the result.
                    foreach (VuCardIWRecord cardRecord in cardRecords)
                    {
                        // A card inserted on the movement's start date gives midnight odometer
                        // minus the odometer at insertion.
                        if (cardRecord.getCardInsertionTime().GetTimeReal().Date == currentActivity.dtDateStart.Date)
                        {
                            currentKm = Convert.ToInt32(currentActivity.iOdoMeterValueMidnight) - cardRecord.getVehicleOdometerValueAtInsertion().getOdometerShort();
                        }
                        else if (placeRecords != null && placeRecords.Count > 0)
                        {
                            // Otherwise the first place record's odometer is subtracted, but only
                            // when it is below the midnight value; if not, currentKm keeps its
                            // previous value.
                            if (Convert.ToInt64(currentActivity.iOdoMeterValueMidnight) > placeRecords[0].placeRecord.getVehicleOdometerValue())
                            {
                                currentKm = Convert.ToInt32(currentActivity.iOdoMeterValueMidnight) - placeRecords[0].placeRecord.getVehicleOdometerValue();
                            }
                        }
                        else
                        {
                            currentKm = 0;
                        }
                    }
                }
            }
            finally
            {
                cardRecords = null;
                placeRecords = null;
            }

            return currentKm;
        }

        #endregion
    }

    /// <summary>
    /// Holds header strings and a movement collection; marked obsolete.
    /// </summary>
    [Obsolete]
    public class MovementNestedType
    {
        public List<string> HeaderItems = new List<string>();

        public MovementTypeCollection MovementTypeItems;
    }

    /// <summary>
    /// A plain list of movements with no members of its own.
    /// </summary>
    public class MovementTypeCollection : List<MovementType>
    {
    }

    /// <summary>
    /// One movement, usually one day of driving. Some fields change meaning depending on the method
    /// that fills them.
    /// </summary>
    public class MovementType
    {
        /// <summary>
        /// Parallel to dtActivityEnd: index i holds the start and end of the same driving interval.
        /// </summary>
        public DateTime[] dtActivityStart;

        public DateTime[] dtActivityEnd;

        public TimeSpan[] tsDuration;

        public long iKmStart = 0;

        public long iKmEnd = 0;

        /// <summary>
        /// CreateMovementDriverRepData first uses this as a sequence number for duplicate checks,
        /// then replaces it with the distance in kilometres.
        /// </summary>
        public int iKmDistance = 0; 

        public DateTime dtDateStart = new DateTime(1970, 1, 1);

        public DateTime dtDateEnd = new DateTime(1970, 1, 1);

        public long iOdoMeterValueMidnight;

        public long iId;

        public int iId_FK;

        public string sNationShort = String.Empty;

        /// <summary>
        /// CreateMovementDriverRepData stores the card holder's name here instead of a number
        /// plate.
        /// </summary>
        public string sNumberplate = String.Empty;

        public bool IsMovementValid = true; //Hier wird ein Flag gespeichert das besagt, dass diese MovementType in eine Fahrzeugnutzung fällt. Ist der Fall beim Zusammenhängen der Aktivitäten.

        /// <summary>
        /// Set only by CreateMovementDriverRepData, from the matched card's withdrawal time.
        /// </summary>
        public DateTime dtCardWithdrawalTime = new DateTime(1970, 1, 1);
    }
}
