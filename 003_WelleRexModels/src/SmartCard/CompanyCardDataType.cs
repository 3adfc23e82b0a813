using System;
using System.ComponentModel;

namespace WelleRex.Models.SmartCard
{
    /// <summary>
    /// Clone shares companyInfo and vehiclesUsed with the source; only companyActivity gets its own
    /// copy, so disposing a clone only drops its reference to the shared vehicles.
    /// </summary>
    public class CompanyCardDataType : ICloneable, IDisposable
    {
        private bool disposed = false;
        private Component component = new Component();

        public DateTime cardReadingDate;
        public User companyInfo;

        public CompanyActivityType companyActivity;
        public VehiclesUsed vehiclesUsed;

        public object Clone()
        {
            var m = new CompanyCardDataType
            {
                cardReadingDate = this.cardReadingDate,
                companyActivity = (CompanyActivityType)this.companyActivity.Clone(),
                companyInfo = this.companyInfo,
                vehiclesUsed = this.vehiclesUsed
            };
            return m;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    component.Dispose();
                }
                companyInfo = null;
                // Drops the reference rather than clearing the collection in place, so other
                // holders of this VehiclesUsed keep their vehicles.
                this.vehiclesUsed = null;
                if (disposing && companyActivity != null)
                {
                    companyActivity.Dispose();
                    companyActivity = null;
                }
                companyInfo = null;
                this.disposed = true;
            }
        }

        /// <summary>
        /// Runs only when Dispose was never called, since Dispose suppresses finalization.
        /// </summary>
        ~CompanyCardDataType()
        {
            Dispose(false);
        }
    }
}
