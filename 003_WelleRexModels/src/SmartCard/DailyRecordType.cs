/*
 * Holds one day's record as plain counters and a fixed array of up to 1441 events; Clone builds a
 * deep copy in which each non-null event is cloned through its own Clone and empty slots stay
 * empty.
 */
using System;

namespace WelleRex.Models.SmartCard
{
    public class DailyRecordType : ICloneable
    {
        public int previousRecordLength = 0;
        public int currentRecordLength = 0;
        public DateTime recordDate = new DateTime(1970, 1, 1, 0, 0, 0);
        public int dailyPresenceCounter = 0;
        public int dailyDistance = 0;
        /// <summary>
        /// Sized EventMax + 1, giving 1441 slots indexed 0 to 1440.
        /// </summary>
        public EventType[] events = new EventType[EventMax + 1];
        public const int EventMax = 1440;
        private const int VehicleRecordMax = 200;
        public int usedChangeInfo = 0;

        public object Clone()
        {
            var m = new DailyRecordType
            {
                previousRecordLength = this.previousRecordLength,
                currentRecordLength = this.currentRecordLength,
                recordDate = this.recordDate,
                dailyPresenceCounter = this.dailyPresenceCounter,
                dailyDistance = dailyDistance,
                usedChangeInfo = this.usedChangeInfo
            };
            // With a null or empty source array the clone keeps the fresh 1441-slot array from its
            // own field initializer, so the copy's events array is never null.
            if (this.events == null || this.events.Length == 0) return m;
            m.events = new EventType[EventMax + 1];
            // Every non-null slot is cloned and null slots stay null; a source longer than 1441
            // overruns the new array.
            for (int i = 0; i < this.events.Length; i++)
            {
                m.events[i] = (EventType)this.events[i]?.Clone();
            }
            return m;
        }

        ~DailyRecordType()
        {
            this.events = null;
        }
    }
}
