/*
 * Runs the database steps against a fresh DriverCard_V201 database for each test. The constructor
 * lays out Data/Database in a unique temp folder, MakeDatabase builds the files there with
 * optional seed SQL, and OpenAsProgram opens them through OleDatabase and stores the handle in the
 * static BaseModelData.Database. Assertions go either through the model classes or, via Execute,
 * straight at the .mdb file. Because the handle is static, Dispose clears it before deleting the
 * folder, and the Database collection keeps xUnit from running these classes in parallel with
 * others in that collection.
 */
using System;
using System.IO;
using WelleRex.Models;
using WelleRex.Models.Program;
using WelleRex.Models.SmartCard;
using WelleRex.Models.SQL;
using Xunit;

namespace TachiFox.Tests
{
    /// <summary>
    /// The database steps of Prolog_Startup and the compaction, through the model code, on a
    /// DriverCard_V201.mdb made from the shipped schema as the README says.
    /// </summary>
    [Collection("Database")]
    public class DatabaseTests : IDisposable
    {
        /// <summary>
        /// A new GUID in N form names the folder, so each test instance gets its own files; Dispose
        /// removes the whole tree recursively.
        /// </summary>
        private readonly string _storage = Path.Combine(Path.GetTempPath(), "tachifox-db-" + Guid.NewGuid().ToString("N"));
        private readonly string _directory;

        public DatabaseTests()
        {
            // OpenAsProgram's path format expects this Data/Database layout, so the folder must
            // exist before MakeDatabase writes into it.
            _directory = Path.Combine(_storage, "Data", "Database");
            Directory.CreateDirectory(_directory);
        }

        public void Dispose()
        {
            // Reset first so the static handle is not left pointing at files the next line
            // deletes.
            BaseModelData.Database = null;
            Directory.Delete(_storage, true);
        }

        private string File(string name)
        {
            return Path.Combine(_directory, name);
        }

        private void MakeDatabase(string sql = "")
        {
            TestDatabase.Create(_directory, sql);
        }

        private string Execute(string sql)
        {
            // Reads by file path rather than through the program's connection; rows are joined
            // with newlines, so a single-row result compares as a plain string.
            return string.Join("\n", TestDatabase.Query(File("DriverCard_V201.mdb"), sql));
        }

        // As App.xaml.cs: "<UserStoragePath>Data\Database\" + "\{0}", Windows separators.
        private OleDatabase OpenAsProgram()
        {
            string fmt = _storage + "\\Data\\Database\\" + "\\{0}";
            BaseModelData.Database = OleDatabase.CreateOleDatabase(string.Format(fmt, "DriverCard_V201.mdb"), string.Format(fmt, "DriverCard_V201.mdw"),
                BaseModelData.DbUser, BaseModelData.DbUserPassword);
            return BaseModelData.Database;
        }

        [Fact]
        public void Startup_ChecksVersion_RecordsInstallation_DeletesWrongDays()
        {
            // One day dated 1970-01-01 and one real day; only the latter is expected to survive
            // DeleteWrongArbeitstage.
            MakeDatabase("INSERT INTO Arbeitstage (FK_IDEinlesung, Datum, Tageszaehler, Distanz, FK_IDBenutzer) VALUES " +
                         "(1, '1970-01-01 00:00:00', 1, 0, 1), (1, '2024-01-30 00:00:00', 2, 120, 1);");
            OleDatabase database = OpenAsProgram();

            Assert.True(database.IsValid);
            Assert.True(OleIO.IsDatabaseVersionValid("02.00.01", "Version"));

            Assert.Null(Installation.LoadLastEntry());
            Assert.False(Installation.IsDateEntry);
            DateTime now = new DateTime(2024, 1, 31, 12, 34, 56);
            Assert.True(Installation.SaveEntry(now, "2.5.0", 53));
            // A second entry with the same version and code a day later is refused, and
            // LoadLastEntry still returns the first date.
            Assert.False(Installation.SaveEntry(now.AddDays(1), "2.5.0", 53));
            Installation last = Installation.LoadLastEntry();
            Assert.Equal(now, last.Date);
            Assert.Equal("2.5.0", last.Version);
            Assert.Equal(53, last.VersionCode);
            Assert.True(Installation.IsDateEntry);

            Assert.True(new CardDBManager().DeleteWrongArbeitstage());
            Assert.Equal("2024-01-30 00:00:00", Execute("SELECT group_concat(Datum) FROM Arbeitstage"));
        }

        [Fact]
        public void Startup_RefusesOtherVersionAndMissingSystemDatabase()
        {
            // The row gets the upper-cased hash the helper produces for 01.01.00, so the version
            // string is what differs from the expected 02.00.01.
            string hash = new TalriTro.Win.Lib.SHA1_MD5Hash().HashString("01.01.00", 1).ToUpper();
            MakeDatabase("UPDATE Version SET VR_Version = '01.01.00', VR_Hashschluessel = '" + hash + "';");
            OpenAsProgram();
            Assert.False(OleIO.IsDatabaseVersionValid("02.00.01", "Version"));

            // With the .mdw removed, opening again yields a database whose IsValid is false.
            System.IO.File.Delete(File("DriverCard_V201.mdw"));
            Assert.False(OpenAsProgram().IsValid);
        }

        [Fact]
        public void WorkingDay_SavedTwice_TopsUpZeroDistance()
        {
            MakeDatabase();
            OpenAsProgram();
            DateTime day = new DateTime(2024, 3, 5, 14, 0, 0);

            WorkingDay first = WorkingDay.CreateWorkingDay(day, 1, 0);
            first.FK_UserID = 1;
            WorkingDay again = WorkingDay.CreateWorkingDay(day, 1, 80);
            again.FK_UserID = 1;

            Assert.Equal(1, first.Save(1));
            // Same day and counter: the second save reports 0 rows, and the stored row takes its
            // 80 in place of the 0, with Datum kept at midnight.
            Assert.Equal(0, again.Save(2));

            Assert.Equal("2024-03-05 00:00:00|80", Execute("SELECT Datum || '|' || Distanz FROM Arbeitstage"));
        }

        [Fact]
        public void CompactAccessDB_KeepsDataAndMovesBackup()
        {
            MakeDatabase();
            OpenAsProgram();
            Installation.SaveEntry(new DateTime(2024, 1, 31), "2.5.0", 53);

            OleIO.CompactAccessDB();

            // After compaction one .bak sits under Backup, neither tempdb.mdb nor
            // DriverCard_V201.bak is left beside the database, and the version row and
            // installation entry still read back.
            Assert.Single(Directory.GetFiles(File("Backup"), "*.bak"));
            Assert.False(System.IO.File.Exists(File("tempdb.mdb")));
            Assert.False(System.IO.File.Exists(File("DriverCard_V201.bak")));
            Assert.True(OleIO.IsDatabaseVersionValid("02.00.01", "Version"));
            Assert.Equal(53, Installation.LoadLastEntry().VersionCode);
        }
    }
}
