/*
 * Wraps a list of Data26WeekGUI items for enumeration, read-only indexing and counting, plus a
 * CountOfDbEntries value that the class keeps apart from the list.
 */
using System.Collections;
using System.Collections.Generic;

namespace WelleRex.Models
{
    public class Data26WeekGUICollection : IEnumerable<Data26WeekGUI>
    {
        /// <summary>
        /// Keeps the order of Add and AddRange calls; duplicates and nulls are stored as given, and
        /// AddRange(null) throws ArgumentNullException.
        /// </summary>
        private List<Data26WeekGUI> _data26WeekGUICollection = new List<Data26WeekGUI>();
        public Data26WeekGUICollection()
        {
            CountOfDbEntries = 0;
        }

        public void Add(Data26WeekGUI data26WeekGUI)
        {
            _data26WeekGUICollection.Add(data26WeekGUI);
        }

        public void AddRange(List<Data26WeekGUI> data26WeekGUI)
        {
            _data26WeekGUICollection.AddRange(data26WeekGUI);
        }

        public void Clear()
        {
            _data26WeekGUICollection.Clear();
        }

        /// <summary>
        /// Read-only; an index outside 0 to Count - 1 throws ArgumentOutOfRangeException.
        /// </summary>
        public Data26WeekGUI this[int idx]
        {
            get
            {
                return _data26WeekGUICollection[idx];
            }
        }

        public IEnumerator<Data26WeekGUI> GetEnumerator()
        {
            return _data26WeekGUICollection.GetEnumerator();
        }

        public int Count
        {
            get
            {
                return _data26WeekGUICollection.Count;
            }
        }

        /// <summary>
        /// Not tied to Count: Add, AddRange and Clear leave it unchanged, and the constructor sets
        /// it to 0.
        /// </summary>
        public int CountOfDbEntries { get; set; }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
