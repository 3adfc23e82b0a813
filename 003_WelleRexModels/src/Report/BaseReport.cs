/*
 * Static helpers for reports turn time-model IDs, test results and activity states into localized
 * resource strings. They also format durations as hours and minutes and create numbered blank
 * action fields. The CreateARVInstance overloads pick an ARVBase subclass from a Zeitmodell value
 * and copy an activity collection into its tatTab, plus 26-week data into week26Table when it is
 * given. Each read of the instance properties PdfInfo, PicTable and ColorTable builds a new object
 * from hard-coded lists. ProgramName and ProgramLanguageID are static, so all reports share them.
 */
#region using directives

using System;
using System.Collections.Generic;
using TachiFox3.Common.Enums;
using WelleRex.Models.ARV;
using WelleRex.Models.Report.ReportModel;

#endregion

namespace WelleRex.Models.Report
{
	#region class BaseReport

	/// <summary>
	/// Base class for all reports in TachiFox.
	/// </summary>
	public abstract class BaseReport : BaseModelData
	{
        #region definitions

	    public const int maxDbItems = 1000;

        #endregion
		#region static methods and properties

        /// <summary>
        /// Gets the name of the time model.
        /// </summary>
        /// <param name="timeModelID">The time model ID.</param>
        /// <returns>Name of the time model.</returns>
	    public static string GetNameOfTimeModel(int timeModelID)
	    {
            // The result is always replaced by one of the three branches below, so the empty start
            // value is never returned.
            string sTimeModel = string.Empty;

            // Only IDs 3 and 2 have their own names; every other ID, including 0 and negative
            // values, gets the ARV 2011 name.
            switch (timeModelID)
            {
                case 3:
                    sTimeModel = Properties.Resources.Report_ARV_1995;
                    break;

                case 2:
                    sTimeModel = Properties.Resources.Report_EU_2006;
                    break;

                default:
                    sTimeModel = Properties.Resources.Report_ARV_2011;
                    break;
            }

            return sTimeModel;
	    }

        /// <summary>
        /// Creates an instance of an ARV control element.
        /// </summary>
        /// <param name="timeModelID">The time model ID.</param>
        /// <param name="activities">The activities.</param>
        /// <returns></returns>
	    public static ARVBase CreateARVInstance(int timeModelID, ActivityCollection activities)
	    {
            // A null collection gives null instead of an exception, so callers must check the
            // result before using it.
            if (activities == null)
            {
                return null;
            }

            // Collections of 10,000 activities or more are rejected before any copying starts;
            // 9,999 passes and 10,000 throws with the out-of-range resource message.
            if (activities.Count >= (10 * 1000))
            {
                throw new Exception(Properties.Resources.Report_TimeInterval_OutOfRange, new Exception());
            }

            ARVBase arv = null;

	        // The Zeitmodell value picks which ARVBase subclass does the checking, and the cases
	        // list only the 2008, EU 2006 and 1995 models.
	        switch (timeModelID )
	        {
                case (int)Zeitmodell.ARVGB2008:
                    arv = new ARV2008();
	                break;

	            case (int)Zeitmodell.EU2006:
	                arv = new EU2006();
	                break;

	            case (int)Zeitmodell.ARVGB1995:
	                arv = new ARV1995();
	                break;
	        }
                
            // idx keeps activity n in tatTab slot n, so the table keeps the order in which the
            // collection enumerates.
            int idx = 0;

            // copy activities
            foreach (Activity activity in activities)
            {
                // Besides time, activity type, original type, card status and copy state, this
                // overload also copies record ID, import ID and the midnight odometer value.
                arv.tatTab[idx].time = activity.Zeit;
                arv.tatTab[idx].wTat = activity.TatArt;
                arv.tatTab[idx].wTatOrgin = activity.TatArtOrgin;
                arv.tatTab[idx].bKartenstatus = activity.KStat;
                arv.tatTab[idx].StateOfCopy = activity.CopyState;

                arv.tatTab[idx].iRecId = activity.RecID;
                arv.tatTab[idx].iImportId = activity.ImportID;

                arv.tatTab[idx].iOdoMeterValueMidnight= activity.OdoMeterValueMidnight;

                idx++;
            }

            // copy counters
            arv.nbrOfDbItems = activities.CountOfDbEntries;
            // nbrOfDbItems and nbrOfItems are set separately: the first from CountOfDbEntries and
            // the second from the number of activities copied into tatTab.
            arv.nbrOfItems = activities.Count;
            
	        return arv;
	    }

