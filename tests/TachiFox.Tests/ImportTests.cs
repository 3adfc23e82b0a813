using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using TachiFox.Builders.Update;
using TachiFox.GUI.ViewData.UserControlData.Update;
using WelleRex;
using WelleRex.Models;
using WelleRex.Models.INI;
using WelleRex.Models.INI.IniModel;
using WelleRex.Models.Program;
using Xunit;

namespace TachiFox.Tests
{
    /// <summary>
    /// Taking over the previous version's database, as MainViewData.ValidateMain,
    /// DataBaseDetailViewData and DataBaseImportWorker join it: the previous installation found in
    /// the registry (InstallationFinder), its DriverCard_V101 database read
    /// (ImportDatabaseBuilder), the driver checked (ImportUser) and the rows written by the
    /// worker's DoWork. The old database is made here from V101 below, in a folder the user chooses
    /// in the file step; the new one from the shipped schema.
    /// </summary>
    [Collection("Database")]
    public class ImportTests : IDisposable
    {
        // DriverCard_V101 as ImportDatabaseBuilder.BuildDatabaseImportContent reads it (the
        // program only reads it, it never makes one): the child tables name the import
        // IDEinlesung; one driver, an installation and one card reading of two days, of which the
        // activity at 11:00 on the first was corrected in TachiFox 1 (state 1, rest to work).
        private const string V101 = @"
CREATE TABLE Inhaber      (KartenNummer VARCHAR(20), Name VARCHAR(50), Vorname VARCHAR(50), Geburtstag DATETIME, Sprache VARCHAR(20));
CREATE TABLE Installation (Inst_Datum DATETIME, Inst_Version VARCHAR(20), Inst_VersionCode INT);
CREATE TABLE Einlesung    (IDEinlesung INTEGER PRIMARY KEY AUTOINCREMENT, EinleseDZ DATETIME, StartDZ DATETIME, EndDZ DATETIME);
CREATE TABLE Arbeitstage  (IDEinlesung INT, Datum DATETIME, Tageszaehler INT, Distanz INT);
CREATE TABLE Taetigkeit   (IDEinlesung INT, DZUTC_Card DATETIME, Taetigkeit_Card INT, FuehrungsStatus_Card INT, Steckplatz_Card INT,
                           Kartenstatus_Card INT, StateOfCopy INT, DZUTC_Copy DATETIME, DZLokal_Copy DATETIME, Taetigkeit_Copy INT,
                           FuehrungsStatus_Copy INT, Steckplatz_Copy INT, Kartenstatus_Copy INT);
CREATE TABLE Fahrzeug     (IDEinlesung INT, BlockNummer INT, KmBeginn INT, KmEnde INT, DatumUTCBeginn DATETIME, DatumUTCEnde DATETIME,
                           DatumLokalBeginn DATETIME, DatumLokalEnde DATETIME, NationCode INT, NationShort VARCHAR(10), CodePage INT,
                           Kennzeichen VARCHAR(20));
CREATE TABLE Version      (VR_Version VARCHAR(20), VR_Hashschluessel VARCHAR(32));
INSERT INTO Inhaber VALUES ('1000000012345601', 'Muster', 'Hans', '1970-01-01 00:00:00', 'DE');
INSERT INTO Installation VALUES ('2019-05-02 10:00:00', '1.3.19', 13);
INSERT INTO Version VALUES ('01.01.00', '');
INSERT INTO Einlesung VALUES (1, '2024-03-05 18:00:00', '2024-03-04 00:00:00', '2024-03-05 23:59:00');
INSERT INTO Arbeitstage VALUES (1, '2024-03-04 00:00:00', 101, 350), (1, '2024-03-05 00:00:00', 102, 420);
INSERT INTO Taetigkeit VALUES
 (1, '2024-03-04 06:00:00', 3, 0, 0, 0, 0, '2024-03-04 06:00:00', '2024-03-04 07:00:00', 3, 0, 0, 0),
 (1, '2024-03-04 11:00:00', 0, 0, 0, 0, 1, '2024-03-04 11:00:00', '2024-03-04 12:00:00', 2, 0, 0, 0),
 (1, '2024-03-05 05:30:00', 3, 0, 0, 0, 0, '2024-03-05 05:30:00', '2024-03-05 06:30:00', 3, 0, 0, 0),
 (1, '2024-03-05 12:30:00', 0, 0, 0, 0, 0, '2024-03-05 12:30:00', '2024-03-05 13:30:00', 0, 0, 0, 0);
INSERT INTO Fahrzeug VALUES
 (1, 1, 100000, 100350, '2024-03-04 06:00:00', '2024-03-04 11:00:00', '2024-03-04 07:00:00', '2024-03-04 12:00:00', 41, 'CH', 1, 'ZH 123456'),
 (1, 2, 100350, 100770, '2024-03-05 05:30:00', '2024-03-05 12:30:00', '2024-03-05 06:30:00', '2024-03-05 13:30:00', 13, 'D', 1, 'M AB 1234');
";

