/*
 * Plain data row for one activity in a detail list: text for period, duration, state, description,
 * distance and vehicle, plus a numeric report time value.
 */
namespace TachiFox.GUI.ViewData.UserControlData.Activites
{
    public class ActivityDetailItem
    {
        public string StartDate         { get; set; }
        public string EndDate           { get; set; }
        public string Duration          { get; set; }
        public string ActivityState     { get; set; }
        public string ActivityText      { get; set; }
        public string Distance          { get; set; }
        public string Vehicle           { get; set; }
        public int ReportTimeValue      { get; set; }
    }
}
