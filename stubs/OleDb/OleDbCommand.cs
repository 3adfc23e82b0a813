// Stand-in for System.Data.OleDb.OleDbCommand, part of the OleDb replacement on SQLite (see
// OleDbConnection.cs). Each execution turns the Access SQL into SQLite SQL, binds the parameters
// by position and maps SQLite errors to OleDbException.
using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbCommand : DbCommand
    {
        private readonly OleDbParameterCollection _parameters = new OleDbParameterCollection();

        public OleDbCommand()
        {
            CommandType = CommandType.Text;
        }

        public OleDbCommand(string cmdText, OleDbConnection connection)
            : this()
        {
            CommandText = cmdText;
            Connection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new OleDbConnection Connection { get; set; }

        public new OleDbParameterCollection Parameters
        {
            get { return _parameters; }
        }

        protected override DbConnection DbConnection
        {
            get { return Connection; }
            set { Connection = (OleDbConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return _parameters; }
        }

        protected override DbTransaction DbTransaction { get; set; }

        public override int ExecuteNonQuery()
        {
            using (SqliteCommand command = ToSqlite())
            {
                try
                {
                    return command.ExecuteNonQuery();
                }
                catch (SqliteException ex)
                {
                    throw OleDbException.From(ex);
                }
            }
        }

        /// <summary>
        /// The first value of the first row; a Long comes back as Int32 as Jet gives it.
        /// </summary>
        public override object ExecuteScalar()
        {
            using (OleDbDataReader reader = ExecuteReader())
            {
                return reader.Read() ? reader.GetValue(0) : null;
            }
        }

        public new OleDbDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public new OleDbDataReader ExecuteReader(CommandBehavior behavior)
        {
            SqliteCommand command = ToSqlite();
            try
            {
                return new OleDbDataReader(command, command.ExecuteReader(behavior));
            }
            catch (SqliteException ex)
            {
                command.Dispose();
                throw OleDbException.From(ex);
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }

        public override void Prepare()
        {
        }

        public override void Cancel()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return new OleDbParameter();
        }

        /// <summary>
        /// The SQLite command for the current text and parameters. The parameters are bound
        /// without names, so each lands on the "?" at its position, as in OleDb. Culture-formatted
        /// date strings written into date columns by an INSERT are stored as dates, like Jet does.
        /// </summary>
        private SqliteCommand ToSqlite()
        {
            if (Connection == null)
            {
                throw new InvalidOperationException("ExecuteReader: Connection property has not been initialized.");
            }
            SqliteConnection sqlite = Connection.Sqlite;

            object[] values = new object[_parameters.Count];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = ((OleDbParameter)_parameters[i]).SqliteValue();
            }

            string sql = AccessSql.Rewrite(CommandText ?? string.Empty, values, Connection.ColumnTypes);

            SqliteCommand command = new SqliteCommand(sql, sqlite);
            foreach (object value in values)
            {
                SqliteParameter parameter = new SqliteParameter();
                parameter.Value = value;
                command.Parameters.Add(parameter);
            }
            return command;
        }
    }
}
