using System;
using System.Diagnostics;
using System.IO;
using WelleRex.Models;
using Xunit;

namespace TachiFox.Tests
{
    /// <summary>
    /// The database the tests work on: DriverCard_V201.mdb made from the shipped schema as the
    /// README says (sqlite3 DriverCard_V201.mdb &lt; DriverCard_V201.sql, then the given statements)
    /// and an empty DriverCard_V201.mdw beside it.
    /// </summary>
    internal static class TestDatabase
    {
        /// <summary>Makes the database in the folder and returns the path of the .mdb.</summary>
        public static string Create(string folder, string sql = "")
        {
            string mdb = Path.Combine(folder, "DriverCard_V201.mdb");
            Sqlite3(mdb, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database", "DriverCard_V201.sql")) + sql);
            File.WriteAllText(Path.Combine(folder, "DriverCard_V201.mdw"), string.Empty);
            return mdb;
        }

        /// <summary>Makes the database and opens it for the models, as the program does at start-up.</summary>
        public static void Open(string folder, string sql = "")
        {
            string mdb = Create(folder, sql);
            BaseModelData.Database = OleDatabase.CreateOleDatabase(mdb, Path.ChangeExtension(mdb, ".mdw"), BaseModelData.DbUser, BaseModelData.DbUserPassword);
        }

        /// <summary>The rows sqlite3 prints for the query, columns joined by '|'.</summary>
        public static string[] Query(string mdb, string sql)
        {
            return Sqlite3(mdb, sql).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static string Sqlite3(string database, string script)
        {
            ProcessStartInfo start = new ProcessStartInfo("sqlite3", "\"" + database + "\"") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
            using (Process process = Process.Start(start))
            {
                process.StandardInput.Write(script);
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
                return output;
            }
        }
    }
}
