/*
 * Parses the events and faults block of a vehicle unit download into five consecutive sections and
 * stores them in the database. The byte constructor walks the array with a running offset, and
 * every section except the fixed 9-byte overspeeding control record starts with a one-byte count
 * that fixes its length. SaveToDB first inserts a header row keyed on the VIN and the three
 * overspeeding control values. It then passes the new row id to the fault, event, overspeeding
 * event and time adjustment sections, so the control data is stored only in that header row. The
 * sections must be set, by the byte constructor or the properties, before saving.
 */
using System;
using NLog;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Data.OleDb;
using WelleRex.Models.TachoDrive.InternalData.DataTypes;

namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{
    public class PRDT_Events_And_Faults : DataClass
    {
        #region Logger
        /// <summary>
        /// Shared NLog logger for warnings and errors raised while writing the header row.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
        #endregion

        /// <summary>
        /// Total bytes spanned by the five sections, summed at the end of the byte constructor.
        /// </summary>
        private int                                     _size;
        private DataTypes.VuFaultData                   _vuFaultData;
        private DataTypes.VuEventData                   _vuEventData;
        private DataTypes.VuOverSpeedingControlData     _vuOverSpeedingControlData;
        private DataTypes.VuOverSpeedingEventData       _vuOverSpeedingEventData;
        private DataTypes.VuTimeAdjustmentData          _vuTimeAdjustmentData;
        
        /// <summary>
        /// Created only by the byte constructor, so the parameterless path has no debug logger.
        /// </summary>
        private DebugLogger _debugLogger = null;

        //Konstruktoren
        public PRDT_Events_And_Faults()
        {
        }

        public PRDT_Events_And_Faults(byte[] value)
        {
            _debugLogger = new DebugLogger();
            
            // Fault section: one count byte plus 82 bytes per record. With value[0] = 2 it spans 1
            // + 2*82 = 165 bytes, so the event section's count byte is value[165].
            int vuFaultDataSize = 1 + ConvertIntoUnsigned1ByteInt(value[0]) * 82;
            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] * Fault data:");
            _vuFaultData = new DataTypes.VuFaultData(ArrayCopy(value, 0, vuFaultDataSize));

            // Event section: its count byte sits right after the fault section, with 83 bytes per
            // record.
            int vuEventDataSize = 1 + ConvertIntoUnsigned1ByteInt(value[vuFaultDataSize]) * 83;
            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] * Event data:");
            _vuEventData = new DataTypes.VuEventData(ArrayCopy(value, vuFaultDataSize, vuEventDataSize));

            // The overspeeding control record has no count byte and always takes 9 bytes.
            int vuOverSpeedingControlDataSize = 9;
            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] * Overspeeding control data:");
            _vuOverSpeedingControlData = new DataTypes.VuOverSpeedingControlData(ArrayCopy(value, vuFaultDataSize + vuEventDataSize, vuOverSpeedingControlDataSize));

            // Overspeeding event section: its count byte follows the control record, with 31 bytes
            // per record.
            int vuOverSpeedingEventDataSize = 1 + ConvertIntoUnsigned1ByteInt(value[vuFaultDataSize + vuEventDataSize + vuOverSpeedingControlDataSize]) * 31;
            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] * Overspeeding event data:");
            _vuOverSpeedingEventData = new DataTypes.VuOverSpeedingEventData(ArrayCopy(value, vuFaultDataSize + vuEventDataSize + vuOverSpeedingControlDataSize, vuOverSpeedingEventDataSize));

            // Time adjustment section: its count byte follows the overspeeding events, with 98
            // bytes per record.
            int vuTimeAdjustmentDataSize = 1 + ConvertIntoUnsigned1ByteInt(value[vuFaultDataSize + vuEventDataSize + vuOverSpeedingControlDataSize + vuOverSpeedingEventDataSize]) * 98;
            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] * VU time adjustment data:");
            _vuTimeAdjustmentData = new DataTypes.VuTimeAdjustmentData(ArrayCopy(value, vuFaultDataSize + vuEventDataSize + vuOverSpeedingControlDataSize + vuOverSpeedingEventDataSize, vuTimeAdjustmentDataSize));
            
            // With counts 2, 1, 0 and 0 this is 165 + 84 + 9 + 1 + 1 = 260.
            _size = vuFaultDataSize + vuEventDataSize + vuOverSpeedingControlDataSize + vuOverSpeedingEventDataSize + vuTimeAdjustmentDataSize;
        }

        /// <summary>
        /// Returns true only when a new header row was inserted and all four child sections were
        /// saved under its id. It returns false when the header insert was skipped or rejected.
        /// </summary>
        public bool SaveToDB(int id_VIN)
        {
            bool value = false;
            try
            {
                // A value of -1 means a matching row already existed or the insert failed with the
                // error code handled below; in both cases no child rows are written.
                int id = SaveToPRDT_Events_And_Faults(id_VIN);
                if (id > 0)
                {
                    _vuFaultData.SaveToVuFaultData(id, id_VIN);
                    _vuEventData.SaveToVuEventData(id, id_VIN);
                    _vuOverSpeedingEventData.SaveToVuOverSpeedingEventData(id, id_VIN);
                    _vuTimeAdjustmentData.SaveToVuTimeAdjustmentData(id, id_VIN);
                    value = true;
                }
                else
                {
                    value = false;
                }                
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return value;
        }

        /// <summary>
        /// Returns the id of the newly inserted header row, or -1 when a row with the same VIN and
        /// overspeeding control values already exists or the insert is rejected with the handled
        /// error code.
        /// </summary>
        public int SaveToPRDT_Events_And_Faults(int id_VIN)
        {
            string sql = string.Empty;
            int value = -1;
            
            OleDatabase db = BaseModelData.Database;
            if (db == null)
            {
                logger.Warn("OleDB is null");
            }
            else if (!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
            }

            try
            {
                using (OleDbCommand cmd = new OleDbCommand())
                {
                    cmd.Connection = db.Connection;
                    string sqlSelectPRDT = @"SELECT * FROM PRDT_Events_And_Faults WHERE ID_VIN = ? 
                                                                      AND LastOverspeedControlTime = ? 
                                                                      AND FirstOverspeedSince = ?
                                                                      AND NumberOfOverspeedSince = ?;";

                    // These values are read once and reused for both the duplicate check and the
                    // insert, so the two always compare and store the same data.
                    DateTime lastOverspeedControlTime = _vuOverSpeedingControlData.getLastOverspeedControlTime().GetTimeReal();
                    DateTime firstOverspeedSince = _vuOverSpeedingControlData.getFirstOverspeedSince().GetTimeReal();
                    short numberOfOverspeedSince = _vuOverSpeedingControlData.numberOfOverspeedSince;

                    // OLE DB binds the ? placeholders by position, so parameters must be added in
                    // the same order as the marks; the names given are not used for matching.
                    using (OleDbCommand SelectPRDTCmd = new OleDbCommand(sqlSelectPRDT, db.Connection))
                    {
                        SelectPRDTCmd.Parameters.Add("@ID_VIN", OleDbType.BigInt).Value = id_VIN;
                        SelectPRDTCmd.Parameters.Add("@LastOverspeedControlTime", OleDbType.DBTimeStamp).Value = lastOverspeedControlTime;
                        SelectPRDTCmd.Parameters.Add("@FirstOverspeedSince", OleDbType.DBTimeStamp).Value = firstOverspeedSince;
                        SelectPRDTCmd.Parameters.Add("@NumberOfOverspeedSince", OleDbType.UnsignedTinyInt).Value = numberOfOverspeedSince;

                        // Importing the same control values twice for a VIN therefore adds no
                        // second header row, and SaveToDB stores no child rows for it.
                        if (IsEntryExist(SelectPRDTCmd))  return -1;
                    }

                    sql = "INSERT INTO PRDT_Events_And_Faults " +
                            "(ID_VIN, LastOverspeedControlTime, FirstOverspeedSince, NumberOfOverspeedSince) " +
                            "VALUES " +
                            "(?, ?, ?, ?)";
                    sql = sql.Replace("\0", "");
                    cmd.CommandText = sql;
                    cmd.Parameters.Add("@ID_VIN", OleDbType.BigInt).Value = id_VIN;
                    cmd.Parameters.Add("@LastOverspeedControlTime", OleDbType.DBTimeStamp).Value = lastOverspeedControlTime;
                    cmd.Parameters.Add("@FirstOverspeedSince", OleDbType.DBTimeStamp).Value = firstOverspeedSince;
                    cmd.Parameters.Add("@NumberOfOverspeedSince", OleDbType.UnsignedTinyInt).Value = numberOfOverspeedSince;
                    try
                    {
                        cmd.ExecuteNonQuery();
                        // The inserted row's id is read back into value through GetMaxID's out
                        // parameter.
                        GetMaxID(cmd, out value, "IDPRDT_Events_And_Faults", "PRDT_Events_And_Faults");
                    }
                    catch (OleDbException exOleDb)
                    {
                        // That one error code is only logged as a warning and leads to -1. Any
                        // other OleDbException is logged and rethrown, wrapped with its code and
                        // message.
                        if (exOleDb.ErrorCode == -2147467259) { logger.Warn(exOleDb, "Insert into PRDT_Events_And_Faults not executed (" + exOleDb.ErrorCode + ")"); }
                        else
                        {
                            logger.Error(exOleDb);
                            throw new Exception("PRDT_Events_And_Faults.SaveToPRDT_Events_And_Faults", new Exception(exOleDb.ErrorCode + " - " + exOleDb.Message));
                        }
                        value = -1;
                    }
                    catch (Exception ex)
                    {
                        // Any non-OLE DB failure is logged and rethrown unchanged.
                        logger.Error(ex);
                        value = -1;
                        throw;
                    }
                }
            }
            finally
            {
            }
            return value;
        }

        //Eigenschaften
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public DataTypes.VuFaultData VuFaultData
        {
            // Public setters let XmlSerializer fill each section after the parameterless
            // constructor, since it only assigns through public properties.
            get { return _vuFaultData; }
            set { _vuFaultData = value; }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public DataTypes.VuEventData VuEventData
        {
            get { return _vuEventData; }
            set { _vuEventData = value; }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public DataTypes.VuOverSpeedingControlData VuOverSpeedingControlData
        {
            // The control data has no save call of its own; SaveToPRDT_Events_And_Faults reads its
            // three values for the header row.
            get { return _vuOverSpeedingControlData; }
            set { _vuOverSpeedingControlData = value; }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public DataTypes.VuOverSpeedingEventData VuOverSpeedingEventData
        {
            get { return _vuOverSpeedingEventData; }
            set { _vuOverSpeedingEventData = value; }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public DataTypes.VuTimeAdjustmentData VuTimeAdjustmentData
        {
            get { return _vuTimeAdjustmentData; }
            set { _vuTimeAdjustmentData = value; }
        }
    }
}
