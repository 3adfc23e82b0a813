/*
 * Ties the database maintenance overrides to one application database path, which is stored at
 * construction and passed to the path-taking base overloads for compacting, initializing and
 * reading the file size.
 */
using System;

using WelleRex.Models.SQL;


namespace TalriTro.Win.Lib
{
    public class SQLAppli : SQLBase
    {
        public int fileReadSize;
        public DateTime fileReadDate;            
        public string fileKey;
        public int nbrOfLines;

        private string databaseFileAppli;

        public SQLAppli(string dbFileAppli)
            : base()
        {
            databaseFileAppli = dbFileAppli;
            nbrOfLines = 1;
        }

        public override bool CompactDB()
        {
            return CompactDB(databaseFileAppli);
        }

        public override bool InitializeDB()
        {
            return InitializeDB(databaseFileAppli);
        }

        /// <summary>
        /// The size reaches the caller through the ref parameter, while the returned bool is the
        /// base call's result.
        /// </summary>
        public override bool GetDBFileSize( ref int fileSize)
        {
        return    GetDBFileSize(databaseFileAppli, ref fileSize);
		}

    }
}
