/*
 * Builds a whole year's rows from twelve MonthExports, January through December. Each month's rows
 * are appended, followed by a blank separator row. As in MonthExport, the source is a user (a null
 * user becomes a new User) or an ActivityCollection, with the user branch taking priority. The
 * period is fixed to 1 January through 31 December of the given year. Since MonthExport already
 * ends each week with a separator, a month boundary shows two blank rows in a row.
 */
using System;
using System.Collections.Generic;
using WelleRex.Models.Export.ExportModel;

namespace WelleRex.Models.Export
{
  public class YearExport : BaseExport
  {
    public YearExport(User user, int year, int timeModelID, Base.ReportTime reportTime)
    {
      this._currentUser = user;
      if (user == null)
      {
        this._currentUser = new User();
      }

      this.StartDate = new System.DateTime(year, 1, 1);
      this.EndDate = new System.DateTime(year, 12,31);
      this.TimeModelID = timeModelID;
      this.ReportTime = reportTime;
    }

    public YearExport(ActivityCollection collection, int year, int timeModelID, Base.ReportTime reportTime)
    {
      this._currentCollection = collection;
      this._currentUser = null;

      this.StartDate = new System.DateTime(year, 1, 1);
      this.EndDate = new System.DateTime(year, 12, 31);
      this.TimeModelID = timeModelID;
      this.ReportTime = reportTime;
    }

    /// <summary>
    /// Every get recomputes the whole year week by week, so repeated reads repeat all the activity
    /// loading and calculation.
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
      DateTime firstDayOfYear = this.StartDate;

      MonthExport monthExport = null;
      List<ExportTableRow> lstRows = new List<ExportTableRow>();

      try
      {
        // firstDayOfYear.AddMonths(i) yields the first day of each month, for example 1 December
        // for i = 11.
        for (int i = 0; i < 12; i++)
        {
          if (this._currentUser != null)
          {
            monthExport = new MonthExport(this._currentUser, firstDayOfYear.AddMonths(i), this.TimeModelID, this.ReportTime);
          }
          else if (this._currentCollection != null)
          {
            monthExport = new MonthExport(this._currentCollection, firstDayOfYear.AddMonths(i), this.TimeModelID, this.ReportTime);
          }

          // The user branch is checked first, so a collection is only used when no user is set.
          lstRows.AddRange(monthExport.Table.Rows);

          if (isSeparator)
          {
            // The separator has seven empty string cells matching the seven header columns.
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
        monthExport = null;
      }

      return lstRows;
    }
  }
}