        private readonly string _dir;
        private readonly string _registryKey;
        private readonly string _regDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/TachiFox/TachiFox-Driver/Data";
        private readonly string _regListBefore;
        private readonly bool _regDirBefore;
        private readonly Settings _settingsBefore = new Settings();
        private readonly CultureInfo _cultureBefore = Thread.CurrentThread.CurrentCulture;

        public ImportTests()
        {
            _dir = Path.Combine(Path.GetTempPath(), "imp" + Guid.NewGuid().ToString("N"));
            string database = _dir + "/TachiFox/Backup/";
            System.IO.Directory.CreateDirectory(database);

            // The new database, opened by the path the program builds (backslashes), with the
            // driver of the old one already read from his card and a second driver read after him.
            TestDatabase.Create(_dir);
            BaseModelData.Database = OleDatabase.CreateOleDatabase(_dir + "\\DriverCard_V201.mdb", _dir + "\\DriverCard_V201.mdw", BaseModelData.DbUser, BaseModelData.DbUserPassword);
            User.CreateUser("1000000012345601", "Muster", "Hans", "01.01.1970", "DE").Save();
            User.CreateUser("1000000099999901", "Beispiel", "Anna", "02.02.1980", "DE").Save();

            // The previous installation: its program file (any file with version information);
            // its database was moved out of Data/Database.
            File.Copy(typeof(ImportDatabaseBuilder).Assembly.Location, _dir + "/TachiFox/TachiFox.exe");
            TestDatabase.Query(database + "DriverCard_V101.mdb", V101);
            File.WriteAllText(database + "DriverCard_V101.mdw", string.Empty);

            // The Windows Installer's entry: HKCR\Installer\Assemblies\<program path, "|" for "\">.
            // Mono keeps the registry as folders under MONO_REGISTRY_PATH and lower-cases the key
            // names it creates; the installer keeps the case, so the key is laid down as a folder.
            _registryKey = Path.Combine(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH"), "ClassesRoot", "installer", "assemblies",
                (_dir + "/TachiFox/TachiFox.exe").Replace('/', '|'));
            System.IO.Directory.CreateDirectory(_registryKey);

            // What the program has from its start: the user storage path in the registry store
            // (the reglist file, put back afterwards) and the INI in that path.
            _regDirBefore = System.IO.Directory.Exists(_regDir);
            _regListBefore = File.Exists(_regDir + "/reglist") ? File.ReadAllText(_regDir + "/reglist") : null;
            System.IO.Directory.CreateDirectory(_regDir);
            RegistryProvider.SetValueToHKLMSubKeyEntry("SOFTWARE\\Solmenia\\TachiFox\\Driver", "UserStoragePath", _dir, RegistryValueKind.String);
            new Ini(_dir + "/" + Ini.FileName) { Installation = new Ini_Installation { MaxUser = 2 } }.WriteToFile();
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _cultureBefore;
            _settingsBefore.Save();
            if (_regListBefore != null)
                File.WriteAllText(_regDir + "/reglist", _regListBefore);
            else if (!_regDirBefore)
                System.IO.Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(_regDir)), true);
            else
                File.Delete(_regDir + "/reglist");
            System.IO.Directory.Delete(_registryKey);
            BaseModelData.Database.Connection.Close();
            BaseModelData.Database = null;
            System.IO.Directory.Delete(_dir, true);
        }

        [Fact]
        public void PreviousDatabaseIsTakenOverUnderItsDriver()
        {
            // Under French (Language 2) App.xaml.cs sets the culture fr-FR.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");

            // MainViewData.ValidateMain
            InstallationFinder finder = InstallationFinder.CreateInstance("01.01", "TachiFox", "DriverCard_V101.mdb", "DriverCard_V101.mdw");
            Assert.True(finder.IsRegistryEntry);
            PrevInstallation previous = finder.FindPrevInstallation();
            Assert.True(previous.IsProgramFileExist);
            // DataBaseFileViewData: Yes follows IsValid; the files found are not there, the user
            // chooses the moved ones
            Assert.False(previous.IsValid);
            Assert.Equal(string.Format(WelleRex.Properties.Resources.MsgValidationFilePathNotExist, previous.DatabaseFilePath), previous["DatabaseFilePath"]);
            previous.DatabaseFilePath = _dir + "/TachiFox/Backup/DriverCard_V101.txt";
            Assert.Equal(string.Format(WelleRex.Properties.Resources.MsgValidationFilePathInvalid, previous.DatabaseFilePath), previous["DatabaseFilePath"]);
            previous.DatabaseFilePath = _dir + "/TachiFox/Backup/DriverCard_V101.mdb";
            previous.SystemDatabaseFilePath = _dir + "/TachiFox/Backup/DriverCard_V101.mdw";
            Assert.True(previous.IsValid);

            // DataBaseDetailViewData opens the chosen files, then Store: the builder's content to the worker
            OleDatabase previousDb = OleDatabase.CreateOleDatabase(previous.DatabaseFilePath, previous.SystemDatabaseFilePath, BaseModelData.DbUser, BaseModelData.DbUserPassword);
            ImportDatabaseBuilder builder = new ImportDatabaseBuilder(previousDb, BaseModelData.Database);
            List<BaseModelData> content = builder.BuildDatabaseImportContent();

            // DataBaseImportWorker.RunWorker: the known driver passes without a question
            User driver = builder.ImportUser(content);
            Assert.Equal(1, driver.ID);
            Assert.Equal("1", ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["SelectedUser"].Value);

            BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true };
            DoWorkEventArgs work = new DoWorkEventArgs(content);
            typeof(DataBaseImportWorker).GetMethod("DbTableImportWorker_DoWork", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { worker, work });
            Base.SaveResult result = (Base.SaveResult)work.Result;
            Assert.Equal(new[] { 1, 1, 2, 4, 2 }, new[] { result.NbrInstallationStored, result.NbrImportStored, result.NbrWorkingDayStored, result.NbrActivityStored, result.NbrVehicleStored });

            // Nothing new for the driver, all of it under him, none under the other driver.
            Assert.Equal(2, User.LoadCollection().Count());
            Assert.Equal(new DateTime(2024, 3, 4), WorkingDay.GetFirstDate(1));
            Assert.Equal(new DateTime(2024, 3, 5), WorkingDay.GetLastDate(1, true));
            Assert.Equal(new[] { "ZH 123456", "M AB 1234" },
                Vehicle.LoadVehicles(1, new DateTime(2024, 3, 4), new DateTime(2024, 3, 5), Base.ReportTime.UTC).Select(v => v.VuRegistrationNumber));
            Assert.Equal(new[] { new DateTime(2024, 3, 4, 6, 0, 0), new DateTime(2024, 3, 5, 5, 30, 0) },
                Activity.LoadActivities(1, Base.ReportTime.UTC).Where(a => a.TatArt == Base.ActivityStatus.Lenken).Select(a => a.Zeit));
            // The correction and the reading's dates are kept.
            Activity corrected = Activity.LoadActivities(1, Base.ReportTime.UTC).Single(a => a.CopyState == 1);
            Assert.Equal(new object[] { new DateTime(2024, 3, 4, 11, 0, 0), Base.ActivityStatus.Ruhe, Base.ActivityStatus.Arbeit },
                new object[] { corrected.Zeit, corrected.TatArtOrgin, corrected.TatArt });
            Assert.Equal(new[] { "2024-03-05 18:00:00|2024-03-04 00:00:00|2024-03-05 23:59:00" },
                TestDatabase.Query(_dir + "/DriverCard_V201.mdb", "SELECT EinleseDZ, StartDZ, EndDZ FROM Einlesung;"));
            Assert.Equal(default(DateTime), WorkingDay.GetFirstDate(2));
            Assert.Empty(Vehicle.LoadVehicles(2, new DateTime(2024, 3, 4), new DateTime(2024, 3, 5), Base.ReportTime.UTC));
        }
    }
}
