/*
 * Wraps a private list of Activity objects so callers can add, clear, count and enumerate them
 * with foreach. The static factory methods do not fill a new instance themselves; they return
 * whatever Activity.LoadActivities builds for a user and report time. Count reflects the in-memory
 * list, while CountOfDbEntries is a separate settable number that starts at zero.
 */
using System;
using System.Collections.Generic;

namespace WelleRex.Models
{
    public class ActivityCollection : IEnumerable<Activity>
    {
        private List<Activity> _activityCollection = new List<Activity>();

        public ActivityCollection()
        {
            // CountOfDbEntries is independent of the list, so adding or clearing items never
            // changes it.
            this.CountOfDbEntries = 0;
        }

        public void Add(Activity activity)
        {
            _activityCollection.Add(activity);
        }

        public void AddRange(List<Activity> activities)
        {
            _activityCollection.AddRange(activities);
        }

        public void Clear()
        {
            _activityCollection.Clear();
        }

        public System.Collections.Generic.IEnumerator<Activity> GetEnumerator()
        {
            return this._activityCollection.GetEnumerator();
        }

        public static ActivityCollection CreateActivityCollection(int userID, Base.ReportTime reportTime)
        {
            return Activity.LoadActivities(userID, reportTime);
        }

        public static ActivityCollection CreateActivityCollection(int userID, Base.ReportTime reportTime, DateTime startDateTime, DateTime endDateTime)
        {
            // Forwards the date range to Activity.LoadActivities together with three fixed flag
            // arguments (true, false, false).
            return Activity.LoadActivities(userID, reportTime, startDateTime, endDateTime, true, false, false);
        }

        #region PROPERTIES

        public int Count
        {
            get
            {
                return this._activityCollection.Count;
            }
        }

        public int CountOfDbEntries { get; set; }

        #endregion

        #region IEnumerable<Activity> Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}
