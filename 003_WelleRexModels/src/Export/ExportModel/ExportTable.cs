/*
 * Pairs one header with its list of rows; CreateInstance stores both references exactly as given,
 * without copying them or checking for null.
 */
using System.Collections.Generic;

namespace WelleRex.Models.Export.ExportModel
{
    public class ExportTable
    {
        public static ExportTable CreateInstance(ExportTableHeader header, List<ExportTableRow> rows)
        {
            return new ExportTable { Header = header, Rows = rows };
        }

        public ExportTableHeader Header { get; set; }
        public List<ExportTableRow> Rows { get; set; }
    }
}