        /// <summary>
        /// Creates an instance of an ARV control element.
        /// </summary>
        /// <param name="timeModelID">The time model ID.</param>
        /// <param name="activities">The activities.</param>
        /// <param name="data26Week">The data26week.</param>
        /// <returns></returns>
	    public static ARVBase CreateARVInstance(int timeModelID, ActivityCollection activities, Data26WeekCollection data26Week)
		{
			// Apart from the added 26-week data, this overload follows the same null, limit and
			// model-selection steps as the two-argument version.
			if (activities == null)
            {
                return null;
            }

	        if (activities.Count >= (10 * 1000))
			{
				throw new Exception(Properties.Resources.Report_TimeInterval_OutOfRange, new Exception());
			}

	        ARVBase arv = null;

	        switch (timeModelID )
	        {
	            case (int)Zeitmodell.ARVGB2008:
	                arv = new ARV2008();
	                break;

	            case (int)Zeitmodell.EU2006:
	                arv = new EU2006();
	                break;

	            case (int)Zeitmodell.ARVGB1995:
	                arv = new ARV1995();
	                break;
	        }

            int idx = 0;

            // copy activities
			foreach (Activity activity in activities)
			{
				// This loop copies the same activity fields as the other overload but leaves out
				// import ID and the midnight odometer value.
				arv.tatTab[idx].time = activity.Zeit;
				arv.tatTab[idx].wTat = activity.TatArt;
                arv.tatTab[idx].wTatOrgin = activity.TatArtOrgin;
				arv.tatTab[idx].bKartenstatus = activity.KStat;
				arv.tatTab[idx].StateOfCopy = activity.CopyState;
                arv.tatTab[idx].iRecId = activity.RecID;

				idx++;
			}

            // copy activities counters
			arv.nbrOfDbItems = activities.CountOfDbEntries;
			arv.nbrOfItems = activities.Count;


			// copy 26 week data

            idx = 0;

			// idx is reset to 0 before this loop, so week26Table fills from its first slot, in the
			// order the week collection enumerates.
			foreach (Data26Week data in data26Week)
			{
				arv.week26Table[idx].Absenz = data.Absenz;
				arv.week26Table[idx].Arbeit_Extern = data.Arbeit_Extern;
				arv.week26Table[idx].Arbeit_Gesamt = data.Arbeit_Gesamt;
				arv.week26Table[idx].Arbeit_Karte = data.Arbeit_Karte;
				arv.week26Table[idx].Arbeit_Manuell = data.Arbeit_Manuell;
				arv.week26Table[idx].Arbeit_WochenAbweichungGewichtet = data.Arbeit_WochenAbweichungGewichtet;
				arv.week26Table[idx].Arbeit_WochenschnittGewichtet = data.Arbeit_WochenschnittGewichtet;
				// Divisor and the weighted weekly average and deviation are copied as given;
				// nothing here recomputes them from the work totals.
				arv.week26Table[idx].Divisor = data.Divisor;
                arv.week26Table[idx].DateWeekStart = data.DateWeekStart;

				idx++;
			}

			return arv;
		}

        /// <summary>
        /// Formats the time.
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <returns></returns>
		public static string FormatTime(TimeSpan dt)
		{
			string sTimeDiff = "";
			
            // Seconds and smaller parts are dropped, not rounded: 2 hours 5 minutes 59 seconds
            // gives 02:05.
            int iDays = dt.Days;
            int iHours = dt.Hours;
            int iMinutes = dt.Minutes;
			// Whole days are added to the hours: 1 day 2 hours 5 minutes gives 26 hours, shown as
			// 26:05.
			int iHoursTemp = (iDays * 24) + iHours;

			// The 00 pattern pads each part to two digits, so 3 hours 7 minutes gives 03:07; hour
			// totals above 99 show all their digits, such as 101:00 for 4 days 5 hours.
			sTimeDiff = string.Format("{0,2:00}:{1,2:00}", iHoursTemp, iMinutes);

			return sTimeDiff;
		}

        /// <summary>
        /// Gets the test result text.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public static string GetTestResultText(ARVBase.ResultType result)
		{
			string sResult = string.Empty;
			// Each known result gets its localized text from the resources, and any other enum
			// value gives "?".
			switch (result)
			{
				case ARVBase.ResultType.testOk:
					sResult = Properties.Resources.ARV_TestResult_OK;
					break;
				case ARVBase.ResultType.testNotOk:
					sResult = Properties.Resources.ARV_TestResult_NotOK;
					break;
				case ARVBase.ResultType.noTest:
					sResult = Properties.Resources.ARV_TestResult_NotTest;
					break;
				default:
					sResult = "?";
					break;
			}

			return sResult;
		}

