/*
 * Collects drivers in insertion order and exposes them only through Add and enumeration, with no
 * count, indexer or removal; duplicates and nulls are kept as added.
 */
using System.Collections;
using System.Collections.Generic;

namespace WelleRex.Models
{
    public class DriverCollection : IEnumerable<Driver>
    {
        private List<Driver> userCollection = new List<Driver>();

        public void Add(Driver driver)
        {
            userCollection.Add(driver);
        }

        public IEnumerator<Driver> GetEnumerator()
        {
            return userCollection.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
