/*
 * Drives a dialog that restores archived card data files for a chosen date range. Changing either
 * date keeps start no later than end and re-runs the file query, which updates the found count,
 * the message text and the cancel button label. The LoadedEvent command runs the same query once
 * when the view loads. Save resets the FromCard, hands the file list to a BinaryFileWorker and
 * closes the dialog. FileWorker_WorkerCompleted then checks new users or users with new cards,
 * stores every data set with one result dialog each, resets the FromCard again and compacts the
 * database.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using NLog;
using TachiFox.GUI.View;
using TachiFox.GUI.View.UserControls.Card;
using TachiFox.GUI.ViewData.SmartCard;
using TachiFox.GUI.ViewData.UserControlData.CardVD;
using TachiFox.GUI.ViewData.UserControlData.UserVD;
using TachiFox.Properties;
using WelleRex;
using WelleRex.Models;
using static WelleRex.Models.Base;
using WelleRex.Models.Directory;
using WelleRex.Models.SmartCard;
using WelleRex.Models.SQL;
using vhCalendar;
using WPFControls;

namespace TachiFox.GUI.ViewData.UserControlData.Activites
{
    public class RestoreActivityViewData : BaseViewData
    {
        /// <summary>
        /// One logger shared by all instances.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private RelayCommand _saveCommand;
        private RelayCommand _loadedEvent;

        private DateTime _selectedStartDate = DateTime.Now;
        private DateTime _selectedEndDate = DateTime.Now;
        private CardArchiv _cardArchiv;
        private FromCard _fromCard;

        private User _user;
        private ReportTime _reportTime;

        /// <summary>
        /// Filled only by SetRestoreFiles; it stays null if the archive query returns null, and
        /// Save passes it to the worker as it is.
        /// </summary>
        private List<string> RestoreFiles { get; set; }

        private int _foundItems;
        /// <summary>
        /// Matches the no-match branch of SetRestoreFiles, so the dialog reads zero files before
        /// the first query runs.
        /// </summary>
        private string _foundItemsText = string.Format(Resources.RestoreActivities_FoundItems, 0) + Environment.NewLine+Environment.NewLine+Resources.RestoreActivities_NoFoundItems;
        private BinaryFileWorker _fileWorker;
        private CardWorker _storeWorker;

        /// <summary>
        /// SetRestoreFiles switches this to the "No" label once files are found, because the text
        /// then asks a restore question.
        /// </summary>
        private string _cancelText = Resources.Btn_Cancel;

        public RestoreActivityViewData(User user, CardArchiv cardArchiv, FromCard fromCard, ReportTime reportTime)
        {
            _user = user;            
            _reportTime = reportTime;
            _cardArchiv = cardArchiv;
            _fromCard = fromCard;
            _fileWorker = new BinaryFileWorker();
            _storeWorker = new CardWorker();
        }

        /// <summary>
        /// The equality check ends the mutual updates between the two date setters. Example: with
        /// end on the 5th, setting start to the 10th moves end to the 10th. End's own check then
        /// finds no conflict, and the file query runs twice: once in the end setter, once here.
        /// </summary>
        public DateTime SelectedStartDate
        {
            get { return _selectedStartDate; }
            set
            {
                if (_selectedStartDate == value) return;
                _selectedStartDate = value;
                ValidateSelectedStartDate();
                OnPropertyChanged("SelectedStartDate");
                SetRestoreFiles();
            }
        }

        /// <summary>
        /// Mirrors SelectedStartDate: a date before the start pulls the start back to it before the
        /// file query runs.
        /// </summary>
        public DateTime SelectedEndDate
        {
            get { return _selectedEndDate; }
            set
            {
                if (_selectedEndDate == value) return;
                _selectedEndDate = value;
                ValidateSelectedEndDate();
                OnPropertyChanged("SelectedEndDate");
                SetRestoreFiles();
            }
        }
        public string InfoTextTop { get { return Resources.RestoreActivites_Info; } }

        /// <summary>
        /// Gets the dates to highlight on the calendar.
        /// </summary>
        public ObservableCollection<DateRangeHelper> HighlightedDates
        {
            // Loads all of the user's activities for the report time, with no date range, on every
            // read. It emits one entry per calendar day of Zeit. For example, three activities on
            // the 3rd and one on the 4th give two entries. It returns empty when there is no user
            // or no activities.
            get
            {
                var dates = new ObservableCollection<DateRangeHelper>();

                if (_user == null)
                {
                    return dates;
                }

                var activities = Activity.LoadActivities(_user.ID, _reportTime);

                if (activities == null || !activities.Any())
                {
                    return dates;
                }

                var groups = activities.GroupBy(activity => activity.Zeit.Date);

                foreach (var group in groups)
                {
                    dates.Add(new DateRangeHelper(group.Key.Date));
                }                
                return dates;
            }
        }

        /// <summary>
        /// Created on first access and bound to the view's loaded event, so the count reflects the
        /// initial dates, which are both the current day.
        /// </summary>
        public ICommand LoadedEvent
        {
            get
            {
                if (_loadedEvent == null)
                {
                    _loadedEvent = new RelayCommand((param) => SetRestoreFiles());
                }
                return _loadedEvent;
            }
        }

        /// <summary>
        /// Save is enabled only after SetRestoreFiles found at least one file.
        /// </summary>
        protected override bool CanSave
        {
            get { return (FoundItems > 0); }
        }

        public int FoundItems
        {
            get { return _foundItems; }
            set
            {
                if (_foundItems == value) return;
                _foundItems = value;
                OnPropertyChanged("FoundItems");
            }
        }

        public string FoundItemsText
        {
            get { return _foundItemsText; }
            set
            {
                if (_foundItemsText == value) return;
                _foundItemsText = value;
                OnPropertyChanged("FoundItemsText");
            }
        }

        public string CancelText
        {
            get { return _cancelText; }
            set
            {
                if (_cancelText == value) return;
                _cancelText = value;
                OnPropertyChanged("CancelText");
            }
        }

        /// <summary>
        /// Runs the Create, Delete, Create sequence on the FromCard before starting the worker on
        /// the current RestoreFiles. Storing and the result dialogs happen in
        /// FileWorker_WorkerCompleted, not here.
        /// </summary>
        protected override void Save()
        {
            _fromCard.Create();
            _fromCard.Delete();
            _fromCard.Create();
            _fileWorker.RunWorker(RestoreFiles);
            _fileWorker.WorkerCompleted += FileWorker_WorkerCompleted;
            Close();
        }

        protected override void Cancel()
        {
            // Confirmation is asked only when files were found. Any answer other than Yes leaves
            // the dialog open.
            if (FoundItems > 0)
            {
                var result = WPFMessageBox.Show(string.Format(Resources.Window_Title_Program, Resources.Extra_CardArchiv), Resources.MsgCancel, WPFMessageBoxButtons.YesNo, WPFMessageBoxImage.Warning);
                if (result != WPFMessageBoxResult.Yes)
                    return;
                logger.Trace("Abbruch Fahrerdatenarchiv einlesen. Vorgang wurde vom Benutzer abgebrochen.");
                Close();
            }
            else Close();
        }

        /// <summary>
        /// Builds the rows of the result dialog. Totals are stored plus not stored: 3 stored and 2
        /// not-stored days show 5 total days and 3 new days. If the entry already exists, only a
        /// different top message is shown, with no rows.
        /// </summary>
        private void ShowImportResult(SaveResult result)
        {
            var resultData = new List<ListItem>();
            var topInfo = Resources.Card_StoreResult_TopInfo;
            if (!result.IsEntryExist)
            {
                resultData.Add(new ListItem(Resources.Import, result.ImportDate));
                resultData.Add(new ListItem(Resources.Card_StoreResult_TotalDays, Convert.ToString(result.NbrWorkingDayStored + result.NbrWorkingDayNotStored)));
                resultData.Add(new ListItem(Resources.Card_StoreResult_NewDays, Convert.ToString(result.NbrWorkingDayStored)));
                resultData.Add(new ListItem(Resources.Card_StoreResult_TotalActivities, Convert.ToString(result.NbrActivityStored + result.NbrActivityNotStored)));
                resultData.Add(new ListItem(Resources.Card_StoreResult_NewActivities, Convert.ToString(result.NbrActivityStored)));
            }
            else
            {
                topInfo = Resources.Card_DataInfo_EntryExist;
            }

            var resultVd = ImportResultViewData.CreateImportResultInfo(topInfo, resultData, null, Visibility.Hidden, Visibility.Hidden, Visibility.Visible, WPFMessageBoxImage.Information);
            var win = new StandardWindow();
            var cardDataView = new CardDataView();
            // The result view model's close request closes the hosting window, which ShowDialog
            // keeps modal until then.
            resultVd.RequestClose += win.Close;
            cardDataView.DataContext = resultVd;
            win.Title = Resources.Extra_CardArchiv;
            win.MainGrid.Children.Clear();
            win.MainGrid.Children.Add(cardDataView);
            var showDialog = win.ShowDialog();
        }

        private void SetRestoreFiles()
        {
            // Takes archive files in the date range that match the card data filter. The count and
            // texts below describe the list after timestamp filtering, not the raw match.
            RestoreFiles = _cardArchiv.GetFilesWithPattern(SelectedStartDate, SelectedEndDate, BaseDirectory.CardDataFileFilter);
            if (RestoreFiles != null && RestoreFiles.Count > 0)
            {
                // The filter takes the array by ref and may replace it, so the list is refilled in
                // place from whatever array comes back.
                string[] copyFiles = RestoreFiles.ToArray();
                DriverCard.FilterFilterPathWithTimeStamp(ref copyFiles);
                RestoreFiles.Clear();
                RestoreFiles.AddRange(copyFiles);
                FoundItems = copyFiles.Length;
                FoundItemsText = string.Format(Resources.RestoreActivities_FoundItems, FoundItems) + Environment.NewLine + Environment.NewLine + Resources.RestoreActivities_RestoreQuest;
                CancelText = Resources.Btn_No;
            }
            else
            {
                FoundItems = 0;
                FoundItemsText = string.Format(Resources.RestoreActivities_FoundItems, 0) + Environment.NewLine + Environment.NewLine + Resources.RestoreActivities_NoFoundItems;
                CancelText = Resources.Btn_Cancel;

            }
        }

        private bool CheckUser(User user)
        {
            // Short-circuits: ProcessUser is not called for a user that is not valid.
            return user.IsValid && UserInfoViewData.ProcessUser(user);
        }

        /// <summary>
        /// Returns an empty SaveResult when the data or its driverInfo is null. Otherwise it saves
        /// through a Card built on the storage path. Exceptions are logged and rethrown to the
        /// completion handler.
        /// </summary>
        private SaveResult StoreData(DriverCardDataType data)
        {
            var result = new SaveResult();
            try
            {
                if (data != null && data.driverInfo != null)
                {
                    var cardArchivePath = RegistryProvider.GetValueFromHKLMSubKeyEntry("SOFTWARE\\Solmenia\\TachiFox\\Driver", "UserStoragePath");
                    // The registry value is joined to "Data\\" directly, so it has to end with a
                    // path separator for the path to be well formed.
                    var appDataPath = cardArchivePath + "Data\\";
                    var card = Card.CreateCard(appDataPath);
                    result = card.SaveCardData(data);
                    logger.Info("Resultat: Einlesung= {0}; Total Tage = {1}; Neue Tage = {2}; Total Tätigkeiten = {3}; Neue Tätigkeiten = {4};", result.ImportDate, (result.NbrWorkingDayStored + result.NbrWorkingDayNotStored), result.NbrWorkingDayStored, (result.NbrActivityStored + result.NbrActivityNotStored), result.NbrActivityStored);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw ex;
            }
            return result;
        }

        private void FileWorker_WorkerCompleted(object sender, BinaryFileWorkerCompletedEventArgs args)
        {
            // A completion with no data does nothing: no store, no FromCard reset and no database
            // compaction.
            if (args == null || args.Data == null) return;
            var dataSets = args.Data;
            var users = new UserCollection();
            try
            {
                // Collects each driverInfo that is a new user or has a new card. Contains keeps
                // duplicates out, so a driver found in several files is checked once.
                foreach (var data in dataSets)
                {
                    if (data.driverInfo.IsNewUser
                        || data.driverInfo.HasNewCard)
                    {
                        if (!users.Contains(data.driverInfo))
                            users.Add(data.driverInfo);
                    }
                }
                var checkUsers = true;
                foreach (var driverDataType in users)
                {
                    // Every user is checked; one failed check keeps anything from being stored.
                    // With no users it stays true.
                    checkUsers = CheckUser(driverDataType) && checkUsers;
                }
                // If any user check failed, nothing is stored, but the FromCard reset and
                // compaction below still run.
                if (checkUsers)
                {
                    foreach (var dataSetType in dataSets)
                    {
                        // Each data set opens its own modal result dialog, so the loop waits for
                        // the user to close each one in turn.
                        ShowImportResult(StoreData(dataSetType));    
                        Thread.Sleep(250);
                    }
                }
                _fromCard.Create();
                _fromCard.Delete();
                _fromCard.Create();
                OleIO.CompactAccessDB();
            }
            finally
            {
                dataSets = null;
                users = null;
            }
        }

        private void ValidateSelectedStartDate()
        {
            // Called from the start setter after the new value is stored, so the end date is moved
            // up to a later start.
            if (SelectedStartDate > SelectedEndDate)
            {
                SelectedEndDate = SelectedStartDate;
            }
        }

        private void ValidateSelectedEndDate()
        {
            // Called from the end setter; an earlier end date pulls the start date back to it.
            if (SelectedEndDate < SelectedStartDate)
            {
                SelectedStartDate = SelectedEndDate;
            }
        }
    }
}
