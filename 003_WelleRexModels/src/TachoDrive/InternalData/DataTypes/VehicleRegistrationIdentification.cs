/*
 * Pairs a registration nation with a registration number. The byte constructor reads a 15-byte
 * block: byte 0 goes to NationNumeric and bytes 1–14 go to VehicleRegistrationNumber, each
 * followed by an extended-info debug line. The get methods return the same objects as the
 * XML-serialized properties.
 */
using System.Xml.Serialization;
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    [XmlRootAttribute("VehicleRegistrationIdentification", Namespace = "")]
    public class VehicleRegistrationIdentification : DataClass
    {
        private NationNumeric _vehicleRegistrationNationField;
        private VehicleRegistrationNumber _vehicleRegistrationNumberField;

        /// <summary>
        /// Created only by the byte constructor; it is null after the default constructor.
        /// </summary>
        private DebugLogger _debugLogger;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor. It also starts both parts as empty
        /// objects rather than null.
        /// </summary>
        public VehicleRegistrationIdentification()
        {
            _vehicleRegistrationNationField = new NationNumeric();
            _vehicleRegistrationNumberField = new VehicleRegistrationNumber();
        }

        public VehicleRegistrationIdentification(byte[] value)
        {
            _debugLogger = new DebugLogger();

            // Assigned through the property before logging, because the debug line reads the
            // property back.
            vehicleRegistrationNation = new NationNumeric(value[0]);

            // Show debug information
            _debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Nation where vehicle is registered: %s\n", vehicleRegistrationNation.toString());

            // ArrayCopy(value, 1, 14) hands over the code page byte plus 13 name bytes, the layout
            // that VehicleRegistrationNumber(byte[]) expects.
            vehicleRegistrationNumber = new VehicleRegistrationNumber(ArrayCopy(value, 1, 14));

            // Show debug information
            _debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " [INFO_EXT] Vehicle registration number: %s\n", vehicleRegistrationNumber.vehicleRegNumber);
        }

        public NationNumeric getVehicleRegistrationNation()
        {
            return vehicleRegistrationNation;
        }

        public VehicleRegistrationNumber getVehicleRegistrationNumber()
        {
            return vehicleRegistrationNumber;
        }


        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public NationNumeric vehicleRegistrationNation
        {
            get
            {
                return _vehicleRegistrationNationField;
            }
            set
            {
                _vehicleRegistrationNationField = value;
            }
        }


        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public VehicleRegistrationNumber vehicleRegistrationNumber
        {
            get
            {
                return _vehicleRegistrationNumberField;
            }
            set
            {
                _vehicleRegistrationNumberField = value;
            }
        }
    }
}
