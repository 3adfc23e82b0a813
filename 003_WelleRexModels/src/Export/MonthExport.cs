/*
 * Builds a month's rows from the weeks that touch the month. For each week it creates a WeekExport
 * for the Monday–Sunday span, keeps only the rows whose date falls in the month, and adds a blank
 * separator row. The source is either a user, whose activities WeekExport loads, or a preloaded
 * ActivityCollection. The constructors fix the period to the first through the last day of the
 * month, and YearExport creates one of these per month.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static WelleRex.Models.Base;
using WelleRex.Models.Export.ExportModel;

namespace WelleRex.Models.Export
{
  public class MonthExport : BaseExport
  {
    public MonthExport(User user, DateTime month, int timeModelID, Base.ReportTime reportTime)
    {
      this._currentUser = user;
      // A null user is replaced by a new User, so the user branch in BuildExportTableRows is still
      // taken.
      if (user == null)
      {
        this._currentUser = new User();
      }
      this.StartDate = new System.DateTime(month.Year, month.Month, 1);
      // DaysInMonth gives the last day. For February 2024, StartDate is 2024-02-01 and EndDate is
      // 2024-02-29.
      this.EndDate = new System.DateTime(month.Year, month.Month, System.DateTime.DaysInMonth(month.Year, month.Month));
      this.TimeModelID = timeModelID;
      this.ReportTime = reportTime;
    }

    public MonthExport(ActivityCollection collection, DateTime month, int timeModelID, Base.ReportTime reportTime)
    {
      this._currentCollection = collection;
      // With no user, BuildExportTableRows takes the collection branch and filters this collection
      // week by week.
      this._currentUser = null;

      this.StartDate = new System.DateTime(month.Year, month.Month, 1);
      this.EndDate = new System.DateTime(month.Year, month.Month, System.DateTime.DaysInMonth(month.Year, month.Month));
      this.TimeModelID = timeModelID;
      this.ReportTime = reportTime;
    }

    /// <summary>
    /// The rows are rebuilt, with separators, on every get.
    /// </summary>
    public ExportTable Table
    {
      get
      {
        ExportTable table = null;
        table = new ExportTable()
        {
          Header = this.Header,
          Rows = BuildExportTableRows(true),
        };
        return table;
      }
    }

    private List<ExportTableRow> BuildExportTableRows(bool isSeparator)
    {
      DateTime firstDayOfMonth = this.StartDate;
      DateTime lastDayOfMonth = this.EndDate;

      WeekExport weekExport = null;
      List<ExportTableRow> lstRows = new List<ExportTableRow>();

      var weeks = firstDayOfMonth.GetWeeks(firstDayOfMonth.DayOfWeek);

      var weeksReverse = firstDayOfMonth.GetWeeks(lastDayOfMonth.DayOfWeek);

      DateTime firstday;
      DateTime endDay;

      if (weeks != null)
      {
        var dayOfFirstDateWeek = weeks.Last();
        var daysInMonth = System.DateTime.DaysInMonth(firstDayOfMonth.Year, firstDayOfMonth.Month);
        var dayOfLastDayInMonth = new System.DateTime(firstDayOfMonth.Year, firstDayOfMonth.Month, daysInMonth);

        // Week numbers use the FirstDay rule with weeks starting on Monday. If the last listed
        // date and the month's last day fall in different weeks, the last day is appended, so the
        // final partial week also gets a WeekExport.
        var dayOfFisrt = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(
                  dayOfFirstDateWeek,
                  System.Globalization.CalendarWeekRule.FirstDay,
                  DayOfWeek.Monday);

        var dayOfLast = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(
                  dayOfLastDayInMonth,
                  System.Globalization.CalendarWeekRule.FirstDay,
                  DayOfWeek.Monday);

        if (dayOfFisrt != dayOfLast)
        {
          if (dayOfFirstDateWeek.Day < daysInMonth)
          {
            if (weeks.Contains(dayOfLastDayInMonth) == false)
            {
              weeks.Add(dayOfLastDayInMonth);
            }
          }
        }
      }

      try
      {
        for (int i = 0; i < weeks.Count; i++)
        {
          // DayOfWeek gives Sunday as 0. Remapping it to 7 makes Monday 1 through Sunday 7, so
          // AddDays(-dayOfWeek + 1) lands on that week's Monday. For example, Wednesday 2024-05-15
          // gives 3, so the span is Monday the 13th to Sunday the 19th.
          int dayOfWeek = Convert.ToInt32(weeks[i].DayOfWeek);
          if (dayOfWeek == 0)
          {
            dayOfWeek = 7;
          }

          firstday = weeks[i].AddDays(-dayOfWeek + 1);
          endDay = firstday.AddDays(6);

          // A user takes priority over a collection when choosing the source.
          if (this._currentUser != null)
          {
            weekExport = new WeekExport(this._currentUser, firstday, endDay, this.TimeModelID, this.ReportTime);
          }
          else if (this._currentCollection != null)
          {
            weekExport = new WeekExport(this._currentCollection, firstday, endDay, this.TimeModelID);
          }

          var rows = weekExport.Table.Rows;
          if (rows != null)
          {
            // Rows from days in the neighbouring month are dropped. The date cell, written by
            // WeekExport as yyyy-MM-dd, is parsed back and only its month is compared.
            rows = rows.Where(n =>
            {
              return System.Convert.ToDateTime(n.Date.Value).Month == this.StartDate.Month;
            }).ToList();
          }

          lstRows.AddRange(rows);



          // The separator has seven empty string cells, one per header column.
          if (isSeparator)
          {
            lstRows.Add
            (
              ExportTableRow.CreateInstance
              (
                new ExportTableRowCell() { Value = "", Type = ExportTableHeader.ColType_String },
                new ExportTableRowCell() { Value = "", Type = ExportTableHeader.ColType_String },
                new ExportTableRowCell() { Value = "", Type = ExportTableHeader.ColType_String },
                new ExportTableRowCell() { Value = "", Type = ExportTableHeader.ColType_String },
                new ExportTableRowCell() { Value = "", Type = ExportTableHeader.ColType_String },
                new ExportTableRowCell() { Value = "", Type = ExportTableHeader.ColType_String },
                new ExportTableRowCell() { Value = "", Type = ExportTableHeader.ColType_String }
              )
            );
          }
        }
      }
      finally
      {
        weekExport = null;
        weeks = null;
        weeksReverse = null;
      }

      return lstRows;
    }
  }
}
