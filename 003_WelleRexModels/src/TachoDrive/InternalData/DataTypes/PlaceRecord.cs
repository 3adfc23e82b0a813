/*
 * Parses a 10-byte place record into a time, an entry type, a country, a region and an odometer
 * reading, each from its own slice. Getters hand out the held objects, except the odometer, which
 * is unwrapped to whole kilometres; its setter writes into the existing OdometerShort instead of
 * replacing it. The parameterless constructor fills every part with a default object, so the
 * getters and the setter work without parsed bytes.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// Place where a daily work period began or ended, 10 bytes: entry time 0-3, entry type 4,
    /// country 5, region 6, odometer 7-9.
    /// </summary>
    public class PlaceRecord : DataClass
    {
        public const int size = 10;
        private TimeReal entryTime;
        private EntryTypeDailyWorkPeriod entryTypeDailyWorkPeriod;
        private NationNumeric dailyWorkPeriodCountry;
        private RegionNumeric dailyWorkPeriodRegion;
        private OdometerShort vehicleOdometerValue;

        public PlaceRecord()
        {
            entryTime = new TimeReal();
            entryTypeDailyWorkPeriod = new EntryTypeDailyWorkPeriod();
            dailyWorkPeriodCountry = new NationNumeric();
            dailyWorkPeriodRegion = new RegionNumeric();
            vehicleOdometerValue = new OdometerShort();
        }

        public PlaceRecord(byte[] value)
        {
            entryTime = new TimeReal(ArrayCopy(value, 0, 4));
            entryTypeDailyWorkPeriod = new EntryTypeDailyWorkPeriod(value[4]);
            dailyWorkPeriodCountry = new NationNumeric(value[5]);
            dailyWorkPeriodRegion = new RegionNumeric(value[6]);
            // Three big-endian bytes, for example 00 01 2C, read as 300 km.
            vehicleOdometerValue = new OdometerShort(ArrayCopy(value, 7, 3));
        }

        public TimeReal getEntryTime()
        {
            return entryTime;
        }

        public EntryTypeDailyWorkPeriod getEntryTypeDailyWorkPeriod()
        {
            return entryTypeDailyWorkPeriod;
        }

        public NationNumeric getDailyWorkPeriodCountry()
        {
            return dailyWorkPeriodCountry;
        }

        public RegionNumeric getDailyWorkPeriodRegion()
        {
            return dailyWorkPeriodRegion;
        }

        public int getVehicleOdometerValue()
        {
            return vehicleOdometerValue.getOdometerShort();
        }

        public void setVehicleOdometerValue(int vehicleOdometerValue)
        {
            // Relies on vehicleOdometerValue being non-null, which both constructors ensure.
            this.vehicleOdometerValue.setOdometerShort(vehicleOdometerValue);
        }
    }
}
