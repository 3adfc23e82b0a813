/*
 * Lets the user pick a date range, collects matching support files from a set of directories and
 * copies them into a support directory. The date setters keep start no later than end and call
 * SetSupportFiles, which rebuilds the file list and the FoundItems count that enables saving and
 * sets the dialog texts. Save recreates the support folder, maps each source path into it and
 * hands the list to FileCopyWorker, whose completion event opens a result window. HighlightedDates
 * marks the calendar days on which the user has activities.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Input;
using TachiFox.GUI.View;
using TachiFox.GUI.View.UserControls.Card;
using TachiFox.GUI.ViewData.SmartCard;
using TachiFox.GUI.ViewData.UserControlData.CardVD;
using TachiFox.Properties;
using WelleRex.Models;
using WPFControls;
using NLog;
using WelleRex.Models.Directory;

namespace TachiFox.GUI.ViewData.UserControlData
{
    /// <summary>
    /// Pairs a source file with its target path under the support directory; CreateFileCopyInfos
    /// builds one per found file.
    /// </summary>
    public class FileCopyInfo
    {
        public String SourceFilePath { get; set; }

        public String DestionationFilePath { get; set; }
    }

    public class SupportViewData : BaseViewData
    {
        #region Members

        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Command...
        /// </summary>
        private RelayCommand _loadedEvent;

        /// <summary>
        /// BaseDirectory-List
        /// </summary>
        private List<BaseDirectory> _dirs;

        /// <summary>
        /// User...
        /// </summary>
        private User _user;

        /// <summary>
        /// FoundItems
        /// </summary>
        private Int32 _foundItems;

        /// <summary>
        /// Support-Directory
        /// </summary>
        private BaseDirectory _supportDir;

        /// <summary>
        /// Source-Base-Directory
        /// </summary>
        private BaseDirectory _baseDataDir;

        /// <summary>
        /// FileCopyWorker...
        /// </summary>
        private FileCopyWorker _fileCopyWorker;

        /// <summary>
        /// ReportTime...
        /// </summary>
        private Base.ReportTime _reportTime;

        /// <summary>
        /// Start-Datum...
        /// </summary>
        private DateTime _selectedStartDate = DateTime.Now;

        /// <summary>
        /// End-Datum...
        /// </summary>
        private DateTime _selectedEndDate = DateTime.Now;

        /// <summary>
        /// FoundItemsText...
        /// </summary>
        private String _foundItemsText = String.Format(Resources.Support_Data_FoundItems, 0);

        /// <summary>
        /// CancelText...
        /// </summary>
        private String _cancelText = Resources.Btn_Cancel;

        #endregion Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of TachiFox.GUI.ViewData.UserControlData.SupportViewData.
        /// </summary>
        public SupportViewData(User user, List<BaseDirectory> dirs, BaseDirectory supportDir, BaseDirectory baseDataDir, Base.ReportTime reportTime)
        {
            _user = user;
            _dirs = dirs;
            _supportDir = supportDir;
            _baseDataDir = baseDataDir;
            _reportTime = reportTime;
            // One FileCopyWorker per view data, titled with the support-files window title.
            _fileCopyWorker = new FileCopyWorker(string.Format(Resources.Window_Title_Program, Resources.Extra_CreateSupportFiles));
        }

        #endregion Constructors

        #region Properties

        public DateTime SelectedStartDate
        {
            get
            {
                return _selectedStartDate;
            }
            set
            {
                // The equality check ends the mutual updates: with start 10 and end 5, start
                // validation sets end to 10, end validation then sees end not before start and
                // stops; SetSupportFiles then runs once per setter call.
                if (_selectedStartDate == value)
                    return;
                _selectedStartDate = value;
                ValidateSelectedStartDate();
                OnPropertyChanged("SelectedStartDate");

                SetSupportFiles();
            }
        }

        public DateTime SelectedEndDate
        {
            get
            {
                return _selectedEndDate;
            }
            set
            {
                // Same guard as the start date; a change here may move the start date back, which
                // recounts the files again.
                if (_selectedEndDate == value)
                    return;
                _selectedEndDate = value;
                ValidateSelectedEndDate();
                OnPropertyChanged("SelectedEndDate");

                SetSupportFiles();
            }
        }

        /// <summary>
        /// InfoTextTop...
        /// </summary>
        public String InfoTextTop
        {
            get
            {
                return Resources.Support_Data_Info;
            }
        }

        /// <summary>
        /// SupportFiles...
        /// </summary>
        private List<String> SupportFiles { get; set; }

        /// <summary>
        /// HighlightedDates...
        /// </summary>
        public ObservableCollection<vhCalendar.DateRangeHelper> HighlightedDates
        {
            get
            {
                // A new collection is built on every read, loading the activities again and adding
                // one entry per calendar day on which at least one activity falls.
                var result = new ObservableCollection<vhCalendar.DateRangeHelper>();

                if (_user == null)
                    return result;

                var activityCollection = Activity.LoadActivities(_user.ID, _reportTime);

                if (activityCollection == null || activityCollection.Count() == 0)
                    return result;

                var groupByActivity = activityCollection.GroupBy(activity => activity.Zeit.Date);

                foreach (var key in groupByActivity)
                {
                    result.Add(new vhCalendar.DateRangeHelper(key.Key.Date));
                }

                return result;
            }
        }

        /// <summary>
        /// LoadedEvent...
        /// </summary>
        public ICommand LoadedEvent
        {
            get
            {
                if (_loadedEvent == null)
                {
                    // The file count is first computed when the view signals it has loaded.
                    _loadedEvent = new RelayCommand(param => SetSupportFiles());
                }
                return _loadedEvent;
            }
        }
        
        /// <summary>
        /// CanSave...
        /// </summary>
        protected override bool CanSave
        {
            get
            {
                // Saving is enabled only when at least one support file was found.
                return (FoundItems > 0);
            }
        }
        
        /// <summary>
        /// FoundItems
        /// </summary>
        public Int32 FoundItems
        {
            get
            {
                return _foundItems;
            }
            set
            {
                if (_foundItems == value)
                    return;
                _foundItems = value;
                OnPropertyChanged("FoundItems");
            }
        }

        /// <summary>
        /// FoundItemsText
        /// </summary>
        public String FoundItemsText
        {
            get
            {
                return _foundItemsText;
            }
            set
            {
                if (_foundItemsText == value)
                    return;
                _foundItemsText = value;
                OnPropertyChanged("FoundItemsText");
            }
        }
        
        /// <summary>
        /// CancelText
        /// </summary>
        public String CancelText
        {
            get
            {
                return _cancelText;
            }
            set
            {
                if (_cancelText == value)
                    return;
                _cancelText = value;
                OnPropertyChanged("CancelText");
            }
        }
        
        #endregion Properties

        #region Methods

        /// <summary>
        /// Übernehmen...
        /// </summary>
        protected override void Save()
        {
            // Supportdaten-Ordner neu erstellen (vorher löschen, falls vorhanden)
            _supportDir.Create();

            // Create, Delete and Create again leave an empty support folder whether or not it
            // existed; the sleeps only pause between the steps.
            System.Threading.Thread.Sleep(250);
            _supportDir.Delete();
            System.Threading.Thread.Sleep(1000);
            _supportDir.Create();
            System.Threading.Thread.Sleep(250);

            // Targets are derived from SupportFiles as last counted for the selected dates.
            var fileCopyInfos = CreateFileCopyInfos(SupportFiles, _supportDir.Path, _baseDataDir.Path);

            // The copy runs through FileCopyWorker, and this dialog closes right after it is
            // started.
            _fileCopyWorker.RunWorker(fileCopyInfos);
            _fileCopyWorker.FileCopyWorkerCompleted += FileCopyWorker_WorkerCompleted;
            

            logger.Warn("Supportdaten erstellen");
            Close();
        }

        /// <summary>
        /// Abbrechen...
        /// </summary>
        protected override void Cancel()
        {
            // A confirmation is asked only when files were found; with none, the dialog closes
            // straight away.
            if (FoundItems > 0)
            {
                var result = WPFMessageBox.Show(string.Format(Resources.Window_Title_Program, Resources.Extra_CreateSupportFiles), 
                                                Resources.MsgCancel, 
                                                WPFMessageBoxButtons.YesNo, 
                                                WPFMessageBoxImage.Question);

                if (result != WPFMessageBoxResult.Yes)
                    return;

                logger.Warn("Abbruch Supportdaten erstellen durch Benutzer.");
            }
            
            Close();
        }

        /// <summary>
        /// Sucht alle passenden Supportdateien und zählt diese.
        /// </summary>
        private void SetSupportFiles()
        {
            // The patterns are checked against the date range in every directory; directories
            // whose path contains "database" in any case also add every file whose full name
            // contains "mdb", without a date filter.
            var patternList = new List<String>
            {
                "*DriverCardData*.*",
                "*TachiFox-DriverTrace.txt"
            };

            if (SupportFiles == null)
                SupportFiles = new List<String>();

            // The list is reused and cleared, so each call reflects only the current dates.
            SupportFiles.Clear();

            foreach (var baseDir in _dirs)
            {
                SupportFiles.AddRange(baseDir.GetFilesWithPattern(SelectedStartDate, SelectedEndDate, patternList));

                if (!baseDir.Path.ToLower().Contains("database"))
                    continue;

                if (!baseDir.Files.Any())
                    continue;

                var dbFiles = baseDir.Files.Where(file => file.FullName.ToLower().Contains("mdb"));

                foreach (var dbFile in dbFiles)
                {
                    SupportFiles.Add(dbFile.FullName);
                }
            }

            if (SupportFiles != null && SupportFiles.Count > 0)
            {
                // With files found, the text adds the create question and the cancel button
                // becomes "No"; otherwise it shows zero and "Cancel".
                FoundItems = SupportFiles.Count;
                FoundItemsText = String.Format(Resources.Support_Data_FoundItems, FoundItems) + 
                                    Environment.NewLine + Environment.NewLine +
                                    Resources.Support_Data_CreateQuest;

                CancelText = Resources.Btn_No;
            }
            else
            {
                FoundItems = 0;
                FoundItemsText = String.Format(Resources.Support_Data_FoundItems, 0);

                CancelText = Resources.Btn_Cancel;
            }
        }

        private List<FileCopyInfo> CreateFileCopyInfos(List<String> files, String destinationPath, String baseDataPath)
        {
            var result = new List<FileCopyInfo>();

            var destFilePath = String.Empty;
            foreach (var sourceFilePath in files)
            {
                // String.Replace swaps every case-sensitive occurrence of the base path: base
                // "C:\Data", target "C:\Support" turns "C:\Data\Cards\a.ddd" into
                // "C:\Support\Cards\a.ddd"; a path outside the base stays unchanged.
                destFilePath = sourceFilePath.Replace(baseDataPath, destinationPath);
                result.Add(new FileCopyInfo { SourceFilePath = sourceFilePath, DestionationFilePath = destFilePath });
            }
            return result;
        }

        /// <summary>
        /// ShowCopyResult...
        /// </summary>
        /// <param name="result">Anzahl der Dateien</param>
        private void ShowCopyResult(int result)
        {
            // The message shows the found-file count passed in and the support folder path.
            var resultMsg = String.Format(Resources.Support_Data_ResultInfo, result, _supportDir.Path);

            var vd = ImportResultViewData.CreateImportResultInfo(resultMsg, null, null,
                                                                 Visibility.Hidden,
                                                                 Visibility.Hidden,
                                                                 Visibility.Visible,
                                                                 WPFMessageBoxImage.Information);

            var window = new StandardWindow();
            var userControl = new CardDataView();

            vd.RequestClose += window.Close;
            userControl.DataContext = vd;
            window.Title = Resources.Extra_CreateSupportFiles;
            window.MainGrid.Children.Clear();
            window.MainGrid.Children.Add(userControl);

            var lResult = window.ShowDialog();
        }

        /// <summary>
        /// FileCopyWorker_WorkerCompleted...
        /// </summary>
        private void FileCopyWorker_WorkerCompleted(object sender, EventArgs args)
        {
            // Null event args produce no result window.
            if (args == null)
                return;

            try
            {
                ShowCopyResult(_foundItems);
            }
            finally
            {
            }
        }
        
        private void ValidateSelectedStartDate()
        {
            // Pulls the end date forward so the range never becomes inverted; the end setter then
            // recounts files.
            if (SelectedStartDate > SelectedEndDate)
            {
                SelectedEndDate = SelectedStartDate;
            }
        }

        private void ValidateSelectedEndDate()
        {
            // Pulls the start date back to the end date for the same reason.
            if (SelectedEndDate < SelectedStartDate)
            {
                SelectedStartDate = SelectedEndDate;
            }
        }
        
        #endregion Methods
    }
}
