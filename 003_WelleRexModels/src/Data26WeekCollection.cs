/*
 * Holds the weekly results in insertion order, which is the week order the loaders rely on when
 * they address positions by index through LINQ's ElementAt. CountOfDbEntries records how many
 * activity rows the query returned, separate from Count, the number of weeks held.
 */
using System.Collections.Generic;
using System.Collections;

namespace WelleRex.Models
{
    public class Data26WeekCollection : IEnumerable<Data26Week>
    {
        private List<Data26Week> _data26WeekCollection = new List<Data26Week>();

        public Data26WeekCollection()
        {
            CountOfDbEntries = 0;
        }

        public void Add(Data26Week data26Week)
        {
            _data26WeekCollection.Add(data26Week);
        }

        public void AddRange(List<Data26Week> data26Weeks)
        {
            _data26WeekCollection.AddRange(data26Weeks);
        }

        public void Clear()
        {
            _data26WeekCollection.Clear();
        }

        public IEnumerator<Data26Week> GetEnumerator()
        {
            return _data26WeekCollection.GetEnumerator();
        }

        public int Count
        {
            get { return _data26WeekCollection.Count; }
        }

        public int CountOfDbEntries
        {
            get;
            set;
        }

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}
