/*
 * Parses a block made of one count byte followed by that many 98-byte company lock records. Each
 * parsed record is kept in both a list and an 80-slot array, and the save method writes one
 * database row per lock from that array. The byte constructor must run before
 * SaveToVuCompanyLocksData, which reads array entries 0 to noOfLocks - 1; after the parameterless
 * constructor noOfLocks is 0 and nothing is inserted. Parsing errors are logged and swallowed,
 * while insert errors are rethrown except for one OleDb error code.
 */
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using WelleRex.Models.SQL;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /**
     * This class contains all company locks of a VU
     * Values are directly compared against the hex-editor report, so that errors can be evaluated
     **/
    public class VuCompanyLocksData : DataClass
    {
        /// <summary>
        /// Shared by all instances. It is used for trace output while parsing and for warnings and
        /// errors while saving.
        /// </summary>
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Total byte length of the block: one count byte plus 98 bytes per lock.
        /// </summary>
        private int _size;
        private short noOfLocks;
        private List<VuCompanyLocksRecord> vuCompanyLocksRecords = new List<VuCompanyLocksRecord>(80);
        /// <summary>
        /// Fixed at 80 slots and never resized; this array, not the list, is what the XML property
        /// exposes and what the save method reads. A lock count above 80 makes the store at index
        /// 80 throw, which the constructor's catch logs, so the array keeps the first 80 records.
        /// </summary>
        private VuCompanyLocksRecord[] vuCompanyLocksRecordField = new VuCompanyLocksRecord[80];
        
        public VuCompanyLocksData() : base()
        { }

        public VuCompanyLocksData(byte[] value)
        {
            // Traces the raw input decoded as text with the platform default encoding. It affects
            // only the log.
            logger.Trace("Value: {0}",System.Text.Encoding.Default.GetString(value) );
    
            // 1. VuNoOfCompanyLocksRecordsType
            noOfLocks = ConvertIntoUnsigned1ByteInt(value[0]);
            logger.Trace("NoOfLocks: {0}",noOfLocks);

            // 2. calculate size information for the 
            //    company locks data
            _size = 1 + noOfLocks * VuCompanyLocksRecord.size;
            // Example: a count byte of 2 gives _size = 1 + 2 * 98 = 197.
            logger.Trace("_Size: {0}", _size);
            // Marks the last step reached inside the loop (0 copy, 1 parse, 2 list add, 3 array
            // store, 4 done) so that the warning in the catch can say where the failure happened.
            int l = 0;
            // A count of zero skips the loop, leaving the list empty and the array all null.
            if (noOfLocks != 0)
                try
                {
                    for (int i = 0; i < noOfLocks; i++)
                    {
                        l = 0;
                        // Record i starts after the count byte at 1 + i * 98, so record 0 begins
                        // at offset 1 and record 1 at offset 99.
                        byte[] by = ArrayCopy(value, 1 + (i * VuCompanyLocksRecord.size), VuCompanyLocksRecord.size);
                        l=1;
                        VuCompanyLocksRecord compLocksRec = new VuCompanyLocksRecord(by);
                        l=2;
                        vuCompanyLocksRecords.Add(compLocksRec);
                        l=3;
                        vuCompanyLocksRecord[i] = compLocksRec;
                        l=4;
                    logger.Trace("Record added: {0}, VCLR: {1}, i: {2}", by, compLocksRec, i);
                    }
                }
                catch (System.Exception e)
                {
                    // Any exception ends the loop. Records parsed before it remain, and the
                    // constructor returns normally.
                    logger.Warn("Line number: {0} holds the error.", l);
                    logger.Error(e);
                }
        }

        #region SQL Methods

        /// <summary>
        /// Inserts one row per lock for the given overview and vehicle IDs, reusing a single
        /// command whose parameters are rebuilt on each pass. OleDb binds the ? placeholders by
        /// position, so the order of the Add calls must follow the column list, whatever the
        /// parameter names are.
        /// </summary>
        public int SaveToVuCompanyLocksData(int id_PRDT_Overview, int id_VIN)
        {
            string intQuery = string.Empty;
            int inserted_id = -1;

            OleDatabase OleDB = WelleRex.Models.BaseModelData.Database;

            if (OleDB == null)
                logger.Warn("OleDB is null");
            else if (!OleDB.IsValid)
                logger.Warn("OleDB is not valid.");

            try
            {
                using (System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand())
                {
                    cmd.Connection = OleDB.Connection;

                    for (int i = 0; i < this.noOfLocks; i++)
                    {
                        // Times come from the typed getters, while name, address and card number
                        // come from the XML-facing properties. The record constructor parses both
                        // from the same bytes, so they match unless one side is replaced through a
                        // setter.
                        System.DateTime LockInTime = this.vuCompanyLocksRecordField[i].getLockInTime().GetTimeReal();
                        System.DateTime LockOutTime = this.vuCompanyLocksRecordField[i].getLockOutTime().GetTimeReal();
                        var CompanyName_codePage = this.vuCompanyLocksRecordField[i].companyName.codePage;
                        string CompanyName_name = StripNull(this.vuCompanyLocksRecordField[i].companyName.name);
                        var CompanyAdr_codePage = this.vuCompanyLocksRecordField[i].companyAddress.codePage;
                        string CompanyAdr_address = StripNull(this.vuCompanyLocksRecordField[i].companyAddress.address);
                        var CardType = this.vuCompanyLocksRecordField[i].companyCardNumber.cardType;
                        var CardIssuingMemberState = this.vuCompanyLocksRecordField[i].companyCardNumber.cardIssuingMemberState;
                        var OwnerIdentification = StripNull(this.vuCompanyLocksRecordField[i].companyCardNumber.cardNumber.GetOwnerDriverIdentification());
                        var CardConsecutiveIndex = this.vuCompanyLocksRecordField[i].companyCardNumber.cardNumber.getCardConsecutiveIndex().cardConsecutiveIndex;
                        var CardReplacementIndex = this.vuCompanyLocksRecordField[i].companyCardNumber.cardNumber.getCardReplacementIndex().cardReplacementIndex;
                        var CardRenewalIndex = this.vuCompanyLocksRecordField[i].companyCardNumber.cardNumber.getCardRenewalIndex().cardRenewalIndex;


                        intQuery = "INSERT INTO VuCompanyLocksData " +
                            "(IDPRDT_Overview, ID_VIN, LockInTime, LockOutTime, CompanyName_codePage, CompanyName_name, CompanyAdr_codePage, CompanyAdr_address,CardType," +
                            "CardIssuingMemberState,OwnerIdentification, CardConsecutiveIndex, CardReplacementIndex, CardRenewalIndex) " +
                            "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

                        cmd.CommandText = intQuery;
                        // Clearing is needed because the command is reused. Without it each pass
                        // would append 14 more parameters and the positional binding would shift.
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@IDPRDT_Overview", id_PRDT_Overview);
                        cmd.Parameters.AddWithValue("@ID_VIN", id_VIN);
                        // Lock times are added with an explicit Date type rather than through
                        // AddWithValue.
                        cmd.Parameters.Add("@LockInTime", System.Data.OleDb.OleDbType.Date).Value = LockInTime;
                        cmd.Parameters.Add("@LockOutTime", System.Data.OleDb.OleDbType.Date).Value = LockOutTime;
                        cmd.Parameters.AddWithValue("@CompanyName_codePage", (int)CompanyName_codePage);
                        cmd.Parameters.AddWithValue("@CompanyName_name", CompanyName_name);
                        cmd.Parameters.AddWithValue("@CompanyAdr_codePage", (int)CompanyAdr_codePage);
                        cmd.Parameters.AddWithValue("@CompanyAdr_address", CompanyAdr_address);
                        cmd.Parameters.AddWithValue("@CardType", (int)CardType);
                        cmd.Parameters.AddWithValue("@CardIssuingMemberState", (int)CardIssuingMemberState);
                        cmd.Parameters.AddWithValue("@OwnerIdentification", OwnerIdentification);
                        // The three card indexes are stored as text, with NUL characters removed.
                        cmd.Parameters.AddWithValue("@CardConsecutiveIndex", StripNull(CardConsecutiveIndex.ToString()));
                        cmd.Parameters.AddWithValue("@CardReplacementIndex", StripNull(CardReplacementIndex.ToString()));
                        cmd.Parameters.AddWithValue("@CardRenewalIndex", StripNull(CardRenewalIndex.ToString()));

                        try
                        {
                            // Execute query
                            cmd.ExecuteNonQuery();
                        }
                        catch (System.Data.OleDb.OleDbException ex)
                        {
                            // This one error code only logs a warning, and the loop goes on to the
                            // next lock. Any other OleDbException is logged and rethrown as an
                            // Exception with the message OleIO.Save, whose inner exception carries
                            // the code and message; this stops the remaining inserts.
                            if (ex.ErrorCode == -2147467259)
                                logger.Warn(ex, "Insert into VuCompanyLocksData not executed (" + ex.ErrorCode + ")");
                            else
                            {
                                logger.Error(ex);
                                throw new System.Exception("OleIO.Save", new System.Exception(ex.ErrorCode.ToString() + " - " + ex.Message));
                            }
                            inserted_id = -1;
                        }
                        catch (System.Exception ex)
                        {
                            // Non-OleDb exceptions are logged and rethrown unchanged, which also
                            // stops the loop.
                            logger.Error(ex);
                            inserted_id = -1;
                            throw;
                        }
                    }



                }
            }
            finally
            {

            }
            return inserted_id;
        }

        /// <summary>
        /// Returns an empty string for null and otherwise drops every NUL character, so AB followed
        /// by two NULs becomes AB.
        /// </summary>
        private static string StripNull(string text)
        {
            return text == null ? string.Empty : text.Replace("\0", "");
        }
        #endregion
        #region Properties
        /// <summary>
        /// Serialized as repeated vuCompanyLocksRecord elements. The setter swaps out the whole
        /// array that the save method reads.
        /// </summary>
        [XmlElement("vuCompanyLocksRecord", Form = XmlSchemaForm.Unqualified)]
        public VuCompanyLocksRecord[] vuCompanyLocksRecord
        {
            get
            {
                return this.vuCompanyLocksRecordField;
            }
            set
            {
                this.vuCompanyLocksRecordField = value;
            }
        }
        #endregion
    }
}
