namespace WelleRex.Models
{
    /// <summary>
    /// Contains a vehicle.
    /// </summary>
    /// Created on 27/01/2012 5:40 PM ; original name: TACHO_VehicleUsed
    public class VehiclesUsed
    {
        #region Properties (2)

        /// <summary>
        /// Contains all vehicles.
        /// </summary>
        public VehicleCollection vehicleCollection = new VehicleCollection();

        /// <summary>
        /// Number of the current vehicleCollection with the newest entry.
        /// </summary>
        public int pointerNewestRecord;

        /// <summary>
        /// Number  of all saved records.
        /// </summary>
        public int usedRecords;

        #endregion Properties

        #region Destructor (1)
        /// <summary>
        /// Destructor
        /// </summary>
        /// Created on 27/01/2012 5:40 PM ; original name: Destructor
        ~VehiclesUsed()
        {
            // This runs only when the GC finalizes the object.
            vehicleCollection = null;
        }  // ~VehiclesUsed() 

        #endregion Destructor
    }  // public class VehiclesUsed 
}  // namespace WelleRex.Models
