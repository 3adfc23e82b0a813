using System;
using WelleRex.Models.ARV;

namespace AlriVio3.Common.Light.Models
{
    /// <summary>
    /// Tätigkeit; die Werte sind die von WelleRex.Models.Base.ActivityStatus (Ruhe 0, Bereitschaft 1,
    /// Arbeit 2, Lenken 3), so dass ein ActivityStatus direkt umgewandelt werden kann.
    /// </summary>
    public enum ActivityType
    {
        Idle = 0,
        Ready = 1,
        Work = 2,
        Drive = 3
    }

    public interface IValidatableActivity
    {
        ActivityType Type { get; }
        DateTime StartDateUTC { get; }
        DateTime EndDateUTC { get; }
        TimeSpan Duration { get; }
        IValidatableActivity DeepCopy();
    }

    public class ValidatableActivity : IValidatableActivity
    {
        public ActivityType Type { get; set; }
        public DateTime StartDateUTC { get; set; }
        public DateTime EndDateUTC { get; set; }
        public TimeSpan Duration { get; set; }

        public IValidatableActivity DeepCopy()
        {
            return new ValidatableActivity { Type = Type, StartDateUTC = StartDateUTC, EndDateUTC = EndDateUTC, Duration = Duration };
        }
    }
}

namespace AlriVio3.Common.Light.Models.Validation
{
    /// <summary>
    /// Ergebnis einer Regelprüfung, in den Typen der ARV-Ergebnistabelle (ARVBase.result).
    /// </summary>
    public interface IValidationResult
    {
        ARVBase.TestType Rule { get; }
        DateTime Date { get; }
        ARVBase.ResultType State { get; }
        string Remark { get; }
    }

    public class ValidationResult : IValidationResult
    {
        public ARVBase.TestType Rule { get; set; }
        public DateTime Date { get; set; }
        public ARVBase.ResultType State { get; set; }
        public string Remark { get; set; }
    }
}
