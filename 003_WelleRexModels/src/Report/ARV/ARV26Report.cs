/*
 * Builds the layout model of a 26-week driver report, one object per section, which XmlStore
 * bundles for the PDF output. The constructor loads 26 weeks of data for the user starting at
 * StartDate. Every section property calls its builder again on each read, so reading XmlStore
 * rebuilds all sections and takes a fresh print timestamp. Each week gets two bars. The first
 * shows ARV26WeekHours against a 48-hour limit and the second ARVWeekWorktime against 60 hours,
 * and any part above the limit is drawn as a separate block.
 */
using System;
using System.Collections.Generic;

using WelleRex.Models.Report.ReportModel;
using Res = WelleRex.Properties.Resources;

namespace WelleRex.Models.Report.ARV {

	/// <summary>
	/// Erzeugt 26-Wochen-Report für den Fahrer, an den Fahrer gerichtet
	/// (Siehe Spezifikation „TachoFox Report V2a“)
	/// </summary>
	public class ARV26Report: BaseReport
	{
		private Base.ReportTime _reportTime = Base.ReportTime.UTC;

		public ARV26Report(User user, DateTime startDate, DateTime endDate, int timeModelID, Base.ReportTime reportTime)
		{
			_currentUser = user;
			// A null user is replaced by an empty User so the head table can read its fields
			// without null checks.
			if (user == null) {
				_currentUser = new User();
			}
			this.StartDate			= startDate;
			this.EndDate			= endDate;
			this.TimeModelID		= timeModelID;
			_reportTime = reportTime;

			_data26weeks = Data26WeekGUI.LoadCollectionPrev(_currentUser.ID, this.StartDate, 26);
			// ProgramName is static on BaseReport, so this sets it for every report. BuildMainText
			// and BuildSectionInfo read it later.
			BaseReport.ProgramName = Properties.Resources.ProgramName;
		}

		~ARV26Report()
		{
			_arv = null;
		}

		public int TimeModelID { get; private set; }

		public DateTime StartDate { get; private set; }

		public DateTime EndDate { get; private set; }

		public override PdfInfo PdfInfo
		{
			get { return BuildPdfInfo(); }
		}

		public MainTextTable MainText
		{
			get { return BuildMainText(); }
		}

		public SectionInfo SectionInfo
		{
			get { return BuildSectionInfo(); }
		}

		public Table HeadTableInfo
		{
			get { return BuildHeadTableInfo(); }
		}

		public List<HeadTable> HeadTables
		{
			get { return BuildHeadTables(); }
		}

		public List<Table> ChartTables
		{
			get { return BuildChartTables(); }
		}

		public List<Graphic> GraphicTables
		{
			get { return BuildGraphicTables(_data26weeks, _data26weeks.Count); }
		}

		public XmlStore XmlStore
		{
			get
			{
				return XmlStore.CreateInstance(PdfInfo, MainText, PicTable, ColorTable, SectionInfo, HeadTableInfo, HeadTables, ChartTables, GraphicTables);
			}
		}

		private static MainTextTable BuildMainText()
		{
			List<MainTextField> fields = new List<MainTextField>() {
				new MainTextField() { Name = "ProducName", Value = ProgramName, Size = 16, LeftPos = 0 },
				new MainTextField() { Name = "ReportName", Value = Properties.Resources.Report26Week, Size = 16, LeftPos = 300 },
				new MainTextField() { Name = "Page", Value = Properties.Resources.Report_Page, Size = 10, LeftPos = 450 },
				new MainTextField() { Name = "ReportType", Value = "5", Size = 0, LeftPos = 0}
			};

			return MainTextTable.CreateInstance("MainText", fields);

		}


