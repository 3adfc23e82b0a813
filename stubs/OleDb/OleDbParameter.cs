// Stand-in for System.Data.OleDb's parameters (OleDbType, OleDbParameter, OleDbParameterCollection),
// part of the OleDb replacement on SQLite (see OleDbConnection.cs). Only what the models call;
// the values are handed on to Mono.Data.Sqlite by position, as OleDb binds "?" placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace System.Data.OleDb
{
    // The members the code uses, with the values of the real enum.
    public enum OleDbType
    {
        Integer = 3,
        Single = 4,
        Date = 7,
        Boolean = 11,
        TinyInt = 16,
        UnsignedTinyInt = 17,
        BigInt = 20,
        DBTime = 134,
        DBTimeStamp = 135,
        VarChar = 200
    }

    public sealed class OleDbParameter : DbParameter
    {
        private OleDbType? _oleDbType;

        public OleDbParameter()
        {
            Direction = ParameterDirection.Input;
            SourceVersion = DataRowVersion.Current;
        }

        public OleDbType OleDbType
        {
            get { return _oleDbType ?? OleDbType.VarChar; }
            set { _oleDbType = value; }
        }

        /// <summary>
        /// DbType is kept on its own. In OleDb, setting DbType or OleDbType changes the other; here
        /// neither affects the other, and SqliteValue looks only at the OleDbType.
        /// </summary>
        public override DbType DbType { get; set; }
        public override ParameterDirection Direction { get; set; }
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; }
        public override object Value { get; set; }

        public override void ResetDbType()
        {
            _oleDbType = null;
        }

        /// <summary>
        /// The value as SQLite is to store it, converted the way Jet converts it for the
        /// parameter's type: dates always as DateTime (one stored format), times as a date on
        /// 30.12.1899, numbers given as text as numbers, null as DBNull.
        /// </summary>
        internal object SqliteValue()
        {
            object value = Value;
            if (value == null || value == DBNull.Value)
            {
                return DBNull.Value;
            }
            if (value is char)
            {
                return value.ToString();
            }
            if (value is TimeSpan)
            {
                return AccessSql.TimeBase + (TimeSpan)value;
            }
            if (_oleDbType == null)
            {
                return value;
            }

            switch (_oleDbType.Value)
            {
                case OleDbType.Date:
                case OleDbType.DBTimeStamp:
                case OleDbType.DBTime:
                    string text = value as string;
                    return text != null ? (object)AccessSql.ParseDate(text) : value;
                case OleDbType.Boolean:
                    return Convert.ToBoolean(value);
                case OleDbType.Integer:
                case OleDbType.BigInt:
                case OleDbType.TinyInt:
                case OleDbType.UnsignedTinyInt:
                    long number;
                    if (value is string && long.TryParse((string)value, out number))
                    {
                        return number;
                    }
                    return value is bool ? (object)((bool)value ? 1 : 0) : value;
                default:
                    return value;
            }
        }
    }

    public sealed class OleDbParameterCollection : DbParameterCollection
    {
        private readonly List<OleDbParameter> _items = new List<OleDbParameter>();

        public OleDbParameter Add(string parameterName, OleDbType oleDbType)
        {
            OleDbParameter parameter = new OleDbParameter { ParameterName = parameterName, OleDbType = oleDbType };
            _items.Add(parameter);
            return parameter;
        }

        public OleDbParameter Add(string parameterName, OleDbType oleDbType, int size)
        {
            OleDbParameter parameter = Add(parameterName, oleDbType);
            parameter.Size = size;
            return parameter;
        }

        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            OleDbParameter parameter = new OleDbParameter { ParameterName = parameterName, Value = value };
            _items.Add(parameter);
            return parameter;
        }

        public override int Count { get { return _items.Count; } }
        public override object SyncRoot { get { return ((ICollection)_items).SyncRoot; } }

        public override int Add(object value)
        {
            // A null, or a parameter already held by another collection, is added as it is, where
            // OleDb refuses both.
            _items.Add((OleDbParameter)value);
            return _items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
            {
                Add(value);
            }
        }

        public override void Clear() { _items.Clear(); }
        public override bool Contains(object value) { return _items.Contains(value as OleDbParameter); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)_items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
        public override int IndexOf(object value) { return _items.IndexOf(value as OleDbParameter); }
        public override int IndexOf(string parameterName) { return _items.FindIndex(p => p.ParameterName == parameterName); }
        public override void Insert(int index, object value) { _items.Insert(index, (OleDbParameter)value); }
        public override void Remove(object value) { _items.Remove(value as OleDbParameter); }
        public override void RemoveAt(int index) { _items.RemoveAt(index); }
        /// <summary>
        /// A name that is not in the collection gives index -1, so this and the name-based
        /// Get/SetParameter throw List's ArgumentOutOfRangeException, where OleDb throws
        /// IndexOutOfRangeException.
        /// </summary>
        public override void RemoveAt(string parameterName) { _items.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return _items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return _items[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { _items[index] = (OleDbParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { _items[IndexOf(parameterName)] = (OleDbParameter)value; }
    }
}
