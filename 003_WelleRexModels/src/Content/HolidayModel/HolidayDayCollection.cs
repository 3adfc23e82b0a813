/*
 * Keeps HolidayDay objects in a private list that can only be appended to with Add and read by
 * enumeration, so it works with foreach and LINQ.
 */
using System.Collections.Generic;

namespace WelleRex.Models.Content.HolidayModel
{
    public class HolidayDayCollection : IEnumerable<HolidayDay>
    {
        List<HolidayDay> holidayDayCollection = new List<HolidayDay>();

        public void Add(HolidayDay holidayDay)
        {
            holidayDayCollection.Add(holidayDay);
        }

        public IEnumerator<HolidayDay> GetEnumerator()
        {
            return holidayDayCollection.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
