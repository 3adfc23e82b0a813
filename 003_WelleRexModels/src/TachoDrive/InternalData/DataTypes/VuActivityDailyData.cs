/*
 * Parses one day's activity changes from a block that starts with a 2-byte count followed by that
 * many ActivityChangeInfo records, and writes them to the VuActivityDailyData table over OleDb.
 * Parsed records go both to a list and to the array that XML serialization exposes; saving walks
 * the first noOfActivityChanges array entries. For each entry the save looks for an identical row
 * and inserts only when none is found. A failed insert that left the row stored counts as a
 * duplicate; any other failure is logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Data.OleDb;
using NLog;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    public class VuActivityDailyData : DataClass
    {
        private int _size;
        private int noOfActivityChanges;
        private List<ActivityChangeInfo> activityChangeInfos = new List<ActivityChangeInfo>(720);
        /// <summary>
        /// Starts with 720 null slots, and parsing fills the first noOfActivityChanges of them. The
        /// array is replaced only when the count exceeds 720, so its length can be larger than the
        /// count.
        /// </summary>
        private ActivityChangeInfo[] activityChangeInfoField = new ActivityChangeInfo[720];

        public VuActivityDailyData()
        {
        }

        public VuActivityDailyData(byte[] value, TimeReal downloadedDayDate)
        {
            VuActivityDailyDataInt(value, downloadedDayDate);
        }

        private void VuActivityDailyDataInt(byte[] value, TimeReal downloadedDayDate)
        {
            // Bytes 0–1 give the count, and record i starts at offset 2 + i ×
            // ActivityChangeInfo.size. So 3 changes span 2 + 3 × ActivityChangeInfo.size bytes,
            // which is what _size records, and value must hold that many bytes.
            noOfActivityChanges = DataClass.ConvertIntoUnsigned2ByteInt(DataClass.ArrayCopy(value, 0, 2));

            _size = 2 + (noOfActivityChanges * ActivityChangeInfo.size);

            if (noOfActivityChanges > activityChangeInfoField.Length)
            {
                activityChangeInfoField = new ActivityChangeInfo[noOfActivityChanges];
            }

            if (noOfActivityChanges != 0)
            {
                for (int i = 0; i < noOfActivityChanges; i++)
                {
                    byte[] activityChangeInfo = DataClass.ArrayCopy(value, (2 + (i * ActivityChangeInfo.size)), ActivityChangeInfo.size);
                    ActivityChangeInfo info = new ActivityChangeInfo(activityChangeInfo);

                    activityChangeInfos.Add(info);
                    // Writes through the activityChangeInfo property into activityChangeInfoField,
                    // the array the save loop reads.
                    this.activityChangeInfo[i] = info;
                }
            }
        }

        public VuActivityDailyData(byte[] value)
        {
            // Passes a TimeReal of 0 seconds, that is 01.01.1970, as the day date.
            VuActivityDailyDataInt(value, new TimeReal(0));
        }

        [XmlElement("activityChangeInfo", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ActivityChangeInfo[] activityChangeInfo
        {
            get
            {
                return this.activityChangeInfoField;
            }
            set
            {
                this.activityChangeInfoField = value;
            }
        }
        
        // Save to database
        public int SaveToVuActivityDailyData(int id_IDPRDT_Activities, int id_VIN)
        {
            // id starts at -1 and every assignment below sets it to -1 again, so the method
            // returns -1 whenever it returns normally.
            string sqlcmd = string.Empty;
            int id = -1;

            // The null and validity checks only log a warning; they do not return, so the method
            // goes on to use db.Connection.
            OleDatabase db = BaseModelData.Database;
            if(db == null)
            {
                logger.Warn("OleDB is null");
            }
            else if(!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
            }

            try
            {
                // This one command is reused for every insert. Its text and parameters are reset
                // each iteration, because IsInsertedRowStored may have rewritten the text.
                using (OleDbCommand cmdQuery = new OleDbCommand())
                {
                    cmdQuery.Connection = db.Connection;

                    // OleDb binds ? placeholders by position, not by name, so the parameters below
                    // must be added in exactly this column order.
                    string isEntryExistQuery = @"SELECT * FROM VuActivityDailyData WHERE IDVuNumber = ? 
                                                                 AND IDPRDT_Activities = ?
                                                                 AND AciValue = ? 
                                                                 AND Slot = ? 
                                                                 AND DrivingStatus = ? 
                                                                 AND CardStatus = ? 
                                                                 AND Activity = ? 
                                                                 AND TimeInMin = ?";

                    // Reads activityChangeInfoField, so on a default-constructed object the count
                    // is 0 and nothing is written.
                    for (int i = 0; i < noOfActivityChanges; i++)
                    {
                        ushort aciValue = activityChangeInfoField[i].getValueAsUs();
                        short slot = Convert.ToInt16(activityChangeInfoField[i].getSlot());
                        short drivingStatus = Convert.ToInt16(activityChangeInfoField[i].getDrivingStatus());
                        short cardStatus = Convert.ToInt16(activityChangeInfoField[i].getCardStatus());
                        short activity = Convert.ToInt16(activityChangeInfoField[i].getActivity());
                        short timeInMinutes = Convert.ToInt16(activityChangeInfoField[i].getTime());

                        // A fresh command for each entry, disposed before the insert runs; if a
                        // matching row exists, the entry is skipped.
                        using (OleDbCommand cmdQuery_ = new OleDbCommand(isEntryExistQuery, db.Connection))
                        {
                            cmdQuery_.Parameters.Add("@IDVuNumber", OleDbType.BigInt).Value = id_VIN;
                            cmdQuery_.Parameters.Add("@IDPRDT_Activities", OleDbType.BigInt).Value = id_IDPRDT_Activities;
                            cmdQuery_.Parameters.Add("@AciValue", OleDbType.BigInt).Value = aciValue;
                            cmdQuery_.Parameters.Add("@Slot", OleDbType.Boolean).Value = slot;
                            cmdQuery_.Parameters.Add("@DrivingStatus", OleDbType.Boolean).Value = drivingStatus;
                            cmdQuery_.Parameters.Add("@CardStatus", OleDbType.Boolean).Value = cardStatus;
                            cmdQuery_.Parameters.Add("@Activity", OleDbType.UnsignedTinyInt).Value = activity;
                            cmdQuery_.Parameters.Add("@TimeInMin", OleDbType.Integer).Value = timeInMinutes;

                            bool isEntryExist = IsEntryExist(cmdQuery_);

                            if (isEntryExist)
                            {
                                continue;
                            }
                        }

                        // Entry does not exist, insert a new row
                        sqlcmd = "INSERT INTO VuActivityDailyData ( IDPRDT_Activities, IDVuNumber, AciValue, Slot, DrivingStatus, CardStatus, Activity, TimeInMin ) VALUES (?, ?, ?, ?, ?, ?, ?, ?)";

                        sqlcmd = sqlcmd.Replace("\0", "");

                        // Setting CommandText and clearing Parameters each time undoes any SELECT
                        // text left by IsInsertedRowStored and stops parameters from piling up
                        // across iterations.
                        cmdQuery.CommandText = sqlcmd;
                        cmdQuery.Parameters.Clear();
                        // The order differs from the SELECT above: IDPRDT_Activities comes before
                        // IDVuNumber, matching the INSERT column list.
                        cmdQuery.Parameters.Add("@IDPRDT_Activities", OleDbType.BigInt).Value = id_IDPRDT_Activities;
                        cmdQuery.Parameters.Add("@IDVuNumber", OleDbType.BigInt).Value = id_VIN;
                        cmdQuery.Parameters.Add("@AciValue", OleDbType.BigInt).Value = aciValue;
                        cmdQuery.Parameters.Add("@Slot", OleDbType.Boolean).Value = slot;
                        cmdQuery.Parameters.Add("@DrivingStatus", OleDbType.Boolean).Value = drivingStatus;
                        cmdQuery.Parameters.Add("@CardStatus", OleDbType.Boolean).Value = cardStatus;
                        cmdQuery.Parameters.Add("@Activity", OleDbType.UnsignedTinyInt).Value = activity;
                        cmdQuery.Parameters.Add("@TimeInMin", OleDbType.Integer).Value = timeInMinutes;

                        try
                        {
                            cmdQuery.ExecuteNonQuery();
                        }
                        catch (OleDbException ex)
                        {
                            // This generic code is treated as a unique violation only when the row
                            // is already stored: the row is skipped and the loop continues.
                            if (ex.ErrorCode == (-2147467259) && IsInsertedRowStored(cmdQuery))
                            {
                                // Unique Record violation
                            }
                            else
                            {
                                logger.Error(ex);
                                // Any other OleDb failure is logged and ends the loop, wrapped
                                // with its error code and message, so later entries are not
                                // attempted.
                                throw new Exception("VuActivityDailyData.SaveToVuActivityDailyData", new Exception(ex.ErrorCode.ToString() + " - " + ex.Message));
                            }

                            id = -1;
                        }
                        catch (Exception ex)
                        {
                            // Any other exception is logged and rethrown unchanged, which also
                            // stops the loop.
                            logger.Error(ex);
                            id = -1;
                            throw;
                        }
                    }
                }
            }
            finally
            {
            }
            return id;
        }

        // Looks up the row bound to an insert command, using its parameters in the INSERT order.
        private bool IsInsertedRowStored(OleDbCommand insertCmd)
        {
            // Overwrites the insert command's text but keeps its parameters, which already sit in
            // INSERT order; the caller resets the text before the next insert.
            insertCmd.CommandText = "SELECT * FROM VuActivityDailyData WHERE IDPRDT_Activities = ? AND IDVuNumber = ? AND AciValue = ? AND Slot = ? AND DrivingStatus = ? AND CardStatus = ? AND Activity = ? AND TimeInMin = ?";
            return IsEntryExist(insertCmd);
        }

        //
        // Nlog
        //
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
