using System;
using System.Collections.Generic;
using AlriVio3.Common.Light.Models;

namespace AlriVio3.Validation.ActivityValidation.Periods
{
    public interface IPeriod
    {
        IList<IValidatableActivity> Activities { get; }
        DateTime StartDateUTC { get; }
        DateTime EndDateUTC { get; }
        TimeSpan Duration { get; }
    }

    /// <summary>
    /// Zeitraum (Kalendertag oder zusammenhängende Ruhezeit) mit seinen Tätigkeiten.
    /// </summary>
    public class Period : IPeriod
    {
        private IList<IValidatableActivity> _activities = new List<IValidatableActivity>();

        public IList<IValidatableActivity> Activities
        {
            get { return _activities; }
            set { _activities = value; }
        }

        public DateTime StartDateUTC { get; set; }
        public DateTime EndDateUTC { get; set; }
        public TimeSpan Duration { get; set; }
    }

    public class DailyIdlePeriod : Period
    {
    }
}

namespace AlriVio3.Validation.ActivityValidation.Options
{
    /// <summary>
    /// Prüfung mit den Grenzwerten der Regeln selbst (ARV 2008); keine Abweichungen.
    /// </summary>
    public class DefaultValidationOptions
    {
    }
}
