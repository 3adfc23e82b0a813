// Stand-in for System.Data.OleDb's OleDbException / OleDbError, part of the OleDb replacement on
// SQLite (see OleDbConnection.cs). A SQLite error is handed on with the HRESULT and SQL state Jet
// gives: a key or constraint violation as E_FAIL (0x80004005, state 3022), an existing table as
// 3010, anything else as DB_E_ERRORSINCOMMAND (0x80040E14), so callers that take E_FAIL for
// "already stored" still see every other fault.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbError
    {
        internal OleDbError(string message, string sqlState)
        {
            Message = message;
            SQLState = sqlState;
        }

        public string Message { get; private set; }

        public string SQLState { get; private set; }

        public override string ToString()
        {
            return Message;
        }
    }

    public sealed class OleDbErrorCollection : IEnumerable
    {
        private readonly List<OleDbError> _errors = new List<OleDbError>();

        internal OleDbErrorCollection(OleDbError error)
        {
            _errors.Add(error);
        }

        public IEnumerator GetEnumerator()
        {
            return _errors.GetEnumerator();
        }
    }

    public sealed class OleDbException : DbException
    {
        internal const int E_FAIL = unchecked((int)0x80004005);
        internal const int DB_E_ERRORSINCOMMAND = unchecked((int)0x80040E14);

        private OleDbException(string message, int errorCode, string sqlState, Exception inner)
            : base(message, inner)
        {
            HResult = errorCode;
            Errors = new OleDbErrorCollection(new OleDbError(message, sqlState));
        }

        public OleDbErrorCollection Errors { get; private set; }

        internal static OleDbException From(SqliteException ex)
        {
            if (ex.ErrorCode == SQLiteErrorCode.Constraint)
            {
                return new OleDbException(ex.Message, E_FAIL, "3022", ex);
            }
            if (ex.Message.Contains("already exists"))
            {
                return new OleDbException(ex.Message, DB_E_ERRORSINCOMMAND, "3010", ex);
            }
            return new OleDbException(ex.Message, DB_E_ERRORSINCOMMAND, ((int)ex.ErrorCode).ToString(), ex);
        }
    }
}
