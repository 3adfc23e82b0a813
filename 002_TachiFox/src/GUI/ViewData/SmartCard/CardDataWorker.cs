/*
 * Deletes a user's old data in the background: first the database records up to a given date, then
 * the matching files in a set of directories, while a progress window is shown.
 * RunDeleteOldDataAsync first counts the matching files and starts the worker only if at least one
 * exists. It passes the date, directories, filter and user ID in a dictionary that
 * CardDataWorker_DoWork unpacks and validates. Progress reports and completion run on the UI
 * thread and drive the shared ProgressBarViewData. The completion handler closes that view data
 * and sets it to null, and ShowThreadInfo recreates it for the next run.
 */
namespace TachiFox.GUI.ViewData.SmartCard
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using Commons;
    using GUI.View;
    using GUI.View.UserControls;
    using GUI.ViewData.UserControlData;
    using NLog;
    using Properties;
    using WelleRex.Models;
    using WelleRex.Models.Directory;
    using WPFControls;

    public class CardDataWorker : BaseViewData
    {   
        #region members

        // Instance of NLog
        private static Logger logger = LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// Single worker per instance; IsBusy blocks overlapping deletions.
        /// </summary>
        private readonly BackgroundWorker _cardDataWorker;

        private ProgressBar _progressBar;
        private ProgressBarViewData _progressBarViewData;

        #endregion

        #region construction / destruction

        /// <summary>
        /// As the readonly field is unassigned during construction, the handlers are attached
        /// exactly once.
        /// </summary>
        public CardDataWorker()
        {
            if (_cardDataWorker == null)
            {
                _cardDataWorker = new BackgroundWorker { WorkerReportsProgress = true};
                _cardDataWorker.RunWorkerCompleted += CardDataWorker_RunWorkerCompleted;
                _cardDataWorker.ProgressChanged += CardDataWorker_ProgressChanged;
                _cardDataWorker.DoWork += CardDataWorker_DoWork;
            }

            _progressBarViewData = new ProgressBarViewData();
        }

        #endregion

        #region methods
        
        /// <summary>
        /// Titel der Meldungen und des Fortschrittsfensters
        /// </summary>
        public string WindowTitle { get; set; }

        /// <summary>
        /// Startet das Löschen alter Daten (Datenbankeinträge und Dateien) asynchron
        /// </summary>        
        public void RunDeleteOldDataAsync(int userID, DateTime deleteDate, List<BaseDirectory> directories, string fileFilter)
        {
            if (_cardDataWorker.IsBusy)
            {
                WPFMessageBox.Show(WindowTitle,
                                   Resources.MsgProcessIsStillRunning,
                                   WPFMessageBoxButtons.Ok,
                                   WPFMessageBoxImage.Information);
                return;
            }

            int count = 0;
            var directoriesWithFiles = new List<BaseDirectory>();

            // Pre-scan: only directories with at least one matching file are handed to the worker.
            // The files are listed again in DoWork, so this count only decides whether to start.
            foreach (BaseDirectory directory in directories)
            {
                List<FileInfo> fileInfos = directory.GetFileInfosWithPattern(deleteDate, fileFilter);
                if (fileInfos == null || fileInfos.Count <= 0) continue;
                
                count += fileInfos.Count;
                directoriesWithFiles.Add(directory);
            }

            // With nothing to delete, no worker is started and no database record is removed.
            if (count == 0)
            {
                // es sind keine Dateien vorhanden
                WPFMessageBox.Show(WindowTitle,
                                   Resources.DeleteOldData_NoFiles,
                                   WPFMessageBoxButtons.Ok,
                                   WPFMessageBoxImage.Information);
            }
            else
            {
                // These keys must match the ones read in CardDataWorker_DoWork and checked in
                // GetValidationError.
                var prms = new Dictionary<string, object>();
                prms.Add("Date", deleteDate);
                prms.Add("Dirs", directoriesWithFiles);
                prms.Add("Filter", fileFilter);
                prms.Add("UserID", userID);

                // The worker is started before the window is shown; progress events queue on the
                // UI thread until this call returns.
                _cardDataWorker.RunWorkerAsync(prms);
                ShowThreadInfo(WindowTitle);
            }
        }
        
        /// <summary>
        /// Diese Methode wird aufgerufen, wenn der Prozess gestartet wird. 
        /// </summary>
        /// <param name="sender">BackgroundWorker</param>
        /// <param name="e">DoWorkEventArgs</param>
        private void CardDataWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var bw = sender as BackgroundWorker;
            if (bw == null) return;

            if (WelleRex.Settings.Language == (int)WelleRex.Models.Base.Language.FR)
            {
                // All threads need to set the UI language
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr");
            }

            // Anything other than the dictionary built by RunDeleteOldDataAsync makes the run
            // fail, and the message appears through e.Error.
            var prms = e.Argument as Dictionary<string, object>;
            if (prms == null)
            {
                throw new Exception("Der Vorgang kann nicht ausgeführt werden, da der Übergabeparameter null ist");
            }

            bw.ReportProgress(5, Resources.DeleteOldData_Text_DeleteInit);
            Thread.Sleep(500);
                        
            // Überprüfen der übergebenen Werte
            string validationErrMsg = GetValidationError(prms);
            if (!string.IsNullOrEmpty(validationErrMsg))
            {
                throw new Exception(validationErrMsg);
            }

            var directories = prms["Dirs"] as List<BaseDirectory>;
            var fileFilter = prms["Filter"] as string;
            var deleteDate = Convert.ToDateTime(prms["Date"]);
            // The user ID is narrowed to Int16; a value outside that range throws
            // OverflowException, which ends the run before anything is deleted.
            var userId = Convert.ToInt16(prms["UserID"]);

            // lösche die Datenbankeinträge
            bw.ReportProgress(15, Resources.DeleteOldData_DbRecs);
            Thread.Sleep(500);

            int dbCount = 0;
            // The four DeleteRecs calls use the same user and date, and their returned counts are
            // summed for the status text.
            dbCount = Activity.DeleteRecs(userId, deleteDate);
            dbCount += WorkingDay.DeleteRecs(userId, deleteDate);
            dbCount += Vehicle.DeleteRecs(userId, deleteDate);
            dbCount += Import.DeleteRecs(userId, deleteDate);

            bw.ReportProgress(30, string.Format(Resources.DeleteOldData_DbRecs_DeletedRecs, dbCount));
            Thread.Sleep(1000);

            // anschließend lösche auch die Dateistrukturen
            int allFilesCount = 0;
            int allFilesDeleted = 0;
            foreach (var directory in directories)
            {
                // An invalid directory aborts the run at this point, after the database records
                // are already deleted and after earlier directories have been processed.
                if (!directory.IsValid)
                {
                    throw new Exception(directory.ErrorMessage);
                }

                // The files are listed again with the same date and filter, so the counts can
                // differ from the pre-scan if files changed in between.
                List<FileInfo> fileInfos = directory.GetFileInfosWithPattern(deleteDate, fileFilter);
                if (fileInfos == null) continue;

                int count = fileInfos.Count();
                if (count <= 0) continue;

                allFilesCount += count;

                // Each directory with files resets the bar to 35 with its file count.
                bw.ReportProgress(35, string.Format(Resources.DeleteOldData_Text_CountFiles, count));
                
                var fileCount = 0;
                foreach (FileInfo fileInfo in fileInfos)
                {
                    directory.DeleteOldFile(fileInfo.FullName);
                        
                    fileCount++;
                    allFilesDeleted++;

                    // Progress is computed per directory: with 3 files it reports 30, 60 and 90,
                    // and with 7 files the first report is 90/7=12 because of integer division.
                    // Multiplying before dividing keeps the early values above zero. The next
                    // directory starts again from 35.
                    bw.ReportProgress(90 * fileCount / count, string.Format(Resources.DeleteOldData_Text_DeleteFiles, fileCount, count));                        

                    Thread.Sleep(75);
                }
            }
            
            // The final status reports files deleted against files found over all directories.
            bw.ReportProgress(100, string.Format(Resources.DeleteOldData_Text_DeletedFiles, allFilesDeleted, allFilesCount));
            Thread.Sleep(1000);
        }

        /// <summary>
        /// Wenn der Prozess beendet wird (egal ob Fehler aufgetreten sind oder nicht),
        /// dann wird diese Methode aufgerufen, um das Ergebnis anzuzeigen
        /// </summary>
        /// <param name="sender">BackgroundWorker</param>
        /// <param name="e">RunWorkerCompletedEventArgs</param>
        private void CardDataWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (_progressBarViewData != null)
                {
                    _progressBarViewData.Close();
                    _progressBarViewData = null;
                }

                if (_progressBar != null)
                {
                    _progressBar = null;
                }

                // Exceptions from DoWork, including the validation ones, are shown here; the
                // finally block still runs after this return.
                if (e.Error != null)
                {
                    WPFMessageBox.Show(WindowTitle,
                                       e.Error.Message,
                                       WPFMessageBoxButtons.Ok,
                                       WPFMessageBoxImage.Error);
                    return;
                }

                // Zeigt das Ergebnis an, falls vorhanden
                if (e.Result != null)
                {
                    WPFMessageBox.Show(WindowTitle,
                                       e.Result as string,
                                       WPFMessageBoxButtons.Ok,
                                       WPFMessageBoxImage.Information);
                }
            }
            catch (Exception exception)
            {
                logger.Error(exception);
                WPFMessageBox.Show(WindowTitle,
                                    exception.Message,
                                    exception.ToString(),
                                    WPFMessageBoxButtons.Ok,
                                    WPFMessageBoxImage.Error);
            }
            finally
            {
                // This repeats the cleanup in case the try block threw before doing it.
                if (_progressBarViewData != null)
                {
                    _progressBarViewData.Close();
                    _progressBarViewData = null;
                }

                if (_progressBar != null)
                {
                    _progressBar = null;
                }
            }
        }

        /// <summary>
        /// Diese Methode wird vom Background Worker aufgerufen, um die View zu updaten
        /// </summary>
        /// <param name="sender">BackgroundWorker</param>
        /// <param name="e">ProgressChangedEventArgs</param>
        private void CardDataWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Reports that arrive after completion has nulled the view data are ignored.
            if (_progressBarViewData != null)
            {
                _progressBarViewData.CurrentProgress = e.ProgressPercentage;
                if (e.UserState != null)
                {
                    _progressBarViewData.StatusText = e.UserState as string;
                }
            }
        }

        /// <summary>
        /// Each recognised key overwrites msg, so the returned message is that of the last key
        /// checked; all other keys are ignored. A null dictionary yields an empty string, which
        /// counts as no error.
        /// </summary>
        private string GetValidationError(Dictionary<string, object> args)
        {
            string msg = string.Empty;

            if (args == null) return msg;

            foreach (var param in args)
            {
                switch (param.Key)
                {
                    case "Date":
                        {
                            msg = ValidateDateTime(Convert.ToDateTime(param.Value));
                            break;
                        }

                    case "Filter":
                        {
                            msg = ValidateFilter(param.Value as string);
                            break;
                        }
                }
            }

            // Ergebnis wird durchgereicht
            return msg;
        }

        /// <summary>
        /// Returns null when the filter is present, and a German error text when
        /// Base.IsStringMissing reports it as missing.
        /// </summary>
        private static string ValidateFilter(string filter)
        {
            return Base.IsStringMissing(filter) ? "Es wurde kein Filter übergeben" : null;
        }

        private static string ValidateDateTime(DateTime date)
        {
            return null;
        }

        /// <summary>
        /// Builds and shows the progress window; it does not block, and it is closed through
        /// RequestClose on the view data.
        /// </summary>
        private void ShowThreadInfo(string windowTitel)
        {
            if (windowTitel == null) windowTitel = string.Empty;

            var swFileOperation = new StandardWindow();
            swFileOperation.Title = windowTitel;

            if (_progressBar == null)
            {
                _progressBar = new ProgressBar();
            }

            // The completion handler nulls this field, so each run after the first needs a fresh
            // instance here.
            if (_progressBarViewData == null)
            {
                _progressBarViewData = new ProgressBarViewData();
            }

            _progressBarViewData.Width = 230;
            _progressBarViewData.Height = 15;
            _progressBarViewData.ProgressVisibility = Visibility.Visible;
            _progressBarViewData.CurrentProgress = 0;
            // Attaches this window's Close to the current view data, so raising RequestClose
            // closes the window created by this call.
            _progressBarViewData.RequestClose += swFileOperation.Close;

            _progressBar.DataContext = _progressBarViewData;

            swFileOperation.MainGrid.Children.Clear();
            swFileOperation.MainGrid.Children.Add(_progressBar);
            swFileOperation.MainGrid.VerticalAlignment = VerticalAlignment.Center;
            swFileOperation.Height = 100;
            swFileOperation.Width = 250;
            swFileOperation.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            swFileOperation.Show();
        }

        #endregion
    }

    /// <summary>
    /// Bundles a user, an import record and driver card data; all three are set once in the
    /// constructor and are read-only afterwards.
    /// </summary>
    public class WorkerCompletedEventArgs : EventArgs
    {
        public User User { get; private set; }
        public Import Import { get; private set; }
        public WelleRex.Models.SmartCard.DriverCardDataType Data { get; private set; }

        public WorkerCompletedEventArgs(User user, Import import, WelleRex.Models.SmartCard.DriverCardDataType data)
        {
            User = user;
			Import = import;
            Data = data;
        }
    }
}
