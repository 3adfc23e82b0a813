/*
 * Three movement reports from driver card data that reuse base report classes and only set their
 * heading texts: one ordered by date, one grouped per vehicle, and one filtered to a single plate.
 */
using System;

namespace WelleRex.Models.Report.Movement
{
    /// <summary>
    /// Fahrtenrapport der Fahrerkarte, nach Tag geordnet, über alle Fahrzeuge (Fahrzeug unabhängig).
    /// </summary>
    [Serializable]
    public class MovementDayReport : MovementDriverDayReport
    {
        /// <summary>
        /// All arguments go to the base unchanged; base constructors run first, so the assignments
        /// below win over values the base sets.
        /// </summary>
        public MovementDayReport(User user, DateTime startDate, DateTime endDate, int timeModelID, Base.ReportTime reportTime) :
            base(user, startDate, endDate, timeModelID, reportTime)
        {
            ReportName = Properties.Resources.ReportMovement_Type_VehicleIndependent;
            HeadTableLabel = Properties.Resources.Report_OrderBy;
            HeadTableValue = Properties.Resources.Report_OrderBy_Date;
        }
    }

    /// <summary>
    /// Fahrtenrapport der Fahrerkarte, je Fahrzeug mit Zwischensummen (Fahrzeug abhängig).
    /// </summary>
    [Serializable]
    public class MovementAllVehicleReport : MovementAllDriverReport
    {
        /// <summary>
        /// Passes null where MovementVehicleReport passes its plate.
        /// </summary>
        public MovementAllVehicleReport(User user, DateTime startDate, DateTime endDate, int timeModelID, Base.ReportTime reportTime) :
            base(user, startDate, endDate, timeModelID, reportTime, null)
        {
            ReportName = Properties.Resources.ReportMovement_Type_VehicleDependent;
            HeadTableLabel = Properties.Resources.Report_OrderBy;
            HeadTableValue = Properties.Resources.Vehicle;
            // Only this variant sets a footer, the resource note on vehicle changes.
            FooterText = Properties.Resources.ReportMovement_VehicleChanged_Info;
        }
    }

    /// <summary>
    /// Fahrtenrapport der Fahrerkarte für ein Fahrzeug (Kennzeichen ohne Nation).
    /// </summary>
    [Serializable]
    public class MovementVehicleReport : MovementAllDriverReport
    {
        /// <summary>
        /// plate goes to the base and is also shown in the head table.
        /// </summary>
        public MovementVehicleReport(User user, DateTime startDate, DateTime endDate, int timeModelID, Base.ReportTime reportTime, string plate) :
            base(user, startDate, endDate, timeModelID, reportTime, plate)
        {
            ReportName = Properties.Resources.ReportMovement_Type_VehicleSelected;
            HeadTableLabel = Properties.Resources.Report_Filter;
            // The head table shows the plate itself instead of a resource text.
            HeadTableValue = plate;
            // Empty footer, so no vehicle-change note is printed.
            FooterText = string.Empty;
        }
    }
}
