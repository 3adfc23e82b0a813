/*
 * Decodes a vehicle unit's detailed speed data and stores one header row per block in the
 * VuDetailedSpeedData table. The input is a 2-byte block count followed by that many 64-byte
 * blocks, and the byte-array constructor hands each 64-byte slice to VuDetailedSpeedBlock. When
 * the NoDetailedSpeedData option is set, no block is parsed at all. Both save methods read the
 * parsed list over BaseModelData.Database's connection. SaveToVuDetailedSpeedData looks each block
 * up first and skips those already stored, while SpeedSaveToVuDetailedSpeedData inserts every
 * block and only skips a block on a tolerated provider error. Neither method writes the per-second
 * speeds; that is left to VuDetailedSpeedBlock.SaveToVuDetailedSpeedBlock.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// class for Tacho VU Detailed Speed Data
    /// </summary>
    public class VuDetailedSpeedData : DataClass
    {
        /// <summary>
        /// The VuDetailedSpeedData is made of N VuDetailedSpeedBlocks. Each block contains the detailed speed for 60 seconds (earliest speed first). A detailed speed exists for every elapsed minute that the driver is driving continuously, i.e. without stopping for more than 1 hour. When this limit is reached, a new day begins.
        /// </summary>
        private int _size;
        /// <summary>
        /// Stays 0 when detailed speed is switched off, so the list stays empty and the save
        /// methods have nothing to write.
        /// </summary>
        private int _noOfSpeedBlocks;                                   // Pos = 0; Size = 2
        private DebugLogger _debugLogger;
        /// <summary>
        /// The capacity only presizes the list; it grows past 1440 if the count is larger. Entries
        /// follow the input order of the 64-byte slices.
        /// </summary>
        private List<VuDetailedSpeedBlock> _vuDetailedSpeedBlocks = new List<VuDetailedSpeedBlock>(1440);

        public VuDetailedSpeedData()
        {
        }

        /// <summary>
        /// constructs a VuDetailedSpeedData using the object received from the VU Decoder //
        /// </summary>
        /// <param name="value"></param>
        public VuDetailedSpeedData(byte[] value)
        {
            _debugLogger = new DebugLogger();

            // check command line option --NODETAILEDSPEED
            bool b = Config.GetNoDetailedSpeedData();
            // With the option set the input is not read at all: the count stays 0, the list stays
            // empty and _size covers only the 2-byte count prefix.
            if (b == true)
            {
                _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] NODETAILEDSPEED=true found, skipping SpeedBlock entries.");
                _size = 2;  // only prefix of detailed speed data !!!
            }
            else
            {
                _noOfSpeedBlocks = ConvertIntoUnsigned2ByteInt(ArrayCopy(value, 0, 2));
                // Example: a count of 3 gives _size = 2 + 3 * 64 = 194 bytes.
                _size = 2 + (_noOfSpeedBlocks * 64);

                if (_noOfSpeedBlocks != 0)
                {
                    for (int i = 0; i < _noOfSpeedBlocks; i++)
                    {
                        _debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] SpeedBlock #%05d:\n", (i + 1));
                        // Block i starts at 2 + i * 64; with 3 blocks the slices are bytes 2..65,
                        // 66..129 and 130..193. The input must hold at least _size bytes for every
                        // slice to be complete.
                        byte[] speedBlocks = ArrayCopy(value, 2 + (i * 64), 64);
                        VuDetailedSpeedBlock vuDetailedSpeedBlock = new VuDetailedSpeedBlock(speedBlocks);
                        _vuDetailedSpeedBlocks.Add(vuDetailedSpeedBlock);
                    }
                }
            }
        }



        /// <summary>
        /// Saves the the VuDetailedSpeedData into the SpeedData table
        /// </summary>
        /// <param name="id_VIN"></param>
        /// <param name="id_User"></param>
        public int SaveToVuDetailedSpeedData(int id_VIN, int id_User)
        {
            string SqlCmd = string.Empty;

            int insertExecuted = -1;

            OleDatabase oledb = BaseModelData.Database;
            if (oledb == null)
            {
                logger.Warn("OleDB is null");
            }
            else if (!oledb.IsValid)
            {
                logger.Warn("OleDB is not valid.");
            }

            try
            {
                using (System.Data.OleDb.OleDbCommand command = new System.Data.OleDb.OleDbCommand())
                {
                    command.Connection = oledb.Connection;

                    string selectCmd =
                        "SELECT * FROM VuDetailedSpeedData WHERE ID_VIN = ? AND IDUser = ? AND " +
                        "SpeedBlockBeginDate = ?;";

                    // Each block is handled on its own: an existing row skips just that block, and
                    // a tolerated insert error is logged without stopping the loop.
                    foreach (var entry in _vuDetailedSpeedBlocks)
                    {
                        // The same DateTime is bound as DBTimeStamp in both the lookup and the
                        // insert, so both use the same value and type.
                        DateTime speedBlockBeginDate = entry.GetSpeedBlockBeginDate().GetTimeReal();

                        // A separate command does the lookup so the reused insert command keeps
                        // its text. The continue below leaves this using block, so the lookup
                        // command is disposed before the next block either way.
                        using (System.Data.OleDb.OleDbCommand selectCommand = new System.Data.OleDb.OleDbCommand(selectCmd, oledb.Connection))
                        {
                            // Parameters fill the three ? placeholders by position, so this order
                            // must follow the WHERE clause.
                            selectCommand.Parameters.Add("@ID_VIN", System.Data.OleDb.OleDbType.BigInt).Value = id_VIN;
                            selectCommand.Parameters.Add("@IDUser", System.Data.OleDb.OleDbType.BigInt).Value = id_User;
                            selectCommand.Parameters.Add("@SpeedBlockBeginDate", System.Data.OleDb.OleDbType.DBTimeStamp).Value = speedBlockBeginDate;
                            if (IsEntryExist(selectCommand))
                            {
                                // existing entry found, move to next detailed speed entry
                                continue;
                            }
                        }

                        SqlCmd =
                            "INSERT INTO VuDetailedSpeedData ( ID_VIN, IDUser, SpeedBlockBeginDate) " +
                            "VALUES (?, ?, ?)";

                        command.CommandText = SqlCmd;
                        // Cleared on each pass because the command is reused. OleDb binds ? by
                        // position, so the three values must be added in the INSERT's column
                        // order.
                        command.Parameters.Clear();
                        command.Parameters.AddWithValue("@ID_VIN", id_VIN);
                        command.Parameters.AddWithValue("@IDUser", id_User);
                        command.Parameters.Add("@SpeedBlockBeginDate", System.Data.OleDb.OleDbType.DBTimeStamp).Value = speedBlockBeginDate;

                        try
                        {
                            command.ExecuteNonQuery();
                        }
                        catch (System.Data.OleDb.OleDbException ex)
                        {
                            // Only this one provider error code skips the row. Any other OleDb
                            // error is logged and rethrown with the code and message as the inner
                            // exception's text, which ends the save and keeps earlier rows.
                            if (ex.ErrorCode != -2147467259)
                            {
                                logger.Error(ex);
                                throw new Exception("OleIO.Save", new Exception(ex.ErrorCode + " - " + ex.Message));
                            }

                            // insert is not executed, is already exists
                            logger.Warn(ex, "Insert into VuDetailedSpeedData not executed (" + ex.ErrorCode + ")");
                            insertExecuted = -1;
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex);
                            insertExecuted = -1;
                            throw;
                        }

                    } //foreach (VuDetailedSpeedBlock entry in _vuDetailedSpeedBlocks)
                }

            }
            finally
            {
            }

            // insertExecuted is only ever set to -1, so every normal return gives -1 whether
            // blocks were inserted, skipped or refused. Failures reach the caller only as
            // exceptions.
            return insertExecuted;
        }

        /// <summary>
        /// Just for comparison brute old fashion SQL select!
        /// </summary>
        /// <param name="id_VIN"></param>
        /// <param name="id_User"></param>
        /// <returns></returns>
        public int SpeedSaveToVuDetailedSpeedData(int id_VIN, int id_User)
        {
            string SqlCmd = string.Empty;

            int insertExecuted = -1;

            OleDatabase oledb = BaseModelData.Database;
            if (oledb == null)
            {
                logger.Warn("OleDB is null");
            }
            else if (!oledb.IsValid)
            {
                logger.Warn("OleDB is not valid.");
            }

            try
            {
                using (System.Data.OleDb.OleDbCommand command = new System.Data.OleDb.OleDbCommand())
                {
                    command.Connection = oledb.Connection;

                    string selectCmd =
                        "SELECT * FROM VuDetailedSpeedData WHERE ID_VIN = ? AND IDUser = ?;";

                    System.Data.OleDb.OleDbDataReader oleDbDataReader = null;

                    using (System.Data.OleDb.OleDbCommand selectCommand = new System.Data.OleDb.OleDbCommand(selectCmd, oledb.Connection))
                    {
                        selectCommand.Parameters.Add("@ID_VIN", System.Data.OleDb.OleDbType.BigInt).Value = id_VIN;
                        selectCommand.Parameters.Add("@IDUser", System.Data.OleDb.OleDbType.BigInt).Value = id_User;

                        oleDbDataReader = selectCommand.ExecuteReader();
                        oleDbDataReader.Close();
                    }

                    // There is no per-block lookup here: every block is inserted, and a block is
                    // skipped only when its insert fails with the tolerated error code.
                    foreach (var entry in _vuDetailedSpeedBlocks)
                    {
                        DateTime speedBlockBeginDate = entry.GetSpeedBlockBeginDate().GetTimeReal();

                        SqlCmd =
                            "INSERT INTO VuDetailedSpeedData ( ID_VIN, IDUser, SpeedBlockBeginDate) " +
                            "VALUES (?, ?, ?)";

                        command.CommandText = SqlCmd;
                        command.Parameters.Clear();
                        command.Parameters.AddWithValue("@ID_VIN", id_VIN);
                        command.Parameters.AddWithValue("@IDUser", id_User);
                        command.Parameters.Add("@SpeedBlockBeginDate", System.Data.OleDb.OleDbType.DBTimeStamp).Value = speedBlockBeginDate;

                        try
                        {
                            command.ExecuteNonQuery();
                        }
                        catch (System.Data.OleDb.OleDbException ex)
                        {
                            if (ex.ErrorCode != -2147467259)
                            {
                                logger.Error(ex);
                                throw new Exception("OleIO.Save", new Exception(ex.ErrorCode + " - " + ex.Message));
                            }

                            // move to next db entry
                            logger.Warn(ex, "Insert into VuDetailedSpeedData not executed (" + ex.ErrorCode + ")");
                            continue;
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex);
                            insertExecuted = -1;
                            throw;
                        }

                    } //foreach (VuDetailedSpeedBlock entry in _vuDetailedSpeedBlocks)
                }

            }
            finally
            {
            }

            // As in SaveToVuDetailedSpeedData, every normal return gives -1; the value does not
            // tell inserted and skipped blocks apart.
            return insertExecuted;
        }

        #region XML Serialisation
        //-------------------------------------------------------------------------------------------------
        // Section for XML-Class generation
        //-------------------------------------------------------------------------------------------------

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("vuDetailedSpeedBlock", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<VuDetailedSpeedBlock> vuDetailedSpeedBlock
        {
            // XmlElement on the list writes each block as a repeated vuDetailedSpeedBlock element
            // with no wrapper; the setter replaces the list built by the constructor.
            get { return _vuDetailedSpeedBlocks; }
            set { _vuDetailedSpeedBlocks = value; }
        }

        #endregion

        #region private variables
        // private _variables

        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();

        #endregion
    }
}
