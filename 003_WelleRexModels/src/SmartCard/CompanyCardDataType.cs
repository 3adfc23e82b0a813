using System;
using System.ComponentModel;

namespace WelleRex.Models.SmartCard
{
    /// <summary>
    /// Clone shares companyInfo and vehiclesUsed with the source; only companyActivity gets its own
    /// copy, so disposing a clone clears the shared vehicle collection too.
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
                component.Dispose();
                companyInfo = null;
                // Clears the collection in place rather than dropping the reference, so every
                // holder of this VehiclesUsed sees it empty.
                if (this.vehiclesUsed != null && this.vehiclesUsed.vehicleCollection != null)
                {
                    this.vehiclesUsed.vehicleCollection.Clear();
                }
                if (companyActivity != null)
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
