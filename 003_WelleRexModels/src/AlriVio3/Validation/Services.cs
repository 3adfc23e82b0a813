/*
 * Prepares a driver's activity list and checks it against the ARV 2008 rules.
 * ActivityValidationHelperService holds no state: it copies and merges back-to-back activities of
 * the same type, cuts them at midnight, fills gaps with idle time, and groups the result into
 * calendar days or runs of idle time. ValidationRuleValidatorService uses the helper's merged copy
 * to fill the activity table of a new ARV2008_old, runs its weekly calculation and turns its
 * result table into IValidationResult objects. ActivityValidationService is the entry point and
 * hands the weekly list to the rule validator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlriVio3.Common.Light.Models;
using AlriVio3.Common.Light.Models.Validation;
using AlriVio3.Validation.ActivityValidation.Options;
using AlriVio3.Validation.ActivityValidation.Periods;
using WelleRex.Models;
using WelleRex.Models.ARV;

namespace AlriVio3.Validation.Services
{
    /// <summary>
    /// Aufbereitung einer lückenlosen Tätigkeitsliste: zusammenfassen, in Kalendertage teilen,
    /// Lücken mit Ruhe füllen, Ruhezeiten und Arbeitszeit herauslesen.
    /// </summary>
    public class ActivityValidationHelperService
    {
        /// <summary>
        /// Kopie der Liste, aufeinanderfolgende gleiche Tätigkeiten zusammengefasst und an jedem
        /// Mitternacht geteilt, so dass jede Tätigkeit in einem Kalendertag liegt.
        /// </summary>
        public IList<IValidatableActivity> MergeActivitiesAndCopy(IList<IValidatableActivity> activities)
        {
            // merged holds only deep copies, so extending its last entry never changes the
            // caller's objects; activities with zero or negative length are dropped first.
            List<IValidatableActivity> merged = new List<IValidatableActivity>();
            foreach (IValidatableActivity activity in activities.Where(a => a.EndDateUTC > a.StartDateUTC))
            {
                ValidatableActivity last = merged.Count > 0 ? (ValidatableActivity)merged[merged.Count - 1] : null;
                // Only exact back-to-back neighbours in input order are joined, e.g. Drive
                // 08:00–09:00 and Drive 09:00–10:00 become Drive 08:00–10:00, while a one-second
                // gap keeps them apart.
                if (last != null && last.Type == activity.Type && last.EndDateUTC == activity.StartDateUTC)
                {
                    last.EndDateUTC = activity.EndDateUTC;
                    last.Duration = last.EndDateUTC - last.StartDateUTC;
                }
                else
                {
                    merged.Add(activity.DeepCopy());
                }
            }
            // Splitting after merging cuts a run only at day boundaries, e.g. Drive 22:00–02:00
            // becomes 22:00–00:00 and 00:00–02:00.
            return merged.SelectMany(a => SplitAtMidnight(a.Type, a.StartDateUTC, a.EndDateUTC)).ToList();
        }

        /// <summary>
        /// Je Kalendertag ein Zeitraum mit den Tätigkeiten, die an diesem Tag beginnen.
        /// </summary>
        public IList<IPeriod> GetCalendarDays(IList<IValidatableActivity> activities)
        {
            // Days on which no activity starts get no period; each period spans the whole day, and
            // its activities stay inside it only if the input was already split at midnight.
            return activities.GroupBy(a => a.StartDateUTC.Date).OrderBy(g => g.Key)
                .Select(g => (IPeriod)new Period { StartDateUTC = g.Key, EndDateUTC = g.Key.AddDays(1), Duration = TimeSpan.FromDays(1), Activities = g.ToList() })
                .ToList();
        }

        /// <summary>
        /// Füllt die Zeit von from bis to, in der keine Tätigkeit liegt, mit Ruhe (bei
        /// splitAtMidnight je Kalendertag eine Ruhe).
        /// </summary>
        public void FillWithBreaks(IList<IValidatableActivity> activities, DateTime from, DateTime to, bool splitAtMidnight)
        {
            // sorted is a separate list, so clearing activities further down loses nothing.
            List<IValidatableActivity> sorted = activities.OrderBy(a => a.StartDateUTC).ToList();
            List<IValidatableActivity> breaks = new List<IValidatableActivity>();
            DateTime current = from;
            foreach (IValidatableActivity activity in sorted)
            {
                if (activity.StartDateUTC > current)
                {
                    breaks.AddRange(Break(current, activity.StartDateUTC, splitAtMidnight));
                }
                // current only moves forward, so a nested activity cannot reopen a gap: from 00:00
                // to 06:00 with 01:00–03:00, 02:00–02:30 and 04:00–05:00 the breaks are
                // 00:00–01:00, 03:00–04:00 and 05:00–06:00.
                if (activity.EndDateUTC > current)
                {
                    current = activity.EndDateUTC;
                }
            }
            // Covers the tail after the last activity; with an empty list the whole range from–to
            // becomes idle, and with to not after from nothing is added.
            if (to > current)
            {
                breaks.AddRange(Break(current, to, splitAtMidnight));
            }

            sorted.AddRange(breaks);
            // The caller's list is refilled in place in start order, so it must be writable.
            activities.Clear();
            foreach (IValidatableActivity activity in sorted.OrderBy(a => a.StartDateUTC))
            {
                activities.Add(activity);
            }
        }

        /// <summary>
        /// Tägliche Ruhezeit: je Tag die längste zusammenhängende Ruhe, die an diesem Tag beginnt.
        /// </summary>
        public IList<IPeriod> GetDailyIdlePeriods(IList<IValidatableActivity> activities)
        {
            // A block over midnight counts only for its start day; among equally long blocks the
            // earliest wins because OrderByDescending is stable, and the new period shares the
            // block's Activities list.
            return IdleBlocks(activities).GroupBy(p => p.StartDateUTC.Date).OrderBy(g => g.Key)
                .Select(g => g.OrderByDescending(p => p.Duration).First())
                .Select(p => (IPeriod)new DailyIdlePeriod { StartDateUTC = p.StartDateUTC, EndDateUTC = p.EndDateUTC, Duration = p.Duration, Activities = p.Activities })
                .ToList();
        }

        /// <summary>
        /// Alle zusammenhängenden Ruhezeiten der Woche (auch über Mitternacht).
        /// </summary>
        public IList<IPeriod> GetWeeklyIdlePeriods(IList<IValidatableActivity> activities)
        {
            // Blocks stay whole across midnight and remain plain Period objects.
            return IdleBlocks(activities).Cast<IPeriod>().ToList();
        }

        /// <summary>
        /// Arbeitszeit: Lenken und übrige Arbeit.
        /// </summary>
        public IList<IValidatableActivity> GetWorkTime(IList<IValidatableActivity> activities)
        {
            // Ready and Idle are left out; input order is kept.
            return activities.Where(a => a.Type == ActivityType.Drive || a.Type == ActivityType.Work).ToList();
        }

        private static List<Period> IdleBlocks(IList<IValidatableActivity> activities)
        {
            List<Period> blocks = new List<Period>();
            Period block = null;
            foreach (IValidatableActivity activity in activities.OrderBy(a => a.StartDateUTC))
            {
                // A non-idle activity closes the current block, so idle on both sides of it yields
                // two blocks.
                if (activity.Type != ActivityType.Idle)
                {
                    block = null;
                    continue;
                }
                // A gap between idle activities also opens a new block, which starts with zero
                // length at the activity's start.
                if (block == null || block.EndDateUTC != activity.StartDateUTC)
                {
                    block = new Period { StartDateUTC = activity.StartDateUTC, EndDateUTC = activity.StartDateUTC };
                    blocks.Add(block);
                }
                block.Activities.Add(activity);
                block.EndDateUTC = activity.EndDateUTC;
                // E.g. Idle 20:00–00:00 then Idle 00:00–06:00 give one block 20:00–06:00 of 10
                // hours.
                block.Duration = block.EndDateUTC - block.StartDateUTC;
            }
            return blocks;
        }

        private static IEnumerable<IValidatableActivity> Break(DateTime start, DateTime end, bool splitAtMidnight)
        {
            // With splitting there is one idle entry per calendar day, otherwise one over the
            // whole gap.
            return splitAtMidnight ? SplitAtMidnight(ActivityType.Idle, start, end)
                : new IValidatableActivity[] { new ValidatableActivity { Type = ActivityType.Idle, StartDateUTC = start, EndDateUTC = end, Duration = end - start } };
        }

        private static IEnumerable<IValidatableActivity> SplitAtMidnight(ActivityType type, DateTime start, DateTime end)
        {
            while (start < end)
            {
                // part is the next midnight or end, whichever comes first; start not before end
                // yields nothing, and pieces are produced only when enumerated.
                DateTime part = start.Date.AddDays(1) < end ? start.Date.AddDays(1) : end;
                yield return new ValidatableActivity { Type = type, StartDateUTC = start, EndDateUTC = part, Duration = part - start };
                start = part;
            }
        }
    }

    /// <summary>
    /// Prüft die Regeln: es sind die der ARV 2008 in ARV2008_old, gerechnet wie für den Wochenrapport
    /// (Tagessummen, dann die Prüfungen).
    /// </summary>
    public class ValidationRuleValidatorService
    {
        private readonly ActivityValidationHelperService _helper;

        public ValidationRuleValidatorService(ActivityValidationHelperService helper)
        {
            _helper = helper;
        }

        internal IList<IValidationResult> Validate(IList<IValidatableActivity> activities)
        {
            // A new ARV2008_old per call, so no table or result carries over between calls.
            ARV2008_old arv = new ARV2008_old();
            int count = 0;
            foreach (IValidatableActivity activity in _helper.MergeActivitiesAndCopy(activities))
            {
                // Only start time and type are written into the table, one entry per merged
                // activity.
                arv.tatTab[count].time = activity.StartDateUTC;
                // Numeric cast from ActivityType to ActivityStatus.
                arv.tatTab[count].wTat = (Base.ActivityStatus)activity.Type;
                count++;
            }
            arv.nbrOfItems = count;

            // The item count is given both in nbrOfItems and as the argument.
            arv.CalcWeekAndTestARVTimes(count);

            // Only the first nbrOfArvResult entries of the result table are read; wert becomes the
            // Remark text.
            return arv.result.Take(arv.nbrOfArvResult)
                .Select(r => (IValidationResult)new ValidationResult { Rule = r.testArt, Date = r.datum, State = r.result, Remark = r.wert })
                .ToList();
        }
    }

    public class ActivityValidationService
    {
        private readonly ValidationRuleValidatorService _ruleValidator;
        private readonly ActivityValidationHelperService _helper;

        public ActivityValidationService(ValidationRuleValidatorService ruleValidator, ActivityValidationHelperService helper)
        {
            _ruleValidator = ruleValidator;
            _helper = helper;
        }

        /// <summary>
        /// Prüft die Tätigkeiten der Woche; previousActivities (bisher dieselbe Liste) wird nicht
        /// weiter ausgewertet.
        /// </summary>
        public IList<IValidationResult> ValidateWeeklyActivities(IList<IValidatableActivity> weeklyActivities, IList<IValidatableActivity> previousActivities, DefaultValidationOptions options)
        {
            // The result comes only from the rule check over weeklyActivities.
            return _ruleValidator.Validate(weeklyActivities);
        }
    }
}
