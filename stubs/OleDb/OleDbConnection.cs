// Stand-in for System.Data.OleDb (the OLE DB provider for the Access/Jet database), which does not
// exist outside Windows. The classes and members the models call, compiled as source into the
// models assembly, backed by SQLite through Mono.Data.Sqlite: the Access data file is a SQLite file
// made from 003_WelleRexModels/Database/DriverCard_V201.sql. The Access SQL the code sends is turned
// into SQLite SQL (AccessSql.cs); the values come back with the types Jet gives.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : DbConnection
    {
        private string _connectionString = string.Empty;
        private SqliteConnection _sqlite;
        private readonly Dictionary<string, Dictionary<string, string>> _columnTypes =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        static OleDbConnection()
        {
            AccessSql.RegisterFunctions();
        }

        public OleDbConnection()
        {
        }

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                if (State != ConnectionState.Closed)
                {
                    throw new InvalidOperationException("The connection is open.");
                }
                _connectionString = value ?? string.Empty;
                _sqlite = null;
                _columnTypes.Clear();
            }
        }

        /// <summary>
        /// The Data Source as written in the connection string (Provider, System Database, User ID
        /// and Password are kept in the string but not used: SQLite has no workgroup security).
        /// </summary>
        public override string DataSource
        {
            get
            {
                DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
                builder.ConnectionString = _connectionString;
                object value;
                return builder.TryGetValue("Data Source", out value) ? value.ToString() : string.Empty;
            }
        }

        public override string Database
        {
            get { return string.Empty; }
        }

        public override string ServerVersion
        {
            get { return SqliteConnection.SQLiteVersion; }
        }

        public override ConnectionState State
        {
            get { return _sqlite == null ? ConnectionState.Closed : _sqlite.State; }
        }

        internal SqliteConnection Sqlite
        {
            get
            {
                if (State != ConnectionState.Open)
                {
                    throw new InvalidOperationException("The connection is not open.");
                }
                return _sqlite;
            }
        }

        public override void Open()
        {
            if (State == ConnectionState.Open)
            {
                throw new InvalidOperationException("The connection was not closed.");
            }
            if (_sqlite == null)
            {
                // The native library does not see MONO_IOMAP: Windows separators are turned
                // into "/" here.
                string path = DataSource.Replace('\\', '/');
                while (path.Contains("//"))
                {
                    path = path.Replace("//", "/");
                }
                SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
                builder.DataSource = path;
                builder.FailIfMissing = true;
                _sqlite = new SqliteConnection(builder.ConnectionString);
            }
            try
            {
                _sqlite.Open();
            }
            catch (SqliteException ex)
            {
                _sqlite = null;
                throw OleDbException.From(ex);
            }
        }

        public override void Close()
        {
            if (_sqlite != null)
            {
                _sqlite.Close();
            }
        }

        public new OleDbCommand CreateCommand()
        {
            return new OleDbCommand(null, this);
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            throw new NotSupportedException();
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The "Tables" collection in Jet's layout: TABLE_NAME at index 2, TABLE_TYPE "TABLE",
        /// "VIEW" (the saved queries) or "SYSTEM TABLE".
        /// </summary>
        public override DataTable GetSchema(string collectionName)
        {
            if (!string.Equals(collectionName, "Tables", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("The requested collection is not defined: " + collectionName);
            }

            DataTable table = new DataTable("Tables");
            foreach (string column in new[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE", "TABLE_GUID", "DESCRIPTION" })
            {
                table.Columns.Add(column, typeof(string));
            }
            table.Columns.Add("TABLE_PROPID", typeof(long));
            table.Columns.Add("DATE_CREATED", typeof(DateTime));
            table.Columns.Add("DATE_MODIFIED", typeof(DateTime));

            using (SqliteCommand command = new SqliteCommand("SELECT name, type FROM sqlite_master WHERE type IN ('table','view') ORDER BY name", Sqlite))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    string name = reader.GetString(0);
                    string type = name.StartsWith("sqlite_", StringComparison.OrdinalIgnoreCase)
                                      ? "SYSTEM TABLE"
                                      : reader.GetString(1) == "view" ? "VIEW" : "TABLE";
                    table.Rows.Add(null, null, name, type);
                }
            }
            return table;
        }

        /// <summary>
        /// The Columns rowset (COLUMN_NAME at index 3) of the table named in restrictions[2],
        /// or of all tables and views.
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            if (schema != OleDbSchemaGuid.Columns)
            {
                throw new ArgumentException("Schema rowset not supported: " + schema);
            }

            DataTable table = new DataTable("Columns");
            foreach (string column in new[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "COLUMN_NAME" })
            {
                table.Columns.Add(column, typeof(string));
            }
            table.Columns.Add("ORDINAL_POSITION", typeof(long));

            string wanted = restrictions != null && restrictions.Length > 2 ? restrictions[2] as string : null;
            List<string> names = new List<string>();
            if (wanted != null)
            {
                names.Add(wanted);
            }
            else
            {
                foreach (DataRow row in GetSchema("Tables").Rows)
                {
                    names.Add((string)row["TABLE_NAME"]);
                }
            }

            foreach (string name in names)
            {
                long position = 1;
                foreach (string column in ColumnTypes(name).Keys)
                {
                    table.Rows.Add(null, null, name, column, position++);
                }
            }
            return table;
        }

        /// <summary>
        /// Column name to declared type of a table, in column order (PRAGMA table_info, cached).
        /// </summary>
        internal Dictionary<string, string> ColumnTypes(string tableName)
        {
            Dictionary<string, string> columns;
            if (!_columnTypes.TryGetValue(tableName, out columns))
            {
                columns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                using (SqliteCommand command = new SqliteCommand("PRAGMA table_info(\"" + tableName.Replace("\"", "\"\"") + "\")", Sqlite))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        columns[reader.GetString(1)] = reader.IsDBNull(2) ? string.Empty : reader.GetString(2);
                    }
                }
                _columnTypes[tableName] = columns;
            }
            return columns;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _sqlite != null)
            {
                _sqlite.Dispose();
                _sqlite = null;
            }
            base.Dispose(disposing);
        }
    }
}
