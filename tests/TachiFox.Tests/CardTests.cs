/*
 * Runs the card-reading path end to end against a driver-card image the test writes itself. The
 * constructor gives each test its own temporary folder, database and .ddd file, and points
 * CardTerminalManager.ImageVariable at that file. CardReader and Card then see a reader and a
 * card; Card.ReadCard reads the image, Card.SaveCardData stores it, and the assertions read the
 * stored rows back with SQL through TestDatabase.Query. DddMaker builds the image byte by byte
 * from fixed days, activity changes and vehicles. The xUnit collection "Database" keeps these
 * tests from running in parallel with ReportTests, because both use the static
 * BaseModelData.Database.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Subsembly.SmartCard;
using WelleRex.Models;
using WelleRex.Models.Directory;
using WelleRex.Models.SmartCard;
using Xunit;
using Res = WelleRex.Properties.Resources;

namespace TachiFox.Tests
{
    /// <summary>
    /// Reading the driver card, testing reader and card, re-importing from the card archive, as
    /// CardWorker, BinaryFileWorker and RestoreActivityViewData join the models: the card comes from
    /// a .ddd the test makes (DddMaker), served by the reader stand-in; the database is made from the
    /// shipped schema, its owner row (Inhaber) set up as an activated installation.
    /// </summary>
    [Collection("Database")]
    public class CardTests : IDisposable
    {
        /// <summary>
        /// Ends in a forward slash; every path below is made by string concatenation on it, so that
        /// separator must stay.
        /// </summary>
        private readonly string _root;
        private readonly string _dataPath;
        private readonly string _mdb;

        public CardTests()
        {
            // A new GUID-named folder per test instance keeps the database, image and archive of
            // one test apart from every other.
            _root = Path.Combine(Path.GetTempPath(), "card" + Guid.NewGuid().ToString("N")) + "/";
            // CardWorker: UserStoragePath + "Data\\"; the program makes these folders at start-up
            _dataPath = _root + "Data\\";
            // Both folders must exist before a card is read; the restore test lists the archive
            // found under CardArchiv.
            foreach (string folder in new[] { "FromCard", "CardArchiv" })
            {
                Directory.CreateDirectory(_root + "Data/" + folder);
            }
            // Query opens the database by this path, so it must match the file name
            // TestDatabase.Open uses under _root.
            _mdb = _root + "DriverCard_V201.mdb";
            // The SQL runs once the database exists, so the owner row with IDInhaber 1 is filled
            // before any card is read.
            TestDatabase.Open(_root, "UPDATE Inhaber SET Installation = '1234-59876-512', UserName = 'TachiFox', Parameter = '20', SerialNumber = 'test' WHERE IDInhaber = 1;");
            DddMaker.Write(_root + "card.ddd");
            // From here on CardReader reports a reader and Card finds the card in this file. The
            // variable is process-wide, so Dispose must clear it.
            Environment.SetEnvironmentVariable(CardTerminalManager.ImageVariable, _root + "card.ddd");
        }

        public void Dispose()
        {
            // Cleared first, so later tests in the process start without a reader unless they set
            // the variable themselves.
            Environment.SetEnvironmentVariable(CardTerminalManager.ImageVariable, null);
            // The connection is closed before the folder is deleted, because the database file
            // lies inside _root. Nulling the static leaves no connection from this test on it.
            BaseModelData.Database.Connection.Close();
            BaseModelData.Database = null;
            Directory.Delete(_root, true);
        }

        /// <summary>
        /// Reads and stores the card twice. The first store gives 3 working days and 17 activities,
        /// which are the 7 + 6 + 4 changes in DayData. The second reading of the same card must add
        /// no day, activity, driver or vehicle, so the row sets are compared whole with those from
        /// the first store.
        /// </summary>
        [Fact]
        public void ReadCardStoresHolderDaysAndVehiclesAndAgainAddsNothing()
        {
            Base.SaveResult first = Store(ReadCard());

            Assert.Equal(3, first.NbrWorkingDayStored);
            Assert.Equal(DddMaker.ActivityCount, first.NbrActivityStored);
            Assert.Equal(new[] { DddMaker.CardNumber + "|Muster|Hans|21.08.1975" }, Query("SELECT KartenNummer, Name, Vorname, Geburtstag FROM Benutzer"));
            string[] days = { "2024-03-04|101|350", "2024-03-05|102|420", "2024-03-06|103|180" };
            // The presence counter is written as 0x0101 and comes back as 101; the distances are
            // the km values from DayData.
            Assert.Equal(days, Query("SELECT date(Datum), Tageszaehler, Distanz FROM Arbeitstage ORDER BY Datum"));
            string[] activities = Query("SELECT DZUTC_Card, Taetigkeit_Card FROM Taetigkeit ORDER BY DZUTC_Card");
            Assert.Equal(DddMaker.ActivityCount, activities.Length);
            // Each change time is midnight of its day plus the change's minutes, as Activities
            // encodes it.
            Assert.Equal(new[] { "2024-03-04 00:00:00|0", "2024-03-04 06:00:00|2", "2024-03-04 06:30:00|3" }, activities.Take(3));
            Assert.Equal("2024-03-06 11:00:00|0", activities.Last());
            // The second vehicle's first use is Days[1] plus 5.5 h, so 05:30. Its default nation
            // byte comes back as D, and the zero-filled third record stores no row.
            string[] vehicles = { "CH|ZH 123456|100000|100350|2024-03-04 06:00:00", "D|M AB 1234|100350|100950|2024-03-05 05:30:00" };
            Assert.Equal(vehicles, Query("SELECT NationShort, Kennzeichen, KmBeginn, KmEnde, DatumUTCBeginn FROM Fahrzeug ORDER BY KmBeginn"));

            // A second reading of the same image holds the same days, activities and vehicles.
            Base.SaveResult again = Store(ReadCard());

            Assert.Equal(0, again.NbrWorkingDayStored);
            Assert.Equal(0, again.NbrActivityStored);
            Assert.Single(Query("SELECT IDBenutzer FROM Benutzer"));
            Assert.Equal(days, Query("SELECT date(Datum), Tageszaehler, Distanz FROM Arbeitstage ORDER BY Datum"));
            Assert.Equal(activities, Query("SELECT DZUTC_Card, Taetigkeit_Card FROM Taetigkeit ORDER BY DZUTC_Card"));
            Assert.Equal(vehicles, Query("SELECT NationShort, Kennzeichen, KmBeginn, KmEnde, DatumUTCBeginn FROM Fahrzeug ORDER BY KmBeginn"));
        }

        [Fact]
        public void ReadCardStoresAVehicleRegisteredUnderTheLastNationCode()
        {
            // nation code 0xFF (WLD, rest of the world), the last entry of the nation table
            DddMaker.Write(_root + "card.ddd", 0xFF);
            // The image was overwritten with the 0xFF nation byte just before this read. The three
            // stored days show that the rest of the card is still stored alongside it.
            Base.SaveResult stored = Store(ReadCard());

            Assert.Equal(3, stored.NbrWorkingDayStored);
            Assert.Equal(new[] { "CH|ZH 123456", "WLD|M AB 1234" }, Query("SELECT NationShort, Kennzeichen FROM Fahrzeug ORDER BY KmBeginn"));
        }

        [Fact]
        public void TestReportsNoReaderAndReaderWithoutCard()
        {
            // With no image variable there is no reader at all.
            Environment.SetEnvironmentVariable(CardTerminalManager.ImageVariable, null);
            CardReader reader = new CardReader();
            Assert.False(reader.IsCardReaderAvailable);
            Assert.Equal(Res.MsgCardReaderNoCardReader, CardReader.GetResponseMessage(reader.CardReaderResponse));

            // With a variable that points at a file that does not exist, a reader is found but no
            // card. New CardReader and Card objects are made after each change of the variable.
            Environment.SetEnvironmentVariable(CardTerminalManager.ImageVariable, _root + "none.ddd");
            reader = new CardReader();
            Assert.True(reader.IsCardReaderAvailable);
            Assert.Equal(Res.MsgCardReaderFoundCardReader, CardReader.GetResponseMessage(reader.CardReaderResponse));
            Card card = Card.CreateCard(_dataPath);
            Assert.False(card.IsCardAvailable);
            Assert.Equal(Res.MsgCardNoCard, Card.GetResponseMessage(card.CardResponse));
        }

        [Fact]
        public void RestoreFromCardArchiveStoresTheDaysOfEachReading()
        {
            DriverCardDataType first = ReadCard();
            // Waiting more than a second gives the second reading a reading time at least one
            // second later, so the two readings count as separate in the archive.
            System.Threading.Thread.Sleep(1100);
            DriverCardDataType second = ReadCard();

            // RestoreActivityViewData.SetRestoreFiles: the archive's files of the period, reduced
            // to one name per reading
            CardArchiv archive = new CardArchiv(Card.CreateCard(_dataPath).CardArchivPath);
            string[] files = archive.GetFilesWithPattern(first.cardReadingDate, second.cardReadingDate, BaseDirectory.CardDataFileFilter).ToArray();
            // Two readings leave eight matching files; the filter keeps one name for each reading.
            Assert.Equal(8, files.Length);
            DriverCard.FilterFilterPathWithTimeStamp(ref files);
            Assert.Equal(2, files.Length);

            // BinaryFileWorker, one file at a time, then RestoreActivityViewData.StoreData
            DriverCard dc = new DriverCard(string.Empty, false);
            DateTime[] readings = { first.cardReadingDate, second.cardReadingDate };
            // The first file stores the three days. The second holds the same days, so it must
            // store none.
            int[] stored = { 3, 0 };
            for (int i = 0; i < files.Length; i++)
            {
                List<object> list = dc.RestoreBinaryFiles(new[] { files[i] }, false);
                // Items are picked from the untyped list by their type. The DateTime cast needs
                // the list to hold a reading date.
                DriverCardDataType data = new DriverCardDataType
                {
                    driverActivity = (DriverActivityType)list.FirstOrDefault(p => p is DriverActivityType),
                    driverInfo = (User)list.FirstOrDefault(p => p is User),
                    vehiclesUsed = (VehiclesUsed)list.FirstOrDefault(p => p is VehiclesUsed),
                    cardReadingDate = (DateTime)list.FirstOrDefault(p => p is DateTime)
                };
                Assert.Equal(readings[i], data.cardReadingDate);
                Assert.Equal(stored[i], Store(data).NbrWorkingDayStored);
            }

            // After both restores, the days and vehicles match what a single direct reading
            // stores.
            Assert.Equal(new[] { "2024-03-04|101|350", "2024-03-05|102|420", "2024-03-06|103|180" }, Query("SELECT date(Datum), Tageszaehler, Distanz FROM Arbeitstage ORDER BY Datum"));
            Assert.Equal(new[] { "ZH 123456", "M AB 1234" }, Query("SELECT Kennzeichen FROM Fahrzeug ORDER BY KmBeginn"));
        }

        /// <summary>CardWorker.ReadCardWorker_DoWork: ValidateCardReader, ValidateCard, ReadCard.</summary>
        private DriverCardDataType ReadCard()
        {
            // A reader must be found and the card must answer as valid before anything is read.
            Assert.True(new CardReader().IsCardReaderAvailable);
            Card check = Card.CreateCard(_dataPath);
            Assert.True(check.IsCardAvailable);
            Assert.Equal(Res.MsgCardValidCard, Card.GetResponseMessage(check.CardResponse));
            // A separate Card object does the reading; the one that checked the card is not
            // reused.
            DriverCardDataType data = Card.CreateCard(_dataPath).ReadCard();
            // the reader object is gone by the time CardWorker stores the data
            GC.Collect();
            GC.WaitForPendingFinalizers();
            return data;
        }

        /// <summary>CardWorker.StoreData</summary>
        private Base.SaveResult Store(DriverCardDataType data)
        {
            // A driver record that fails IsValid stops the test here, before anything is saved.
            Assert.True(data.driverInfo.IsValid);
            return Card.CreateCard(_dataPath).SaveCardData(data);
        }

        /// <summary>
        /// Each row comes back as one string with its columns joined by '|', as the expected values
        /// show.
        /// </summary>
        private string[] Query(string sql)
        {
            return TestDatabase.Query(_mdb, sql);
        }
    }

    /// <summary>
    /// Writes a driver-card download file (.ddd, blocks [file id][type 0 data / 1 signature][length][data],
    /// Annex 1B Gen1 layouts): holder Hans Muster, card CH00000123456701, three days 4.-6.3.2024 (the
    /// oldest day wraps around the end of the activity ring), two vehicles and an empty vehicle record.
    /// </summary>
    internal static class DddMaker
    {
        /// <summary>
        /// 16 characters, filling the 16-byte card number field of Identification. The first test
        /// expects it back in Benutzer.
        /// </summary>
        public const string CardNumber = "CH00000123456701";
        /// <summary>
        /// Midnight of 4, 5 and 6 March 2024, in the order the records go into the ring. The rows
        /// of DayData match these by index.
        /// </summary>
        private static readonly DateTime[] Days = { new DateTime(2024, 3, 4), new DateTime(2024, 3, 5), new DateTime(2024, 3, 6) };
        // per day: presence counter (BCD), km, changes "activity HH:mm" (0 rest, 2 work, 3 driving)
        private static readonly object[][] DayData =
        {
            new object[] { 0x0101, 350, "0 00:00", "2 06:00", "3 06:30", "0 10:00", "3 10:45", "2 14:00", "0 15:00" },
            new object[] { 0x0102, 420, "0 00:00", "2 05:30", "3 06:00", "0 11:00", "3 11:45", "0 16:00" },
            new object[] { 0x0103, 180, "0 00:00", "3 07:00", "2 10:00", "0 11:00" },
        };

        /// <summary>
        /// Changes per day are the row length minus the counter and the km: 7 + 6 + 4 = 17.
        /// </summary>
        public static int ActivityCount { get { return DayData.Sum(d => d.Length - 2); } }

        /// <summary>secondNation: the nation code the second vehicle is registered under (0x0D D by default).</summary>
        public static void Write(string path, byte secondNation = 0x0D)
        {
            List<byte> ddd = new List<byte>();
            // Blocks are written in a fixed order. Only the four signed blocks carry content; the
            // others are zero-filled at fixed lengths. The sizes in the application identification
            // agree with what Activities and Vehicles write: a 256-byte ring and three vehicle
            // records.
            Block(ddd, 0x0002, new byte[25], false);
            Block(ddd, 0x0005, new byte[8], false);
            // application identification: 6 events, 12 faults, activity ring 256 bytes, 3 vehicle records, 3 places
            Block(ddd, 0x0501, new byte[] { 1, 0, 1, 6, 12, 1, 0, 0, 3, 3 }, true);
            Block(ddd, 0xC100, new byte[194], false);
            Block(ddd, 0xC108, new byte[194], false);
            Block(ddd, 0x0520, Identification(), true);
            Block(ddd, 0x0504, Activities(), true);
            Block(ddd, 0x0505, Vehicles(secondNation), true);
            // Overwrites any earlier image at the path, which the second test relies on.
            File.WriteAllBytes(path, ddd.ToArray());
        }

        /// <summary>
        /// A block has a 5-byte header: fid high byte, fid low byte, type 0, then the length as two
        /// big-endian bytes. The data follows. A signed block is followed by a type 1 block with
        /// the same fid and 128 filler bytes. Example: fid 0x0504 with 260 data bytes gives the
        /// header 05 04 00 01 04.
        /// </summary>
        private static void Block(List<byte> ddd, int fid, byte[] data, bool signed)
        {
            ddd.AddRange(new[] { (byte)(fid >> 8), (byte)fid, (byte)0, (byte)(data.Length >> 8), (byte)data.Length });
            ddd.AddRange(data);
            if (signed)
            {
                ddd.AddRange(new byte[] { (byte)(fid >> 8), (byte)fid, 1, 0, 128 });
                ddd.AddRange(Enumerable.Repeat((byte)0x5A, 128));
            }
        }

        /// <summary>
        /// Writes the low length bytes of value big-endian, most significant first, and drops any
        /// higher bits. For example, 100350 with length 3 gives 01 87 FE.
        /// </summary>
        private static void Put(byte[] b, int at, long value, int length)
        {
            for (int i = length - 1; i >= 0; i--, value >>= 8)
            {
                b[at + i] = (byte)value;
            }
        }

        /// <summary>
        /// ASCII, space-padded to length. The string must not be longer than length, because
        /// PadRight does not shorten it and the copy would run past the field.
        /// </summary>
        private static void Text(byte[] b, int at, string s, int length)
        {
            Encoding.ASCII.GetBytes(s.PadRight(length)).CopyTo(b, at);
        }

        /// <summary>
        /// Whole seconds since 1970-01-01. The DateTime's Kind is ignored, so the test dates count
        /// as UTC; 2024-03-04 gives 1709510400.
        /// </summary>
        private static long Seconds(DateTime utc)
        {
            return (long)(utc - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        private static byte[] Identification()
        {
            // Fields sit at fixed offsets: issuing state, card number, authority, three 4-byte
            // times, surname, first name, birth date and language. Bytes that are not written stay
            // zero.
            byte[] b = new byte[143];
            b[0] = 0x0A;                                        // issuing state CH
            Text(b, 1, CardNumber, 16);
            Text(b, 18, "ASTRA", 35);
            Put(b, 53, Seconds(new DateTime(2021, 1, 1)), 4);  // issue, validity begin, expiry
            Put(b, 57, Seconds(new DateTime(2021, 1, 1)), 4);
            Put(b, 61, Seconds(new DateTime(2026, 1, 1)), 4);
            Text(b, 66, "Muster", 35);
            Text(b, 102, "Hans", 35);
            new byte[] { 0x19, 0x75, 0x08, 0x21 }.CopyTo(b, 137);
            Text(b, 141, "de", 2);
            return b;
        }

        /// <summary>Pointers to the oldest and the newest day record, then the ring of day records.</summary>
        private static byte[] Activities()
        {
            // The oldest record starts 16 bytes before the end of the ring, so the first day's
            // 26-byte record wraps: 16 bytes at 240-255 and 10 bytes at 0-9.
            const int ring = 256, oldest = 240;
            byte[] b = new byte[4 + ring];
            // previous holds the length of the record before; it is 0 for the first record.
            int pos = oldest, newest = oldest, previous = 0;
            for (int d = 0; d < Days.Length; d++)
            {
                object[] day = DayData[d];
                // 12 header bytes plus 2 per change, giving 26, 24 and 20 bytes for the three
                // days.
                byte[] r = new byte[12 + 2 * (day.Length - 2)];
                Put(r, 0, previous, 2);
                Put(r, 2, r.Length, 2);
                Put(r, 4, Seconds(Days[d]), 4);
                // The counter is stored as given, so 0x0101 reads as BCD 101.
                Put(r, 8, (int)day[0], 2);
                Put(r, 10, (int)day[1], 2);
                for (int c = 2; c < day.Length; c++)
                {
                    string[] change = ((string)day[c]).Split(' ');
                    // The activity is shifted left by 11 and the minutes since midnight fill the
                    // low bits. "3 06:30" gives 3 << 11 | 390 = 0x1986.
                    Put(r, 12 + 2 * (c - 2), (int.Parse(change[0]) << 11) | (int)TimeSpan.Parse(change[1]).TotalMinutes, 2);
                }
                // newest ends as the start of the last record written: 240, then 10, then 34.
                newest = pos;
                for (int i = 0; i < r.Length; i++)
                {
                    // Offset 4 skips the two pointers, and the modulo wraps bytes past 255 back to
                    // the start of the ring.
                    b[4 + (pos + i) % ring] = r[i];
                }
                // The next start is (240 + 26) % 256 = 10, then 34.
                pos = (pos + r.Length) % ring;
                previous = r.Length;
            }
            // The pointers are written last, once the ring is filled: oldest 240, newest 34.
            Put(b, 0, oldest, 2);
            Put(b, 2, newest, 2);
            return b;
        }

        /// <summary>
        /// Three 31-byte records follow a 2-byte field. Records start at 2 and 33; the third, at
        /// 64, stays zero.
        /// </summary>
        private static byte[] Vehicles(byte secondNation)
        {
            // the third record is empty (zero-filled), as on a card used in two vehicles only
            byte[] b = new byte[2 + 3 * 31];
            Put(b, 0, 1, 2);
            // The first vehicle ends at the km where the second begins, 100350. Their use times
            // span 4 March and 5-6 March.
            Vehicle(b, 2, 100000, 100350, Days[0].AddHours(6), Days[0].AddHours(15), 0x0A, "ZH 123456");
            Vehicle(b, 33, 100350, 100950, Days[1].AddHours(5.5), Days[2].AddHours(11), secondNation, "M AB 1234");
            return b;
        }

        /// <summary>
        /// One 31-byte record: begin and end km in 3 bytes each, first and last use in 4 bytes
        /// each, nation, code page, a 13-byte plate and a 2-byte counter. An odometer value above
        /// 16777215 would not fit its 3 bytes.
        /// </summary>
        private static void Vehicle(byte[] b, int at, int kmBegin, int kmEnd, DateTime firstUse, DateTime lastUse, byte nation, string plate)
        {
            Put(b, at, kmBegin, 3);
            Put(b, at + 3, kmEnd, 3);
            Put(b, at + 6, Seconds(firstUse), 4);
            Put(b, at + 10, Seconds(lastUse), 4);
            b[at + 14] = nation;
            b[at + 15] = 1;                                     // code page
            Text(b, at + 16, plate, 13);
            Put(b, at + 29, 1, 2);                              // VU data block counter (BCD)
        }
    }
}
