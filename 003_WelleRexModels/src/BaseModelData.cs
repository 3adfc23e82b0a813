/*
 * Holds shared database access for the models: a static OleDatabase that callers assign, and an
 * obsolete helper that builds one using the fixed DbUser and DbUserPassword values.
 */
using System;
using System.Data;


namespace WelleRex.Models
{
    public class BaseModelData : Base
    {
        #region DATABASE

        public static string DbUser
        {
            get { return "DB_USER_PLACEHOLDER"; }
        }
        public static string DbUserPassword
        {
            get { return "DB_PASSWORD_PLACEHOLDER"; }
        }

        private static OleDatabase _database = null;
        public static OleDatabase Database
        {
            get
            {
                // A null or invalid database is returned unchanged; only a valid one has its
                // closed connection reopened.
                if (_database == null || !_database.IsValid)
                    return _database;

                if (_database.Connection.State == ConnectionState.Closed)
                {
                    _database.Connection.Open();
                }
                return _database;
            }
            set
            {
                if (!ReferenceEquals(_database, value))
                {
                    _database = value;
                }
            }
        }

        [Obsolete]
        public static OleDatabase GetDatabase(String dbFolderPath, String databaseName, String systemDatabaseName)
        {
            // The folder path is joined by plain concatenation, so it must end with its own
            // separator.
            String format = dbFolderPath + "{0}";
            String druData = String.Format(format, databaseName);
            String systemData = String.Format(format, systemDatabaseName);

            return OleDatabase.CreateOleDatabase(druData, systemData, DbUser, DbUserPassword);
        }

        #endregion
    }
}
