using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// class for Tacho VU Downloading load unload data ... see Appendix 2 < IVU-CompleteStructure > B.50 for details
    /// </summary>
    public class VuDownloadActivityData : DataClass
    {
        /// <summary>
        /// Fields are read from offsets 0, 4 and 22. The name spans bytes 22..57, so the input must
        /// hold at least 58 bytes.
        /// </summary>
        public static int size = 58;       // 4 + 18 + 36

        private TimeReal _downloadingTime;           // Pos = 0, size = 4 - The date and time the data were downloaded
        private FullCardNumber _fullCardNumber;      // Pos = 4, size = 18 - Full card number of the workshop card used for downloading ...
        private Name _companyOrWorkshopName;         // Pos = 22, size = 36 - Company or workshop name to which the downloaded information was sent
        private string _downloadingTimeField;      // Pos = 0, size = 4 - The date and time the data were downloaded
        private FullCardNumber _fullCardNumberField; // Pos = 4, size = 18 - Full card number of the workshop card used for downloading ...
        private Name _companyOrWorkshopNameField;    // Pos = 22, size = 36 - Company or workshop name to which the downloaded information was sent



        private DebugLogger debugLogger;

        public VuDownloadActivityData()
        {
            // The parameterless constructor fills every field with empty objects so the XML
            // serializer never meets nulls.
            _downloadingTime = new TimeReal();
            _fullCardNumber = new FullCardNumber();
            _companyOrWorkshopName = new Name();

            _downloadingTimeField = string.Empty;
            _fullCardNumberField = new FullCardNumber();
            _companyOrWorkshopNameField = new Name();
        }

        /// <summary>
        /// constructs a VuDownloadActivityData using the object received from the VU Decoder //
        /// </summary>
        /// <param name="value"></param>
        public VuDownloadActivityData(byte[] value)
        {
            debugLogger = new DebugLogger();

            debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Downloading time:");
            _downloadingTime = new TimeReal(ArrayCopy(value, 0, 4));
            // This is the text form of the same TimeReal. GetDownloadingTime still reads the
            // parsed value.
            downloadingTime = _downloadingTime.timeReal.ToString();

            _fullCardNumber = new FullCardNumber(ArrayCopy(value, 4, 18));
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Card used to authorize the download: %s\n", _fullCardNumber.getCardNumber().getOwnerIdentification());
            // A second FullCardNumber is parsed from the same bytes for XML, so changing the
            // serialised object leaves _fullCardNumber untouched.
            fullCardNumber = new FullCardNumber(ArrayCopy(value, 4, 18));

            _companyOrWorkshopName = new Name((ArrayCopy(value, 22, 36)));
            debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Company or workshop name: %s\n", _companyOrWorkshopName.getNameString());
            // Kept as a separate instance for the same reason as the card number: the XML property
            // and the internal field are never shared.
            companyOrWorkshopName = new Name((ArrayCopy(value, 22, 36)));
        }

        //=====================================================================================================================
        // GET methods

        public DateTime GetDownloadingTime()
        {
            // Reads the parsed TimeReal, not the downloadingTime string, so deserialised text does
            // not change this result.
            return _downloadingTime.GetTimeReal();
        }

        #region XML Serialisation
        //-------------------------------------------------------------------------------------------------
        // Section for XML-Class generation
        //-------------------------------------------------------------------------------------------------

        /// <remarks/>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string downloadingTime
        {
            get { return _downloadingTimeField; }
            set { _downloadingTimeField = value; }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FullCardNumber fullCardNumber
        {
            get { return _fullCardNumberField; }
            set { _fullCardNumberField = value; }
        }


        /// <remarks/>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Name companyOrWorkshopName
        {
            get { return _companyOrWorkshopNameField; }
            set { _companyOrWorkshopNameField = value; }
        }

        #endregion
    }
}
