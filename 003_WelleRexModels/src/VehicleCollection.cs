using System.Collections.Generic;
using System.Linq;

namespace WelleRex.Models
{
    /// <summary>
    /// Collection to handle all vehicles.
    /// </summary>
    /// Add to Collection: New, Apply with an existing OleDatabase object.
    public class VehicleCollection : IEnumerable<Vehicle>
    {
        #region Properties (2)

    /// <summary>
    /// Contains all vehicles.
    /// </summary>
    /// Add to Collection: Add New Vehicle()
    private List<Vehicle> vehicleCollection = new List<Vehicle>();

        /// <summary>
        /// Number of elements in the collection.
        /// </summary>
        public int Count { get { return vehicleCollection.Count; } }

        #endregion Properties

        #region Methods (6)

        /// <summary>
        /// Adds a new/existing object to the collection.
        /// </summary>
        /// <param name="vehicle">Vehicle</param>
        public void Add(Vehicle vehicle)
        {
            vehicleCollection.Add(vehicle);
        }  // public void Add(...) 

        /// <summary>
        /// Returns the vehicle at the given position.
        /// </summary>
        /// <param name="index">the index of an element in the sequence to retrieve</param>
        /// <returns>The vehicle at the given position.</returns>
        public Vehicle ElementAt(int index)
        {
            // Uses LINQ ElementAt, which for a List indexes directly; an index outside 0..Count-1
            // throws ArgumentOutOfRangeException.
            return vehicleCollection.ElementAt(index);
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection. (Required by Interface IEnumerable
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.
        /// </returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Routed through the generic enumerator so both interfaces walk the same list.
            return GetEnumerator();
        } // System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()

        /// <summary>
        /// Returns an <see cref="System.Collections.Generic.IEnumerator`1" /> that iterates through the collection.
        /// </summary>
        /// <returns>
        /// An <see cref="System.Collections.Generic.IEnumerator`1" /> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<Vehicle> GetEnumerator()
        {
            // Changing the collection while enumerating makes the next MoveNext throw
            // InvalidOperationException.
            return vehicleCollection.GetEnumerator();
        }  // public System.Collections.Generic.IEnumerator<Vehicle> GetEnumerator()

        /// <summary>
        /// Deletes all objects from the vehicles.
        /// </summary>
        /// Created on 07/01/2012 8:07 AM ; original name: TACHO_Vehicle
        public void Clear()
        {
            // Count becomes 0; the removed Vehicle objects stay as they were.
            vehicleCollection.Clear();
        }  // public void Clear() 

        #endregion Methods

    }  // public class VehicleCollection 
}  // namespace WelleRex.Models
