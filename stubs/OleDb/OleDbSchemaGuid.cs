// Stand-in for System.Data.OleDb.OleDbSchemaGuid, part of the OleDb replacement on SQLite (see
// OleDbConnection.cs): the one schema rowset the models ask for, with the real GUID.
using System;

namespace System.Data.OleDb
{
    public sealed class OleDbSchemaGuid
    {
        public static readonly Guid Columns = new Guid("c8b52214-5cf3-11ce-ade5-00aa0044773d");
    }
}
