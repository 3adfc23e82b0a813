/*
 * Holds an array of DailyRecordType entries together with two pointer fields, two event times and
 * a used-record count. Clone copies the scalar fields and clones each non-null record into a fresh
 * array. Dispose, or the finalizer, disposes an internal Component and clears and drops the record
 * array, after which dailyRecord is null.
 */
using System;
using System.ComponentModel;

namespace WelleRex.Models.SmartCard
{

    public class CompanyActivityType : ICloneable, IDisposable
    {
        public const int DailyRecordMax = 1000;

        public int pointerOldestDayRecord;
        public int pointerNewestDayRecord;
        public DateTime dtFirstEvent;
        public DateTime dtLastEvent;
        public int usedDailyRecords;
        /// <summary>
        /// The array has DailyRecordMax + 1 slots, 1001 in all, so indices 0 through 1000 are
        /// valid.
        /// </summary>
        public DailyRecordType[] dailyRecord = new DailyRecordType[DailyRecordMax + 1];

        readonly Component component = new Component();
        private bool disposed = false;

        #region Construction

        public CompanyActivityType()
        {
            
        }
        #endregion

        #region Logic

        #region public
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region public virtual
        public object Clone()
        {
            CompanyActivityType iClone = new CompanyActivityType();
            iClone.pointerOldestDayRecord = this.pointerOldestDayRecord;
            iClone.pointerNewestDayRecord = this.pointerNewestDayRecord;
            iClone.dtFirstEvent = this.dtFirstEvent;
            iClone.dtLastEvent = this.dtLastEvent;
            iClone.usedDailyRecords = this.usedDailyRecords;
            iClone.disposed = this.disposed;
            if (dailyRecord != null && dailyRecord.Length > 0)
            {
                // The clone gets its own array, so later changes to its slots never touch the
                // original's.
                iClone.dailyRecord = new DailyRecordType[DailyRecordMax + 1];
                // Every filled slot is cloned; empty slots stay null in the clone.
                for (int i = 0; i < dailyRecord.Length; i++)
                {
                    iClone.dailyRecord[i] = dailyRecord[i] == null ? null : (DailyRecordType)dailyRecord[i].Clone();
                }
            }
            return iClone;
        }
        #endregion

        #region protected virtual
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing after the first.
            if (disposed)
                return;
            component.Dispose();
            if (dailyRecord != null && dailyRecord.Length > 0)
            {
                System.Array.Clear(dailyRecord, 0, dailyRecord.Length);
                dailyRecord = null;
            }
            disposed = true;
        }

        ~CompanyActivityType()
        {
            // The finalizer runs the same cleanup as Dispose, since the disposing argument is not
            // consulted.
            Dispose(false);
        }
        #endregion
        #endregion
    }
}
