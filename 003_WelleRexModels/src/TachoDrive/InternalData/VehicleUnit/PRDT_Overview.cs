namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit {
    using System;
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Data;
    using System.Data.OleDb;
    using NLog;
    using WelleRex.Models.TachoDrive.InternalData.DataTypes;


    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="VehicleUnit")]
    public class PRDT_Overview : DataClass {
        private DataTypes.MemberStateCertificate _memberStateCertificate;
        private DataTypes.VuCertificate _vuCertificate;
        private DataTypes.VehicleIdentificationNumber _vehicleIdentificationNumber;
        private DataTypes.VehicleRegistrationIdentification _vehicleRegistrationIdentification;
        private DataTypes.CurrentDateTime _currentDateTime;
        private DataTypes.VuDownloadablePeriod _vuDownloadablePeriod;
        private DataTypes.CardSlotsStatus _cardSlotsStatus;
        private DataTypes.VuDownloadActivityData _vuDownloadActivityData;
        private DataTypes.VuCompanyLocksData _vuCompanyLocksData;
        private DataTypes.VuControlActivityData _vuControlActivityData;

        private DebugLogger _debugLogger;
        private int _size;

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DataTypes.MemberStateCertificate MemberStateCertificate {
            get {
                return this._memberStateCertificate;
            }
            set {
                this._memberStateCertificate = value;
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DataTypes.VuCertificate VuCertificate {
            get {
                return this._vuCertificate;
            }
            set {
                this._vuCertificate = value;
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DataTypes.VehicleIdentificationNumber VehicleIdentificationNumber {
            get {
                return this._vehicleIdentificationNumber;
            }
            set {
                this._vehicleIdentificationNumber = value;
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DataTypes.VehicleRegistrationIdentification VehicleRegistrationIdentification {
            get {
                return this._vehicleRegistrationIdentification;
            }
            set {
                this._vehicleRegistrationIdentification = value;
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DataTypes.CurrentDateTime CurrentDateTime {
            get {
                return this._currentDateTime;
            }
            set {
                this._currentDateTime = value;
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DataTypes.VuDownloadablePeriod VuDownloadablePeriod {
            get {
                return this._vuDownloadablePeriod;
            }
            set {
                this._vuDownloadablePeriod = value;
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DataTypes.CardSlotsStatus CardSlotsStatus {
            get {
                return this._cardSlotsStatus;
            }
            set {
                this._cardSlotsStatus = value;
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DataTypes.VuDownloadActivityData VuDownloadActivityData {
            get {
                return this._vuDownloadActivityData;
            }
            set {
                this._vuDownloadActivityData = value;
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DataTypes.VuCompanyLocksData VuCompanyLocksData {
            get {
                return this._vuCompanyLocksData;
            }
            set {
                this._vuCompanyLocksData = value;
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DataTypes.VuControlActivityData VuControlActivityData {
            get {
                return this._vuControlActivityData;
            }
            set {
                this._vuControlActivityData = value;
            }
        }

        public PRDT_Overview() {
        }

        #region for DataRecording
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private byte[] memberStateCertificateField;
        private byte[] vuCertificateField;
        private string vehicleIdentificationNumberField;
        private VehicleRegistrationIdentification vehicleRegistrationIdentificationField;
        private string currentDateTimeField;
        private VuDownloadablePeriod vuDownloadablePeriodField;
        private byte[] cardSlotsStatusField;
        private VuDownloadActivityData vuDownloadActivityDataField;
        private VuCompanyLocksData vuCompanyLocksDataField;
        private VuControlActivityData vuControlActivityDataField;
        public PRDT_Overview(byte[] value) {
            _debugLogger = new DebugLogger();

            int index = 491;
            _memberStateCertificate = new DataTypes.MemberStateCertificate(ArrayCopy(value, 0, 194));
            _vuCertificate = new DataTypes.VuCertificate(ArrayCopy(value, 194, 194));
            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] * Vehicle identification:");
            _vehicleIdentificationNumber = new DataTypes.VehicleIdentificationNumber(ArrayCopy(value, 388, 17));
            _vehicleRegistrationIdentification = new DataTypes.VehicleRegistrationIdentification(ArrayCopy(value, 405, 15));

            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] * Current date and time:");
            _currentDateTime = new DataTypes.CurrentDateTime(ArrayCopy(value, 420, 4));

            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] * Vu downloadable period:");
            _vuDownloadablePeriod = new DataTypes.VuDownloadablePeriod(ArrayCopy(value, 424, 8));

            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] * Card slots status:");
            _cardSlotsStatus = new DataTypes.CardSlotsStatus(value[432]);
            _debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Value: %02x\n", _cardSlotsStatus.getCardSlotsStatus());
            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Driver slot:");
            byte val = _cardSlotsStatus.GetDriverCardSlotsStatus();
            switch (val) {
                case 0x00:
                    _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "  [INFO_EXT] no card inserted");
                break;
                case 0x01:
                    _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "  [INFO_EXT] driver card inserted");
                break;
                case 0x02:
                    _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "  [INFO_EXT] workshop card inserted");
                break;
                case 0x03:
                    _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "  [INFO_EXT] control card inserted");
                break;
                case 0x04:
                    _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "  [INFO_EXT] company card inserted");
                break;
                default:
                    _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "  [INFO_EXT] ????");
                break;
            }

            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Co-driver slot:");
            byte val2 = _cardSlotsStatus.getCoDriverCardSlotsStatus();
            switch (val2) {
                case 0x00:
                    _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "  [INFO_EXT] no card inserted");
                    break;
                case 0x01:
                    _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "  [INFO_EXT] driver card inserted");
                    break;
                case 0x02:
                    _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "  [INFO_EXT] workshop card inserted");
                    break;
                case 0x03:
                    _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "  [INFO_EXT] control card inserted");
                    break;
                case 0x04:
                    _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "  [INFO_EXT] company card inserted");
                    break;
                default:
                    _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "  [INFO_EXT] ????");
                    break;
            }

            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] * Previous VU download:");
            _vuDownloadActivityData = new DataTypes.VuDownloadActivityData(ArrayCopy(value, 433, 58));

            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] * VU company locks data:");
            int size = 1 + ConvertIntoUnsigned1ByteInt(value[index])*98;
            VuCompanyLocksData = new DataTypes.VuCompanyLocksData(ArrayCopy(value, index, size));

            _debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] * VU control activity data:");
            int sizeControlActivityData = 1 + ConvertIntoUnsigned1ByteInt(value[index + size])*31;
            VuControlActivityData = new DataTypes.VuControlActivityData(ArrayCopy(value, index+size, sizeControlActivityData));
            _size = index+size+sizeControlActivityData;
        }


        public bool SaveToDB(int id_VIN) {
            bool ret = false;
            try {

                int id_PRDT_Overview = SaveToPRDT_Overview(id_VIN);
                if (id_PRDT_Overview > 0) { // WAS a new entry
                    VuCompanyLocksData.SaveToVuCompanyLocksData(id_PRDT_Overview, id_VIN);
                    VuControlActivityData.SaveToVuControlActivityData(id_PRDT_Overview, id_VIN);
                    ret = true;
                } else {
                    ret = false;
                }
            }
            catch (Exception ex) {

                throw ex;
            }
            return ret;
        }

        private static string EscapeString(string stringToEscape) {
            return stringToEscape.Replace("'", "''");
        }

        /// <summary>
        /// Turns an escaped string back into the value to store and removes null characters
        /// </summary>
        private static string ToInsertValue(string escapedValue) {
            return escapedValue.Replace("''", "'").Replace("\0", "");
        }

        public int SaveToPRDT_Overview(int id_VIN) {
            string sql = String.Empty;
            int id = -1;

            OleDatabase oleDB = Models.BaseModelData.Database;
            if (oleDB == null) {
                logger.Warn("OleDB is null");
            } else if (!oleDB.IsValid) {
                logger.Warn("OleDB is not valid.");
            }

            try {
                using (OleDbCommand cmd = new OleDbCommand()) {
                    cmd.Connection = oleDB.Connection;
                    string sqlSearch = @"SELECT * FROM PRDT_Overview WHERE ID_VIN = ? 
                                                             AND MemberStateCertificate1 = ? 
                                                             AND MemberStateCertificate2 = ?
                                                             AND VuCertificate1 = ? 
                                                             AND VuCertificate2 = ? 
                                                             AND VehicleIdentificationNumber = ?
                                                             AND VehicleRegistrationNation = ? 
                                                             AND VehicleRegNumber_codePage = ? 
                                                             AND VehicleRegNumber = ? 
                                                             AND CurrentDateTime = ? 
                                                             AND MinDownloadableTime = ? 
                                                             AND MaxDownloadableTime = ? 
                                                             AND CardSlotsStatus = ? 
                                                             AND DownloadingTime = ? 
                                                             AND CardType = ? 
                                                             AND CardIssuingMemberState = ? 
                                                             AND OwnerDriverIdentification = ? 
                                                             AND CardConsecutiveIndex = ? 
                                                             AND CardReplacementIndex = ? 
                                                             AND CardRenewalIndex = ? 
                                                             AND CompanyWorkshop_codePage = ? 
                                                             AND CompanyWorkshop_name = ?";
                    //Escape string
                    string memberStateCertificate1 = EscapeString(_memberStateCertificate.GetCertificateHex(1));
                    string memberStateCertificate2 = EscapeString(_memberStateCertificate.GetCertificateHex(2));
                    string vuCertificate1 = EscapeString(_vuCertificate.GetCertificateHex(1));
                    string vuCertificate2 = EscapeString(_vuCertificate.GetCertificateHex(2));
                    string vehicleIdentificationNumber = EscapeString(_vehicleIdentificationNumber.VehicleIdentificationNumberValue);
                    short vehicleRegNat = _vehicleRegistrationIdentification.vehicleRegistrationNation.nationNumeric;
                    ushort vehicleRegNum_codePage = _vehicleRegistrationIdentification.vehicleRegistrationNumber.codePage;
                    string vehicleRegNum = EscapeString(_vehicleRegistrationIdentification.vehicleRegistrationNumber.vehicleRegNumber);
                    DateTime currentDate = _currentDateTime.GetTimeReal();
                    DateTime minCardDL = _vuDownloadablePeriod.GetMinDownloadableTime();
                    DateTime maxCardDL = _vuDownloadablePeriod.GetMaxDownloadableTime();
                    string cardSlotStatus = EscapeString(_cardSlotsStatus.cardSlotsStatus.ToHexString());
                    DateTime dlTime = _vuDownloadActivityData.GetDownloadingTime();
                    ushort cardType = _vuDownloadActivityData.fullCardNumber.cardType;
                    ushort cardIssuer = _vuDownloadActivityData.fullCardNumber.cardIssuingMemberState;
                    string cardOwner = EscapeString(_vuDownloadActivityData.fullCardNumber.cardNumber.GetOwnerDriverIdentification());
                    char cardConsecIdx = _vuDownloadActivityData.fullCardNumber.cardNumber.getCardConsecutiveIndex().cardConsecutiveIndex;
                    char cardReplIdx = _vuDownloadActivityData.fullCardNumber.cardNumber.getCardReplacementIndex().cardReplacementIndex;
                    char cardRenewIdx = _vuDownloadActivityData.fullCardNumber.cardNumber.getCardRenewalIndex().cardRenewalIndex;
                    ushort companyWorkshop_codePage = _vuDownloadActivityData.companyOrWorkshopName.codePage;
                    string companyWorkshop_name = EscapeString(_vuDownloadActivityData.companyOrWorkshopName.getNameString());

                    using (OleDbCommand cmdSearch = new OleDbCommand(sqlSearch, oleDB.Connection)) {
                        cmdSearch.Parameters.Add("@ID_VIN", OleDbType.BigInt).Value = id_VIN;
                        cmdSearch.Parameters.Add("@MemberStateCertificate1", OleDbType.VarChar).Value = ToInsertValue(memberStateCertificate1);
                        cmdSearch.Parameters.Add("@MemberStateCertificate2", OleDbType.VarChar).Value = ToInsertValue(memberStateCertificate2);
                        cmdSearch.Parameters.Add("@VuCertificate1", OleDbType.VarChar).Value = ToInsertValue(vuCertificate1);
                        cmdSearch.Parameters.Add("@VuCertificate2", OleDbType.VarChar).Value = ToInsertValue(vuCertificate2);
                        cmdSearch.Parameters.Add("@VehicleIdentificationNumber", OleDbType.VarChar).Value = ToInsertValue(vehicleIdentificationNumber);
                        cmdSearch.Parameters.Add("@VehicleRegistrationNation", OleDbType.UnsignedTinyInt).Value = vehicleRegNat;
                        cmdSearch.Parameters.Add("@VehicleRegNumber_codePage", OleDbType.UnsignedTinyInt).Value = vehicleRegNum_codePage;
                        cmdSearch.Parameters.Add("@VehicleRegNumber", OleDbType.VarChar).Value = ToInsertValue(vehicleRegNum);
                        cmdSearch.Parameters.Add("@CurrentDateTime", OleDbType.DBTimeStamp).Value = currentDate;
                        cmdSearch.Parameters.Add("@MinDownloadableTime", OleDbType.DBTimeStamp).Value = minCardDL;
                        cmdSearch.Parameters.Add("@MaxDownloadableTime", OleDbType.DBTimeStamp).Value = maxCardDL;
                        cmdSearch.Parameters.Add("@CardSlotsStatus", OleDbType.VarChar).Value = ToInsertValue(cardSlotStatus);
                        cmdSearch.Parameters.Add("@DownloadingTime", OleDbType.DBTimeStamp).Value = dlTime;
                        cmdSearch.Parameters.Add("@CardType", OleDbType.UnsignedTinyInt).Value = cardType;
                        cmdSearch.Parameters.Add("@CardIssuingMemberState", OleDbType.UnsignedTinyInt).Value = cardIssuer;
                        cmdSearch.Parameters.Add("@OwnerDriverIdentification", OleDbType.VarChar).Value = ToInsertValue(cardOwner);
                        cmdSearch.Parameters.Add("@CardConsecutiveIndex", OleDbType.VarChar).Value = cardConsecIdx.ToString().Replace("\0", "");
                        cmdSearch.Parameters.Add("@CardReplacementIndex", OleDbType.VarChar).Value = cardReplIdx.ToString().Replace("\0", "");
                        cmdSearch.Parameters.Add("@CardRenewalIndex", OleDbType.VarChar).Value = cardRenewIdx.ToString().Replace("\0", "");
                        cmdSearch.Parameters.Add("@CompanyWorkshop_codePage", OleDbType.UnsignedTinyInt).Value = companyWorkshop_codePage;
                        cmdSearch.Parameters.Add("@CompanyWorkshop_name", OleDbType.VarChar).Value = ToInsertValue(companyWorkshop_name);

                        if (IsEntryExist(cmdSearch))
                            return -1;
                    }

                    sql = "INSERT INTO PRDT_Overview (" +
                          "ID_VIN, " +
                          "MemberStateCertificate1, " +
                          "MemberStateCertificate2, " +
                          "VuCertificate1, " +
                          "VuCertificate2, " +
                          "VehicleIdentificationNumber, " +
                          "VehicleRegistrationNation, " +
                          "VehicleRegNumber_codePage, " +
                          "VehicleRegNumber, " +
                          "CurrentDateTime, " +
                          "MinDownloadableTime, " +
                          "MaxDownloadableTime, " +
                          "CardSlotsStatus, " +
                          "DownloadingTime, " +
                          "CardType, " +
                          "CardIssuingMemberState, " +
                          "OwnerDriverIdentification, " +
                          "CardConsecutiveIndex, " +
                          "CardReplacementIndex, " +
                          "CardRenewalIndex, " +
                          "CompanyWorkshop_codePage, " +
                          "CompanyWorkshop_name" +
                          ") " +
                          "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

                    cmd.CommandText = sql;
                    //ID_VIN (string because of old TF2 schemes must not be converted as an integer)
                    cmd.Parameters.Add("@ID_VIN", OleDbType.VarChar).Value = id_VIN.ToString();
                    cmd.Parameters.Add("@MemberStateCertificate1", OleDbType.VarChar).Value = ToInsertValue(memberStateCertificate1);
                    cmd.Parameters.Add("@MemberStateCertificate2", OleDbType.VarChar).Value = ToInsertValue(memberStateCertificate2);
                    cmd.Parameters.Add("@VuCertificate1", OleDbType.VarChar).Value = ToInsertValue(vuCertificate1);
                    cmd.Parameters.Add("@VuCertificate2", OleDbType.VarChar).Value = ToInsertValue(vuCertificate2);
                    cmd.Parameters.Add("@VehicleIdentificationNumber", OleDbType.VarChar).Value = ToInsertValue(vehicleIdentificationNumber);
                    cmd.Parameters.Add("@VehicleRegistrationNation", OleDbType.UnsignedTinyInt).Value = vehicleRegNat;
                    cmd.Parameters.Add("@VehicleRegNumber_codePage", OleDbType.UnsignedTinyInt).Value = vehicleRegNum_codePage;
                    cmd.Parameters.Add("@VehicleRegNumber", OleDbType.VarChar).Value = ToInsertValue(vehicleRegNum);
                    cmd.Parameters.Add("@CurrentDateTime", OleDbType.DBTimeStamp).Value = currentDate;
                    cmd.Parameters.Add("@MinDownloadableTime", OleDbType.DBTimeStamp).Value = minCardDL;
                    cmd.Parameters.Add("@MaxDownloadableTime", OleDbType.DBTimeStamp).Value = maxCardDL;
                    cmd.Parameters.Add("@CardSlotsStatus", OleDbType.VarChar).Value = ToInsertValue(cardSlotStatus);
                    cmd.Parameters.Add("@DownloadingTime", OleDbType.DBTimeStamp).Value = dlTime;
                    cmd.Parameters.Add("@CardType", OleDbType.UnsignedTinyInt).Value = cardType;
                    cmd.Parameters.Add("@CardIssuingMemberState", OleDbType.UnsignedTinyInt).Value = cardIssuer;
                    cmd.Parameters.Add("@OwnerDriverIdentification", OleDbType.VarChar).Value = ToInsertValue(cardOwner);
                    cmd.Parameters.Add("@CardConsecutiveIndex", OleDbType.VarChar).Value = cardConsecIdx.ToString().Replace("\0", "");
                    cmd.Parameters.Add("@CardReplacementIndex", OleDbType.VarChar).Value = cardReplIdx.ToString().Replace("\0", "");
                    cmd.Parameters.Add("@CardRenewalIndex", OleDbType.VarChar).Value = cardRenewIdx.ToString().Replace("\0", "");
                    cmd.Parameters.Add("@CompanyWorkshop_codePage", OleDbType.UnsignedTinyInt).Value = companyWorkshop_codePage;
                    cmd.Parameters.Add("@CompanyWorkshop_name", OleDbType.VarChar).Value = ToInsertValue(companyWorkshop_name);
                    // Execute query 
                    try {
                        cmd.ExecuteNonQuery();
                        GetMaxID(cmd, out id, "IDPRDT_Overview", "PRDT_Overview");
                    } catch (System.Data.OleDb.OleDbException ex) {
                        if (ex.ErrorCode == -2147467259) {
                            //Dataset value already exist in DB
                            logger.Warn(ex, "Insert into PRDT_Overview not executed (" + ex.ErrorCode + ")");
                        } else {
                            logger.Error(ex);
                            throw new Exception("OleIO.Save", new Exception(ex.ErrorCode.ToString() + " - " + ex.Message));
                        }
                        id = -1;
                    } catch (Exception ex) {
                        logger.Error(ex);
                        id = -1;
                        throw;
                    }
                }
            } finally {
            }
            
            return id;
        }
        #endregion


        /// <summary>
        /// Returns last vehicle unit download date from ID_VIN
        /// </summary>
        /// <param name="id_VIN">Vehicle identification number</param>
        /// <returns>Default value on error or when no entry within PRDT_Overview was found</returns>
        public static DateTime GetLastDownloadDate(long id_VIN) {
            return GetLastDownloadDate(id_VIN, false);
        }


        /// <summary>
        /// Returns last vehicle unit download date from ID_VIN
        /// </summary>
        /// <param name="id_VIN">Vehicle identification number</param>
        /// <param name="closeDbConnection">At the end close database connection</param>
        /// <returns>Default value on error or when no entry within PRDT_Overview was found</returns>
        public static DateTime GetLastDownloadDate(long id_VIN, bool closeDbConnection) {

            DateTime resultValue = new DateTime();
            String sql = "SELECT Max(PRDT_Overview.DownloadingTime) AS LastDownloadingTime " +
                         "FROM PRDT_Overview " +
                         "WHERE PRDT_Overview.ID_VIN = ?";

            OleDatabase oleDB = Models.BaseModelData.Database;
            if (oleDB == null) {
                logger.Warn("OleDB is null");
                return resultValue;
            } else if (!oleDB.IsValid) {
                logger.Warn("OleDB is not valid.");
                return resultValue;
            }

            try {
                if (oleDB.Connection == null || oleDB.Connection.State != ConnectionState.Open) {
                    return resultValue;
                }
                using (OleDbDataAdapter da = new OleDbDataAdapter(sql, oleDB.Connection)) {
                    da.SelectCommand.Parameters.Add("@ID_VIN", OleDbType.BigInt).Value = id_VIN;
                    using (DataTable dt = new DataTable()) {
                        try {
                            if (da.Fill(dt) > 0 && dt.Rows.Count > 0) {
                                return DateTime.Parse(dt.Rows[0]["LastDownloadingTime"].ToString());
                            }
                        } catch (Exception ex) {
                            logger.Error(ex);
                        }
                    }
                }
            } 
            catch (Exception ex){
                logger.Error(ex);
                throw;
            } finally {
                if (closeDbConnection) {
                    if (oleDB.Connection != null) {
                        if (oleDB.Connection.State != ConnectionState.Closed) {
                            oleDB.Connection.Close();
                        }
                    }
                }
            }
            return resultValue;
        }

        /// <summary>
        /// This function returns the company or workshop name of the latest overview entry specified with the idVin
        /// </summary>
        /// <param name="idVin">VIN-ID from database</param>
        /// <param name="closeDbConnection">Close database connection properly</param>
        /// <returns>String with the company or workshop name</returns>
        public static String GetCompanyName(long idVin, bool closeDbConnection) {

            String companyWorkshop_name = String.Empty;
            String sql = "SELECT CompanyWorkshop_name " +
                             "FROM PRDT_Overview " +
                             "WHERE PRDT_Overview.ID_VIN = ? ORDER BY CurrentDateTime DESC";

            OleDatabase oleDB = Models.BaseModelData.Database;
            if (oleDB == null) {
                logger.Warn("OleDB is null");
                return companyWorkshop_name;
            } else if (!oleDB.IsValid) {
                logger.Warn("OleDB is not valid.");
                return companyWorkshop_name;
            }

            try {
                if (oleDB.Connection == null || oleDB.Connection.State != ConnectionState.Open) {
                    return companyWorkshop_name;
                }
                using (OleDbDataAdapter da = new OleDbDataAdapter(sql, oleDB.Connection)) {
                    da.SelectCommand.Parameters.Add("@ID_VIN", OleDbType.BigInt).Value = idVin;
                    using (DataTable dt = new DataTable()) {
                        try {
                            if (da.Fill(dt) > 0 && dt.Rows.Count > 0) {
                                companyWorkshop_name = dt.Rows[0]["CompanyWorkshop_name"].ToString();
                                return companyWorkshop_name;
                            }
                        } catch (Exception ex) {
                            logger.Error(ex);
                        }
                    }
                }
            } catch (Exception ex) {
                logger.Error(ex);
                throw;
            } finally {
                if (closeDbConnection) {
                    if (oleDB.Connection != null) {
                        if (oleDB.Connection.State != ConnectionState.Closed) {
                            oleDB.Connection.Close();
                        }
                    }
                }
            }
            return companyWorkshop_name;
        }
    }

}
