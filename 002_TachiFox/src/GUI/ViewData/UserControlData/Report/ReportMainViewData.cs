/*
 * Runs the three report tiles: week, month and movement. A tile command picks a report kind, and a
 * dialog collects the period unless a fixed tile date already supplies it. A report model then
 * fills an XML source file under the SRC folder through ReportBuilder, and CreateAndOpenPDF turns
 * that file plus the PIC folder into a PDF under the PDF base path and opens it. Which of the two
 * command handlers runs depends on the constructor used, because ReportCommand checks whether
 * _selectedDate still holds DateTime.MinValue. Both handlers set the wait cursor only once work
 * starts and clear it in finally, so a cancelled dialog or an exception does not leave it set.
 */
using Microsoft.VisualBasic;
using NLog;
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using TachiFox.Builders.Report;
using TachiFox.Commons;
using Settings = WelleRex.Settings;
using TachiFox.GUI.View;
using TachiFox.GUI.View.UserControls.DateSelection;
using TachiFox.GUI.View.UserControls.Report;
using TachiFox.GUI.ViewData.UserControlData.DateSelection;
using TachiFox.GUI.ViewData.UserControlData.UserVD;
using TachiFox.Properties;
using WelleRex;
using WelleRex.Models;
using static WelleRex.Models.Base;
using WelleRex.Models.Report.Month;
using WelleRex.Models.Report.Movement;
using WelleRex.Models.Report.Week;
using WPFControls;
using iTextSharpExpt;

namespace TachiFox.GUI.ViewData.UserControlData.Report
{
    public class ReportMainViewData
    {
        private static Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Fixed file names: every report of one kind writes to the same XML source path under SRC
        /// and the same PDF path under the base folder, so a new report of that kind targets the
        /// files of the previous one.
        /// </summary>
        private const string WEEK_SOURCE_FILE_NAME = "WochenRapport.xml";
        private const string WEEK_PDF_FILE_NAME = "WochenRapport.pdf";
        private const string MONTH_SOURCE_FILE_NAME = "MonatsRapport.xml";
        private const string MONTH_PDF_FILE_NAME = "MonatsRapport.pdf";
        private const string MOVEMENT_SOURCE_FILE_NAME = "FahrtenRapport.xml";
        private const string MOVEMENT_PDF_FILE_NAME = "FahrtenRapport.pdf";

        private string _pdfBasePath;
        private string _pdfPicPath;
        private string _pdfSourcePath;

        private ICommand _reportCommand;

        /// <summary>
        /// Time reference passed unchanged to every dialog view data and report model; each
        /// constructor overwrites this default.
        /// </summary>
        private ReportTime _reportTime = ReportTime.UTC;
        /// <summary>
        /// Field initializers run before the constructor body, so _paths already exists when the
        /// constructors read PDFPath. The storage root comes from a machine-wide registry value.
        /// </summary>
        private Paths _paths = Paths.CreatePaths(RegistryProvider.GetValueFromHKLMSubKeyEntry("SOFTWARE\\Solmenia\\TachiFox\\Driver", "UserStoragePath"));

        /// <summary>
        /// Stays DateTime.MinValue with the two-argument constructor; ReportCommand uses that value
        /// to tell the two constructors apart.
        /// </summary>
        private DateTime _selectedDate;
        private User _user;

        public ReportMainViewData(User user, ReportTime reportTime)
        {
            _user = user;
            _reportTime = reportTime;

            // The subfolders are appended without a separator, so PDFPath must end with a
            // backslash; a base of C:\Data\PDF\ gives C:\Data\PDF\PIC\ and C:\Data\PDF\SRC\.
            _pdfBasePath = _paths.PDFPath;
            _pdfPicPath = _pdfBasePath + "PIC\\";
            _pdfSourcePath = _pdfBasePath + "SRC\\";
        }

