/*
 * Parses a block of one count byte followed by that many 31-byte control activity records into a
 * list and into an array sized to the count. The save method writes one database row per control
 * from that array. The byte constructor must run before SaveToVuControlActivityData, which walks
 * entries 0 to noOfControls - 1; the parameterless constructor leaves the count at 0, so nothing
 * is inserted. Parsing lets exceptions through, while saving logs insert errors and rethrows all
 * but one OleDb error code.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using WelleRex.Models.SQL;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /**
     * This class contains all control activities on a VU
     * Values are directly compared against the hex-editor report, so that errors can be evaluated
     **/
    public class VuControlActivityData : DataClass
    {
        /// <summary>
        /// Used only by the save method; the byte constructor writes no log output.
        /// </summary>
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();


        /// <summary>
        /// Total block length: one count byte plus 31 bytes per control. For example, 4 controls
        /// give 1 + 4 * 31 = 125.
        /// </summary>
        private int _size;
        private short noOfControls;
        /// <summary>
        /// Starts with capacity 20 and grows as needed. It receives the same record objects as the
        /// array.
        /// </summary>
        private List<VuControlActivityRecord> vuControlActivityRecords = new List<VuControlActivityRecord>(20);
        /// <summary>
        /// 20-slot array by default; the byte constructor resizes it to noOfControls before filling it,
        /// and it has no catch, so any exception reaches the caller.
        /// </summary>
        private VuControlActivityRecord[] vuControlActivityRecordField = new VuControlActivityRecord[20];
        

        /// <summary>
        /// Leaves noOfControls at 0 and the default 20-slot array full of nulls.
        /// </summary>
        public VuControlActivityData() : base()
        { }

        public VuControlActivityData(byte[] value)
        {
            // 1. noOfControls
            noOfControls = ConvertIntoUnsigned1ByteInt(value[0]);
            // 2. calculate size information for the control
            // activity data
            _size = 1 + noOfControls * VuControlActivityRecord.size;
            // With a count of zero the default 20-slot array stays in place, all null.
            if (noOfControls != 0)
            {
                // Replacing the array makes its length equal the count, so no null slots trail the
                // parsed records.
                vuControlActivityRecordField = new VuControlActivityRecord[noOfControls];
                for (int i = 0; i < noOfControls; i++)
                {
                    // Record i starts at 1 + i * 31, after the count byte. Record 2, for example,
                    // begins at offset 63 and ends at 93.
                    byte[] by = ArrayCopy(value, 1 + (i * VuControlActivityRecord.size),
                            VuControlActivityRecord.size);
                    VuControlActivityRecord compLocksRec = new VuControlActivityRecord(by);
                    vuControlActivityRecords.Add(compLocksRec);
                    // Stored through the property, which writes to vuControlActivityRecordField,
                    // the array the save method reads.
                    vuControlActivityRecord[i] = compLocksRec;
                }
            }
        }

        #region SQL Methods

        /// <summary>
        /// Inserts one row of 16 values per control on a single reused command. The ? placeholders
        /// are bound by position, so the Add order must follow the column list.
        /// </summary>
        public int SaveToVuControlActivityData(int id_PRDT_Overview, int id_VIN)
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

                    for (int i = 0; i < this.noOfControls; i++)
                    {
                        // Control type, control time and the download period come from the typed
                        // getters, while the card fields below come from the controlCardNumber
                        // property. The record constructor parses both from the same bytes.
                        byte ControlTypeBin = this.vuControlActivityRecordField[i].getControlType().controlTypeBin();
                        // Convert.ToInt16 turns each flag into 1 for true and 0 for false.
                        var Card_downloading = System.Convert.ToInt16(this.vuControlActivityRecordField[i].getControlType().isCardDownloading());
                        var Vu_downloading = System.Convert.ToInt16(this.vuControlActivityRecordField[i].getControlType().isVuDownloading());
                        var Printing = System.Convert.ToInt16(this.vuControlActivityRecordField[i].getControlType().isPrinting());
                        var display = System.Convert.ToInt16(this.vuControlActivityRecordField[i].getControlType().isDisplay());
                        System.DateTime ControlTime = this.vuControlActivityRecordField[i].getControlTime().GetTimeReal();


                        var CardType = this.vuControlActivityRecordField[i].controlCardNumber.cardType;
                        var CardIssuingMemberState = this.vuControlActivityRecordField[i].controlCardNumber.cardIssuingMemberState;
                        var OwnerIdentification = StripNull(this.vuControlActivityRecordField[i].controlCardNumber.cardNumber.GetOwnerDriverIdentification());
                        var CardConsecutiveIndex = this.vuControlActivityRecordField[i].controlCardNumber.cardNumber.getCardConsecutiveIndex().cardConsecutiveIndex;
                        var CardReplacementIndex = this.vuControlActivityRecordField[i].controlCardNumber.cardNumber.getCardReplacementIndex().cardReplacementIndex;
                        var CardRenewalIndex = this.vuControlActivityRecordField[i].controlCardNumber.cardNumber.getCardRenewalIndex().cardRenewalIndex;

                        System.DateTime DownloadPeriodBeginTime = this.vuControlActivityRecordField[i].getDownloadPeriodBeginTime().GetTimeReal();
                        System.DateTime DownloadPeriodEndTime = this.vuControlActivityRecordField[i].getDownloadPeriodEndTime().GetTimeReal();


                        // Sixteen columns and sixteen placeholders. Adding a column means adding
                        // both, plus a parameter at the matching position.
                        intQuery = "INSERT INTO VuControlActivityData (" +
                            "IDPRDT_Overview, ID_VIN, " +
                            "ControlTypeBin, Card_downloading," +
                            "Vu_downloading, Printing," +
                            "Display, ControlTime, " +
                            "CardType, CardIssuingMemberState,OwnerIdentification," +
                            "CardConsecutiveIndex, CardReplacementIndex, CardRenewalIndex, " +
                            "DownloadPeriodBeginTime, DownloadPeriodEndTime) " +
                            "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

                        cmd.CommandText = intQuery;
                        // Clearing stops parameters from the previous control from piling up on
                        // the reused command.
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@IDPRDT_Overview", id_PRDT_Overview);
                        cmd.Parameters.AddWithValue("@ID_VIN", id_VIN);
                        cmd.Parameters.AddWithValue("@ControlTypeBin", (int)ControlTypeBin);
                        cmd.Parameters.AddWithValue("@Card_downloading", Card_downloading);
                        cmd.Parameters.AddWithValue("@Vu_downloading", Vu_downloading);
                        cmd.Parameters.AddWithValue("@Printing", Printing);
                        cmd.Parameters.AddWithValue("@Display", display);
                        // Times are sent with an explicit OleDb Date type.
                        cmd.Parameters.Add("@ControlTime", System.Data.OleDb.OleDbType.Date).Value = ControlTime;
                        cmd.Parameters.AddWithValue("@CardType", (int)CardType);
                        cmd.Parameters.AddWithValue("@CardIssuingMemberState", (int)CardIssuingMemberState);
                        cmd.Parameters.AddWithValue("@OwnerIdentification", OwnerIdentification);
                        cmd.Parameters.AddWithValue("@CardConsecutiveIndex", StripNull(CardConsecutiveIndex.ToString()));
                        cmd.Parameters.AddWithValue("@CardReplacementIndex", StripNull(CardReplacementIndex.ToString()));
                        cmd.Parameters.AddWithValue("@CardRenewalIndex", StripNull(CardRenewalIndex.ToString()));
                        cmd.Parameters.Add("@DownloadPeriodBeginTime", System.Data.OleDb.OleDbType.Date).Value = DownloadPeriodBeginTime;
                        cmd.Parameters.Add("@DownloadPeriodEndTime", System.Data.OleDb.OleDbType.Date).Value = DownloadPeriodEndTime;

                        try
                        {
                            // Execute query
                            cmd.ExecuteNonQuery();
                        }
                        catch (System.Data.OleDb.OleDbException ex)
                        {
                            // This single error code logs a warning and moves on to the next
                            // control. Every other OleDbException is logged and rethrown, wrapped
                            // as OleIO.Save with the code and message inside, which ends the loop.
                            if (ex.ErrorCode == -2147467259)
                                logger.Warn(ex, "Insert into VuControlActivityData not executed (" + ex.ErrorCode + ")");
                            else
                            {
                                logger.Error(ex);
                                throw new System.Exception("OleIO.Save", new System.Exception(ex.ErrorCode.ToString() + " - " + ex.Message));
                            }
                            inserted_id = -1;
                        }
                        catch (System.Exception ex)
                        {
                            // Other exceptions are logged and rethrown unchanged.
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
        /// Null becomes an empty string; otherwise every NUL character is removed.
        /// </summary>
        private static string StripNull(string text)
        {
            return text == null ? string.Empty : text.Replace("\0", "");
        }
        #endregion
        #region Properties
        /// <summary>
        /// Serialized as repeated vuControlActivityRecord elements. The setter replaces the array
        /// that the save method indexes.
        /// </summary>
        [XmlElement("vuControlActivityRecord", Form = XmlSchemaForm.Unqualified)]
        public VuControlActivityRecord[] vuControlActivityRecord
        {
            get
            {
                return this.vuControlActivityRecordField;
            }
            set
            {
                this.vuControlActivityRecordField = value;
            }
        }
        #endregion
    }
}
