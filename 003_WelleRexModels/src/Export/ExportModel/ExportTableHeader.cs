/*
 * Holds the column titles of an export table, one entry per public property of ExportTableRow. The
 * constructor sizes the list by reflection and fills it with empty strings. CreateInstance then
 * overwrites those entries position by position from a caller's list, so the header width follows
 * the row type and not the input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace WelleRex.Models.Export.ExportModel
{
    public class ExportTableHeader
    {
        /// <summary>
        /// Values for ExportTableRowCell.Type and .StyleID: the SpreadsheetML Data ss:Type and the
        /// ss:StyleID of a cell.
        /// </summary>
        public const string ColType_String = "String";
        public const string ColType_DateTime = "DateTime";
        public const string StyleID_ShortDate = "ShortDate";
        public const string StyleID_ShortTime = "ShortTime";

        private List<string> _headers = null;

        /// <summary>
        /// GetProperties finds the seven cell properties of ExportTableRow, so a new header starts
        /// with seven empty titles.
        /// </summary>
        public ExportTableHeader()
        {
            var objType = typeof(ExportTableRow);
            var props = objType.GetProperties();
            this._headers = new List<string>(props.Length);

            for (int i = 0; i < props.Length; i++)
            {
                _headers.Add(String.Empty);
            }
        }

        public static ExportTableHeader CreateInstance(List<string> headers)
        {
            var inst = new ExportTableHeader();

            if (headers == null)
            {
                return inst;
            }

            var count = inst.Headers.Count;
            inst.Headers.Clear();

            var val = string.Empty;

            // Count is fixed by the constructor, so input entries past it are dropped, and missing
            // or null entries become empty; with seven columns and input of A and null, the result
            // is A followed by six empty strings.
            for (int i = 0; i < count; i++)
            {
                if (headers.Count <= i || headers[i] == null)
                {
                    val = string.Empty;
                }
                else
                {
                    val = headers[i];
                }

                inst.Headers.Insert(i, val);
            }
            return inst;
        }
        public List<string> Headers
        {
            get
            {
                return this._headers;
            }
            private set
            {
                if (this._headers == value)
                {
                    return;
                }
                this._headers = value;
                return;
            }
        }
    }
}