		SectionInfo BuildSectionInfo()
		{
			SectionInfo info = new SectionInfo("SectionInfo");
			SectionInfoField singleInfo = SectionInfoField.CreateInstance("headtable", BaseReport.ProgramName, 14, Res.Report_Info, 11);
			info.SectionInfoFields.Add(singleInfo);

			singleInfo = SectionInfoField.CreateInstance("chart", Res.Report26Week_Headline_2, 14, string.Empty, 11);
			info.SectionInfoFields.Add(singleInfo);

			return info;
		}

		private static Table BuildHeadTableInfo()
		{
			List<TableField> fields = new List<TableField>() {
				new TableField() {ID = "1", Title = string.Empty, Width = 20},
				new TableField() {ID = "2", Title = string.Empty, Width = 30}
			};

			return Table.CreateInstance("1", "headtable", fields);
		}

		List<HeadTable> BuildHeadTables()
		{
			List<HeadTable> headTables = new List<HeadTable>();
			List<ActionField> headings = new List<ActionField>();
			List<ActionField> actions = new List<ActionField>();

			headings.Add(ActionField.CreateInstance("1", Res.Card_DataInfo_CardNo));
			headings.Add(ActionField.CreateInstance("2", Res.Card_DataInfo_FullName));
			headings.Add(ActionField.CreateInstance("3", Res.DateOfBirth));
			headings.Add(ActionField.CreateInstance("4", Res.Date));
			headings.Add(ActionField.CreateInstance("5", Res.Report_PrintDate));

			// Head table "1" holds the captions and "2" the values, paired by matching field IDs
			// "1" to "5".
			headTables.Add(HeadTable.CreateInstance("1", string.Empty, headings));

			actions.Add(ActionField.CreateInstance("1", _currentUser.CardNumber));
			actions.Add(ActionField.CreateInstance("2", _currentUser.CompleteName));
			actions.Add(ActionField.CreateInstance("3", _currentUser.DateOfBirth));
			actions.Add(ActionField.CreateInstance("4", StartDate.ToShortDateString()));
			actions.Add(ActionField.CreateInstance("5", DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss")));

			headTables.Add(HeadTable.CreateInstance("2", string.Empty, actions));

			return headTables;
		}

		private static List<Table> BuildChartTables()
		{
			List<Table> tables = new List<Table>();
			List<TableField> fields = new List<TableField>();

			// Yields 15 columns, Col00 to Col70 in steps of 5, titled "0" to "70", each with width
			// 5.
			for (int i = 0; i <= 70; i += 5) {
				fields.Add(TableField.CreateInstance("Col" + string.Format("{0:00}", i), i.ToString(), 5));
			}

			tables.Add(Table.CreateInstance("1", "chart", fields));
			return tables;
		}

		/// <summary>
		/// Graphic IDs run on across weeks: week i gets 2i+1 for its 26-week bar and 2i+2 for its
		/// weekly bar. maxNbr must not exceed the collection's count.
		/// </summary>
		private List<Graphic> BuildGraphicTables(Data26WeekGUICollection data26Week, int maxNbr)
		{
			int nm = 1;
			List<Graphic> gr = new List<Graphic>();
			List<GraphicField> grf = new List<GraphicField>();

			for (int i = 0; i < maxNbr; i++) {

				// chart 1
				grf = BuildGraphicFields(data26Week[i].ARV26WeekHours, 48.00f);
				gr.Add(Graphic.CreateInstance(nm.ToString(), "chart", BuildLabel(data26Week[i].ARVWeekDate, data26Week[i].ARVWeekNumber, data26Week[i].ARV26WeekHours), grf));
				nm++;

				// chart 2
				grf = BuildGraphicFields(data26Week[i].ARVWeekWorktime, 60.00f);
				// Empty date and week give a label like "||" followed by the work time.
				gr.Add(Graphic.CreateInstance(nm.ToString(), "chart", BuildLabel("", "", data26Week[i].ARVWeekWorktime), grf));
				nm++;
			}
			return gr;
		}

		/// <summary>
		/// The label is "date|week|time". A time of 99.9 or more is shown as "&gt;100". Here
		/// Convert.ToSingle throws on text it cannot parse, whereas BuildGraphicFields falls back
		/// to 0.
		/// </summary>
		private static string BuildLabel(string dateWeekBegin, string weekNo, string workTime)
		{
			string label = string.Empty;

			label = dateWeekBegin + "|";
			label = label + weekNo + "|";

			if (System.Convert.ToSingle(workTime) < 99.9) {
				label = label + workTime;
			} else {
				label = label + ">100";
			}

			return label;
		}
	
		/// <summary>
		/// Worked example with limit 48: 50.5 hours gives a color 0 block 00:00–48:00 and a color 3
		/// block 48:00–50:30, since (int)50.5 is 50 and 3030 % 60 is 30. A value of 40.25 gives one
		/// block 00:00–40:15.
		/// </summary>
		private static List<GraphicField> BuildGraphicFields(string workHours, float limit)
		{
			List<GraphicField> fields = new List<GraphicField>();
			GraphicField field = new GraphicField();

			float fWorkHours = 0;

			try {
				fWorkHours = System.Convert.ToSingle(workHours);
			} catch {
				// ggf. Ausnahmesituation
			}

			if (fWorkHours <= limit) {

				field.Left = "00:00";
				field.Right = string.Format("{0:00}:{1:00}", (int)fWorkHours, ((fWorkHours * 60) % 60));
				field.Color = 0;
				fields.Add(field);

			} else {

				//für den roten Block
				field.Left = "00:00";
				field.Right = string.Format("{0:00}:{1:00}", (int)limit, ((limit * 60) % 60));
				field.Color = 0;
				fields.Add(field);

				field = new GraphicField();
				field.Left = string.Format("{0:00}:{1:00}", (int)limit, ((limit * 60) % 60));
				field.Right = string.Format("{0:00}:{1:00}", (int)fWorkHours, ((fWorkHours * 60) % 60));
				field.Color = 3;
				fields.Add(field);
			}

			return fields;
		}

		private static PdfInfo BuildPdfInfo()
		{
			// Fixed page settings: values are passed as text, and the Can and UI entries use "1"
			// and "0" as on and off.
			List<PdfInfoField> pdfInfoFields = new List<PdfInfoField>() {
				new PdfInfoField() { Name = "LeftMargin", Value = "36" },
				new PdfInfoField() { Name = "RightMargin", Value = "36" },
				new PdfInfoField() { Name = "TopMargin", Value = "150" },
				new PdfInfoField() { Name = "BottomMargin", Value = "0" },
				new PdfInfoField() { Name = "Landscape", Value = "0" },
				new PdfInfoField() { Name = "FontName", Value = "HELVETICA" },
				new PdfInfoField() { Name = "TwoPageLayout", Value = "0" },
				new PdfInfoField() { Name = "ToolBar", Value = "1" },
				new PdfInfoField() { Name = "MenuBar", Value = "1" },
				new PdfInfoField() { Name = "WindowUI", Value = "1" },
				new PdfInfoField() { Name = "ReziseToFitWindow", Value = "0" },
				new PdfInfoField() { Name = "CenterOnScreen", Value = "0" },
				new PdfInfoField() { Name = "CanPrint", Value = "1" },
				new PdfInfoField() { Name = "CanPrintDegraded", Value = "1" },
				new PdfInfoField() { Name = "CanModifyContents", Value = "0" },
				new PdfInfoField() { Name = "CanCopy", Value = "1" },
				new PdfInfoField() { Name = "CanModifyAnnotations", Value = "0" },
				new PdfInfoField() { Name = "CanFillIn", Value = "0" },
				new PdfInfoField() { Name = "CanScreenRead", Value = "0" },
				new PdfInfoField() { Name = "CanAssemble", Value = "0" },
			};

			return PdfInfo.CreateInstance("PdfInfo", pdfInfoFields);
		}

		private Data26WeekGUICollection _data26weeks = null;
	
	}
}
