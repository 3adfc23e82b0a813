// Stand-in for Microsoft.Office.Interop.Excel (Excel is a host program that cannot run here): the members ExportBuilder calls; opening a text file and saving it as .xlsx is done by ClosedXML.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
  public enum XlFileFormat
  {
    xlOpenXMLWorkbook = 51,
  }

  public enum XlSaveAsAccessMode
  {
    xlNoChange = 1,
  }

  /// <summary>
  /// The Excel application: holds the open workbooks until Quit.
  /// </summary>
  public class ApplicationClass
  {
    public ApplicationClass()
    {
      Workbooks = new Workbooks(this);
      DisplayAlerts = true;
    }

    public Workbooks Workbooks { get; private set; }

    /// <summary>
    /// With alerts on, Excel asks before SaveAs replaces a file; nobody can answer here, so SaveAs refuses.
    /// </summary>
    public bool DisplayAlerts { get; set; }

    public void Quit()
    {
      Workbooks.CloseAll();
    }
  }

  public class Workbooks
  {
    private readonly ApplicationClass _application;
    private readonly List<Workbook> _open = new List<Workbook>();

    internal Workbooks(ApplicationClass application)
    {
      _application = application;
    }

    /// <summary>
    /// Opens a text file as Excel does for .csv: one row per line, cells split at the list separator of the
    /// current culture, each value typed as number, time, date or text. The sheet takes the file's name.
    /// </summary>
    public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
      object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
      object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
    {
      CultureInfo culture = CultureInfo.CurrentCulture;
      string separator = culture.TextInfo.ListSeparator;
      string[] lines = File.ReadAllLines(Filename);

      XLWorkbook book = new XLWorkbook();
      IXLWorksheet sheet = book.AddWorksheet(Path.GetFileNameWithoutExtension(Filename));

      for (int r = 0; r < lines.Length; r++)
      {
        string[] fields = lines[r].Split(new string[] { separator }, StringSplitOptions.None);
        for (int c = 0; c < fields.Length; c++)
        {
          SetValue(sheet.Cell(r + 1, c + 1), fields[c], culture);
        }
      }

      Workbook workbook = new Workbook(_application, this, book);
      _open.Add(workbook);
      return workbook;
    }

    private static void SetValue(IXLCell cell, string text, CultureInfo culture)
    {
      double number;
      TimeSpan time;
      DateTime date;

      if (text.Length == 0)
      {
        return;
      }
      if (double.TryParse(text, NumberStyles.Float, culture, out number))
      {
        cell.Value = number;
      }
      else if (TimeSpan.TryParseExact(text, new string[] { @"h\:mm\:ss", @"h\:mm" }, culture, out time))
      {
        cell.Value = time;
      }
      else if (DateTime.TryParseExact(text, "yyyy-MM-dd", culture, DateTimeStyles.None, out date)
        || DateTime.TryParse(text, culture, DateTimeStyles.None, out date))
      {
        cell.Value = date;
      }
      else
      {
        cell.Value = text;
      }
    }

    internal void Remove(Workbook workbook)
    {
      _open.Remove(workbook);
    }

    internal void CloseAll()
    {
      foreach (Workbook workbook in _open.ToArray())
      {
        workbook.Close(false, Type.Missing, Type.Missing);
      }
    }
  }

  public class Workbook
  {
    private readonly ApplicationClass _application;
    private readonly Workbooks _workbooks;
    private XLWorkbook _book;

    internal Workbook(ApplicationClass application, Workbooks workbooks, XLWorkbook book)
    {
      _application = application;
      _workbooks = workbooks;
      _book = book;
    }

    public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
      object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution,
      object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
    {
      if (!(FileFormat is XlFileFormat) || (XlFileFormat)FileFormat != XlFileFormat.xlOpenXMLWorkbook)
      {
        throw new NotSupportedException("Only xlOpenXMLWorkbook is supported.");
      }

      string path = (string)Filename;
      if (_application.DisplayAlerts && File.Exists(path))
      {
        throw new IOException("A file named '" + path + "' already exists.");
      }

      _book.SaveAs(path);
    }

    public void Close(object SaveChanges, object Filename, object RouteWorkbook)
    {
      if (_book == null)
      {
        return;
      }
      _book.Dispose();
      _book = null;
      _workbooks.Remove(this);
    }
  }
}
