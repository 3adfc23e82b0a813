/*
 * Moves a file into a directory by copying it and then deleting the source, replacing any
 * same-named file already there. A missing source only logs a warning and returns.
 */
#region Using

using System;
using System.Linq;
using System.IO;
using System.Threading;
using NLog;
using WelleRex.Properties;
#endregion


namespace WelleRex.Models.SmartCard
{    
    public class CardDataHelper
    {
        #region Properties

        private static Logger logger = LogManager.GetCurrentClassLogger();

        #endregion

        #region Move Operationen


        /// <summary>
        /// Move a file 
        /// Note! If the file already exists, it will be overwriten
        /// </summary>
        public static void MoveFile(string sourceFilename, string destPath)
        {
            
            try
            {
                //Check for pooor people ;-)
                int idx = sourceFilename.LastIndexOf("\\");
                // Keeps the part after the last backslash, e.g. "C:\In\a.bin" gives "a.bin"; with
                // no backslash, LastIndexOf returns -1 and the whole name is kept.
                string filename = sourceFilename.Substring(idx + 1);
                // Plain concatenation, so destPath must end with a backslash: "C:\Arch\" + "a.bin"
                // gives "C:\Arch\a.bin".
                string destFilename = destPath + filename;

                //Check if file exists
                if (File.Exists(sourceFilename) == false)
                {
                    logger.Warn("Sourcefile {0} nicht gefunden", sourceFilename);
                    return;
                }

                //If file already exists, delete destination file
                if (File.Exists(destFilename) == true)
                {
                    // File.Copy without overwrite throws if the target exists, so it is removed
                    // first.
                    File.Delete(destFilename);
                    logger.Trace("Deleting file {0}", destFilename);
                }
                
                Thread.Sleep(100);

                //Copy file
                File.Copy(sourceFilename, destFilename);
                logger.Trace("Copying file from {0} to {1}", sourceFilename, destFilename);
                Thread.Sleep(100);

                //Delete source file
                File.Delete(sourceFilename);
                // The source is deleted only after the copy succeeded, so a failed copy leaves it
                // in place.
                logger.Trace("Deleting file {0}", sourceFilename);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion
    }
}
