/*
 * Decodes the 8-byte downloadable period of a vehicle unit, a 4-byte minimum time followed by a
 * 4-byte maximum time. Each time is kept twice: as a TimeReal behind the DateTime getters and as a
 * string for XML serialization. The byte-array constructor fills both copies, while the
 * parameterless one gives XmlSerializer default TimeReals and empty strings.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// class for Tacho VU Downloadable Period contents ... see Appendix 2 < IVU-CompleteStructure > B.51 for details
    /// VehicleUnit\Identification\DownloadablePeriod
    /// </summary>
    public class VuDownloadablePeriod : DataClass
    {
        /// <summary>
        /// The minimum time is at offset 0 and the maximum at offset 4, so the input must hold at
        /// least these 8 bytes.
        /// </summary>
        public static int size = 8;            // 4 + 4

        private TimeReal _minDownloadableTimeReal;          // Pos = 0, size = 4
        private TimeReal _maxDownloadableTimeReal;          // Pos = 4, size = 4
        /// <summary>
        /// These string copies feed only the XML properties. After construction nothing ties them
        /// to the TimeReal fields, so setting them through the properties leaves the getters'
        /// results unchanged.
        /// </summary>
        private string _minDownloadableTimeField;          // Pos = 0, size = 4
        private string _maxDownloadableTimeField;          // Pos = 4, size = 4

        private DebugLogger debugLogger;

        public VuDownloadablePeriod()
        {
            _minDownloadableTimeReal = new TimeReal();
            _maxDownloadableTimeReal = new TimeReal();
            minDownloadableTime = string.Empty;
            maxDownloadableTime = string.Empty;

        }

        /// <summary>
        /// constructs a VuDownloadablePeriod using the object received from the VU Decoder //
        /// </summary>
        /// <param name="value"></param>
        public VuDownloadablePeriod(byte[] value)
        {
            debugLogger = new DebugLogger();

            debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Oldest card insertion date and time:");
            _minDownloadableTimeReal = new TimeReal(ArrayCopy(value, 0, 4));
            // The string copy is taken straight from the freshly decoded TimeReal, so both copies
            // agree right after this constructor.
            minDownloadableTime = _minDownloadableTimeReal.timeReal;

            debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Latest card withdrawal date and time:");
            _maxDownloadableTimeReal = new TimeReal(ArrayCopy(value, 4, 4));
            maxDownloadableTime = _maxDownloadableTimeReal.timeReal;
        }

        //=====================================================================================================================
        // GET methods

        public DateTime GetMinDownloadableTime()
        {
            // Reads the TimeReal field, not the string, so an instance filled by XmlSerializer
            // returns whatever a default TimeReal yields.
            return _minDownloadableTimeReal.GetTimeReal();
        }

        public DateTime GetMaxDownloadableTime()
        {
            return _maxDownloadableTimeReal.GetTimeReal();
        }

        #region XML Serialisation
        //-------------------------------------------------------------------------------------------------
        // Section for XML-Class generation
        //-------------------------------------------------------------------------------------------------
        
        /// <remarks/>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string minDownloadableTime
        {
            get { return _minDownloadableTimeField; }
            set { _minDownloadableTimeField = value; }
        }

        /// <remarks/>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string maxDownloadableTime
        {
            get { return _maxDownloadableTimeField; }
            set { _maxDownloadableTimeField = value; }
        }
        #endregion
    }
}
