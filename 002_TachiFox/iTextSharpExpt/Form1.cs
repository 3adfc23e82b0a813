/*
 * Renders a PDF from an XML report store whose root holds named tables of Field elements.
 * CreatePDF reads the PdfInfo table into a key/value map that sets the font, A4 orientation,
 * margins, permissions and viewer preferences. It then registers a PageHeader that draws texts and
 * pictures on each finished page, and adds one section per SectionInfo field. Each section picks a
 * head table, a time chart or action tables by matching its Name against the elements elsewhere in
 * the store. _fontName, _width and _writer are set by CreatePDF and read by the section builders,
 * so those only work during a CreatePDF call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;

namespace iTextSharpExpt
{
    /// <summary>
    /// Erstellt aus der Report-Quelle (XmlStore, von ReportBuilder nach PDF\SRC geschrieben) das PDF:
    /// Kopfzeile mit Texten und Bildern auf jeder Seite, danach je SectionInfo-Feld Titel, Tabelle
    /// bzw. Grafik und Fusstext.
    /// </summary>
    public class Form1
    {
        private string _fontName;
        private float _width;
        private PdfWriter _writer;

        public void CreatePDF(string xmlFile, string password, string picPath, string pdfFile)
        {
            XElement store = XDocument.Load(xmlFile).Root;
            Dictionary<string, string> info = new Dictionary<string, string>();
            foreach (XElement field in Fields(store, "PdfInfo"))
            {
                // A repeated Name overwrites the earlier value, and a missing attribute is stored
                // as an empty string.
                info[Attr(field, "Name")] = Attr(field, "Value");
            }

            // FontName ist der Name der iTextSharp-Konstante, z.B. HELVETICA
            _fontName = typeof(FontFactory).GetField(Value(info, "FontName")) != null ? (string)typeof(FontFactory).GetField(Value(info, "FontName")).GetValue(null) : FontFactory.HELVETICA;

            // Only the exact value "1" switches to landscape. Margins that are missing or not
            // invariant-culture numbers become 0.
            Rectangle pageSize = Flag(info, "Landscape") ? PageSize.A4.Rotate() : PageSize.A4;
            Document doc = new Document(pageSize, Number(info, "LeftMargin"), Number(info, "RightMargin"), Number(info, "TopMargin"), Number(info, "BottomMargin"));
            // _width is the usable line width between the margins, which ChartTable uses to size
            // its bars. For example, A4 portrait is 595 points wide, so margins of 36 on each side
            // give 523.
            _width = pageSize.Width - doc.LeftMargin - doc.RightMargin;

            using (FileStream fs = new FileStream(pdfFile, FileMode.Create))
            {
                PdfWriter writer = PdfWriter.GetInstance(doc, fs);
                // _writer is kept because ChartTable needs it to create PdfTemplates while the
                // sections are added.
                _writer = writer;
                // Encryption is set before doc.Open, because iTextSharp accepts it only then. The
                // password goes into the owner-password slot while the user-password slot stays
                // null, and an empty password is passed as null too.
                writer.SetEncryption(null, string.IsNullOrEmpty(password) ? null : Encoding.ASCII.GetBytes(password), Permissions(info), PdfWriter.STRENGTH128BITS);
                writer.ViewerPreferences = Preferences(info);
                // The header gets this Form1 so it can call GetFont and thus use _fontName.
                writer.PageEvent = new PageHeader(this, store, picPath);

                doc.Open();
                foreach (XElement section in Fields(store, "SectionInfo"))
                {
                    AddSection(doc, store, section);
                }
                // Closing the document finishes the last page, firing OnEndPage once more, before
                // the using block disposes the file stream.
                doc.Close();
            }
        }

        #region Abschnitte

        /// <summary>
        /// A section shows at most one kind of body, checked in this order: the head table if the
        /// single HeadTableInfo element carries this Name, otherwise the first Chart with this
        /// Name, otherwise every ActionInfo with this Name, which may be none. Title and footer are
        /// added only when their text is non-empty.
        /// </summary>
        private void AddSection(Document doc, XElement store, XElement section)
        {
            string ident = Attr(section, "Name");

            if (!string.IsNullOrEmpty(Attr(section, "Title")))
            {
                // A TitleSize that is missing, zero or not a number falls back to 14 points.
                Paragraph title = new Paragraph(Attr(section, "Title"), GetFont(Size(section, "TitleSize", 14), Font.BOLD));
                title.SpacingBefore = 10;
                title.SpacingAfter = 4;
                doc.Add(title);
            }

            XElement headInfo = store.Element("HeadTableInfo");
            XElement chart = store.Elements("Chart").FirstOrDefault(x => Attr(x, "Name") == ident);

            if (headInfo != null && Attr(headInfo, "Name") == ident)
            {
                // All HeadTableCol elements are used, not only those carrying this Name.
                doc.Add(HeadTable(headInfo, store.Elements("HeadTableCol").ToList()));
            }
            else if (chart != null)
            {
                doc.Add(ChartTable(store, chart, store.Elements("Graphic").Where(x => Attr(x, "Name") == ident).ToList()));
            }
            else
            {
                foreach (XElement actionInfo in store.Elements("ActionInfo").Where(x => Attr(x, "Name") == ident))
                {
                    // The rows of each action table are the ActionCol elements with the same Name.
                    doc.Add(ActionTable(actionInfo, store.Elements("ActionCol").Where(x => Attr(x, "Name") == ident).ToList()));
                }
            }

            if (!string.IsNullOrEmpty(Attr(section, "Footer")))
            {
                // A FooterSize that is missing, zero or not a number falls back to 11 points.
                Paragraph footer = new Paragraph(Attr(section, "Footer"), GetFont(Size(section, "FooterSize", 11), Font.NORMAL));
                footer.SpacingBefore = 4;
                doc.Add(footer);
            }
        }

        /// <summary>
        /// Kopftabelle: die erste HeadTableCol ist die Spalte der Bezeichnungen, die zweite die der Werte;
        /// je Zell-ID eine Zeile.
        /// </summary>
        private PdfPTable HeadTable(XElement headInfo, List<XElement> columns)
        {
            // Each Field of HeadTableInfo gives one column width, and the sum doubles as the table
            // width in percent, capped at 100. For example, widths 30 and 50 give a table 80% as
            // wide as the line.
            List<float> widths = headInfo.Elements("Field").Select(x => Width(x)).ToList();
            PdfPTable table = new PdfPTable(widths.ToArray());
            table.WidthPercentage = Math.Min(100, widths.Sum());
            table.HorizontalAlignment = Element.ALIGN_LEFT;

            // The row count is the largest Cell count of any column, and with no columns the table
            // has no rows.
            int rows = columns.Count == 0 ? 0 : columns.Max(c => c.Elements("Cell").Count());
            for (int row = 1; row <= rows; row++)
            {
                for (int col = 0; col < widths.Count; col++)
                {
                    // A cell is found by ID text equal to the row number, so ID "1" fills row 1
                    // but an ID written "01" is never matched. Columns beyond the HeadTableCol
                    // list get an empty cell.
                    XElement cell = col < columns.Count ? columns[col].Elements("Cell").FirstOrDefault(x => Attr(x, "ID") == row.ToString()) : null;
                    table.AddCell(Cell(cell == null ? string.Empty : Attr(cell, "Value"), col == 0 ? Font.BOLD : Font.NORMAL, null));
                }
            }
            return table;
        }

        /// <summary>
        /// Aktionstabelle: Spaltentitel aus ActionInfo, je ActionCol eine Zeile; die Zelle mit ID n steht
        /// in Spalte n (IDs über der Spaltenzahl beginnen eine weitere Zeile).
        /// </summary>
        private PdfPTable ActionTable(XElement actionInfo, List<XElement> rows)
        {
            List<XElement> columns = actionInfo.Elements("Field").ToList();
            PdfPTable table = new PdfPTable(columns.Select(x => Width(x)).ToArray());
            table.WidthPercentage = 100;
            // HeaderRows = 1 repeats the title row on every page the table spans.
            table.HeaderRows = 1;

            foreach (XElement column in columns)
            {
                table.AddCell(Cell(Attr(column, "Title"), Font.BOLD, BaseColor.LightGray));
            }

            foreach (XElement row in rows)
            {
                List<XElement> cells = row.Elements("Cell").ToList();
                // lines is the number of table rows one ActionCol needs: the highest ID rounded up
                // to whole rows of columns.Count, and at least 1. With 4 columns and highest ID 6
                // this gives (6 + 3) / 4 = 2 rows, or 8 slots. With no cells, DefaultIfEmpty gives
                // 1, so there is one row of empty cells.
                int lines = Math.Max(1, (cells.Select(x => Id(x)).DefaultIfEmpty(1).Max() + columns.Count - 1) / columns.Count);
                string[] values = new string[lines * columns.Count];
                // IDs of 0 or below, including unparsable ones that Number turns into 0, are
                // skipped. ID n lands in slot n - 1, so ID 6 with 4 columns is the second row,
                // second column.
                foreach (XElement cell in cells.Where(x => Id(x) > 0))
                {
                    values[Id(cell) - 1] = Attr(cell, "Value");
                }
                foreach (string value in values)
                {
                    // Slots without a cell stay null and print empty, so every row is filled to
                    // columns.Count cells and the following rows stay aligned.
                    table.AddCell(Cell(value ?? string.Empty, Font.NORMAL, null));
                }
            }
            return table;
        }

        /// <summary>
        /// Grafik: Stundenachse aus den Chart-Spalten, je Graphic (Tag) eine Zeile mit Bezeichnung und
        /// farbigen Balken von Left bis Right; die Farbe ist Color0n der Farbtabelle für den Code n - 1.
        /// </summary>
        private PdfPTable ChartTable(XElement store, XElement chart, List<XElement> graphics)
        {
            List<string> ticks = chart.Elements("Field").Select(x => Attr(x, "Title")).ToList();
            double min = ticks.Count > 0 ? Hours(ticks.First()) : 0;
            // The first and last Field titles set the time range. With fewer than two titles the
            // end is 24 hours, and with none the start is also 0.
            double max = ticks.Count > 1 ? Hours(ticks.Last()) : 24;
            List<XElement> colors = Fields(store, "Color").ToList();

            PdfPTable table = new PdfPTable(new float[] { 12, 88 });
            table.WidthPercentage = 100;
            // The bars fill the 88% column of a full-width table, minus 4 points for the 2-point
            // padding on both sides that ImageCell sets.
            float barWidth = _width * 0.88f - 4;

            PdfTemplate axis = PdfTemplate.CreateTemplate(_writer, barWidth, 12);
            BaseFont baseFont = GetFont(6, Font.NORMAL).GetCalculatedBaseFont(false);
            axis.BeginText();
            axis.SetFontAndSize(baseFont, 6);
            foreach (string tick in ticks)
            {
                // Each tick is placed in proportion to the range. With range 0 to 24 and barWidth
                // 480, "06:00" gives x = 6 / 24 × 480 = 120. x is clamped to 4 … barWidth − 4 so
                // the labels at both ends stay inside the template.
                float x = (float)((Hours(tick) - min) / (max - min) * barWidth);
                axis.ShowTextAligned(Element.ALIGN_CENTER, tick, Math.Min(Math.Max(x, 4), barWidth - 4), 3, 0);
            }
            axis.EndText();
            // An empty first cell keeps the axis in the same column as the bars below it.
            table.AddCell(Cell(string.Empty, Font.NORMAL, null));
            table.AddCell(ImageCell(axis));

            foreach (XElement graphic in graphics)
            {
                PdfTemplate bar = PdfTemplate.CreateTemplate(_writer, barWidth, 10);
                bar.SetColorStroke(BaseColor.LightGray);
                bar.Rectangle(0, 0, barWidth, 10);
                bar.Stroke();
                foreach (XElement field in graphic.Elements("Field"))
                {
                    float left = (float)((Hours(Attr(field, "Left")) - min) / (max - min) * barWidth);
                    float right = (float)((Hours(Attr(field, "Right")) - min) / (max - min) * barWidth);
                    // Color holds a number code, and code n looks up the colour named
                    // Color{n+1:00}, e.g. code 0 → Color01 and code 3 → Color04. An unknown name
                    // draws gray, and the colour value is lower-cased before WebColors parses it.
                    int code = (int)Number(Attr(field, "Color"));
                    XElement color = colors.FirstOrDefault(x => Attr(x, "Name") == string.Format("Color{0:00}", code + 1));
                    bar.SetColorFill(color != null ? WebColors.GetRgbColor(Attr(color, "Value").ToLowerInvariant()) : BaseColor.Gray);
                    // Segments are 8 points high inside the 10-point outlined template. If Right
                    // lies before Left the width is 0, not a negative rectangle.
                    bar.Rectangle(left, 1, Math.Max(right - left, 0), 8);
                    bar.Fill();
                }
                table.AddCell(Cell(Attr(graphic, "Label"), Font.NORMAL, null));
                table.AddCell(ImageCell(bar));
            }

            // Legende: Farbfeld und Name des Aktivitätsbilds (Picture06 Ruhe = Color01 … Picture03 Lenken = Color04)
            List<XElement> pictures = Fields(store, "Pic").ToList();
            PdfPCell legend = new PdfPCell();
            legend.Colspan = 2;
            legend.Border = Rectangle.NO_BORDER;
            Phrase phrase = new Phrase();
            for (int i = 0; i < colors.Count; i++)
            {
                // Colours are taken by their position in the Color table, not by name, so the
                // pairing with the pictures holds only while the fields are stored in order. A
                // missing picture leaves the label text empty.
                XElement picture = pictures.FirstOrDefault(x => Attr(x, "Name") == string.Format("Picture{0:00}", 6 - i));
                Chunk box = new Chunk("    ", GetFont(8, Font.NORMAL));
                box.SetBackground(WebColors.GetRgbColor(Attr(colors[i], "Value").ToLowerInvariant()));
                phrase.Add(box);
                // The label is the picture's file name without its extension.
                phrase.Add(new Chunk(" " + (picture != null ? Path.GetFileNameWithoutExtension(Attr(picture, "Value")) : string.Empty) + "    ", GetFont(8, Font.NORMAL)));
            }
            legend.AddElement(phrase);
            table.AddCell(legend);
            return table;
        }

        #endregion

        #region Kopfzeile

        /// <summary>
        /// Zeichnet auf jede Seite die MainText-Felder (Size 0 wird nicht gedruckt; "Page" mit Seitenzahl)
        /// und die Bilder mit Grösse aus dem PIC-Verzeichnis.
        /// </summary>
        private class PageHeader : PdfPageEventHelper
        {
            private readonly Form1 _form;
            private readonly XElement _store;
            private readonly string _picPath;

            public PageHeader(Form1 form, XElement store, string picPath)
            {
                _form = form;
                _store = store;
                _picPath = picPath;
            }

            /// <summary>
            /// Runs as each page is finished and draws over the page content at fixed positions.
            /// Every text sits on one baseline 40 points below the page top, at x = left margin +
            /// LeftPos.
            /// </summary>
            public override void OnEndPage(PdfWriter writer, Document document)
            {
                PdfContentByte cb = writer.DirectContent;
                float top = document.PageSize.Height - 40;

                // Fields whose Size is missing, zero or not a number are skipped. The field named
                // Page gets the current page number appended, so the value "Page" prints as "Page
                // 3" on the third page.
                foreach (XElement field in Fields(_store, "MainText").Where(x => Number(Attr(x, "Size")) > 0))
                {
                    string text = Attr(field, "Value");
                    if (Attr(field, "Name") == "Page")
                    {
                        text += " " + writer.PageNumber;
                    }
                    ColumnText.ShowTextAligned(cb, Element.ALIGN_LEFT, new Phrase(text, _form.GetFont(Number(Attr(field, "Size")), Font.NORMAL)), document.LeftMargin + Number(Attr(field, "LeftPos")), top, 0);
                }

                foreach (XElement field in Fields(_store, "Pic").Where(x => Number(Attr(x, "Width")) > 0 && Number(Attr(x, "Height")) > 0))
                {
                    // With a null picPath the file name is resolved against the working directory.
                    // Missing files are skipped, so an absent picture does not stop the PDF.
                    string file = Path.Combine(_picPath ?? string.Empty, Attr(field, "Value"));
                    if (!File.Exists(file))
                    {
                        continue;
                    }
                    // The picture file is read again on every page.
                    Image image = Image.GetInstance(File.ReadAllBytes(file));
                    image.ScaleAbsolute(Number(Attr(field, "Width")), Number(Attr(field, "Height")));
                    // The image's lower edge sits BottomPos points above the top-margin line. For
                    // example, A4 portrait height 842, TopMargin 100 and BottomPos 10 give y =
                    // 752.
                    image.SetAbsolutePosition(document.LeftMargin + Number(Attr(field, "LeftPos")), document.PageSize.Height - document.TopMargin + Number(Attr(field, "BottomPos")));
                    cb.AddImage(image);
                }
            }
        }

        #endregion

        #region Hilfsfunktionen

        /// <summary>
        /// Every font uses the name chosen in CreatePDF with the Windows-1252 encoding and is not
        /// embedded.
        /// </summary>
        private Font GetFont(float size, int style)
        {
            return FontFactory.GetFont(_fontName, BaseFont.CP1252, BaseFont.NOT_EMBEDDED, size, style);
        }

        /// <summary>
        /// Every text cell uses 8-point type and a light gray border, and a null background leaves
        /// the default.
        /// </summary>
        private PdfPCell Cell(string text, int style, BaseColor background)
        {
            PdfPCell cell = new PdfPCell(new Phrase(text, GetFont(8, style)));
            cell.BorderColor = BaseColor.LightGray;
            if (background != null)
            {
                cell.BackgroundColor = background;
            }
            return cell;
        }

        private static PdfPCell ImageCell(PdfTemplate template)
        {
            PdfPCell cell = new PdfPCell(Image.GetInstance(template));
            cell.Padding = 2;
            cell.BorderColor = BaseColor.LightGray;
            return cell;
        }

        /// <summary>
        /// A missing table element yields an empty sequence, so an absent table simply produces
        /// nothing.
        /// </summary>
        private static IEnumerable<XElement> Fields(XElement store, string table)
        {
            XElement element = store.Element(table);
            return element == null ? Enumerable.Empty<XElement>() : element.Elements("Field");
        }

        /// <summary>
        /// An absent attribute reads as an empty string, which Number turns into 0 and Flag into
        /// false.
        /// </summary>
        private static string Attr(XElement element, string name)
        {
            XAttribute attribute = element.Attribute(name);
            return attribute == null ? string.Empty : attribute.Value;
        }

        private static int Id(XElement cell)
        {
            return (int)Number(Attr(cell, "ID"));
        }

        /// <summary>
        /// A non-positive or unparsable width becomes 1, so no column is zero wide.
        /// </summary>
        private static float Width(XElement field)
        {
            float width = Number(Attr(field, "Width"));
            return width > 0 ? width : 1;
        }

        private static float Size(XElement field, string name, float standard)
        {
            float size = Number(Attr(field, name));
            return size > 0 ? size : standard;
        }

        /// <summary>
        /// Parsing uses the invariant culture, so decimals need a point, as in "12.5". Anything
        /// unparsable, including an empty string, gives 0.
        /// </summary>
        private static float Number(string text)
        {
            float value;
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        private static float Number(Dictionary<string, string> info, string key)
        {
            return Number(Value(info, key));
        }

        /// <summary>
        /// "HH:mm" (auch "24:00") oder eine Zahl in Stunden.
        /// </summary>
        private static double Hours(string text)
        {
            // Text with exactly one colon is split into hours and minutes: "07:45" → 7 + 45 / 60 =
            // 7.75. Any other text is read as a plain number of hours, and unparsable parts count
            // as 0.
            string[] parts = text.Split(':');
            return parts.Length == 2 ? Number(parts[0]) + Number(parts[1]) / 60.0 : Number(text);
        }

        private static string Value(Dictionary<string, string> info, string key)
        {
            string value;
            return info.TryGetValue(key, out value) ? value : string.Empty;
        }

        private static bool Flag(Dictionary<string, string> info, string key)
        {
            // Only the exact text "1" counts as true.
            return Value(info, key) == "1";
        }

        private static int Permissions(Dictionary<string, string> info)
        {
            // Each flag set to "1" adds its permission bit, and with no flags set the result is 0.
            int permissions = 0;
            if (Flag(info, "CanPrint")) permissions |= PdfWriter.AllowPrinting;
            if (Flag(info, "CanPrintDegraded")) permissions |= PdfWriter.AllowDegradedPrinting;
            if (Flag(info, "CanModifyContents")) permissions |= PdfWriter.AllowModifyContents;
            if (Flag(info, "CanCopy")) permissions |= PdfWriter.AllowCopy;
            if (Flag(info, "CanModifyAnnotations")) permissions |= PdfWriter.AllowModifyAnnotations;
            if (Flag(info, "CanFillIn")) permissions |= PdfWriter.AllowFillIn;
            if (Flag(info, "CanScreenRead")) permissions |= PdfWriter.AllowScreenReaders;
            if (Flag(info, "CanAssemble")) permissions |= PdfWriter.AllowAssembly;
            return permissions;
        }

        private static int Preferences(Dictionary<string, string> info)
        {
            // Toolbar, menu bar and window UI are hidden only when set explicitly to "0", so a
            // missing key leaves them visible. Without TwoPageLayout = "1" the single-page layout
            // is used.
            int preferences = Flag(info, "TwoPageLayout") ? PdfWriter.PageLayoutTwoColumnLeft : PdfWriter.PageLayoutSinglePage;
            if (Value(info, "ToolBar") == "0") preferences |= PdfWriter.HideToolbar;
            if (Value(info, "MenuBar") == "0") preferences |= PdfWriter.HideMenubar;
            if (Value(info, "WindowUI") == "0") preferences |= PdfWriter.HideWindowUI;
            if (Flag(info, "ReziseToFitWindow")) preferences |= PdfWriter.FitWindow;
            if (Flag(info, "CenterOnScreen")) preferences |= PdfWriter.CenterWindow;
            return preferences;
        }

        #endregion
    }
}
