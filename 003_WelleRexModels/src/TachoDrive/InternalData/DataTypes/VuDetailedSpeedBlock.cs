/*
 * Decodes one 64-byte detailed speed block and writes it out either as XML or as one database row
 * per second. The block is a 4-byte start time followed by 60 one-byte speeds, one for each second
 * of the minute. The byte-array constructor is the decoding path. The parameterless one, which
 * XmlSerializer needs, leaves the time unset and the list empty. SaveToVuDetailedSpeedBlock reads
 * the parsed list, so a block should be built from bytes before it is saved.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// class for DetailedSpeedBlock contents ... see Appendix 2 < IVU-CompleteStructure > B.19 for details
    /// </summary>
    public class VuDetailedSpeedBlock : DataClass
    {
        /// <summary>
        /// VuDetailedSpeedData steps through its input in strides of this length, written there as
        /// the literal 64.
        /// </summary>
        public const int size = 64;    // 4 + 60 = 64 bytes

        private TimeReal _speedBlockBeginDate;               // TimeReal Pos = 0, size = 4 --  The date and time corresponding to the beginning of the block speedsPerSecond
        /// <summary>
        /// Presized for 60; after the byte-array constructor it holds exactly 60 entries, entry i
        /// being second i of the minute.
        /// </summary>
        private List<Speed> _speedsPerSecond = new List<Speed>(60);   // The table contains the vehicle speed for every second of the minute starting at speedBlockBeginDate

        public VuDetailedSpeedBlock()
        {
        }

        /// <summary>
        /// constructs a VuDetailedSpeedBlock using the object received from the VU Decoder /////////
        /// </summary>
        /// <param name="value"></param>
        public VuDetailedSpeedBlock(byte[] value)
        {
            // Precondition: value holds at least 64 bytes; a shorter array fails with
            // IndexOutOfRangeException once value[4 + i] runs past its end.
            _speedBlockBeginDate = new TimeReal(ArrayCopy(value, 0, 4));
            for (int i = 0; i < 60; i++)
            {
                // Example: value[4] is the speed for second 0 and value[63] the speed for second
                // 59.
                Speed speed = new Speed(value[4 + i]);
                _speedsPerSecond.Add(speed);
            }
        }

        //=====================================================================================================================
        // GET methods

        public TimeReal GetSpeedBlockBeginDate()
        {
            return _speedBlockBeginDate;
        }

        //====================================================================================================================
        // SAVE methods

        /// <summary>
        /// Saves the DetailedSpeedData into the SpeedData table
        /// </summary>
        /// <param name="id_VuDetailedSpeedData"></param>
        /// <param name="id_VIN"></param>
        /// <param name="id_Benutzer"></param>
        public int SaveToVuDetailedSpeedBlock(int id_VuDetailedSpeedData, int id_VIN, int id_Benutzer)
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

                    // Starting at -1 and incrementing first makes the stored offsets run 0..59,
                    // the same index each speed has in the list.
                    int i = -1;
                    foreach (var entry in _speedsPerSecond)
                    {
                        i++;
                        short value = entry.getSpeed();

                        SqlCmd = "INSERT INTO VuDetailedSpeedBlock ( IDVuDetailedSpeedData, ID_VIN, IDBenutzer, BockTimeOffset, Speed) " +
                            "VALUES (?, ?, ?, ?, ?)";

                        command.CommandText = SqlCmd;
                        // OleDb binds ? placeholders by position and ignores the @ names, so on
                        // every pass of the reused command the five values must be re-added in the
                        // INSERT's column order.
                        command.Parameters.Clear();
                        command.Parameters.AddWithValue("@IDVuDetailedSpeedData", id_VuDetailedSpeedData);
                        command.Parameters.AddWithValue("@ID_VIN", id_VIN);
                        command.Parameters.AddWithValue("@IDBenutzer", id_Benutzer);
                        command.Parameters.AddWithValue("@BockTimeOffset", i);
                        command.Parameters.AddWithValue("@Speed", value);

                        try
                        {
                            command.ExecuteNonQuery();
                        }
                        catch (System.Data.OleDb.OleDbException ex)
                        {
                            // Only this one provider error code lets the loop go on to the next
                            // second. Any other OleDb error aborts the save and keeps the rows
                            // already inserted; it reaches the caller with the code and message in
                            // the inner exception.
                            if (ex.ErrorCode != -2147467259)
                            {
                                throw new Exception("OleIO.Save", new Exception(ex.ErrorCode + " - " + ex.Message));
                            }

                            // insert is not executed, is already exists
                            logger.Warn(ex, "Insert into VuDetailedSpeedBlock not executed (" + ex.ErrorCode + ")");
                            insertExecuted = 0;
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex);

                            insertExecuted = 0;
                            throw;
                        }

                    } //foreach (Speed entry in _speedsPerSecond)
                }
            }
            finally
            {
            }

            // Returns -1 when no insert hit the tolerated error, and 0 when at least one did.
            return insertExecuted;
        }

        #region XML Serialisation
        //-------------------------------------------------------------------------------------------------
        // Section for XML-Class generation
        //-------------------------------------------------------------------------------------------------

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string speedBlockBeginDate
        {
            // The empty setter gives XmlSerializer the public read/write property it needs to
            // write the element; a value read back from XML is dropped, so _speedBlockBeginDate
            // stays unset.
            get { return _speedBlockBeginDate.timeReal; }
            set { }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("speedsPerSecond", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<Speed> speedsPerSecond
        {
            // XmlElement on a list writes each Speed as its own repeated speedsPerSecond element
            // with no wrapper element.
            get { return _speedsPerSecond; }
            set { _speedsPerSecond = value; }
        }

        #endregion

        #region private variables
        //=====================================================================================================================
        // private variables

        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();

        #endregion

    }
}
