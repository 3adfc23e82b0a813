/*
 * Root XmlStore element that gathers the report parts: PdfInfo, MainText, Pic, Color, SectionInfo
 * and the HeadTableInfo table. It also holds lists of head tables, charts, graphics, action infos
 * and action tables, plus an optional legend. The four CreateInstance overloads all end in object
 * initializers, and the shorter ones pass null for the parts they lack. Each list is written as
 * repeated elements directly under the root, with no wrapper, and several parts are left out when
 * null.
 */
namespace WelleRex.Models.Report.ReportModel
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [XmlRoot("XmlStore", Namespace="")]
    public class XmlStore
    {
        /// <summary>
        /// Passes null for actionInfos and actionTables to the eleven-argument overload.
        /// ActionTables is then null, so no ActionCol element is written, and LegendTable stays
        /// unset.
        /// </summary>
        public static XmlStore CreateInstance(PdfInfo pdfInfo, MainTextTable mainText, PicTable picTable, ColorTable colorTable, SectionInfo sectionInfo, Table headTableInfo, List<HeadTable> headTables, List<Table> chartTables, List<Graphic> graphicTables)
        {
            return CreateInstance(pdfInfo, mainText, picTable, colorTable, sectionInfo, headTableInfo, headTables, chartTables, graphicTables, null, null);
        }

        /// <summary>
        /// Forwards to the twelve-argument overload with null action lists, keeping only the
        /// legend.
        /// </summary>
        public static XmlStore CreateInstance(PdfInfo pdfInfo, MainTextTable mainText, PicTable picTable, ColorTable colorTable, SectionInfo sectionInfo, Table headTableInfo, List<HeadTable> headTables, List<Table> chartTables, List<Graphic> graphicTables, LegendTable legendTable)
        {
            return CreateInstance(pdfInfo, mainText, picTable, colorTable, sectionInfo, headTableInfo, headTables, chartTables, graphicTables, null, null, legendTable);
        }

        /// <summary>
        /// Stores each argument as given without copying any list. LegendTable stays null, so
        /// ShouldSerializeLegendTable omits it.
        /// </summary>
        public static XmlStore CreateInstance(PdfInfo pdfInfo, MainTextTable mainText, PicTable picTable, ColorTable colorTable, SectionInfo sectionInfo, Table headTableInfo, List<HeadTable> headTables, List<Table> chartTables, List<Graphic> graphicTables, List<Table> actionInfos, List<ActionTable> actionTables)
        {
            return new XmlStore { PdfInfo = pdfInfo, PicTable = picTable, ColorTable = colorTable, SectionInfo = sectionInfo, MainText = mainText, HeadTableInfo = headTableInfo, HeadTables = headTables, ChartTables = chartTables, GraphicTables = graphicTables, ActionInfos = actionInfos, ActionTables = actionTables };
        }

        public static XmlStore CreateInstance(PdfInfo pdfInfo, MainTextTable mainText, PicTable picTable, ColorTable colorTable, SectionInfo sectionInfo, Table headTableInfo, List<HeadTable> headTables, List<Table> chartTables, List<Graphic> graphicTables, List<Table> actionInfos, List<ActionTable> actionTables, LegendTable legendTable)
        {
            return new XmlStore { PdfInfo = pdfInfo, PicTable = picTable, ColorTable = colorTable, SectionInfo = sectionInfo, MainText = mainText, HeadTableInfo = headTableInfo, HeadTables = headTables, ChartTables = chartTables, GraphicTables = graphicTables, ActionInfos = actionInfos, ActionTables = actionTables, LegendTable = legendTable };
        }

        /// <summary>
        /// These checks test only for null; an empty ChartTables list passes and simply produces no
        /// Chart elements.
        /// </summary>
        public bool ShouldSerializeChartTables()
        {
            return (this.ChartTables != null);
        }

        public bool ShouldSerializeGraphicTables()
        {
            return (this.GraphicTables != null);
        }

        public bool ShouldSerializeActionTables()
        {
            return (this.ActionTables != null);
        }

        public bool ShouldSerializeLegendTable()
        {
            return (this.LegendTable != null);
        }

        [XmlElement("PdfInfo")]
        public PdfInfo PdfInfo { get; set; }

        [XmlElement("MainText")]
        public MainTextTable MainText { get; set; }

        [XmlElement("Pic")]
        public PicTable PicTable { get; set; }

        [XmlElement("Color")]
        public ColorTable ColorTable { get; set; }

        [XmlElement("SectionInfo")]
        public SectionInfo SectionInfo { get; set; }

        [XmlElement("HeadTableInfo")]
        public Table HeadTableInfo { get; set; }

        /// <summary>
        /// Each HeadTable is written as its own HeadTableCol element, taking that name instead of
        /// HeadTable.
        /// </summary>
        [XmlElement("HeadTableCol")]
        public List<HeadTable> HeadTables { get; set; }

        [XmlElement("Chart")]
        public List<Table> ChartTables { get; set; }

        [XmlElement("Graphic")]
        public List<Graphic> GraphicTables { get; set; }

        /// <summary>
        /// ActionInfos and ChartTables both hold Table objects; only the element name, ActionInfo
        /// or Chart, tells them apart in the XML.
        /// </summary>
        [XmlElement("ActionInfo")]
        public List<Table> ActionInfos { get; set; }

        [XmlElement("ActionCol")]
        public List<ActionTable> ActionTables { get; set; }

        [XmlElement("Legend")]
        public LegendTable LegendTable { get; set; }
    }
}
