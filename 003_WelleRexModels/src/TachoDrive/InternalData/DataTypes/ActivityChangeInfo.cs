namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// One activity change, two bytes read as the bits 'scpaattttttttttt': s slot (0 driver,
    /// 1 co-driver), c driving status (0 single, 1 crew; with no card 0 unknown, 1 known),
    /// p card status (0 inserted, 1 not inserted), aa activity (0 break/rest, 1 availability,
    /// 2 work, 3 driving), t minutes since 00:00 of the day. Example: 0x1A05 is driver slot,
    /// single, inserted, driving from 08:37 (517 min).
    /// </summary>
    public class ActivityChangeInfo : DataClass
    {
        public const int size = 2;
        private ushort activityChangeInfo;

        public ActivityChangeInfo()
        {
            activityChangeInfo = 0;
        }

        public ActivityChangeInfo(byte[] value)
        {
            activityChangeInfo = (ushort)ConvertIntoUnsigned2ByteInt(ArrayCopy(value, 0, size));
        }

        public ushort getValueAsUs()
        {
            return activityChangeInfo;
        }

        public bool getSlot()
        {
            return ((activityChangeInfo >> 15) & 0x01) == 1;
        }

        public bool getDrivingStatus()
        {
            return ((activityChangeInfo >> 14) & 0x01) == 1;
        }

        public bool getCardStatus()
        {
            return ((activityChangeInfo >> 13) & 0x01) == 1;
        }

        public short getActivity()
        {
            return (short)((activityChangeInfo >> 11) & 0x03);
        }

        public short getTime()
        {
            return (short)(activityChangeInfo & 0x07FF);
        }
    }
}