        /// <summary>
        /// Wird verwendet, um ein spezifisches Datum auf der Kachel fest zu halten.
        /// </summary>
        /// <param name="user"></param>
        /// <param name="reportTime"></param>
        /// <param name="selectedDate"></param>
        public ReportMainViewData(User user, ReportTime reportTime, DateTime selectedDate)
        {
            _user = user;
            _selectedDate = selectedDate;
            _reportTime = reportTime;

            _pdfBasePath = _paths.PDFPath;
            _pdfPicPath = _pdfBasePath + "PIC\\";
            _pdfSourcePath = _pdfBasePath + "SRC\\";
        }

        public ICommand ReportCommand
        {
            get
            {
                // Built once on first access and cached, so the choice between the dialog-driven
                // handler and the date-fixed handler is made then and does not change later. The
                // command parameter is cast with as, so a non-string parameter arrives as null and
                // the handler returns at once.
                return _reportCommand
                    ?? (_reportCommand = _selectedDate == DateTime.MinValue ? new RelayCommand(param => ReportCommandHandler(param as string))
                    : new RelayCommand(param => ReportCommandHandler(param as string, _selectedDate)));
            }
        }

        /// <summary>
        /// Handles a tile command without a fixed date: "week", "month" and "movement" each open a
        /// selection dialog first, and any other non-empty text falls through the switch and only
        /// resets the cursor.
        /// </summary>
        public void ReportCommandHandler(string cmdParam)
        {
            if (string.IsNullOrEmpty(cmdParam)) return;

            var builder = new ReportBuilder();
            // The week and month selection views are hosted in this window.
            var win = new StandardWindow();
            // Supplies the time model handed to every report model.
            var settings = new Settings();

            try
            {
                switch (cmdParam)
                {
                    case "week":
                        CreateWeekReport(win, builder, settings);
                        break;

                    case "month":
                        CreateMonthReport(win, builder, settings);
                        break;

                    case "movement":
                        CreateMovementReport(builder, settings);
                        break;
                }
            }
            finally
            {
                // Clears the wait cursor set in the Create methods, also when they throw.
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Shows the movement selection dialog modally. Only when its view data reports Yes does it
        /// build the XML source for the chosen report type and date range and create the PDF;
        /// closing the dialog any other way leaves all files untouched.
        /// </summary>
        private void CreateMovementReport(ReportBuilder builder, Settings settings)
        {
            var win = new StandardDataWindow();
            var movementVD = new ReportMovementViewData(_user, _reportTime);
            // Lets the view data close the window itself, which ends ShowDialog below.
            movementVD.RequestClose += win.Close;

            var movementView = new ReportMovementView { DataContext = movementVD };
            win.Title = movementVD.Title;
            win.MainGrid.Children.Clear();
            win.MainGrid.Children.Add(movementView);
            win.ShowDialog();

            // DialogResult is set by the view data's Show or Cancel before it closes the window.
            if (movementVD.DialogResult == WPFMessageBoxResult.Yes)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                builder.FilePath = _pdfSourcePath + MOVEMENT_SOURCE_FILE_NAME;

                var selectedStartDate = movementVD.SelectedStartDate;
                var selectedEndDate = movementVD.SelectedEndDate;

                switch (movementVD.SelectedReportType)
                {
                    case ReportMovementViewData.ReportType.VehicleDependent:
                        // The report class used for each ReportType is fixed by these case labels;
                        // changing a label changes which report the user gets.
                        var fahrtenReportFahrzeugUnabhängig = new MovementAllVehicleReport(_user, selectedStartDate, selectedEndDate, settings.TimeModel, _reportTime);
                        builder.Write(fahrtenReportFahrzeugUnabhängig.XmlStore);
                        break;

                    case ReportMovementViewData.ReportType.VehicleIndependent:
                        var fahrtenReportAlleFahrzeuge = new MovementDayReport(_user, selectedStartDate, selectedEndDate, settings.TimeModel, _reportTime);
                        builder.Write(fahrtenReportAlleFahrzeuge.XmlStore);
                        break;

                    case ReportMovementViewData.ReportType.VehicleSpecific:
                        // The combo entry reads nation, a space, then the registration number, and
                        // everything after the first space is kept. For "CH 123", IndexOf gives 2,
                        // spaceIdx is 3 and Substring(3, 3) yields "123". Without a space IndexOf
                        // gives -1, spaceIdx is 0 and the whole text is used.
                        var tempPlate = movementVD.SelectedVehiclePlateItemValue.Content as string;
                        int spaceIdx = tempPlate.IndexOf(' ') + 1;
                        string vehiclePlate = tempPlate.Substring(spaceIdx, tempPlate.Length - spaceIdx);

                        var fahrtenReport = new MovementVehicleReport(_user, selectedStartDate, selectedEndDate, settings.TimeModel, _reportTime, vehiclePlate);
                        builder.Write(fahrtenReport.XmlStore);
                        break;
                }

                var pdfFileName = _pdfBasePath + MOVEMENT_PDF_FILE_NAME;
                // builder.FilePath is the path the report was just written to, so the PDF step
                // reads exactly that file.
                CreateAndOpenPDF(builder.FilePath, _pdfPicPath, pdfFileName);
            }
        }

        /// <summary>
        /// Same flow as the movement report but with the month selection view in the shared window;
        /// the month range comes from the view data's StartDate and EndDate after the user
        /// confirms.
        /// </summary>
        private void CreateMonthReport(StandardWindow win, ReportBuilder builder, Settings settings)
        {
            var selectMonthVD = new SelectReportMonthViewData(_user, _reportTime);
            selectMonthVD.RequestClose += win.Close;

            var selectReportMonthView = new SelectMonthView();
            selectReportMonthView.DataContext = selectMonthVD;
            win.Title = selectMonthVD.Title;
            win.MainGrid.Children.Clear();
            win.MainGrid.Children.Add(selectReportMonthView);
            win.ShowDialog();

            if (selectMonthVD.DialogResult == WPFMessageBoxResult.Yes)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                builder.FilePath = _pdfSourcePath + MONTH_SOURCE_FILE_NAME;

                var monthReport = new MonthReport(_user, selectMonthVD.StartDate, selectMonthVD.EndDate, settings.TimeModel, _reportTime);
                builder.Write(monthReport.XmlStore);

                var pdfFileName = _pdfBasePath + MONTH_PDF_FILE_NAME;
                CreateAndOpenPDF(builder.FilePath, _pdfPicPath, pdfFileName);
            }
        }

