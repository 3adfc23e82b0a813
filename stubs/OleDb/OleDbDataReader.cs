// Stand-in for System.Data.OleDb.OleDbDataReader, part of the OleDb replacement on SQLite (see
// OleDbConnection.cs). It reads through Mono.Data.Sqlite's reader and gives the values Jet's types:
// SQLite's 64-bit integers (COUNT, MAX, AutoNumber) come back as Int32, Jet's Long, unless the
// column is declared BIGINT.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbDataReader : DbDataReader
    {
        private readonly SqliteCommand _command;
        private readonly SqliteDataReader _reader;

        internal OleDbDataReader(SqliteCommand command, SqliteDataReader reader)
        {
            _command = command;
            _reader = reader;
        }

        private bool IsLong(int ordinal)
        {
            return _reader.GetFieldType(ordinal) == typeof(long) &&
                   !string.Equals(_reader.GetDataTypeName(ordinal), "BIGINT", StringComparison.OrdinalIgnoreCase);
        }

        public override object GetValue(int ordinal)
        {
            object value = _reader.GetValue(ordinal);
            if (value is long && IsLong(ordinal))
            {
                long number = (long)value;
                if (number >= int.MinValue && number <= int.MaxValue)
                {
                    return (int)number;
                }
            }
            return value;
        }

        /// <summary>
        /// The column name; SQLite's ":1" suffix for a column taken from a parenthesised join
        /// (it reads the join as a subquery with clashing names) is dropped, Jet has none.
        /// </summary>
        public override string GetName(int ordinal)
        {
            string name = _reader.GetName(ordinal);
            int colon = name.LastIndexOf(':');
            int number;
            return colon > 0 && int.TryParse(name.Substring(colon + 1), out number) ? name.Substring(0, colon) : name;
        }

        public override Type GetFieldType(int ordinal)
        {
            return IsLong(ordinal) ? typeof(int) : _reader.GetFieldType(ordinal);
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++)
            {
                values[i] = GetValue(i);
            }
            return count;
        }

        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override int Depth { get { return _reader.Depth; } }
        public override int FieldCount { get { return _reader.FieldCount; } }
        public override bool HasRows { get { return _reader.HasRows; } }
        public override bool IsClosed { get { return _reader.IsClosed; } }
        public override int RecordsAffected { get { return _reader.RecordsAffected; } }

        public override bool Read() { return _reader.Read(); }
        public override bool NextResult() { return _reader.NextResult(); }
        public override int GetOrdinal(string name) { return _reader.GetOrdinal(name); }
        public override string GetDataTypeName(int ordinal) { return _reader.GetDataTypeName(ordinal); }
        public override bool IsDBNull(int ordinal) { return _reader.IsDBNull(ordinal); }
        public override DataTable GetSchemaTable() { return _reader.GetSchemaTable(); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }

        /// <summary>
        /// Unlike OleDb's reader, which throws InvalidCastException when the column is not of the
        /// type asked for, these getters convert whatever GetValue gives. An integer 1 read with
        /// GetBoolean is true, a numeric string read with GetInt32 is parsed, and GetString on a
        /// NULL gives an empty string instead of throwing.
        /// </summary>
        public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal)); }
        public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
        public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal)); }
        public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(GetValue(ordinal)); }
        public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal)); }
        public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal)); }
        public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal)); }
        public override Guid GetGuid(int ordinal) { return _reader.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
        public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
        public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal)); }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            return _reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            return _reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override void Close()
        {
            _reader.Close();
            _command.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }
    }
}
