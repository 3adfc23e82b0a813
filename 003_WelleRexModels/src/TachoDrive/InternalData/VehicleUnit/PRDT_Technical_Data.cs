/*
 * Turns a raw technical-data block from a vehicle unit into three parsed parts (unit
 * identification, paired sensor, calibration data) and stores identification and sensor fields as
 * one row of the PRDT_Technical_Data table. The byte-array constructor cuts the input at fixed
 * offsets, with only the calibration part varying in length, driven by a count byte. SaveToDB
 * wraps SaveToPRDT_Technical_Data, which first looks for an identical row for the same VIN ID and
 * inserts only when none is found, then reads back an ID. Both methods share the
 * BaseModelData.Database connection, which is closed after every save attempt, and they need an
 * instance built from bytes.
 */
using System;
using System.Data.OleDb;
using NLog;
using WelleRex.Models.TachoDrive.InternalData.DataTypes;
using static WelleRex.Models.TachoDrive.InternalData.DataClass;

namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{
    public class PRDT_Technical_Data : DataClass
    {
        /// <summary>
        /// One static logger is shared by all instances and receives the database warnings and
        /// errors.
        /// </summary>
        private static Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Total bytes this block takes from the input: 136 fixed bytes plus the calibration part.
        /// For example, a count byte of 2 gives 136 + 335 = 471.
        /// </summary>
        private int _size;
        private DataTypes.VuIdentification _vuIdentification;
        private DataTypes.SensorPaired _sensorPaired;
        private DataTypes.VuCalibrationData _vuCalibrationData;
        /// <summary>
        /// Set only by the byte-array constructor, like the three parsed parts above; an instance
        /// made with the parameterless constructor has all of them null.
        /// </summary>
        DebugLogger _debugLogger;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor, and VehicleUnitData lists this
        /// type among its Items elements. Nothing is parsed here, so such an instance cannot be
        /// saved.
        /// </summary>
        public PRDT_Technical_Data()
        {

        }

        /// <summary>
        /// The input must hold at least 137 bytes, because offset 136 is read directly, plus 167
        /// bytes for each calibration record that byte announces.
        /// </summary>
        public PRDT_Technical_Data(byte[] value)
        {
            _debugLogger = new DebugLogger();
            _size = 136;
            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] * Vehicle unit identification:");
            // Offsets 0 to 115 hold the vehicle unit identification.
            _vuIdentification = new DataTypes.VuIdentification(ArrayCopy(value, 0, 116));
            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] * Sensor paired:");
            // Offsets 116 to 135 hold the paired sensor data. The fixed part thus ends exactly at
            // 136, the value the size starts from.
            _sensorPaired = new DataTypes.SensorPaired(ArrayCopy(value, 116, 20));
            // vu de type VU_CALIBRATION_DATA_FIRST_GENERATION_LENGTH(69) + VU_CALIBRATION_DATA_SECOND_GENERATION_LENGTH(98) + (1)
            int calibration_record_length = 1 + (ConvertIntoUnsigned1ByteInt(value[136]) * 167);
            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] * Vehicle unit calibration data:");
            // The calibration slice begins at offset 136 and includes its own count byte, hence
            // the leading 1 in the length. For example, value[136] = 3 gives 1 + 3 * 167 = 502
            // bytes, covering offsets 136 to 637. A count of 0 still yields a one-byte slice.
            _vuCalibrationData = new DataTypes.VuCalibrationData(ArrayCopy(value, 136, calibration_record_length));
            // With a count byte of 3 the size becomes 136 + 502 = 638.
            _size = _size + calibration_record_length;
        }

        /// <summary>
        /// Returns true only when a new row was inserted and a positive ID came back. It returns
        /// false when an identical row already exists or the insert failed with the error code that
        /// is only logged. Every other exception reaches the caller unchanged.
        /// </summary>
        public Boolean SaveToDB(int id_VIN)
        {
            Boolean isOK = false;
            try
            {
                int tmpID = SaveToPRDT_Technical_Data(id_VIN);
                // An ID of 0 or below, including the -1 used for both skip cases, counts as not
                // saved.
                if (tmpID > 0)
                {
                    isOK = true;
                }
                else
                {
                    isOK = false;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return isOK;
        }

        /// <summary>
        /// Returns the ID read back after a successful insert, otherwise -1. OLE DB binds the ?
        /// markers by position, so in both commands the order of Parameters.Add calls must match
        /// the order of columns in the SQL. The parameter names are only labels.
        /// </summary>
        public int SaveToPRDT_Technical_Data(int id_VIN)
        {
            string sql = string.Empty;
            int lastID = -1;
            OleDatabase oleDatabase = BaseModelData.Database;

            // These checks only log a warning and do not stop the method; the connection is used
            // below either way.
            if (oleDatabase == null) logger.Warn("OleDB is null");
            else
            if (!oleDatabase.IsValid) logger.Warn("OleDB is not valid.");

            try
            {
                // This command is used for the insert and the ID lookup; the duplicate check runs
                // on its own command further down.
                using (OleDbCommand oledbCommand = new OleDbCommand())
                {
                    oledbCommand.Connection = oleDatabase.Connection;

                    // Nachschauen, ob der Eintrag schon exisitert
                    string sqlQuery =
                    @"SELECT * FROM PRDT_Technical_Data WHERE ID_VIN = ? 
                                                                  AND ManufacturerName_codePage = ? 
                                                                  AND ManufacturerName_name = ? 
                                                                  AND ManufacturerAdr_codePage = ? 
                                                                  AND ManufacturerAdr_address = ? 
                                                                  AND VuPartNumber = ? 
                                                                  AND SerialNumber_VU = ? 
                                                                  AND MonthYear_VU = ? 
                                                                  AND Type_VU = ? 
                                                                  AND ManufacturerCode_VU = ? 
                                                                  AND VuSoftwareVersion = ? 
                                                                  AND VuSoftInstallationDate = ? 
                                                                  AND VuManufacturingDate = ? 
                                                                  AND VuApprovalNumber = ? 
                                                                  AND SerialNumber_Sensor = ? 
                                                                  AND MonthYear_Sensor = ? 
                                                                  AND Type_Sensor = ? 
                                                                  AND ManufacturerCode_Sensor = ? 
                                                                  AND SensorApprovalNumber = ? 
                                                                  AND SensorPairingDateFirst = ?";

                    // ManufacturerName_*
                    short ManufacturerName_codePage = this._vuIdentification.getVuManufacturerName().getCodePage();
                    string ManufacturerName_name = this._vuIdentification.getVuManufacturerName().getNameString();

                    // ManufacturerAdr_*
                    short ManufacturerAdr_codePage = this._vuIdentification.getVuManufacturerAddress().getCodePage();
                    string ManufacturerAdr_address = this._vuIdentification.getVuManufacturerAddress().getAddressString();

                    // VuPartNumber
                    string VuPartNumber = this._vuIdentification.getVuPartNumber().getVuPartNumber();

                    // SerialNumber_VU
                    long SerialNumber_VU = this._vuIdentification.getVuSerialNumber().getSerialNumber();

                    // MonthYear_VU
                    string MonthYear_VU = this._vuIdentification.getVuSerialNumber().getMonthYearString();

                    // Type_VU
                    short Type_VU = this._vuIdentification.getVuSerialNumber().getType();

                    // ManufacturerCode_VU
                    short ManufacturerCode_VU = this._vuIdentification.getVuSerialNumber().getManufacturerCode().getManufacturerCode();

                    // VuSoftwareVersion 
                    string VuSoftwareVersion = this._vuIdentification.getVuSoftwareIdentification().getVuSoftwareVersion().getVuSoftwareVersion();

                    // VuSoftInstallationDate
                    DateTime VuSoftInstallationDate = this._vuIdentification.getVuSoftwareIdentification().getVuSoftInstallationDate().GetTimeReal();

                    // VuManufacturingDate
                    DateTime VuManufacturingDate = this._vuIdentification.getVuManufacturingDate().GetTimeReal();

                    // VuApprovalNumber 
                    string VuApprovalNumber = this._vuIdentification.getVuApprovalNumber().getVuApprovalNumber();

                    // SerialNumber_Sensor
                    long SerialNumber_Sensor = this._sensorPaired.getSensorSerialNumber().getSerialNumber();

                    // MonthYear_Sensor
                    string MonthYear_Sensor = this._sensorPaired.getSensorSerialNumber().getMonthYearString();

                    // Type_Sensor
                    short Type_Sensor = this._sensorPaired.getSensorSerialNumber().getType();

                    // ManufacturerCode_Sensor
                    short ManufacturerCode_Sensor = this._sensorPaired.getSensorSerialNumber().getManufacturerCode().getManufacturerCode();

                    // SensorApprovalNumber
                    string SensorApprovalNumber = this._sensorPaired.getSensorApprovalNumber().getSensorApprovalNumber();

                    // SensorPairingDateFirst  
                    DateTime SensorPairingDateFirst = this._sensorPaired.getSensorPairingDateFirst().GetTimeReal();

                    // The twenty parameters follow the twenty ? markers in sqlQuery one for one,
                    // beginning with the VIN ID.
                    using (OleDbCommand commandQuery = new OleDbCommand(sqlQuery, oleDatabase.Connection))
                    {

                        // The int VIN ID is sent as BigInt; the same type is used for the insert.
                        commandQuery.Parameters.Add("@ID_VIN", OleDbType.BigInt).Value = id_VIN;
                        commandQuery.Parameters.Add("@ManufacturerName_codePage", OleDbType.UnsignedTinyInt).Value = ManufacturerName_codePage;
                        // The lookup passes the values through WithoutNullChars, the same as the
                        // insert, so a stored row matches the values it was saved from.
                        commandQuery.Parameters.Add("@ManufacturerName_name", OleDbType.VarChar).Value = WithoutNullChars(ManufacturerName_name);
                        commandQuery.Parameters.Add("@ManufacturerAdr_codePage", OleDbType.UnsignedTinyInt).Value = ManufacturerAdr_codePage;
                        commandQuery.Parameters.Add("@ManufacturerAdr_address", OleDbType.VarChar).Value = WithoutNullChars(ManufacturerAdr_address);
                        commandQuery.Parameters.Add("@VuPartNumber", OleDbType.VarChar).Value = WithoutNullChars(VuPartNumber);
                        commandQuery.Parameters.Add("@SerialNumber_VU", OleDbType.BigInt).Value = SerialNumber_VU;
                        commandQuery.Parameters.Add("@MonthYear_VU", OleDbType.VarChar).Value = WithoutNullChars(MonthYear_VU);
                        commandQuery.Parameters.Add("@Type_VU", OleDbType.UnsignedTinyInt).Value = Type_VU;
                        commandQuery.Parameters.Add("@ManufacturerCode_VU", OleDbType.UnsignedTinyInt).Value = ManufacturerCode_VU;
                        commandQuery.Parameters.Add("@VuSoftwareVersion", OleDbType.VarChar).Value = WithoutNullChars(VuSoftwareVersion);
                        // The three dates are compared for exact equality, so a stored timestamp
                        // that differs in any part does not count as a match.
                        commandQuery.Parameters.Add("@VuSoftInstallationDate", OleDbType.DBTimeStamp).Value = VuSoftInstallationDate;
                        commandQuery.Parameters.Add("@VuManufacturingDate", OleDbType.DBTimeStamp).Value = VuManufacturingDate;
                        commandQuery.Parameters.Add("@VuApprovalNumber", OleDbType.VarChar).Value = WithoutNullChars(VuApprovalNumber);
                        commandQuery.Parameters.Add("@SerialNumber_Sensor", OleDbType.BigInt).Value = SerialNumber_Sensor;
                        commandQuery.Parameters.Add("@MonthYear_Sensor", OleDbType.VarChar).Value = WithoutNullChars(MonthYear_Sensor);
                        commandQuery.Parameters.Add("@Type_Sensor", OleDbType.UnsignedTinyInt).Value = Type_Sensor;
                        commandQuery.Parameters.Add("@ManufacturerCode_Sensor", OleDbType.UnsignedTinyInt).Value = ManufacturerCode_Sensor;
                        commandQuery.Parameters.Add("@SensorApprovalNumber", OleDbType.VarChar).Value = WithoutNullChars(SensorApprovalNumber);
                        commandQuery.Parameters.Add("@SensorPairingDateFirst", OleDbType.DBTimeStamp).Value = SensorPairingDateFirst;

                        // When a matching row exists, the method returns -1 before inserting
                        // anything. The finally block below still closes the connection on this
                        // path.
                        if (IsEntryExist(commandQuery))
                            return -1;
                    }

                    // The column list names the same twenty fields, in the same order, as the
                    // lookup's WHERE clause, so both commands are built from one set of values.
                    sql = "INSERT INTO PRDT_Technical_Data (ID_VIN, ManufacturerName_codePage, ManufacturerName_name, ManufacturerAdr_codePage, ManufacturerAdr_address, VuPartNumber, SerialNumber_VU, MonthYear_VU, Type_VU, ManufacturerCode_VU, VuSoftwareVersion, VuSoftInstallationDate, VuManufacturingDate, VuApprovalNumber, SerialNumber_Sensor, MonthYear_Sensor, Type_Sensor, ManufacturerCode_Sensor, SensorApprovalNumber, SensorPairingDateFirst) " +
                                "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

                    oledbCommand.CommandText = sql;
                    // A fresh parameter set is built here because the lookup's parameters belong
                    // to the other command's collection.
                    oledbCommand.Parameters.Add("@ID_VIN", OleDbType.BigInt).Value = id_VIN;
                    oledbCommand.Parameters.Add("@ManufacturerName_codePage", OleDbType.UnsignedTinyInt).Value = ManufacturerName_codePage;
                    oledbCommand.Parameters.Add("@ManufacturerName_name", OleDbType.VarChar).Value = WithoutNullChars(ManufacturerName_name);
                    oledbCommand.Parameters.Add("@ManufacturerAdr_codePage", OleDbType.UnsignedTinyInt).Value = ManufacturerAdr_codePage;
                    oledbCommand.Parameters.Add("@ManufacturerAdr_address", OleDbType.VarChar).Value = WithoutNullChars(ManufacturerAdr_address);
                    oledbCommand.Parameters.Add("@VuPartNumber", OleDbType.VarChar).Value = WithoutNullChars(VuPartNumber);
                    oledbCommand.Parameters.Add("@SerialNumber_VU", OleDbType.BigInt).Value = SerialNumber_VU;
                    oledbCommand.Parameters.Add("@MonthYear_VU", OleDbType.VarChar).Value = WithoutNullChars(MonthYear_VU);
                    oledbCommand.Parameters.Add("@Type_VU", OleDbType.UnsignedTinyInt).Value = Type_VU;
                    oledbCommand.Parameters.Add("@ManufacturerCode_VU", OleDbType.UnsignedTinyInt).Value = ManufacturerCode_VU;
                    oledbCommand.Parameters.Add("@VuSoftwareVersion", OleDbType.VarChar).Value = WithoutNullChars(VuSoftwareVersion);
                    oledbCommand.Parameters.Add("@VuSoftInstallationDate", OleDbType.DBTimeStamp).Value = VuSoftInstallationDate;
                    oledbCommand.Parameters.Add("@VuManufacturingDate", OleDbType.DBTimeStamp).Value = VuManufacturingDate;
                    oledbCommand.Parameters.Add("@VuApprovalNumber", OleDbType.VarChar).Value = WithoutNullChars(VuApprovalNumber);
                    oledbCommand.Parameters.Add("@SerialNumber_Sensor", OleDbType.BigInt).Value = SerialNumber_Sensor;
                    oledbCommand.Parameters.Add("@MonthYear_Sensor", OleDbType.VarChar).Value = WithoutNullChars(MonthYear_Sensor);
                    oledbCommand.Parameters.Add("@Type_Sensor", OleDbType.UnsignedTinyInt).Value = Type_Sensor;
                    oledbCommand.Parameters.Add("@ManufacturerCode_Sensor", OleDbType.UnsignedTinyInt).Value = ManufacturerCode_Sensor;
                    oledbCommand.Parameters.Add("@SensorApprovalNumber", OleDbType.VarChar).Value = WithoutNullChars(SensorApprovalNumber);
                    oledbCommand.Parameters.Add("@SensorPairingDateFirst", OleDbType.DBTimeStamp).Value = SensorPairingDateFirst;
                    try
                    {
                        oledbCommand.ExecuteNonQuery();
                        // The insert parameters are cleared so that GetMaxID can reuse the command
                        // without the twenty values still attached.
                        oledbCommand.Parameters.Clear();

                        // lastID is set from the IDPRDT_Technical_Data column of
                        // PRDT_Technical_Data. It keeps its initial -1 if this call fails first.
                        GetMaxID(oledbCommand, out lastID, "IDPRDT_Technical_Data", "PRDT_Technical_Data");
                    }
                    catch (OleDbException ex)
                    {
                        // This error code is logged as a warning. The method then returns -1, the
                        // same value as for "already saved", so the caller cannot tell these two
                        // cases apart.
                        if (ex.ErrorCode == -2147467259)
                        {
                            logger.Warn(ex, "Insert into PRDT_Technical_Data not executed (" + ex.ErrorCode + ")");
                        }
                        else
                        {
                            logger.Error(ex);
                            // Any other OLE DB error is logged and rethrown as a new exception.
                            // Only the error code and message are kept in the inner exception
                            // text, not the OleDbException object itself.
                            throw new Exception("PRDT_Technical_Data.SaveToPRDT_Technical_Data", new Exception(ex.ErrorCode.ToString() + " - " + ex.Message));
                        }
                        // Reached only for the error code that is logged as a warning, so the
                        // method returns -1 instead of throwing.
                        lastID = -1;

                    }
                    catch (Exception ex)
                    {
                        // Errors other than OLE DB ones are logged and rethrown unchanged. The
                        // assignment to lastID has no effect on the caller, since the method exits
                        // by exception.
                        logger.Error(ex);
                        lastID = -1;
                        throw;
                    }
                }
            }
            finally
            {
                // The shared connection is closed on every path: after a successful insert, after
                // the duplicate return and after an exception. The next user of
                // BaseModelData.Database must open it again. The nested checks skip the close when
                // the database or its connection is null or the connection is already closed.
                if (oleDatabase != null)
                    if (oleDatabase.Connection != null)
                        if (oleDatabase.Connection.State != System.Data.ConnectionState.Closed)
                            oleDatabase.Connection.Close();
            }
            // Holds the ID read back after the insert, or -1 after the logged-only error code.
            return lastID;
        }

        /// <summary>
        /// Doubles each single quote, so "O'Neil" becomes "O''Neil". A null or empty string is
        /// returned as it is.
        /// </summary>
        private static string EscapedString(string stringToEscape)
        {
            return String.IsNullOrEmpty(stringToEscape) ? stringToEscape : stringToEscape.Replace("'", "''");
        }

        // Zur Sicherheit, falls noch ein Null-Zeichen im String vorhanden ist, rausnehmen
        private static string WithoutNullChars(string value)
        {
            // A null value becomes an empty string, so the lookup and the insert never send a null
            // for a text column. For example, "AB\0\0" becomes "AB".
            return value == null ? string.Empty : value.Replace("\0", "");
        }
    }
}
