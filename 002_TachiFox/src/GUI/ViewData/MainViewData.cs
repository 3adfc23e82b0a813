/*
 * Main window view model: it builds the commands the window binds to, keeps one visible workspace
 * in Workspaces, and saves the user, time model and report time choices through Settings. On load,
 * ValidateMain checks portal communication and asks the date question. It may then import data
 * from a previous installation, and it shows the home workspace for the selected user whenever the
 * window stays open. Card reading runs in CardWorker: the read-completed event asks whether to
 * store the data, and the store-completed event saves the card's user as selected and refreshes
 * the home view and user menu. Export, extra and help commands open modal windows whose view
 * models close them through RequestClose, and _currentUser is shared by all these paths.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using NLog;

using Microsoft.Win32;

using WPFControls;

using TachiFox.Commons;
using Settings = WelleRex.Settings;
using TachiFox.Models.Communication;
using WelleRex;
using WelleRex.Models;
using WelleRex.Models.Directory;
using WelleRex.Models.Export;
using WelleRex.Models.INI;
using WelleRex.Models.Program;
using WelleRex.Models.SmartCard;
using WelleRex.Models.SQL;

using TachiFox.Properties;
using TachiFox.GUI.ViewData.Communication;
using TachiFox.GUI.ViewData.Menu;
using TachiFox.GUI.ViewData.SmartCard;
using TachiFox.GUI.ViewData.UserControlData;
using TachiFox.GUI.ViewData.UserControlData.Activites;
using TachiFox.GUI.ViewData.UserControlData.DateSelection;
using TachiFox.GUI.ViewData.UserControlData.Report;
using TachiFox.GUI.View;
using TachiFox.GUI.View.UserControls.Activity;
using TachiFox.GUI.View.UserControls.DateSelection;

using ReportTime = WelleRex.Models.Base.ReportTime;

namespace TachiFox.GUI.ViewData
{
    /// <summary>
    /// Viewdata vom Hauptfenster.
    /// </summary>
    public class MainViewData : BaseViewData
    {
        #region Private Felder

        /// <summary>
        /// One static logger for the class, obtained from NLog for the current class; it records
        /// command traces, card read starts and every caught exception.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Backing fields for the command properties below; each is created on the first read of
        /// its property and returned again afterwards, so bindings get one instance per command.
        /// </summary>
        private RelayCommand _reportCommand;

        private RelayCommand _reportViewCommand;

        private RelayCommand _readCardCommand;
        private RelayCommand _testCommand;
        private RelayCommand _quitCommand;
        private RelayCommand _helpCommand;
        private RelayCommand _extraCommand;
        private RelayCommand _showButtonCommand;
        private RelayCommand _loadedEvent;

        private RelayCommand _exportXmlCommand;

        /// <summary>
        /// Created lazily by the Workspaces getter together with its CollectionChanged hook; code
        /// should go through the property, because this field stays null until the first read.
        /// </summary>
        private ObservableCollection<WorkspaceViewData> _workspaces;

        /// <summary>
        /// User whose data the views show. Set from the stored ID in the constructor, replaced by a
        /// user menu click or by a valid user from a card read, and loaded in ValidateMain only
        /// when still null; it can be null when no user matches the stored ID.
        /// </summary>
        private User _currentUser;
        /// <summary>
        /// Bound copy of the main menu's user items; each item added to it gets its RequestClick
        /// hooked by OnUserMenuItemsChanged.
        /// </summary>
        private ObservableCollection<UserMenuItem> _userMenuItems;

        #region MenuItems

        /// <summary>
        /// Both menu collections are filled on the first read of their property and then keep their
        /// items for the lifetime of this instance.
        /// </summary>
        private ObservableCollection<TimeModelMenuItem> _timeModelMenuItems;
        private ObservableCollection<TimeTypeMenuItem> _timeTypeMenuItem;

        #endregion MenuItems

        /// <summary>
        /// Source of the user, time model and time type menu items that are copied into this
        /// class's own collections.
        /// </summary>
        private MainMenuViewData _mainMenuViewData;

        /// <summary>
        /// Reads and stores card data; its two completion events drive the sequence read, confirm,
        /// store, refresh.
        /// </summary>
        private CardWorker _cardWorker;
        /// <summary>
        /// Runs the deletion of old card data for the Extra command; its window title is set once
        /// in the constructor.
        /// </summary>
        private CardDataWorker _cardDataWorker;
        #endregion

        #region Konstruktor

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="iniFilePath">Pfad zum Ini-File</param>
        public MainViewData(string iniFilePath)
        {
            // Kept for CheckCommunication, which reads the portal and installation sections from
            // this INI file when the window loads.
            this.IniFilePath = iniFilePath;

            this._cardWorker = new CardWorker();
            // Both completion handlers are attached once per instance here, so every read and
            // store finished by this worker reaches this view model.
            this._cardWorker.WorkerCompleted += new CardWorker.WorkerCompletedEventHandler(this.CardWorker_ReadCardWorkerCompleted);
            this._cardWorker.StoreCardWorkerCompleted += new CardWorker.StoreCardWorkerCompletedEventHandler(this.CardWorker_StoreCardWorkerCompleted);
            this._cardDataWorker = new CardDataWorker();
            this._cardDataWorker.WindowTitle = string.Format(Resources.Window_Title_Program, Resources.DeleteOldData);

            Settings settings = new Settings();

            // SelectedUserID is cast to int for the lookup; the result may be null, which
            // ShowHomeWorkspace and the old-data deletion check before use.
            this._currentUser = User.LoadUserById((int)settings.SelectedUserID);

            this._mainMenuViewData = new MainMenuViewData();
            this._userMenuItems = new ObservableCollection<UserMenuItem>();
            // The handler is attached before LoadUserMenuItems fills the collection, which is what
            // hooks RequestClick on the initial items; with the order reversed they would not
            // react to clicks.
            this._userMenuItems.CollectionChanged += this.OnUserMenuItemsChanged;

            this.LoadUserMenuItems();
        }

        #endregion Konstruktor

        #region Properties

        public string WindowTitle
        {
            get { return Resources.ProgramName; }
        }

        /// <summary>
        /// Also used as the title argument of the expiry warning shown by CheckCommunication.
        /// </summary>
        public string ProgramVersion
        {
            get { return "2.5.0"; }
        }

        public string DatabaseVersion
        {
            get { return "02.00.01"; }
        }

        public ObservableCollection<WorkspaceViewData> Workspaces
        {
            get
            {
                // Creating the collection and attaching OnWorkspacesChanged together, before any
                // item can be added, makes sure every workspace gets its RequestClose hooked.
                if (this._workspaces == null)
                {
                    this._workspaces = new ObservableCollection<WorkspaceViewData>();
                    this._workspaces.CollectionChanged += this.OnWorkspacesChanged;
                }

                return this._workspaces;
            }
        }

        private string IniFilePath { get; set; }

        /// <summary>
        /// Biddt des Logos imageLeft.
        /// </summary>
        public BitmapImage ImageLeftSource
        {
            // Each read converts the resource again; nothing is cached here, and the same holds
            // for the other image properties below.
            get { return Resources.TachifoxLogo.ToBitmapImage(); }
        }

        public BitmapImage ImageRightSource
        {
            get
            {
                return Resources.RoutiersWimpel.ToBitmapImage();
            }
        }

        public BitmapImage ImageHome
        {
            get
            {
                return Resources.ImageHome.ToBitmapImage();
            }
        }

        public BitmapImage ImageActivities
        {
            get
            {
                return Resources.ImageActivities.ToBitmapImage();
            }
        }

        public BitmapImage ImageReadCard
        {
            get
            {
                return Resources.ImageReadCard.ToBitmapImage();
            }
        }

        public BitmapImage ImageReport
        {
            get
            {
                return Resources.ImageReport.ToBitmapImage();
            }
        }

        public BitmapImage ImageCloseApp
        {
            get
            {
                return Resources.ImageSwitchOff.ToBitmapImage();
            }
        }

        public BitmapImage ImageReportWeek
        {
            get
            {
                return Resources.ImageReportWeek.ToBitmapImage();
            }
        }

        public ICommand ExportXmlCommand
        {
            get
            {
                // The parameter picks the export period, "week", "month" or "year"; any other
                // value, or a non-string parameter that the as-cast turns into null, makes the
                // command do nothing.
                return this._exportXmlCommand ?? (this._exportXmlCommand = new RelayCommand(param => this.ExportXmlCommandHelper(param as string)));
            }
        }

        /// <summary>
        /// Command fr das Lesen der Karte.
        /// </summary>
        public ICommand ReadCardCommand
        {
            get
            {
                // The command parameter is ignored; the command only starts the card worker, and
                // the result comes back through its completion event.
                return this._readCardCommand ?? (this._readCardCommand = new RelayCommand(param => this.RunWorker()));
            }
        }

        /// <summary>
        /// Command fr das Aktivieren des Produktes.
        /// </summary>
        public ICommand HelpCommand
        {
            get
            {
                // The parameter names the help action handled by HelpCommandHandler; null or empty
                // parameters do nothing.
                return this._helpCommand ?? (this._helpCommand = new RelayCommand(param => this.HelpCommandHandler(param as string)));
            }
        }

        /// <summary>
        /// Command für die Extra-Bar.
        /// </summary>
        public ICommand ExtraCommand
        {
            get
            {
                // The parameter names the Extra action handled by ExtraCommandHandler, such as
                // deleting old files or creating support files.
                return this._extraCommand ?? (this._extraCommand = new RelayCommand(param => this.ExtraCommandHandler(param as string)));
            }
        }

        /// <summary>
        /// Command zum Aufrufen der Anzeige fr den Wochenrapport.
        /// </summary>
        public ICommand ReportViewCommand
        {
            get
            {
                // Shows the home view with its report button visible and report data attached,
                // unlike the home button, which collapses that button.
                return this._reportViewCommand ?? (this._reportViewCommand = new RelayCommand(param => this.ShowReportView()));
            }
        }

        /// <summary>
        /// Command fr die Darstellung des Wochenrapports.
        /// </summary>
        public ICommand ReportCommand
        {
            get
            {
                // Forwards the parameter to a newly built report view model; this class keeps no
                // state for it.
                return this._reportCommand ?? (this._reportCommand = new RelayCommand(param => this.ReportCommandHandler(param as string)));
            }
        }

        /// <summary>
        /// Command fr den Test von Cardreader und der Karte.
        /// </summary>
        public ICommand TestCommand
        {
            get
            {
                // "Reader" tests only the reader and "Card" tests reader and card; any other
                // parameter shows the default found-reader message.
                return this._testCommand ?? (this._testCommand = new RelayCommand(param => this.TestCardReaderAndCard(param as string)));
            }
        }

        /// <summary>
        /// Command fr das Beenden der Anwendung.
        /// </summary>
        public ICommand QuitCommand
        {
            get
            {
                // Closes the window through the base class, with no further checks.
                return this._quitCommand ?? (this._quitCommand = new RelayCommand(param => this.Quit()));
            }
        }

        /// <summary>
        /// Command fr das anzeigen der verschiedenen View's.
        /// </summary>
        public ICommand ShowButtonCommand
        {
            get
            {
                // "home" shows the home view and "activities" shows the activity view; other
                // values are ignored.
                return this._showButtonCommand ?? (this._showButtonCommand = new RelayCommand(param => this.ShowButtonHandler(param as string)));
            }
        }

        /// <summary>
        /// Command der ausgefhrt wird wenn das Form MainWindow geladen wird.
        /// </summary>
        public ICommand LoadedEvent
        {
            get
            {
                // Runs ValidateMain, the start-up sequence of communication check, date question,
                // optional import and first home view.
                return this._loadedEvent ?? (this._loadedEvent = new RelayCommand(param => this.ValidateMain()));
            }
        }

        #endregion Properties

        #region Selection

        #region UserSelection

        /// <summary>
        /// Saves the chosen user ID at once; a null string is ignored. Convert.ToInt16 parses the
        /// text, so "12" stores 12, non-numeric text throws FormatException, and values beyond
        /// 32767 throw OverflowException.
        /// </summary>
        private static void SaveSelectedUserId(string userID)
        {
            if (userID == null)
            {
                return;
            }

            Settings setting = new Settings();
            setting.SelectedUserID = Convert.ToInt16(userID);
            setting.Save();
        }

        #endregion UserSelection

        #region TimeModelSelection

        /// <summary>
        /// Same pattern for the time model: null is ignored, otherwise the parsed Int16 is stored
        /// and saved immediately, so the choice is still there after a restart.
        /// </summary>
        private void SaveTimeModel(string timeModelID)
        {
            if (timeModelID == null)
            {
                return;
            }

            Settings setting = new Settings();
            setting.TimeModel = Convert.ToInt16(timeModelID);
            setting.Save();
        }

        #endregion TimeModelSelection

        #region ReportTimeSelection

        /// <summary>
        /// Stores the report time choice; the report, export and activity paths later cast
        /// RapportTime to ReportTime, so the number saved here is what those casts read.
        /// </summary>
        private void SaveReportTime(string reportTimeID)
        {
            if (reportTimeID == null)
            {
                return;
            }

            Settings setting = new Settings();
            setting.RapportTime = Convert.ToInt16(reportTimeID);
            setting.Save();
        }

        #endregion ReportTimeSelection

        #endregion Selection

        #region Commands

        /// <summary>
        /// Startet der Worker der die Karte einliset im DriverCard
        /// </summary>
        private void RunWorker()
        {
            // Only starts the worker; the outcome arrives later through
            // CardWorker_ReadCardWorkerCompleted.
            logger.Info("Start Fahrerkarte einlesen");
            this._cardWorker.RunReadCardWorker();
        }

        /// <summary>
        /// das ReportView im rechten Frame anzeigen.
        /// </summary>
        private void ShowReportView()
        {
            // Settings are read afresh, so a report time picked from the menu after start-up is
            // used.
            Settings setting = new Settings();

            // The user ID goes to the home view, while the report data is built from _currentUser;
            // the two can differ if the stored ID was changed elsewhere.
            this.ShowHomeWorkspace(setting.SelectedUserID, Visibility.Visible, new ReportMainViewData(this._currentUser, (ReportTime)setting.RapportTime));
        }

        /// <summary>
        /// Beendet die Anwendung
        /// </summary>
        private void Quit()
        {
            this.Close();
        }

        /// <summary>
        /// Command fr die Darstellung des Wochenrapports.
        /// </summary>
        private void ReportCommandHandler(string cmdParam)
        {
            // A new report view model is built on each call from the current user and the saved
            // report time, then it handles the parameter itself; nothing is kept afterwards.
            Settings setting = new Settings();
            ReportMainViewData reportMainViewData = new ReportMainViewData(this._currentUser, (ReportTime)setting.RapportTime);
            reportMainViewData.ReportCommandHandler(cmdParam);
        }

        /// <summary>
        /// Common flow for all three periods: a modal period picker, then the save dialog, then the
        /// export table written to the chosen .xlsx file and a success message. Leaving the picker
        /// with anything but Yes, or cancelling the file dialog, ends without writing.
        /// </summary>
        private void ExportXmlCommandHelper(string cmdParam)
        {
            // Holds the dialog title once a period case sets it; an exception thrown before that
            // shows the error box with an empty title.
            string validationMessage = string.Empty;
            // One dialog set up for .xlsx is used by whichever case runs; DefaultExt appends the
            // extension when a bare file name is typed.
            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.Title = Resources.Export_SaveFile_Title;
            fileDialog.CheckPathExists = true;
            fileDialog.DefaultExt=".xlsx";
            fileDialog.Filter = "Excel|*.xlsx";

            // A single modal host window; its grid receives the period picker, and the picker's
            // RequestClose closes it, which lets ShowDialog below return.
            StandardWindow standardWindow = new StandardWindow();
            Settings setting = new Settings();

            try
            {
                switch (cmdParam)
                {
                    case "week":
                        SelectExportWeekViewData selectWeekData = new SelectExportWeekViewData(this._currentUser, (ReportTime)setting.RapportTime);
                        selectWeekData.RequestClose += standardWindow.Close;
                        var selectWeek = new SelectWeekView();
                        selectWeek.DataContext = selectWeekData;
                        validationMessage = string.Format(Resources.Window_Title_Program, Resources.ExportWeek);
                        standardWindow.Title = validationMessage;
                        standardWindow.MainGrid.Children.Clear();
                        standardWindow.MainGrid.Children.Add(selectWeek);
                        // Blocks until the picker closes; its DialogResult is read afterwards.
                        standardWindow.ShowDialog();

                        if (selectWeekData.DialogResult == WPFMessageBoxResult.Yes)
                        {
                            bool? result = fileDialog.ShowDialog();

                            // SaveFileDialog returns false on cancel; the return happens before
                            // the wait cursor is set and still passes through the finally block.
                            if (result == false)
                            {
                                return;
                            }

                            // The wait cursor covers building the table and writing the file; if
                            // either throws, the catch reports the error and finally clears the
                            // cursor.
                            Mouse.OverrideCursor = Cursors.Wait;
                            // A week export is bounded by the picker's start and end dates and
                            // uses the saved time model and report time.
                            WeekExport weekExport = new WeekExport(this._currentUser, selectWeekData.StartDate, selectWeekData.EndDate, setting.TimeModel, (ReportTime)setting.RapportTime);
                            ExportBuilder.Write(weekExport.Table, fileDialog.FileName);
                            Mouse.OverrideCursor = null;
                            ShowOkMessage(validationMessage, Resources.Export_SuccessfullyCompleted);
                        }

                        break;
                    case "month":
                        SelectExportMonthViewData selectMonthData = new SelectExportMonthViewData(this._currentUser, (ReportTime)setting.RapportTime);
                        selectMonthData.RequestClose += standardWindow.Close;
                        var selectMonth = new SelectMonthView() { DataContext = selectMonthData };
                        validationMessage = string.Format(Resources.Window_Title_Program, Resources.ExportMonth);
                        standardWindow.Title = validationMessage;
                        standardWindow.MainGrid.Children.Clear();
                        standardWindow.MainGrid.Children.Add(selectMonth);
                        standardWindow.ShowDialog();

                        if (selectMonthData.DialogResult == WPFMessageBoxResult.Yes)
                        {
                            bool? result = fileDialog.ShowDialog();

                            if (result == false)
                            {
                                return;
                            }

                            Mouse.OverrideCursor = Cursors.Wait;
                            // A month export takes the picker's SelectedDate together with the
                            // saved time model and report time.
                            MonthExport monthExport = new MonthExport(this._currentUser, selectMonthData.SelectedDate, setting.TimeModel, (ReportTime)setting.RapportTime);
                            ExportBuilder.Write(monthExport.Table, fileDialog.FileName);
                            Mouse.OverrideCursor = null;
                            ShowOkMessage(validationMessage, Resources.Export_SuccessfullyCompleted);
                        }

                        break;
                    case "year":
                        SelectExportYearViewData selectYearData = new SelectExportYearViewData(this._currentUser, (ReportTime)setting.RapportTime);
                        selectYearData.RequestClose += standardWindow.Close;
                        var selectYear = new SelectYearView() { DataContext = selectYearData };
                        validationMessage = string.Format(Resources.Window_Title_Program, Resources.ExportYear);
                        standardWindow.Title = validationMessage;
                        standardWindow.MainGrid.Children.Clear();
                        standardWindow.MainGrid.Children.Add(selectYear);
                        standardWindow.ShowDialog();

                        if (selectYearData.DialogResult == WPFMessageBoxResult.Yes)
                        {
                            bool? result = fileDialog.ShowDialog();

                            if (result == false)
                            {
                                return;
                            }

                            Mouse.OverrideCursor = Cursors.Wait;
                            // Only the year of the selected date is passed, so any date in the
                            // same year gives the same export.
                            YearExport yearExport = new YearExport(this._currentUser, selectYearData.SelectedDate.Year, setting.TimeModel, (ReportTime)setting.RapportTime);
                            ExportBuilder.Write(yearExport.Table, fileDialog.FileName);
                            Mouse.OverrideCursor = null;
                            ShowOkMessage(validationMessage, Resources.Export_SuccessfullyCompleted);
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors from the pickers, the table building or the file write all land here;
                // they are shown with full details and logged, and the cursor is reset in finally.
                WPFMessageBox.Show(validationMessage, ex.Message, ex.ToString(), WPFMessageBoxButtons.Ok, WPFMessageBoxImage.Error);
                logger.Error(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }



        }


        /// <summary>
        /// Command fr die das anzeigen der verschiedenen View's.
        /// </summary>
        private void ShowButtonHandler(string cmdParam)
        {
            // Null or empty parameters are ignored before settings are read.
            if (string.IsNullOrEmpty(cmdParam))
            {
                return;
            }

            Settings setting = new Settings();

            switch (cmdParam)
            {
                case "home":
                    // The stored ID is narrowed with Convert.ToInt16, which throws
                    // OverflowException outside -32768 to 32767; the home view opens with the
                    // report button collapsed.
                    this.ShowHomeWorkspace(Convert.ToInt16(setting.SelectedUserID));
                    break;
                case "activities":
                    ActivityViewData activityViewData = null;

                    // The finally block resets the cursor even if building the activity data
                    // throws; that exception then propagates, and ShowWorkspace is not reached.
                    try
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        activityViewData = new ActivityViewData(Convert.ToInt16(setting.SelectedUserID), (ReportTime)setting.RapportTime);
                    }
                    finally
                    {
                        Mouse.OverrideCursor = null;
                    }

                    // Replaces whatever workspace was shown before.
                    this.ShowWorkspace(activityViewData);
                    break;
            }
        }

        /// <summary>
        /// Command fr die Button-Bar.
        /// </summary>
        private void HelpCommandHandler(string cmdParam)
        {
            // The finally block resets the wait cursor on every exit, including the early return
            // and any exception, which this method does not catch.
            try
            {
                if (string.IsNullOrEmpty(cmdParam))
                {
                    return;
                }

                logger.Trace("Command: {0}", cmdParam);

                switch (cmdParam)
                {
                    case "InstallationEdit":
                        // The cursor is cleared just before ShowDialog so the activation dialog
                        // shows a normal pointer; when the loaded activation has no installation
                        // value, no dialog opens and finally clears the cursor.
                        Mouse.OverrideCursor = Cursors.Wait;
                        ActivationWindows activationWindow = new ActivationWindows();
                        ActivationViewData activationViewData = new ActivationViewData(Activation.Load(), true);

                        if (activationViewData != null && !string.IsNullOrEmpty(activationViewData.Installation))
                        {
                            activationViewData.RequestClose += activationWindow.Close;
                            activationWindow.DataContext = activationViewData;
                            Mouse.OverrideCursor = null;
                            activationWindow.ShowDialog();
                        }

                        break;
                    case "ShowSupport":
                        Mouse.OverrideCursor = Cursors.Wait;
                        ShowSupportInfo();
                        break;
                    case "StartRemote":
                        Mouse.OverrideCursor = Cursors.Wait;
                        // The executable path is the installation path read from the registry key,
                        // followed by Remote\TVQS_ and the enum member name of the configured
                        // language.
                        string exePath = string.Format(WelleRex.Models.Paths.InstallationPath(@"SOFTWARE\Solmenia\TachiFox\Driver") + @"Remote\TVQS_{0}.exe", Enum.GetName(typeof(WelleRex.Models.Base.Language), (WelleRex.Models.Base.Language)Settings.Language));

                        if (!File.Exists(exePath))
                        {
                            // A missing executable throws; with no catch here, the exception
                            // propagates after finally resets the cursor.
                            throw new FileNotFoundException(Resources.File_NotFound + ": " + exePath);
                        }

                        Process.Start(exePath);

                        break;
                    case "PortalConnect":
                        PortalWorker portalWorker = new PortalWorker();
                        // Starts a portal worker asynchronously with RP_6000; the handler does not
                        // wait for it.
                        portalWorker.RunAsync(false, WelleRex.Properties.RequestParameterValues.RP_6000);
                        break;
                    case "ShowInfo":
                        Mouse.OverrideCursor = Cursors.Wait;
                        // Help and support info come from base class helpers; the wait cursor
                        // stays until finally clears it.
                        ShowHelpInfo();
                        break;
                }
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Command fr die Extra-Bar.
        /// </summary>
        private void ExtraCommandHandler(string cmdParam)
        {
            // As in HelpCommandHandler, finally resets the cursor on every exit, and exceptions
            // propagate to the caller.
            try
            {
                if (string.IsNullOrEmpty(cmdParam))
                {
                    return;
                }

                // All storage paths come from the UserStoragePath registry value; every case below
                // uses this one Paths instance.
                Paths paths = Paths.CreatePaths(RegistryProvider.GetValueFromHKLMSubKeyEntry(@"SOFTWARE\Solmenia\TachiFox\Driver", "UserStoragePath"));
                StandardDataWindow standardDataWindow;
                RestoreActivityView restoreActivityView;

                // Default set of card data directories, used by the old-data deletion;
                // CreateSupportFiles replaces it with its own set.
                List<BaseDirectory> validFromCardDirectories = new List<BaseDirectory>()
                {
                    new CardArchiv(paths.CardArchivPath),
                    new FromCard(paths.FromCardPath),
                    new TraceDir(paths.TracePath),
                    new CardUnUsed(paths.CardUnUsedPath)
                };

                Settings setting = new Settings();

                switch (cmdParam)
                {
                    case "DeleteOldFiles":
                        // Nothing is deleted unless the confirmation returns Yes.
                        if (BaseViewData.ShowDeleteOldData() == WPFMessageBoxResult.Yes)
                        {
                            DateTime deleteDate = DateTime.Now;
                            // Cutoff for deletion: today's date without time, five years back,
                            // then moved to the first day of that month. For day 17, AddDays(-16)
                            // lands on day 1; a date already on day 1 is left as it is.
                            deleteDate = new DateTime(deleteDate.Year, deleteDate.Month, deleteDate.Day).AddYears(-5);
                            int day = deleteDate.Day;

                            if (day > 1)
                            {
                                deleteDate = deleteDate.AddDays(-day + 1);
                            }

                            // Without a current user there is no ID to delete for, so the handler
                            // ends here even after the confirmation.
                            if (this._currentUser == null)
                                return;

                            // Deletion runs asynchronously for the current user's ID over the four
                            // default directories, limited to files matching the given mask; the
                            // handler returns at once.
                            this._cardDataWorker.RunDeleteOldDataAsync(this._currentUser.ID, deleteDate, validFromCardDirectories, "*DriverCardData*.???");
                        }

                        break;
                    case "ReadCardDataArchive":
                        standardDataWindow = new StandardDataWindow();

                        // Restoring works from the archive directory and the from-card directory,
                        // with the saved report time.
                        RestoreActivityViewData restoreActivityViewData = new RestoreActivityViewData(
                            this._currentUser,
                            new CardArchiv(paths.CardArchivPath),
                            new FromCard(paths.FromCardPath),
                            (ReportTime)setting.RapportTime);

                        restoreActivityViewData.RequestClose += standardDataWindow.Close;
                        restoreActivityView = new RestoreActivityView() { DataContext = restoreActivityViewData };
                        standardDataWindow.Title = string.Format(Resources.Window_Title_Program, Resources.Extra_CardArchiv);
                        standardDataWindow.MainGrid.Children.Clear();
                        standardDataWindow.MainGrid.Children.Add(restoreActivityView);
                        // Blocks until the restore view model raises RequestClose or the window is
                        // closed.
                        standardDataWindow.ShowDialog();

                        break;
                    case "CreateSupportFiles":
                        standardDataWindow = new StandardDataWindow();
                        // The list is reused but cleared first, so the four default entries do not
                        // carry over into the support set; all five source directories are wrapped
                        // as CardArchiv.
                        validFromCardDirectories.Clear();
                        validFromCardDirectories.Add(new CardArchiv(paths.DataBasePath));
                        validFromCardDirectories.Add(new CardArchiv(paths.TracePath));
                        validFromCardDirectories.Add(new CardArchiv(paths.FromCardPath));
                        validFromCardDirectories.Add(new CardArchiv(paths.CardUnUsedPath));
                        validFromCardDirectories.Add(new CardArchiv(paths.CardArchivPath));

                        // Support files are built from those directories into the to-support
                        // directory, with the data directory as a further argument.
                        SupportViewData supportViewData = new SupportViewData(this._currentUser,
                            validFromCardDirectories,
                            new CardArchiv(paths.ToSupportPath),
                            new CardArchiv(paths.DataPath),
                            (ReportTime)setting.RapportTime);

                        supportViewData.RequestClose += standardDataWindow.Close;
                        // The support view model uses the restore activity view as its visual, set
                        // through DataContext.
                        restoreActivityView = new RestoreActivityView();
                        restoreActivityView.DataContext = supportViewData;
                        standardDataWindow.Title = string.Format(Resources.Window_Title_Program, Resources.Extra_CreateSupportFiles);
                        standardDataWindow.MainGrid.Children.Clear();
                        standardDataWindow.MainGrid.Children.Add(restoreActivityView);
                        standardDataWindow.ShowDialog();
                        break;
                    case "ValidateActivities":
                        standardDataWindow = new StandardDataWindow();

                        // Validation needs only the current user and the saved report time.
                        ValidateActivityViewData validateDataModel = new ValidateActivityViewData(
                            this._currentUser,
                            (ReportTime)setting.RapportTime);

                        validateDataModel.RequestClose += standardDataWindow.Close;
                        var validateActivitesView = new ValidateActivityView() { DataContext = validateDataModel };
                        standardDataWindow.Title = string.Format(Resources.Window_Title_Program, Resources.Extra_ValidateActivities);
                        standardDataWindow.MainGrid.Children.Clear();
                        standardDataWindow.MainGrid.Children.Add(validateActivitesView);
                        standardDataWindow.ShowDialog();
                        break;
                }
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Home view without report button or report data; used by the home button, user menu
        /// clicks, start-up and the store-completed handler.
        /// </summary>
        private void ShowHomeWorkspace(int userId)
        {
            this.ShowHomeWorkspace(userId, Visibility.Collapsed, null);
        }


        /// <summary>
        /// Zeigt View HomeView im Hauptfenster
        /// </summary>
        private void ShowHomeWorkspace(int userId, Visibility reportButtonVisibillity, ReportMainViewData reportData)
        {
            // The ID is narrowed to Int16 before the lookup, so values beyond 32767 throw
            // OverflowException here.
            User user = User.LoadUserById((int)Convert.ToInt16(userId));
            HomeViewData resultHomeViewData = null;
            string firstDateText = Resources.NoDataAvailable;
            string lastDateDateText = Resources.NoDataAvailable;

            // The names and dates come from the user loaded by userId; they are shown only when
            // _currentUser is set and that user exists.
            if (this._currentUser != null && user != null)
            {
                DateTime firstDate = WorkingDay.GetFirstDate(user.ID);
                DateTime lastDate = WorkingDay.GetLastDate(user.ID);

                // default(DateTime) stands for no recorded day; in that case the no-data text
                // stays in place.
                if (firstDate != default(DateTime))
                {
                    firstDateText = firstDate.ToString(WelleRex.Models.Base.ShortDatePattern);
                }

                if (lastDate != default(DateTime))
                {
                    lastDateDateText = lastDate.ToString(WelleRex.Models.Base.ShortDatePattern);
                }

                // The greeting, the user's full name and both date texts, plus the report button
                // state and data passed in, make up the home view.
                resultHomeViewData = HomeViewData.Create(Resources.HelloText, user.CompleteName, firstDateText, lastDateDateText, reportButtonVisibillity, reportData);
            }
            else
            {
                resultHomeViewData = HomeViewData.Create(Resources.HelloText, string.Empty, firstDateText, lastDateDateText, reportButtonVisibillity, reportData);
            }

            // Replaces the current workspace with the new home view.
            this.ShowWorkspace(resultHomeViewData);
        }
        #endregion

        #region Private Helpers

        /// <summary>
        /// Only one workspace is kept: the collection is cleared, the new one added and then made
        /// current.
        /// </summary>
        private void ShowWorkspace(WorkspaceViewData workspaceData)
        {
            this.Workspaces.Clear();
            this.Workspaces.Add(workspaceData);
            this.SetActiveWorkspace(workspaceData);
        }

        private void SetActiveWorkspace(WorkspaceViewData workspace)
        {
            // The default view is the one WPF shares with controls bound to Workspaces, so
            // MoveCurrentTo changes which item a current-item binding displays.
            ICollectionView collectionView = CollectionViewSource.GetDefaultView(this.Workspaces);

            if (collectionView != null)
            {
                collectionView.MoveCurrentTo(workspace);
            }
        }

        private void OnWorkspacesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Hooks RequestClose on each added workspace and unhooks it on each removed one, so a
            // workspace can remove itself through OnWorkspacesRequestClose.
            if (e.NewItems != null && e.NewItems.Count != 0)
            {
                foreach (var item in e.NewItems)
                {
                    WorkspaceViewData workspace = (WorkspaceViewData)item;
                    workspace.RequestClose += this.OnWorkspacesRequestClose;
                }
            }

            if (e.OldItems != null && e.OldItems.Count != 0)
            {
                foreach (var item in e.OldItems)
                {
                    WorkspaceViewData workspace = (WorkspaceViewData)item;
                    workspace.RequestClose -= this.OnWorkspacesRequestClose;
                }
            }
        }

        private void OnWorkspacesRequestClose(object sender, EventArgs e)
        {
            WorkspaceViewData workspace = sender as WorkspaceViewData;
            // If the sender is not a WorkspaceViewData, the as-cast gives null and Remove finds
            // nothing to remove.
            this.Workspaces.Remove(workspace);
        }

        #endregion

        #region UserMenuItems

        /// <summary>
        /// Benutzer Menu, Projekte und Teilprojekte
        /// </summary>
        public ObservableCollection<UserMenuItem> UserMenuItems
        {
            get { return this._userMenuItems; }
        }

        /// <summary>
        /// Lded die Projekte und Teilprojekte aus DB.
        /// </summary>
        private void LoadUserMenuItems()
        {
            // Copies the main menu's current items into the existing collection instance, so
            // bindings to UserMenuItems stay attached across reloads.
            ObservableCollection<UserMenuItem> menuItems = this._mainMenuViewData.UserMenuItems;
            this._userMenuItems.Clear();

            foreach (UserMenuItem item in menuItems)
            {
                this._userMenuItems.Add(item);
            }
        }

        private void OnUserMenuItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Hooks RequestClick on each added user item and unhooks it on each removed one,
            // routing clicks to OnUserMenuItemClick.
            if (e.NewItems != null && e.NewItems.Count != 0)
            {
                foreach (var item in e.NewItems)
                {
                    UserMenuItem menu = (UserMenuItem)item;
                    menu.RequestClick += this.OnUserMenuItemClick;
                }
            }

            if (e.OldItems != null && e.OldItems.Count != 0)
            {
                foreach (var item in e.OldItems)
                {
                    UserMenuItem menu = (UserMenuItem)item;
                    menu.RequestClick -= this.OnUserMenuItemClick;
                }
            }
        }

        private void OnUserMenuItemClick(object sender, MenuItemEventArgs e)
        {
            // CommandParameter holds the user ID as text, narrowed to Int16, so "7" gives 7. The
            // ID is saved through SaveSelectedUserId, then the user is loaded and the home view
            // rebuilt for it.
            int userId = Convert.ToInt16(e.CommandParameter);
            Settings settings = new Settings();
            SaveSelectedUserId(userId.ToString());
            this._currentUser = User.LoadUserById(userId);
            settings.SelectedUserID = userId;
            this.ShowHomeWorkspace(userId);
        }

        #endregion UserMenuItems

        #region TimeModelMenu

        public ObservableCollection<TimeModelMenuItem> TimeModelMenuItems
        {
            get
            {
                // Filled only on the first read; CollectionChanged is hooked before the items are
                // added, so each one gets its RequestClick handler.
                if (this._timeModelMenuItems != null)
                {
                    return this._timeModelMenuItems;
                }

                this._timeModelMenuItems = new ObservableCollection<TimeModelMenuItem>();
                this._timeModelMenuItems.CollectionChanged += this.OnTimeModelMenuItemsChanged;

                foreach (var item in this._mainMenuViewData.TimeMenuMenuItems)
                {
                    this._timeModelMenuItems.Add(item);
                }

                return this._timeModelMenuItems;
            }
        }

        private void OnTimeModelMenuItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Routes clicks of added time model items to OnTimeModelMenuItemClick and removes that
            // route for removed items.
            if (e.NewItems != null && e.NewItems.Count != 0)
            {
                foreach (var item in e.NewItems)
                {
                    TimeModelMenuItem menu = (TimeModelMenuItem)item;
                    menu.RequestClick += this.OnTimeModelMenuItemClick;
                }
            }

            if (e.OldItems != null && e.OldItems.Count != 0)
            {
                foreach (var item in e.OldItems)
                {
                    TimeModelMenuItem menu = (TimeModelMenuItem)item;
                    menu.RequestClick -= this.OnTimeModelMenuItemClick;
                }
            }
        }

        private void OnTimeModelMenuItemClick(object sender, MenuItemEventArgs e)
        {
            // CommandParameter holds the time model ID as text; it is saved at once.
            this.SaveTimeModel(e.CommandParameter);
        }
        #endregion TimeModelMenu

        #region TimeTypeMenu

        public ObservableCollection<TimeTypeMenuItem> TimeTypeMenuItems
        {
            get
            {
                // Built the same way as the time model menu: created, hooked, then filled on the
                // first read only.
                if (this._timeTypeMenuItem != null)
                {
                    return this._timeTypeMenuItem;
                }

                this._timeTypeMenuItem = new ObservableCollection<TimeTypeMenuItem>();
                this._timeTypeMenuItem.CollectionChanged += this.OnTimeTypeMenuItemsChanged;

                foreach (var item in this._mainMenuViewData.TimeTypeMenuItems)
                {
                    this._timeTypeMenuItem.Add(item);
                }

                return this._timeTypeMenuItem;
            }
        }

        private void OnTimeTypeMenuItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Routes clicks of added time type items to OnTimeTypeMenuItemClick and removes that
            // route for removed items.
            if (e.NewItems != null && e.NewItems.Count != 0)
            {
                foreach (var item in e.NewItems)
                {
                    TimeTypeMenuItem menu = (TimeTypeMenuItem)item;
                    menu.RequestClick += this.OnTimeTypeMenuItemClick;
                }
            }

            if (e.OldItems != null && e.OldItems.Count != 0)
            {
                foreach (var item in e.OldItems)
                {
                    TimeTypeMenuItem menu = (TimeTypeMenuItem)item;
                    menu.RequestClick -= this.OnTimeTypeMenuItemClick;
                }
            }
        }

        private void OnTimeTypeMenuItemClick(object sender, MenuItemEventArgs e)
        {
            // CommandParameter holds the report time ID as text; it is saved at once.
            this.SaveReportTime(e.CommandParameter);
        }

        #endregion TimeTypeMenu

        #region TestReaderAndCard

        /// <summary>
        /// Testet Cardreader und Karte.
        /// </summary>
        public void TestCardReaderAndCard(string param)
        {
            try
            {
                // Default message, kept when the parameter is neither "Reader" nor "Card".
                string message = Resources.MsgCardReaderFoundCardReader;
                Mouse.OverrideCursor = Cursors.Wait;

                switch (param)
                {
                    case "Reader":
                        message = this._cardWorker.ValidateCardReader();
                        break;
                    case "Card":
                        // For "Card" the reader is validated first, then the card; the card result
                        // is the message shown.
                        message = this._cardWorker.ValidateCardReader();
                        message = this._cardWorker.ValidateCard();
                        break;
                }

                // The cursor is cleared before the message box so the box does not show a wait
                // pointer.
                Mouse.OverrideCursor = null;
                WPFMessageBox.Show(string.Format(Resources.Window_Title_Program, Resources.Card_Title_TestReaderAndCard), message, WPFMessageBoxButtons.Ok, WPFMessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                // Exceptions from either validation are logged and shown as an error in place of
                // the normal message.
                logger.Error(ex);
                Mouse.OverrideCursor = null;
                WPFMessageBox.Show(string.Format(Resources.Window_Title_Program, Resources.Card_Title_TestReaderAndCard), ex.Message, WPFMessageBoxButtons.Ok, WPFMessageBoxImage.Error);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        #endregion TestReaderAndCard

        #region Validations

        /// <summary>
        /// Validates.
        /// </summary>
        private void ValidateMain()
        {
            // Order matters: communication check first, then the date question; No closes the
            // window and skips everything else, including the finally block below that shows the
            // home view.
            this.CheckCommunication();
            WPFMessageBoxResult resultIntro = ShowDateControl();

            Settings setting = new Settings();

            if (resultIntro == WPFMessageBoxResult.No)
            {
                this.Close();
            }
            else
            {
                try
                {
                    // This early return still runs the finally block, so the home view appears
                    // even when no import is offered.
                    if (!setting.ShowImportDbData)
                        return;

                    //Wirschaft der letzte Installation des Program und die Db Ermittelt.
                    InstallationFinder installationFinder = InstallationFinder.CreateInstance("01.01", "TachiFox", "DriverCard_V101.mdb", "DriverCard_V101.mdw");

                    // With no registry entries from an earlier installation only a trace is
                    // written, and finally proceeds as usual.
                    if (installationFinder.IsRegistryEntry == false)
                    {
                        logger.Trace("Keine vorherigen TF1 Registry Einträge vorhanden");
                    }
                    else
                    {
                        logger.Info("Suche: Programmdatei - {0}; DB-Datei - {1}; SYS-DB-Datei - {2};", installationFinder.SearchedProgramName, installationFinder.SearchedDatabaseName, installationFinder.SearchedSystemDatabaseName);
                        PrevInstallation prevInstallation = installationFinder.FindPrevInstallation();

                        // Without a previous program file there is nothing to import; finally
                        // still shows the home view.
                        if (!prevInstallation.IsProgramFileExist)
                        {
                            logger.Info("Keine vorherige Programminstallation gefunden.");
                            return;
                        }

                        logger.Info("Vorherig: Programmdatei - {0}; DB-Datei - {1}; SYS-DB-Datei - {2};", prevInstallation.ProgramFilePath, prevInstallation.DatabaseFilePath, prevInstallation.SystemDatabaseFilePath);

                        WPFMessageBoxResult resultImportDbData =
                            BaseViewData.ShowImportIntro(prevInstallation);

                        // Declining the import leaves ShowImportDbData set, so the offer comes
                        // back on the next start.
                        if (resultImportDbData == WPFMessageBoxResult.No)
                        {
                            return;
                        }

                        // A running previous program blocks the import with a warning; the flag
                        // stays set, so the offer returns on the next start.
                        if (prevInstallation.IsProcessActive)
                        {
                            WPFMessageBox.Show(
                                string.Format(Resources.Window_Title_Program, Resources.ImportDbData_Title),
                                string.Format(Resources.MsgProgramIsStillRunning, Resources.ProgramPrevName, Resources.ProgramName),
                                    WPFMessageBoxButtons.Ok,
                                    WPFMessageBoxImage.Warning);

                            return;
                        }

                        logger.Trace("Datenübernahme, Schritt {0} von {1}", 1, 2);

                        // Step one of two; any answer other than Yes stops the import and leaves
                        // the flag set.
                        WPFMessageBoxResult resultImportDbFiles = ShowImportDbFiles(prevInstallation);

                        if (resultImportDbFiles != WPFMessageBoxResult.Yes)
                        {
                            return;
                        }

                        logger.Trace( "Schritt {0} erfolgreich", 1);

                        logger.Trace("Datenübernahme, Schritt {0} von {1}", 2, 2);

                        // Step two runs only after step one answered Yes; again only Yes
                        // continues.
                        WPFMessageBoxResult resultImportDbDetails = ShowImportDbDetails(prevInstallation);

                        if (resultImportDbDetails != WPFMessageBoxResult.Yes)
                        {
                            return;
                        }

                        logger.Trace("Schritt {0} erfolgreich",2);

                        // Reached only after both steps returned Yes.
                        // Read after the import, which saved the driver it took over as the selected one.
                        setting = new Settings();
                        // Cleared only on full success, so aborted or refused imports are offered
                        // again on the next start.
                        setting.ShowImportDbData = false;
                        setting.Save();
                        logger.Trace("Datenübernahme erfolgreich abgeschlossen");
                    }
                }
                finally
                {
                    // Runs on every exit from the try block, early returns included: it reads the
                    // stored user ID, loads the user if none is set, shows home, reloads the user
                    // menu and compacts the database.
                    int windowID = new Settings().SelectedUserID;
                    logger.Trace("Selektierter Benutzer: User-ID = {0}", windowID);

                    // An existing _currentUser is kept even if the stored ID now differs; windowID
                    // is used only for the home view.
                    if (this._currentUser == null)
                    {
                        this._currentUser = User.LoadUserById(windowID);
                    }

                    this.ShowHomeWorkspace(windowID);
                    this.LoadUserMenuItems();

                    OleIO.CompactAccessDB();
                }
            }
        }

        /// <summary>
        /// Prft Meldung von Portal fr die Kommunikationsdaten
        /// </summary>
        protected void CheckCommunication()
        {
            // The INI file is read on every call, so changes made since the last start are seen.
            string iniFie = this.IniFilePath;

            Ini configSettings = Ini.ReadFromFile(iniFie);

            string portalURL = configSettings.Portal.URL;

            // Any portal URL other than the fixed one is replaced in memory and logged as an
            // error; the INI file is not rewritten here.
            if (portalURL != "https://portal.example/TachiFoxPortal")
            {
                portalURL = "https://portal.example/TachiFoxPortal";
                logger.Log(LogLevel.Error, "Falscher Pfad in INI-File! Falscher Pfad = " + configSettings.Portal.URL);
            }

            // The service address is the base URL with .asmx appended.
            portalURL += ".asmx";
            Portal portalTest = new Portal(portalURL);


            // When the INI asks for the next communication and the portal answers, the RP_5000
            // worker starts and the INI is read again, so the expiry check below uses the file's
            // current content.
            if (configSettings.Installation.IsNextCommNeeded)
            {
                if (portalTest.IsAvailable)
                {
                    PortalWorker portalWorkerInstallation = new PortalWorker();
                    portalWorkerInstallation.RunAsync(true, WelleRex.Properties.RequestParameterValues.RP_5000);
                    logger.Trace("{0}: {1}", WelleRex.Properties.RequestParameterValues.RP_5000, WelleRex.Properties.RequestParameterValues.RP_5000_Msg);
                    configSettings = Ini.ReadFromFile(iniFie);
                }
            }

            // A valid installation ends the check here; only expired ones continue to the request
            // and the warning below.
            if (!configSettings.Installation.IsExpired)
            {
                return;
            }

            // The RP_5050 request is sent only when the portal answers; the warning that follows
            // appears either way.
            if (portalTest.IsAvailable)
            {
                PortalWorker portalWorkerExpired = new PortalWorker();
                portalWorkerExpired.RunAsync(true, WelleRex.Properties.RequestParameterValues.RP_5050);
            }

            // The window title carries the program version, and the text names the program.
            WPFMessageBoxResult messageBoxResult = WPFMessageBox.Show(
                string.Format(Resources.Window_Title_Program, this.ProgramVersion),
                string.Format(TachiFox.Properties.Resources.MsgValidationPortalCommExpired, TachiFox.Properties.Resources.ProgramName),
                WPFMessageBoxButtons.Ok,
                WPFMessageBoxImage.Warning);

            logger.Trace("{0}: {1}", WelleRex.Properties.RequestParameterValues.RP_5050, WelleRex.Properties.RequestParameterValues.RP_5050_Msg);
        }

        #region Events

        /// <summary>
        /// Event-Handler: Methode die Aufgerufen wird wenn die Karte fertig gelesen ist im CardWorker
        /// </summary>
        private void CardWorker_ReadCardWorkerCompleted(object sender, WorkerCompletedEventArgs args)
        {
            // A null argument is ignored.
            if (args == null) { return; }

            User user = args.User;

            // Only a valid user replaces _currentUser; otherwise the previous user stays in place.
            if (user != null && user.IsValid)
            {
                this._currentUser = user;
            }

            Import import = args.Import;

            // Without import info or card data, nothing is offered for storing.
            if (import == null)
            {
                return;
            }

            DriverCardDataType driverCardDataType = args.Data;

            if (driverCardDataType == null)
                return;

            // The user confirms the data that was read; only Yes starts the store worker, whose
            // completion calls CardWorker_StoreCardWorkerCompleted.
            if (ShowCardDataInfo(user, import, driverCardDataType) == WPFMessageBoxResult.Yes)
            {
                this._cardWorker.RunStoreCardWorker(driverCardDataType);
            }
        }

        /// <summary>
        /// Event-Handler: Methode die Aufgerufen wird wenn die Karte abgespeichert ist.
        /// </summary>
        private void CardWorker_StoreCardWorkerCompleted(object sender, EventArgs args)
        {
            Settings setting = new Settings();
            // The card's user becomes the selected user and is saved, then the home view and user
            // menu are refreshed and the database compacted, the same steps ValidateMain ends
            // with.
            setting.SelectedUserID = this._currentUser.ID;
            setting.Save();
            this.ShowHomeWorkspace(setting.SelectedUserID);
            this.LoadUserMenuItems();
            OleIO.CompactAccessDB();
        }

        #endregion Events

        #endregion Validations
    }
}
