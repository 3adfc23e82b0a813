/*
 * Holds a driver's activity as an array of up to 1001 daily records plus pointers, dates and a
 * count that Clone copies as plain values. Clone deep-copies each daily record through
 * DailyRecordType.Clone. Dispose disposes the owned Component, then clears and drops the record
 * array, and its disposed flag makes later calls do nothing.
 */
using System;
using System.ComponentModel;

namespace WelleRex.Models.SmartCard
{
    public class DriverActivityType : ICloneable, IDisposable
    {
        public const int DailyRecordMax = 1000;
        public DailyRecordType[] dailyRecord = new DailyRecordType[DailyRecordMax + 1];
        public int pointerOldestDayRecord;
        public int pointerNewestDayRecord;

        public DateTime dtFirstEvent;
        public DateTime dtLastEvent;

        public int usedDailyRecords;

        private readonly Component component = new Component();
        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public object Clone()
        {
            // Copying the disposed flag means a clone of a disposed instance is itself marked
            // disposed, so its Dispose returns at once.
            var m = new DriverActivityType
            {
                pointerOldestDayRecord = this.pointerOldestDayRecord,
                pointerNewestDayRecord = this.pointerNewestDayRecord,
                dtFirstEvent = this.dtFirstEvent,
                dtLastEvent = this.dtLastEvent,
                usedDailyRecords = this.usedDailyRecords,
                disposed = this.disposed
            };

            // A null or empty source leaves the clone with its own fresh 1001-slot array from the
            // field initializer.
            if (this.dailyRecord == null || this.dailyRecord.Length == 0) return m;
            {
                m.dailyRecord = new DailyRecordType[DailyRecordMax + 1];
                for (int i = 0; i < this.dailyRecord.Length; i++)
                {
                    // Empty slots stay null in the clone, so a partly filled array is copied as is.
                    m.dailyRecord[i] = (DailyRecordType)this.dailyRecord[i]?.Clone();
                }
            }

            return m;

        }

        /// <summary>
        /// Both Dispose and the finalizer run the same steps, as the disposing argument is not
        /// read; the disposed check makes a second call a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed) return;
            component.Dispose();
            if (this.dailyRecord != null && this.dailyRecord.Length != 0)
            {
                // Clearing the slots before dropping the array empties it for any other code still
                // holding this same array; a clone has its own array and keeps its records.
                System.Array.Clear(dailyRecord, 0, dailyRecord.Length);
                this.dailyRecord = null;
            }

            disposed = true;
        }

        ~DriverActivityType()
        {
            Dispose(false);
        }
    }
}