        /// <summary>
        /// Gets the activity code.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns></returns>
        public static string GetActivityCode(Base.ActivityStatus status)
		{
			string sCode = string.Empty;
			// Only the four listed states get a code; any other status returns the empty string
			// set above.
			switch (status)
			{
				case Base.ActivityStatus.Lenken:
					sCode = Properties.Resources.Code_Movement;
					break;

				case Base.ActivityStatus.Arbeit:
					sCode = Properties.Resources.Code_Work;
					break;

				case Base.ActivityStatus.Bereitschaft:
					sCode = Properties.Resources.Code_StandBy;
					break;

				case Base.ActivityStatus.Ruhe:
					sCode = Properties.Resources.Code_Rest;
					break;
			}

			return sCode;
		}

        /// <summary>
        /// Gets the name of the activity.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns></returns>
        public static string GetActivityName(Base.ActivityStatus status)
		{
			string sName = string.Empty;
			// Like GetActivityCode, this returns an empty string for any status other than the
			// four handled here, but it returns the longer caption instead of the short code.
			switch (status)
			{
				case Base.ActivityStatus.Lenken:
					sName = Properties.Resources.CaptionDrive;
					break;

				case Base.ActivityStatus.Arbeit:
					sName = Properties.Resources.CaptionWork;
					break;

				case Base.ActivityStatus.Bereitschaft:
					sName = Properties.Resources.CaptionStandBy;
					break;

				case Base.ActivityStatus.Ruhe:
					sName = Properties.Resources.CaptionRest;
					break;
			}

			return sName;
		}

		/// <summary>
		/// Creates blank action fields.
		/// </summary>
		/// <param name="length">The length.</param>
		/// <returns></returns>
		public static List<ActionField> CreateBlankFields(int length)
		{
		    // Numbering starts at 1 here, so a length of 3 gives fields named "1", "2" and "3".
		    return CreateBlankFields(1, length);
		}

		/// <summary>
		/// Creates blank action fields.
		/// </summary>
		/// <param name="startIdx">The start index.</param>
		/// <param name="length">The length.</param>
		/// <returns></returns>
		public static List<ActionField> CreateBlankFields(int startIdx, int length)
		{
			List<ActionField> list = new List<ActionField>();

            // The loop runs length times starting at startIdx, so startIdx 5 and length 2 give "5"
            // and "6", and a length of zero or less gives an empty list.
            for (int i = startIdx; i < (length + startIdx); i++)
			{
				// Each field is named after its decimal index and given an empty value.
				list.Add(ActionField.CreateInstance(i.ToString(), string.Empty));
			}

			return list;
		}

		/// <summary>
		/// Gets or sets the name of the program.
		/// </summary>
		/// <value>
		/// The name of the program.
		/// </value>
		public static string ProgramName { set; get; }

		/// <summary>
		/// Gets or sets the language of the program.
		/// </summary>
		/// <value>
		/// The language of the program.
		/// </value>
        public static int ProgramLanguageID { set; get; }
	
		#endregion
		#region properties

	    /// <summary>
	    /// Gets the PDF info.
	    /// </summary>
	    /// <value>
	    /// The PDF info.
	    /// </value>
        public virtual PdfInfo PdfInfo
		{
			// Each read builds a new PdfInfo, so changes made to a returned object are not kept
			// between reads; derived reports can override this property.
			get
			{
				return BuildPdfInfo();
			}
		}

		/// <summary>
		/// Gets the pic table.
		/// </summary>
		/// <value>
		/// The pic table.
		/// </value>
		public PicTable PicTable
		{
			// Like PdfInfo, each read builds a new table.
			get
			{
				return BuildPicTable();
			}
		}

	    /// <summary>
	    /// Gets the color table.
	    /// </summary>
	    /// <value>
	    /// The color table.
	    /// </value>
		public ColorTable ColorTable
		{
			// Like PdfInfo, each read builds a new table.
			get
			{
				return BuildColorTable();
			}
		}

		#endregion
        #region variables

        /// <summary>
        /// These fields are protected so derived reports can hold the current user and the ARV
        /// control element; nothing in this class assigns them.
        /// </summary>
        protected User _currentUser;
        protected ARVBase _arv;

		#endregion
		#region private methods

		#region Build config tables

