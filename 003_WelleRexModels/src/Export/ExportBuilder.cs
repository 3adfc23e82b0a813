/*
 * Writes an export table to an Excel workbook in three steps. It builds a semicolon-separated text
 * of the header and all rows into temp.csv in the target folder, has Excel open that file through
 * COM interop and save it as a workbook at savePath, then deletes the temporary file. Lines are
 * marked with '#' while the text is assembled and turned into newlines in one pass at the end.
 */
using System;
using WelleRex.Models.Export.ExportModel;

namespace WelleRex.Models.Export
{
  public static class ExportBuilder
  {
    public static void Write(ExportTable table, string savePath)
    {
      // The temporary file is always named temp.csv in the target's folder, so any existing file
      // of that name there is overwritten.
      string csvFilePath = System.IO.Path.GetDirectoryName(savePath) + @"\temp.csv";
      string filePath = savePath;

      try
      {
        if (table == null)
        {
          // A null table is rejected before any file is written.
          throw new ArgumentNullException();
        }

        //Build csv file
        //1. Build header
        System.Collections.Generic.List<string> headerCells = new System.Collections.Generic.List<string>();
        string content = string.Empty;

        foreach (string header in table.Header.Headers)
        {
          content += header + ";";
        }

        // '#' ends the header line and each row ends with ";#". Because every '#' is replaced
        // later, a '#' inside any header or cell value would also become a line break.
        content += "#";

        foreach (ExportTableRow row in table.Rows.ToArray())
        {
          // Cell order matches the BaseExport header: date, drive, drive R, standby, standby R,
          // work, work R. Each line keeps a trailing ';'.
          content += row.Date.Value + ";";
          content += row.Drive.Value + ";";
          content += row.DriveR.Value + ";";
          content += row.StandBy.Value + ";";
          content += row.StandByR.Value + ";";
          content += row.Work.Value + ";";
          content += row.WorkR.Value + ";#";
        }

        //2. Replace tags
        content = content.Replace("#", Environment.NewLine);

        System.IO.File.WriteAllText(csvFilePath, content);

        Microsoft.Office.Interop.Excel.ApplicationClass applicationClass = new Microsoft.Office.Interop.Excel.ApplicationClass();
        Microsoft.Office.Interop.Excel.Workbook workbook = applicationClass.Workbooks.Open(csvFilePath,
        Type.Missing,
        Type.Missing,
        Type.Missing,
        Type.Missing,
        Type.Missing,
        Type.Missing,
        Type.Missing,
        Type.Missing,
        Type.Missing,
        Type.Missing,
        Type.Missing,
        Type.Missing,
        Type.Missing,
        Type.Missing);

        // Alerts are switched off before SaveAs so Excel does not stop to prompt, for example
        // about replacing an existing file at filePath.
        applicationClass.DisplayAlerts = false;

        // xlOpenXMLWorkbook is the .xlsx workbook format.
        workbook.SaveAs(
          filePath,
          Microsoft.Office.Interop.Excel.XlFileFormat.xlOpenXMLWorkbook,
          Type.Missing,
          Type.Missing,
          Type.Missing,
          Type.Missing,
          Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange,
          Type.Missing,
          Type.Missing,
          Type.Missing,
          Type.Missing,
          Type.Missing);

        // The workbook is closed and Excel quit before the CSV is deleted, because Excel keeps the
        // opened file in use.
        workbook.Close(Type.Missing, Type.Missing, Type.Missing);
        applicationClass.Quit();

        System.IO.File.Delete(csvFilePath);
      }
      catch (Exception ex)
      {
        throw ex;
      }

      return;
    }
  }
}
