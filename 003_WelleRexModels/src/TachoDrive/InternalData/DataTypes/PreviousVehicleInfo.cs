/*
 * Cuts 19 bytes into a 15-byte VehicleRegistrationIdentification and a 4-byte TimeReal and returns
 * both objects as held. The parameterless constructor supplies default instances, so neither
 * getter returns null after either constructor.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// Vehicle the card was used in before, 19 bytes: registration identification 0-14, card
    /// withdrawal time 15-18.
    /// </summary>
    public class PreviousVehicleInfo : DataClass
    {
        public const int size = 19;
        private VehicleRegistrationIdentification vehicleRegistrationIdentification;
        private TimeReal cardWithdrawalTime;

        public PreviousVehicleInfo()
        {
            vehicleRegistrationIdentification = new VehicleRegistrationIdentification();
            cardWithdrawalTime = new TimeReal();
        }

        public PreviousVehicleInfo(byte[] value)
        {
            vehicleRegistrationIdentification = new VehicleRegistrationIdentification(ArrayCopy(value, 0, 15));
            // The time slice starts at 15, right after the registration slice, and ends at 18, the
            // last byte of the entry.
            cardWithdrawalTime = new TimeReal(ArrayCopy(value, 15, 4));
        }

        public VehicleRegistrationIdentification getVehicleRegistrationIdentification()
        {
            return vehicleRegistrationIdentification;
        }

        public TimeReal getCardWithdrawalTime()
        {
            return cardWithdrawalTime;
        }
    }
}
