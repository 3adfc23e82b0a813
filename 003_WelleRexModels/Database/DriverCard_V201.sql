-- Schema of the TachiFox data file DriverCard_V201.mdb: a SQLite file that stands in for the Access
-- database (read through the OleDb replacement in stubs/OleDb). Made from this text with
--   sqlite3 DriverCard_V201.mdb < DriverCard_V201.sql
-- (see README, "Database"). Tables, columns and keys are those the code's SQL uses.
-- Declared types, as Mono.Data.Sqlite and the OleDb replacement hand the values on (Jet's types):
--   INTEGER PRIMARY KEY AUTOINCREMENT -> Int32 (Access AutoNumber; spelled INTEGER to be the rowid)
--   INT -> Int32 (Long Integer), BIGINT -> Int64, BOOLEAN -> Boolean (Yes/No), DATETIME -> DateTime,
--   REAL -> Single, TEXT / VARCHAR(n) -> String.
-- Text columns use COLLATE NOCASE (Jet compares and sorts text without case).
-- Dates are stored as text 'yyyy-MM-dd HH:mm:ss[.fffffff]', the form Mono.Data.Sqlite writes.
PRAGMA foreign_keys = OFF;

-- ---------------------------------------------------------------- core driver data
CREATE TABLE Version (
  VR_Version         VARCHAR(20) COLLATE NOCASE,          -- OleIO.IsDatabaseVersionValid reads
  VR_Hashschluessel  VARCHAR(32) COLLATE NOCASE           -- upper-case hex MD5 of UTF-16LE(version)
);

CREATE TABLE Inhaber (
  IDInhaber     INTEGER PRIMARY KEY,       -- Activation.Save: UPDATE ... WHERE IDInhaber = 1 (row must pre-exist)
  InstOk        INT,                       -- OleDbType.TinyInt (0/1)
  Name          VARCHAR(50) COLLATE NOCASE,
  Vorname       VARCHAR(50) COLLATE NOCASE,
  Sprache       VARCHAR(25) COLLATE NOCASE,
  Installation  VARCHAR(50) COLLATE NOCASE,
  Postleitzahl  VARCHAR(10) COLLATE NOCASE,
  Ort           VARCHAR(50) COLLATE NOCASE,
  Land          VARCHAR(50) COLLATE NOCASE,
  Email         VARCHAR(50) COLLATE NOCASE,
  Newsletter    INT,                       -- OleDbType.TinyInt, read via Convert.ToBoolean(object)
  UserName      VARCHAR(20) COLLATE NOCASE,
  Parameter     VARCHAR(20) COLLATE NOCASE,
  SerialNumber  VARCHAR(50) COLLATE NOCASE,
  CompanyName   VARCHAR(50) COLLATE NOCASE                -- Pro only
);

CREATE TABLE Installation (
  Inst_Id          INTEGER PRIMARY KEY AUTOINCREMENT,
  Inst_Datum       DATETIME,               -- written as string 'yyyy-MM-dd HH:mm:ss' (AddWithValue)
  Inst_Version     VARCHAR(20) COLLATE NOCASE,
  Inst_VersionCode INT,
  Inst_Benutzer    INT                     -- read (MaxNbrOfUser) but never written
);

CREATE TABLE Benutzer (
  IDBenutzer            INTEGER PRIMARY KEY AUTOINCREMENT,
  KartenNummer          VARCHAR(20) COLLATE NOCASE,
  Name                  VARCHAR(50) COLLATE NOCASE,
  Vorname               VARCHAR(50) COLLATE NOCASE,
  Geburtstag            VARCHAR(50) COLLATE NOCASE,       -- date of birth stored as TEXT (short date string)
  Sprache               VARCHAR(20) COLLATE NOCASE,
  IDFeiertagSchema      INT,               -- OleDbType.BigInt
  StateID               INT,
  BeginDate             DATETIME,
  EndDate               DATETIME,
  KartenAusgabeLandCode INT,               -- OleDbType.UnsignedTinyInt, read via Convert.ToByte(string)
  KartenAusgabeLandName VARCHAR(100) COLLATE NOCASE,
  KartenAusgabeAmt      VARCHAR(40) COLLATE NOCASE,
  KartenAusgabeDatum    DATETIME,
  KartenBeginnDatum     DATETIME,
  KartenAblaufDatum     DATETIME,
  Active                BOOLEAN NOT NULL DEFAULT 0            -- read via Convert.ToBoolean(x.ToString()) -> must come back as bool
);

CREATE TABLE Einlesung (
  IDEinlesung   INTEGER PRIMARY KEY AUTOINCREMENT,
  EinleseDZ     DATETIME,
  StartDZ       DATETIME,
  EndDZ         DATETIME,
  FK_IDBenutzer INT
);

CREATE TABLE Arbeitstage (
  IDArbeitstag  INTEGER PRIMARY KEY AUTOINCREMENT,   -- name unknown; never referenced by code
  FK_IDEinlesung INT,
  Datum          DATETIME,                 -- date only (midnight)
  Tageszaehler   INT,
  Distanz        INT,
  FK_IDBenutzer  INT                       -- optional in code (checked via GetOleDbSchemaTable)
);
-- WorkingDay.Save relies on a duplicate-key error (0x80004005) for a day imported twice:
CREATE UNIQUE INDEX UX_Arbeitstage_Benutzer_Datum ON Arbeitstage (FK_IDBenutzer, Datum);

CREATE TABLE Taetigkeit (
  IDTaten              INTEGER PRIMARY KEY AUTOINCREMENT,
  FK_IDEinlesung       INT,
  DZUTC_Card           DATETIME,
  Taetigkeit_Card      INT,
  FuehrungsStatus_Card INT,
  Steckplatz_Card      INT,
  Kartenstatus_Card    INT,
  StateOfCopy          INT,
  DZUTC_Copy           DATETIME,
  DZLokal_Copy         DATETIME,
  Taetigkeit_Copy      INT,
  FuehrungsStatus_Copy INT,
  Steckplatz_Copy      INT,
  Kartenstatus_Copy    INT,
  LastModified         DATETIME,          -- Pro
  Bemerkung            TEXT COLLATE NOCASE,              -- Pro
  FK_SondertagArtID    INT,               -- Pro
  FK_IDBenutzer        INT                -- optional in code (checked)
);
-- Activity.Save treats 0x80004005 as "Daten bereits eingelesen" (key columns are a guess):
CREATE UNIQUE INDEX UX_Taetigkeit_Benutzer_DZ ON Taetigkeit (FK_IDBenutzer, DZUTC_Card);

CREATE TABLE Fahrzeug (
  IDFahrzeug       INTEGER PRIMARY KEY AUTOINCREMENT,
  FK_IDEinlesung   INT,
  BlockNummer      INT,
  KmBeginn         INT,
  KmEnde           INT,
  DatumUTCBeginn   DATETIME,               -- inserted as culture-formatted string literal (Vehicle.Save)
  DatumUTCEnde     DATETIME,
  DatumLokalBeginn DATETIME,
  DatumLokalEnde   DATETIME,
  NationCode       INT,
  NationShort      VARCHAR(10) COLLATE NOCASE,
  CodePage         INT,
  Kennzeichen      VARCHAR(20) COLLATE NOCASE,
  FK_IDBenutzer    INT
);
-- Vehicle.Save treats 0x80004005 as a vehicle use already read (key columns are a guess):
CREATE UNIQUE INDEX UX_Fahrzeug_Benutzer_Beginn ON Fahrzeug (FK_IDBenutzer, DatumUTCBeginn);

-- Saved Access queries used like tables (Vehicle.LoadVehicles, MovementExternalRidesReport).
-- Real definitions live in the .mdb and are unknown; this is a guess: one row per Fahrzeug row,
-- Datum = day of the begin time, formatted like a stored DATETIME so '=' with Arbeitstage.Datum works.
CREATE VIEW qryFahrzeug AS
  SELECT IDFahrzeug, FK_IDEinlesung, BlockNummer, KmBeginn, KmEnde,
         DatumUTCBeginn, DatumUTCEnde, DatumLokalBeginn, DatumLokalEnde,
         NationCode, NationShort, CodePage, Kennzeichen, FK_IDBenutzer,
         strftime('%Y-%m-%d 00:00:00', DatumUTCBeginn) AS Datum
  FROM Fahrzeug;
CREATE VIEW qryFahrzeugLocal AS
  SELECT IDFahrzeug, FK_IDEinlesung, BlockNummer, KmBeginn, KmEnde,
         DatumUTCBeginn, DatumUTCEnde, DatumLokalBeginn, DatumLokalEnde,
         NationCode, NationShort, CodePage, Kennzeichen, FK_IDBenutzer,
         strftime('%Y-%m-%d 00:00:00', DatumLokalBeginn) AS Datum
  FROM Fahrzeug;

CREATE TABLE Cards (
  CardChipIC                  VARCHAR(50) COLLATE NOCASE,
  CardNumber                  VARCHAR(20) COLLATE NOCASE,
  CardIssuingMemberState      INT,          -- read with 'as int?' -> must be Int32
  CardIssuingAuthorityName    VARCHAR(50) COLLATE NOCASE,
  CardIssueDate               DATETIME,
  CardValidityBegin           DATETIME,
  CardExpiryDate              DATETIME,
  CompanyName                 VARCHAR(50) COLLATE NOCASE,
  CompanyAddress              VARCHAR(50) COLLATE NOCASE,
  CardHolderPreferredLanguage VARCHAR(10) COLLATE NOCASE
);

CREATE TABLE Imports (
  ID              INTEGER PRIMARY KEY AUTOINCREMENT,
  CardNumber      VARCHAR(20) COLLATE NOCASE,
  TiStamp         DATETIME,
  NumberOfRecords INT,                      -- read with 'as int?' -> must be Int32
  FileName        VARCHAR(255) COLLATE NOCASE
);

-- ---------------------------------------------------------------- holidays / special days (Pro)
CREATE TABLE FeiertagSchema (
  IDFeiertagSchema INTEGER PRIMARY KEY AUTOINCREMENT,
  Version      VARCHAR(20) COLLATE NOCASE,
  LandName     VARCHAR(50) COLLATE NOCASE,
  RegionName   VARCHAR(50) COLLATE NOCASE,
  GemeindeName VARCHAR(50) COLLATE NOCASE,
  ErfasstDatum DATETIME,
  Quelle       VARCHAR(100) COLLATE NOCASE,
  ChangeDatum  DATETIME,
  Change       VARCHAR(20) COLLATE NOCASE,
  Bemerkung    TEXT COLLATE NOCASE,
  LandCode     VARCHAR(5) COLLATE NOCASE,
  RegionCode   VARCHAR(5) COLLATE NOCASE,
  GemeindeCode VARCHAR(50) COLLATE NOCASE,
  Bezeichnung  VARCHAR(100) COLLATE NOCASE
);

CREATE TABLE FeiertagJahr (
  IDFeiertagJahr   INTEGER PRIMARY KEY AUTOINCREMENT,
  IDFeiertagSchema INT,
  Jahr             INT,
  Bemerkung        TEXT COLLATE NOCASE
);

CREATE TABLE Feiertag (
  IDFeiertag     INTEGER PRIMARY KEY AUTOINCREMENT,
  IDFeiertagJahr INT,
  FTagDatum      DATETIME,
  FTagName       VARCHAR(50) COLLATE NOCASE,
  FTagAnteil     REAL,                      -- OleDbType.Single
  Bemerkung      TEXT COLLATE NOCASE
);

CREATE TABLE SondertagArt (                 -- read-only reference data, must be seeded
  IDSondertagArt  INTEGER PRIMARY KEY,      -- values = Base.ActivityStatus (11..20, 30); 20 = Feiertag
  Bezeichnung1    VARCHAR(50) COLLATE NOCASE,
  Bezeichnung2    VARCHAR(50) COLLATE NOCASE,
  Arv26WoRelevant BOOLEAN NOT NULL DEFAULT 0,
  IstArbeit       BOOLEAN NOT NULL DEFAULT 0,
  Bemerkung       TEXT COLLATE NOCASE
);

CREATE TABLE Sondertag (
  IDSondertag    INTEGER PRIMARY KEY AUTOINCREMENT,
  IDBenutzer     INT,
  IDFeiertag     INT,                       -- NULL when not a holiday row
  IDSondertagArt INT,
  Datum          DATETIME,
  Beginn         DATETIME,                  -- OleDbType.DBTime (TimeSpan) -> store 1899-12-30 hh:mm:ss
  Ende           DATETIME,
  Dauer          DATETIME,
  GanzerTag      BOOLEAN NOT NULL DEFAULT 0,
  Serienelement  INT,                       -- bound as Single; GetMaxSerieID needs MAX() as Int32
  Bemerkung      TEXT COLLATE NOCASE
);

-- ---------------------------------------------------------------- vehicle unit (TachoDrive) data
CREATE TABLE VIN (
  ID_VIN                      INTEGER PRIMARY KEY AUTOINCREMENT,
  VehicleIdentificationNumber VARCHAR(17) COLLATE NOCASE,
  VehicleRegNumber            VARCHAR(14) COLLATE NOCASE,
  Description                 VARCHAR(255) COLLATE NOCASE,
  Alias                       VARCHAR(100) COLLATE NOCASE,
  BeginDate                   DATETIME,     -- inserted as culture-formatted string literal (VIN.Save)
  EndDate                     DATETIME,
  Active                      BOOLEAN NOT NULL DEFAULT 0,      -- queried with 'Active = true'
  StateID                     INT
);

CREATE TABLE VIN_History (
  ID_VIN_History INTEGER PRIMARY KEY AUTOINCREMENT,
  CreationDate   DATETIME,                  -- all values inserted as quoted literals
  BeginDate      DATETIME,
  EndDate        DATETIME,
  StateID        INT,
  ID_VIN         INT
);

CREATE TABLE PRDT_Overview (
  IDPRDT_Overview             INTEGER PRIMARY KEY AUTOINCREMENT,
  ID_VIN                      INT,          -- inserted as VarChar, searched as BigInt
  MemberStateCertificate1     TEXT COLLATE NOCASE,
  MemberStateCertificate2     TEXT COLLATE NOCASE,
  VuCertificate1              TEXT COLLATE NOCASE,
  VuCertificate2              TEXT COLLATE NOCASE,
  VehicleIdentificationNumber VARCHAR(17) COLLATE NOCASE,
  VehicleRegistrationNation   INT,
  VehicleRegNumber_codePage   INT,
  VehicleRegNumber            VARCHAR(14) COLLATE NOCASE,
  CurrentDateTime             DATETIME,
  MinDownloadableTime         DATETIME,
  MaxDownloadableTime         DATETIME,
  CardSlotsStatus             VARCHAR(10) COLLATE NOCASE,
  DownloadingTime             DATETIME,
  CardType                    INT,
  CardIssuingMemberState      INT,
  OwnerDriverIdentification   VARCHAR(20) COLLATE NOCASE,
  CardConsecutiveIndex        VARCHAR(1) COLLATE NOCASE,
  CardReplacementIndex        VARCHAR(1) COLLATE NOCASE,
  CardRenewalIndex            VARCHAR(1) COLLATE NOCASE,
  CompanyWorkshop_codePage    INT,
  CompanyWorkshop_name        VARCHAR(50) COLLATE NOCASE
);

CREATE TABLE VuCompanyLocksData (
  IDVuCompanyLocksData   INTEGER PRIMARY KEY AUTOINCREMENT,  -- name unknown
  IDPRDT_Overview        INT,
  ID_VIN                 INT,
  LockInTime             DATETIME,
  LockOutTime            DATETIME,
  CompanyName_codePage   INT,
  CompanyName_name       VARCHAR(50) COLLATE NOCASE,
  CompanyAdr_codePage    INT,
  CompanyAdr_address     VARCHAR(50) COLLATE NOCASE,
  CardType               INT,
  CardIssuingMemberState INT,
  OwnerIdentification    VARCHAR(20) COLLATE NOCASE,
  CardConsecutiveIndex   VARCHAR(1) COLLATE NOCASE,
  CardReplacementIndex   VARCHAR(1) COLLATE NOCASE,
  CardRenewalIndex       VARCHAR(1) COLLATE NOCASE
);

CREATE TABLE VuControlActivityData (
  IDVuControlActivityData INTEGER PRIMARY KEY AUTOINCREMENT, -- name unknown
  IDPRDT_Overview         INT,
  ID_VIN                  INT,
  ControlTypeBin          INT,
  Card_downloading        INT,
  Vu_downloading          INT,
  Printing                INT,
  Display                 INT,
  ControlTime             DATETIME,
  CardType                INT,
  CardIssuingMemberState  INT,
  OwnerIdentification     VARCHAR(20) COLLATE NOCASE,
  CardConsecutiveIndex    VARCHAR(1) COLLATE NOCASE,
  CardReplacementIndex    VARCHAR(1) COLLATE NOCASE,
  CardRenewalIndex        VARCHAR(1) COLLATE NOCASE,
  DownloadPeriodBeginTime DATETIME,
  DownloadPeriodEndTime   DATETIME
);

CREATE TABLE PRDT_Activities (
  IDPRDT_Activities     INTEGER PRIMARY KEY AUTOINCREMENT,
  ID_VIN                INT,
  DownloadedDayDate     DATETIME,
  OdoMeterValueMidnight INT
);

CREATE TABLE VuActivityDailyData (
  IDvuActivityDailyData INTEGER PRIMARY KEY AUTOINCREMENT,
  IDPRDT_Activities     INT,
  IDVuNumber            INT,
  AciValue              INT,
  Slot                  BOOLEAN NOT NULL DEFAULT 0,            -- OleDbType.Boolean (short 0/1)
  DrivingStatus         BOOLEAN NOT NULL DEFAULT 0,
  CardStatus            BOOLEAN NOT NULL DEFAULT 0,
  Activity              INT,                -- OleDbType.UnsignedTinyInt
  TimeInMin             INT
);

CREATE TABLE VuCardIWData (
  IDVuCardIWData                   INTEGER PRIMARY KEY AUTOINCREMENT, -- name unknown
  IDPRDT_Activities                INT,
  ID_VIN                           INT,
  HolderSurname_codePage           INT,
  HolderSurname_name               VARCHAR(36) COLLATE NOCASE,
  HolderFirstNames_codePage        INT,
  HolderFirstNames_name            VARCHAR(36) COLLATE NOCASE,
  CardType                         INT,
  CardIssuingMemberState           INT,
  OwnerDriverIdentification        VARCHAR(20) COLLATE NOCASE,
  CardConsecutiveIndex             VARCHAR(1) COLLATE NOCASE,
  CardReplacementIndex             VARCHAR(1) COLLATE NOCASE,
  CardRenewalIndex                 VARCHAR(1) COLLATE NOCASE,
  CardExpiryDate                   DATETIME,
  CardInsertionTime                DATETIME,
  VehicleOdometerValueAtInsertion  INT,
  CardSlotNumber                   INT,
  CardWithdrawalTime               DATETIME,
  VehicleOdometerValueAtWithdrawal INT,
  PVI_VehicleRegistrationNation    INT,
  PVI_VehicleRegNumber_codePage    INT,
  PVI_VehicleRegNumber             VARCHAR(14) COLLATE NOCASE,
  PVI_CardWithdrawalTime           DATETIME,
  ManualInputFlag                  BOOLEAN NOT NULL DEFAULT 0
);

CREATE TABLE VuPlaceDailyWorkPeriodData (
  IDVuPlaceDailyWorkPeriodData INTEGER PRIMARY KEY AUTOINCREMENT, -- name unknown
  IDPRDT_Activities         INT,
  ID_VIN                    INT,
  CardType                  INT,
  CardIssuingMemberState    INT,
  OwnerDriverIdentification VARCHAR(20) COLLATE NOCASE,
  CardConsecutiveIndex      VARCHAR(1) COLLATE NOCASE,
  CardReplacementIndex      VARCHAR(1) COLLATE NOCASE,
  CardRenewalIndex          VARCHAR(1) COLLATE NOCASE,
  EntryTime                 DATETIME,
  EntryTypeDailyWorkPeriod  INT,
  DailyWorkPeriodCountry    INT,
  DailyWorkPeriodRegion     INT,
  VehicleOdometerValue      INT
);

CREATE TABLE PRDT_Technical_Data (
  IDPRDT_Technical_Data     INTEGER PRIMARY KEY AUTOINCREMENT,
  ID_VIN                    INT,
  ManufacturerName_codePage INT,
  ManufacturerName_name     VARCHAR(36) COLLATE NOCASE,
  ManufacturerAdr_codePage  INT,
  ManufacturerAdr_address   VARCHAR(36) COLLATE NOCASE,
  VuPartNumber              VARCHAR(16) COLLATE NOCASE,
  SerialNumber_VU           BIGINT,         -- OleDbType.BigInt (long)
  MonthYear_VU              VARCHAR(4) COLLATE NOCASE,
  Type_VU                   INT,
  ManufacturerCode_VU       INT,
  VuSoftwareVersion         VARCHAR(4) COLLATE NOCASE,
  VuSoftInstallationDate    DATETIME,
  VuManufacturingDate       DATETIME,
  VuApprovalNumber          VARCHAR(8) COLLATE NOCASE,
  SerialNumber_Sensor       BIGINT,         -- OleDbType.BigInt (long)
  MonthYear_Sensor          VARCHAR(4) COLLATE NOCASE,
  Type_Sensor               INT,
  ManufacturerCode_Sensor   INT,
  SensorApprovalNumber      VARCHAR(8) COLLATE NOCASE,
  SensorPairingDateFirst    DATETIME
);

CREATE TABLE PRDT_Events_And_Faults (
  IDPRDT_Events_And_Faults INTEGER PRIMARY KEY AUTOINCREMENT,
  ID_VIN                   INT,
  LastOverspeedControlTime DATETIME,
  FirstOverspeedSince      DATETIME,
  NumberOfOverspeedSince   INT
);

CREATE TABLE VuEventData (
  IDVuEventData                               INTEGER PRIMARY KEY AUTOINCREMENT, -- name unknown
  IDPRDT_Events_And_Faults                    INT,
  ID_VIN                                      INT,
  EventType                                   VARCHAR(4) COLLATE NOCASE,
  EventRecordPurpose                          VARCHAR(4) COLLATE NOCASE,
  EventBeginTime                              DATETIME,
  EventEndTime                                DATETIME,
  DriverSlotBegin_CardType                    INT,
  DriverSlotBegin_CardIssuingMemberState      INT,
  DriverSlotBegin_OwnerDriverIdentification   VARCHAR(20) COLLATE NOCASE,
  DriverSlotBegin_CardConsecutiveIndex        VARCHAR(1) COLLATE NOCASE,
  DriverSlotBegin_CardReplacementIndex        VARCHAR(1) COLLATE NOCASE,
  DriverSlotBegin_CardRenewalIndex            VARCHAR(1) COLLATE NOCASE,
  CodriverSlotBegin_CardType                  INT,
  CodriverSlotBegin_CardIssuingMemberState    INT,
  CodriverSlotBegin_OwnerDriverIdentification VARCHAR(20) COLLATE NOCASE,
  CodriverSlotBegin_CardConsecutiveIndex      VARCHAR(1) COLLATE NOCASE,
  CodriverSlotBegin_CardReplacementIndex      VARCHAR(1) COLLATE NOCASE,
  CodriverSlotBegin_CardRenewalIndex          VARCHAR(1) COLLATE NOCASE,
  DriverSlotEnd_CardType                      INT,
  DriverSlotEnd_CardIssuingMemberState        INT,
  DriverSlotEnd_OwnerDriverIdentification     VARCHAR(20) COLLATE NOCASE,
  DriverSlotEnd_CardConsecutiveIndex          VARCHAR(1) COLLATE NOCASE,
  DriverSlotEnd_CardReplacementIndex          VARCHAR(1) COLLATE NOCASE,
  DriverSlotEnd_CardRenewalIndex              VARCHAR(1) COLLATE NOCASE,
  CodriverSlotEnd_CardType                    INT,
  CodriverSlotEnd_CardIssuingMemberState      INT,
  CodriverSlotEnd_OwnerDriverIdentification   VARCHAR(20) COLLATE NOCASE,
  CodriverSlotEnd_CardConsecutiveIndex        VARCHAR(1) COLLATE NOCASE,
  CodriverSlotEnd_CardReplacementIndex        VARCHAR(1) COLLATE NOCASE,
  CodriverSlotEnd_CardRenewalIndex            VARCHAR(1) COLLATE NOCASE,
  SimilarEventsNumber                         INT
);

CREATE TABLE VuFaultData (
  IDVuFaultData                               INTEGER PRIMARY KEY AUTOINCREMENT, -- name unknown
  IDPRDT_Events_And_Faults                    INT,
  ID_VIN                                      INT,
  FaultType                                   VARCHAR(4) COLLATE NOCASE,
  FaultRecordPurpose                          VARCHAR(4) COLLATE NOCASE,
  FaultBeginTime                              DATETIME,   -- all values bound as strings (culture dates!)
  FaultEndTime                                DATETIME,
  DriverSlotBegin_CardType                    INT,
  DriverSlotBegin_CardIssuingMemberState      INT,
  DriverSlotBegin_OwnerDriverIdentification   VARCHAR(20) COLLATE NOCASE,
  DriverSlotBegin_CardConsecutiveIndex        VARCHAR(1) COLLATE NOCASE,
  DriverSlotBegin_CardReplacementIndex        VARCHAR(1) COLLATE NOCASE,
  DriverSlotBegin_CardRenewalIndex            VARCHAR(1) COLLATE NOCASE,
  CodriverSlotBegin_CardType                  INT,
  CodriverSlotBegin_CardIssuingMemberState    INT,
  CodriverSlotBegin_OwnerDriverIdentification VARCHAR(20) COLLATE NOCASE,
  CodriverSlotBegin_CardConsecutiveIndex      VARCHAR(1) COLLATE NOCASE,
  CodriverSlotBegin_CardReplacementIndex      VARCHAR(1) COLLATE NOCASE,
  CodriverSlotBegin_CardRenewalIndex          VARCHAR(1) COLLATE NOCASE,
  DriverSlotEnd_CardType                      INT,
  DriverSlotEnd_CardIssuingMemberState        INT,
  DriverSlotEnd_OwnerDriverIdentification     VARCHAR(20) COLLATE NOCASE,
  DriverSlotEnd_CardConsecutiveIndex          VARCHAR(1) COLLATE NOCASE,
  DriverSlotEnd_CardReplacementIndex          VARCHAR(1) COLLATE NOCASE,
  DriverSlotEnd_CardRenewalIndex              VARCHAR(1) COLLATE NOCASE,
  CodriverSlotEnd_CardType                    INT,
  CodriverSlotEnd_CardIssuingMemberState      INT,
  CodriverSlotEnd_OwnerDriverIdentification   VARCHAR(20) COLLATE NOCASE,
  CodriverSlotEnd_CardConsecutiveIndex        VARCHAR(1) COLLATE NOCASE,
  CodriverSlotEnd_CardReplacementIndex        VARCHAR(1) COLLATE NOCASE,
  CodriverSlotEnd_CardRenewalIndex            VARCHAR(1) COLLATE NOCASE
);

CREATE TABLE VuOverSpeedingEventData (
  IDVuOverSpeedingEventData                 INTEGER PRIMARY KEY AUTOINCREMENT, -- name unknown
  IDPRDT_Events_And_Faults                  INT,
  ID_VIN                                    INT,
  EventType                                 VARCHAR(4) COLLATE NOCASE,
  EventRecordPurpose                        VARCHAR(4) COLLATE NOCASE,
  EventBeginTime                            DATETIME,     -- all values bound as strings (culture dates!)
  EventEndTime                              DATETIME,
  MaxSpeedValue                             INT,
  AverageSpeedValue                         INT,
  DriverSlotBegin_CardType                  INT,
  DriverSlotBegin_CardIssuingMemberState    INT,
  DriverSlotBegin_OwnerDriverIdentification VARCHAR(20) COLLATE NOCASE,
  DriverSlotBegin_CardConsecutiveIndex      VARCHAR(1) COLLATE NOCASE,
  DriverSlotBegin_CardReplacementIndex      VARCHAR(1) COLLATE NOCASE,
  DriverSlotBegin_CardRenewalIndex          VARCHAR(1) COLLATE NOCASE,
  SimilarEventsNumber                       INT
);

CREATE TABLE VuTimeAdjustmentData (
  IDVuTimeAdjustmentData   INTEGER PRIMARY KEY AUTOINCREMENT, -- name unknown
  IDPRDT_Events_And_Faults INT,
  ID_VIN                   INT,
  OldTimeValue             DATETIME,
  NewTimeValue             DATETIME,
  WorkshopName_codePage    INT,
  WorkshopName_name        VARCHAR(36) COLLATE NOCASE,
  WorkshopAdr_codePage     INT,
  WorkshopAdr_address      VARCHAR(36) COLLATE NOCASE,
  CardType                 INT,
  CardIssuingMemberState   INT,
  OwnerIdentification      VARCHAR(20) COLLATE NOCASE,
  CardConsecutiveIndex     VARCHAR(1) COLLATE NOCASE,
  CardReplacementIndex     VARCHAR(1) COLLATE NOCASE,
  CardRenewalIndex         VARCHAR(1) COLLATE NOCASE
);

CREATE TABLE VuDetailedSpeedData (
  IDVuDetailedSpeedData INTEGER PRIMARY KEY AUTOINCREMENT,
  ID_VIN                INT,
  IDUser                INT,
  SpeedBlockBeginDate   DATETIME
);

CREATE TABLE VuDetailedSpeedBlock (           -- only written by dead code (SaveToVuDetailedSpeedBlock)
  IDVuDetailedSpeedBlock INTEGER PRIMARY KEY AUTOINCREMENT, -- name unknown
  IDVuDetailedSpeedData  INT,
  ID_VIN                 INT,
  IDBenutzer             INT,
  BockTimeOffset         INT,
  Speed                  INT
);

-- ---------------------------------------------------------------- rows the code reads and never writes
INSERT INTO Version (VR_Version, VR_Hashschluessel) VALUES ('02.00.01', '75B0D80880D17E1987AF9048D1CF3CAE');
INSERT INTO Inhaber (IDInhaber, InstOk, Newsletter, UserName, Parameter, SerialNumber) VALUES (1, 0, 0, '', '', '');
-- IDs are Base.ActivityStatus values; Data26Week counts 11-14 and 20 as absence, 15-17 as work.
INSERT INTO SondertagArt (IDSondertagArt, Bezeichnung1, Bezeichnung2, Arv26WoRelevant, IstArbeit) VALUES
  (11, 'Ferien', 'Vacances', 1, 0),
  (12, 'Unfall', 'Accident', 1, 0),
  (13, 'Krankheit', 'Maladie', 1, 0),
  (14, 'Mutterschaft', 'Maternité', 1, 0),
  (15, 'Arbeit Ausbildung', 'Travail formation', 1, 1),
  (16, 'Arbeit intern', 'Travail interne', 1, 1),
  (17, 'Arbeit Dritte', 'Travail pour tiers', 1, 1),
  (18, 'Reserviert', 'Réservé', 0, 0),
  (19, 'Reserviert', 'Réservé', 0, 0),
  (20, 'Feiertag', 'Jour férié', 1, 0),
  (30, 'Kurzabsenz privat', 'Absence courte privée', 0, 0);