        /// <summary>
        /// Week counterpart of CreateMonthReport; only the selection view, the report model and the
        /// file names differ.
        /// </summary>
        private void CreateWeekReport(StandardWindow win, ReportBuilder builder, Settings settings)
        {
            var selectWeekVD = new SelectReportWeekViewData(_user, _reportTime);
            selectWeekVD.RequestClose += win.Close;

            var selectWeekView = new SelectWeekView { DataContext = selectWeekVD };
            win.Title = selectWeekVD.Title;
            win.MainGrid.Children.Clear();
            win.MainGrid.Children.Add(selectWeekView);
            win.ShowDialog();

            if (selectWeekVD.DialogResult == WPFMessageBoxResult.Yes)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                builder.FilePath = _pdfSourcePath + WEEK_SOURCE_FILE_NAME;

                var weekReport = new WeekReport(_user, selectWeekVD.StartDate, selectWeekVD.EndDate, settings.TimeModel, _reportTime);
                builder.Write(weekReport.XmlStore);

                var pdfFileName = _pdfBasePath + WEEK_PDF_FILE_NAME;
                CreateAndOpenPDF(builder.FilePath, _pdfPicPath, pdfFileName);
            }
        }

        /// <summary>
        /// Handles tiles bound to a fixed date. Week and month skip the dialog: a selection view
        /// data gets SelectedDate and the range is read back from its StartDate and EndDate, so the
        /// report is produced with one click. Movement still opens its dialog, with the date handed
        /// to the view.
        /// </summary>
        private void ReportCommandHandler(string cmdParam, DateTime selectedDate)
        {
            if (string.IsNullOrEmpty(cmdParam)) return;

            var builder = new ReportBuilder();
            var win = new StandardWindow();
            // Starts empty and is assigned in each case before use.
            var pdfFileName = string.Empty;
            var settings = new Settings();

            try
            {
                switch (cmdParam)
                {
                    case "week":
                        // The wait cursor goes on before any work here, since no dialog precedes
                        // the week report.
                        Mouse.OverrideCursor = Cursors.Wait;
                        builder.FilePath = _pdfSourcePath + WEEK_SOURCE_FILE_NAME;

                        var selectWeekVD = new SelectReportWeekViewData(_user, _reportTime);
                        // Set before StartDate and EndDate are read, so the range is taken from
                        // the tile's date.
                        selectWeekVD.SelectedDate = selectedDate;

                        var weekReport = new WeekReport(_user, selectWeekVD.StartDate, selectWeekVD.EndDate, settings.TimeModel, _reportTime);
                        builder.Write(weekReport.XmlStore);

                        pdfFileName = _pdfBasePath + WEEK_PDF_FILE_NAME;
                        CreateAndOpenPDF(builder.FilePath, _pdfPicPath, pdfFileName);
                        break;

                    case "month":
                        Mouse.OverrideCursor = Cursors.Wait;
                        builder.FilePath = _pdfSourcePath + MONTH_SOURCE_FILE_NAME;

                        var selectMonthVD = new SelectReportMonthViewData(_user, _reportTime);
                        selectMonthVD.SelectedDate = selectedDate;

                        var monthReport = new MonthReport(_user, selectMonthVD.StartDate, selectMonthVD.EndDate, settings.TimeModel, _reportTime);
                        builder.Write(monthReport.XmlStore);

                        pdfFileName = _pdfBasePath + MONTH_PDF_FILE_NAME;
                        CreateAndOpenPDF(builder.FilePath, _pdfPicPath, pdfFileName);
                        break;

                    case "movement":
                        var selectMovementWin = new StandardDataWindow();
                        var movementVD = new ReportMovementViewData(_user, _reportTime);
                        movementVD.RequestClose += selectMovementWin.Close;

                        // Only the view receives the tile date here; the view data is created
                        // without it.
                        var movementView = new ReportMovementView(selectedDate) { DataContext = movementVD };
                        selectMovementWin.Title = Resources.ReportMovement;
                        selectMovementWin.MainGrid.Children.Clear();
                        selectMovementWin.MainGrid.Children.Add(movementView);
                        selectMovementWin.ShowDialog();

                        // The remaining steps match CreateMovementReport; a change to the report
                        // selection has to be made in both copies.
                        if (movementVD.DialogResult == WPFMessageBoxResult.Yes)
                        {
                            Mouse.OverrideCursor = Cursors.Wait;
                            builder.FilePath = _pdfSourcePath + MOVEMENT_SOURCE_FILE_NAME;

                            var selectedStartDate = movementVD.SelectedStartDate;
                            var selectedEndDate = movementVD.SelectedEndDate;

                            switch (movementVD.SelectedReportType)
                            {
                                case ReportMovementViewData.ReportType.VehicleDependent:
                                    var fahrtenReportFahrzeugUnabhängig = new MovementAllVehicleReport(_user, selectedStartDate, selectedEndDate, settings.TimeModel, _reportTime);
                                    builder.Write(fahrtenReportFahrzeugUnabhängig.XmlStore);
                                    break;

                                case ReportMovementViewData.ReportType.VehicleIndependent:
                                    var fahrtenReportAlleFahrzeuge = new MovementDayReport(_user, selectedStartDate, selectedEndDate, settings.TimeModel, _reportTime);
                                    builder.Write(fahrtenReportAlleFahrzeuge.XmlStore);
                                    break;

                                case ReportMovementViewData.ReportType.VehicleSpecific:
                                    var tempPlate = movementVD.SelectedVehiclePlateItemValue.Content as string;
                                    int spaceIdx = tempPlate.IndexOf(' ') + 1;
                                    string vehiclePlate = tempPlate.Substring(spaceIdx, tempPlate.Length - spaceIdx);

                                    var fahrtenReport = new MovementVehicleReport(_user, selectedStartDate, selectedEndDate, settings.TimeModel, _reportTime, vehiclePlate);
                                    builder.Write(fahrtenReport.XmlStore);
                                    break;
                            }

                            pdfFileName = _pdfBasePath + MOVEMENT_PDF_FILE_NAME;
                            CreateAndOpenPDF(builder.FilePath, _pdfPicPath, pdfFileName);
                        }
                        break;
                }
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Converts the XML source into a PDF and opens it. A missing source, or a missing PDF
        /// after conversion, is logged as a warning and shown in a message box. Exceptions thrown
        /// inside are caught, logged and shown with their full text, so callers carry on after a
        /// failure.
        /// </summary>
        private void CreateAndOpenPDF(string sourceFileName, string picPath, string pdfFileName)
        {
            try
            {
                if (!System.IO.File.Exists(sourceFileName))
                {
                    // The cursor is reset before the message box; otherwise the warning would show
                    // under the wait cursor until the caller's finally runs.
                    Mouse.OverrideCursor = null;
                    string msg = string.Format("{0} {1}", Resources.File_NotFound, sourceFileName);
                    logger.Warn(msg);

                    WPFMessageBox.Show(Resources.ProgramName, msg, "", WPFMessageBoxButtons.Ok, WPFMessageBoxImage.Warning);
                    return;
                }

                logger.Info("Beginne erstellen. Source: {0}, PDF: {1}", sourceFileName, pdfFileName);
                var exp = new Form1();
                exp.CreatePDF(sourceFileName, string.Empty, picPath, pdfFileName);
                logger.Info("PDF erstellt. Source: {0}, PDF: {1}", sourceFileName, pdfFileName);

                // PDF öffnen. Wird eine vorhandene PDF geöffnet, dann sollte diese auch angezeigt werden.

                if (System.IO.File.Exists(pdfFileName))
                {
                    logger.Trace("PDF öffnen.... Datei: {0}", pdfFileName);
                    // The path is wrapped in quotes so that one with spaces stays one argument.
                    // Process.Start then starts the file through the shell, which opens it in the
                    // default PDF viewer.
                    pdfFileName = string.Format("\"{0}\"", pdfFileName);
                    System.Diagnostics.Process.Start(pdfFileName);
                }
                else
                {
                    Mouse.OverrideCursor = null;
                    string msg = string.Format("{0} {1}", Resources.File_NotFound, pdfFileName);
                    logger.Warn(msg);
                    WPFMessageBox.Show(Resources.ProgramName, msg, "", WPFMessageBoxButtons.Ok, WPFMessageBoxImage.Warning);
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
                Mouse.OverrideCursor = null;
                // The shown text is e.Message, and the full e.ToString() including the stack trace
                // is passed along as well.
                WPFMessageBox.Show(Resources.ProgramName, e.Message, e.ToString(), WPFMessageBoxButtons.Ok, WPFMessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Each get converts the resource again and nothing is cached, so every binding read
        /// creates a new BitmapImage.
        /// </summary>
        public BitmapImage ImageReportWeek { get { return Resources.ImageReportWeek.ToBitmapImage(); } }

        public BitmapImage ImageReportMonth { get { return Resources.ImageReportMonth.ToBitmapImage(); } }

        public BitmapImage ImageReportMovement { get { return Resources.ImageReportMovement.ToBitmapImage(); } }
    }
}
