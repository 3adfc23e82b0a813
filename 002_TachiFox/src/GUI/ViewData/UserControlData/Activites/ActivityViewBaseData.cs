/*
 * Gives the activity view data classes two static loaders that forward to Activity.LoadActivities.
 * One loads all of a user's activities, and the other limits them to a start and end date using
 * fixed trailing flags.
 */
using WelleRex.Models;

namespace TachiFox.GUI.ViewData.UserControlData.Activites
{
    /// <summary>
    /// Base-ViewData-Klasse für die Tätigkeiten
    /// </summary>
    public class ActivityViewBaseData : WorkspaceViewData
    {
        public static ActivityCollection CreateActivityCollection(int userID, WelleRex.Models.Base.ReportTime reportTime)
        {
            return WelleRex.Models.Activity.LoadActivities(userID, reportTime);
        }

        public static ActivityCollection CreateActivityCollection(int userID, WelleRex.Models.Base.ReportTime reportTime, System.DateTime startDateTime, System.DateTime endDateTime)
        {
            return WelleRex.Models.Activity.LoadActivities(userID, reportTime, startDateTime, endDateTime, true, false, false);
        }

    }
}