        /// <summary>
        /// Builds the PDF info.
        /// </summary>
        /// <returns></returns>
        private static PdfInfo BuildPdfInfo()
		{
			// All settings are stored as name and string-value pairs, with flags written as "1"
			// and "0", and the resulting object is named "PdfInfo".
			List<PdfInfoField> list = new List<PdfInfoField>()
				{
					new PdfInfoField() {Name = "LeftMargin", Value = "36"},
					new PdfInfoField() {Name = "RightMargin", Value = "36"},
					new PdfInfoField() {Name = "TopMargin", Value = "150"},
					new PdfInfoField() {Name = "BottomMargin", Value = "36"},
					new PdfInfoField() {Name = "Landscape", Value = "0"},
					new PdfInfoField() {Name = "FontName", Value = "HELVETICA"},
					new PdfInfoField() {Name = "TwoPageLayout", Value = "0"},
					new PdfInfoField() {Name = "ToolBar", Value = "1"},
					new PdfInfoField() {Name = "MenuBar", Value = "1"},
					new PdfInfoField() {Name = "WindowUI", Value = "1"},
					new PdfInfoField() {Name = "ReziseToFitWindow", Value = "0"},
					new PdfInfoField() {Name = "CenterOnScreen", Value = "0"},
					new PdfInfoField() {Name = "CanPrint", Value = "1"},
					new PdfInfoField() {Name = "CanPrintDegraded", Value = "1"},
					new PdfInfoField() {Name = "CanModifyContents", Value = "0"},
					new PdfInfoField() {Name = "CanCopy", Value = "1"},
					new PdfInfoField() {Name = "CanModifyAnnotations", Value = "0"},
					new PdfInfoField() {Name = "CanFillIn", Value = "0"},
					new PdfInfoField() {Name = "CanScreenRead", Value = "0"},
					new PdfInfoField() {Name = "CanAssemble", Value = "0"}
				};

			// The returned object is named "PdfInfo", the same as the property that exposes it.
			return PdfInfo.CreateInstance("PdfInfo", list);
		}

        /// <summary>
        /// Builds the pic table.
        /// </summary>
        /// <returns></returns>
		private static PicTable BuildPicTable()
		{
			// Only the first two pictures get a position and size; the four activity pictures have
			// all their sizes and positions set to zero.
			List<PicField> list = new List<PicField>()
				{

					new PicField() {Name = "Picture01", Value = "Tachifox_logo.png", LeftPos=  0, BottomPos = 26, Width = 200, Height = 55 },
					new PicField() {Name = "Picture02", Value = "Routiers.png"     , LeftPos=160, BottomPos = 26, Width =  80, Height = 57 },
					new PicField() {Name = "Picture03", Value = "Lenken.png"       , LeftPos=  0, BottomPos =  0, Width =   0, Height =  0 },
					new PicField() {Name = "Picture04", Value = "Arbeit.png"       , LeftPos=  0, BottomPos =  0, Width =   0, Height =  0 },
					new PicField() {Name = "Picture05", Value = "Bereitschaft.png" , LeftPos=  0, BottomPos =  0, Width =   0, Height =  0 },
					new PicField() {Name = "Picture06", Value = "Ruhe.png"         , LeftPos=  0, BottomPos =  0, Width =   0, Height =  0 },
				};

			// The table is named "Pictures", and its entries are named Picture01 to Picture06.
			return PicTable.CreateInstance("Pictures", list);
		}

        /// <summary>
        /// Builds the color table.
        /// </summary>
        /// <returns></returns>
		private static ColorTable BuildColorTable()
		{
			// Legend colors reuse PicField for name, color and rectangle; all four share left
			// position 5, width 60 and height 15, and differ only in bottom position and color.
			List<PicField> list = new List<PicField>()
				{
					new PicField() {Name = "Color01", Value = "Green", LeftPos = 5, BottomPos = 60, Width = 60, Height = 15},
					new PicField() {Name = "Color02", Value = "Yellow", LeftPos = 5, BottomPos = 150, Width = 60, Height = 15},
					new PicField() {Name = "Color03", Value = "DarkBlue", LeftPos = 5, BottomPos = 0, Width = 60, Height = 15},
					new PicField() {Name = "Color04", Value = "Red", LeftPos = 5, BottomPos = 0, Width = 60, Height = 15}
				};

			// The table is named "LegendColors" and holds Color01 to Color04.
			return ColorTable.CreateInstance("LegendColors", list);
		}

		#endregion

		#endregion
	}
	#endregion
}
