// Stand-in for the JRO COM library (Jet Replication Objects, msjro.dll), which does not exist
// outside Windows. Only what OleIO.CompactAccessDB calls: JetEngine.CompactDatabase, done by
// SQLite (VACUUM INTO) on the SQLite file that stands in for the Access database.
using System;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace JRO
{
    public interface JetEngine
    {
        void CompactDatabase(string SourceConnection, string Destconnection);
    }

    public class JetEngineClass : JetEngine
    {
        public void CompactDatabase(string SourceConnection, string Destconnection)
        {
            string source = DataSource(SourceConnection);
            string destination = DataSource(Destconnection);
            if (File.Exists(destination))
            {
                throw new IOException("Database already exists: " + destination);
            }

            using (SqliteConnection connection = new SqliteConnection("Data Source=" + source))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "VACUUM INTO @target";
                    command.Parameters.AddWithValue("@target", destination);
                    command.ExecuteNonQuery();
                }
            }
        }

        private static string DataSource(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            return ((string)builder["Data Source"]).Replace('\\', '/');
        }
    }
}
