using System.Collections.Generic;

namespace WelleRex.Models
{
    /// <summary>
    /// Collection to handle all users.
    /// </summary>
    /// Created on 04/01/2012 6:57 AM ; original name: TACHO_User
    public class UserCollection : IEnumerable<User>
    {

        #region Properties (2) 

        /// <summary>
        /// Contains all users.
        /// </summary>
        /// Created on 04/01/2012 6:57 AM ; original name: User_Read
        private List<User> _userCollection = new List<User>();

        #endregion Properties 

        #region Methods (7) 

        // Public Methods (7) 

        /// <summary>
        /// Adds a new/existing object to the collection.
        /// </summary>
        /// <param name="user">User</param>
        /// Created on 04/01/2012 6:57 AM ; original name: User_Read
        /// Changed on 05/14/2012 1:17 PM
        public void Add(User user)
        {
            // Duplicates and null entries are kept as given; no check is made on the user.
            _userCollection.Add(user);
        }

        /// <summary>
        /// Deletes all objects from the users.
        /// </summary>
        /// Created on 04/01/2012 6:57 AM ; original name: User_Read
        public void Clear()
        {
            // Only empties the list; the User objects stay reachable from any caller that still
            // holds them.
            _userCollection.Clear();
        }

        /// <summary>
        /// Returns an <see cref="System.Collections.Generic.IEnumerator`1" /> that iterates through the collection.
        /// </summary>
        /// <returns>
        /// An <see cref="System.Collections.Generic.IEnumerator`1" /> that can be used to iterate through the collection.
        /// </returns>
        /// Created on 06/22/2012 4:42 PM ; original name: New_IEnumerator
        public System.Collections.Generic.IEnumerator<User> GetEnumerator()
        {
            // Returns the list's own enumerator, so changing the collection during a foreach makes
            // the next MoveNext throw.
            return _userCollection.GetEnumerator();
        }

        #endregion Methods 

        #region IEnumerable Members

        /// <summary>
        /// Returns an enumerator that iterates through a collection. (Required by Interface IEnumerable
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.
        /// </returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // The non-generic interface is routed through the generic enumerator so both walk the
            // same list in the same order.
            return GetEnumerator();
        }

        #endregion IEnumerable Members
    } // public class UserCollection 
}  // namespace WelleRex.Models
