/*
 * Reads driver card binary files on a BackgroundWorker while a small progress window is shown,
 * then hands the parsed results to subscribers of WorkerCompleted. RunWorker starts the worker and
 * opens the window. FileWorker_DoWork parses each file in turn into a DriverCardDataType and
 * reports progress. The progress and completion handlers then update and close the shared
 * ProgressBarViewData on the UI thread. That view data and the progress bar are created on demand
 * for each run and set to null when a run completes, so the worker instance can be run again.
 */
namespace TachiFox.GUI.ViewData.SmartCard
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using Commons;
    using GUI.View;
    using GUI.View.UserControls;
    using GUI.ViewData.UserControlData;
    using NLog;
    using Properties;
    using WelleRex.Models.SmartCard;
    using WPFControls;

    /// <summary>
    /// Wird benötigt um BinaryFiles einzulesen
    /// </summary>
    public class BinaryFileWorker
    {
        #region events

        /// <summary>
        /// Signature of WorkerCompleted; the args carry the list of parsed card data.
        /// </summary>
        public delegate void FileWorkerCompletedEventHandler(object sender, BinaryFileWorkerCompletedEventArgs args);

        /// <summary>
        /// EventHandler welcher benötigt wird, um zu informieren, wenn der Prozess abgeschlossen wurde
        /// </summary>
        public event FileWorkerCompletedEventHandler WorkerCompleted;

        #endregion

        #region members

        // Instance of NLog
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Progress control placed in the progress window; it is recreated on the next run after
        /// completion clears it.
        /// </summary>
        private ProgressBar _progressBar;
        /// <summary>
        /// Binding source for the progress window; it is shared by RunWorker, the progress handler
        /// and the completion handler, and is null between runs.
        /// </summary>
        private ProgressBarViewData _progressBarViewData;
        /// <summary>
        /// Single worker for this instance, so only one read can run at a time.
        /// </summary>
        private readonly BackgroundWorker _fileWorker;

        #endregion

        #region construction / destruction 

        public BinaryFileWorker()
        {
            // The readonly field is still unassigned while the constructor runs, so this branch
            // always executes and wires the three handlers exactly once.
            if (_fileWorker == null)
            {
                _fileWorker = new BackgroundWorker { WorkerReportsProgress = true };
                _fileWorker.DoWork += FileWorker_DoWork;
                _fileWorker.RunWorkerCompleted += FileWorker_RunWorkerCompleted;
                _fileWorker.ProgressChanged += FileWorker_ProgressChanged;
            }

            _progressBarViewData = new ProgressBarViewData();
        }

        #endregion

        #region methods
        
        /// <summary>
        /// Führt den Hintergrundprozess asynchron aus
        /// </summary>
        /// <param name="files">Dateiliste (Dateipfade) welche eingelesen werden müssen</param>
        public void RunWorker(List<string> files)
        {
            // A second call during a run only shows a notice; it neither queues nor restarts the
            // work.
            if (_fileWorker.IsBusy)
            {
                WPFMessageBox.Show(string.Format(Resources.Window_Title_Program, Resources.Extra_CardArchiv),
                                            Resources.MsgProcessIsStillRunning,
                                            WPFMessageBoxButtons.Ok,
                                            WPFMessageBoxImage.Information);
                return;
            }

            var swFileOperation = new StandardWindow();
            swFileOperation.Title = Resources.Extra_CardArchiv;

            if (_progressBar == null)
            {
                _progressBar = new ProgressBar();
            }

            // The completion handler nulls this field, so a repeated run needs a fresh instance
            // here.
            if (_progressBarViewData == null)
            {
                _progressBarViewData = new ProgressBarViewData();
            }

            _progressBarViewData.Width = 230;
            _progressBarViewData.Height = 15;
            _progressBarViewData.ProgressVisibility = Visibility.Visible;
            _progressBarViewData.CurrentProgress = 0;
            // The window's Close is attached to RequestClose, so raising that event on this view
            // data closes the window created by this call.
            _progressBarViewData.RequestClose += swFileOperation.Close;

            _progressBar.DataContext = _progressBarViewData;

            swFileOperation.MainGrid.Children.Clear();
            swFileOperation.MainGrid.Children.Add(_progressBar);
            swFileOperation.MainGrid.VerticalAlignment = VerticalAlignment.Center;
            swFileOperation.Height = 100;
            swFileOperation.Width = 250;
            swFileOperation.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // The worker is started before the window is shown; progress events go to the UI
            // thread, so they are handled only after this method returns.
            _fileWorker.RunWorkerAsync(files);

            swFileOperation.Show();
        }

        /// <summary>
        /// Diese Methode wird aufgerufen, wenn der Prozess gestartet wird.
        /// Ihre Aufgabe ist es, alle Daten aus der Datei heraus zu holen, und einzulesen
        /// </summary>
        /// <param name="sender">BackgroundWorker</param>
        /// <param name="e">DoWorkEventArgs</param>
        private void FileWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var bw = sender as BackgroundWorker;
            if (bw == null) return;

            // Resource strings formatted on this thread for the progress messages follow the
            // thread's UI culture, so it has to be set here as well as on the UI thread.
            if (WelleRex.Settings.Language == (int)WelleRex.Models.Base.Language.FR)
            {
                // All threads need to set the UI language
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr");
            }

            // RestoreBinaryFiles takes an array, so this one-slot array is reused to pass one file
            // per call.
            string[] fileAll = new string[1];

            // The worker argument must be the list passed to RunWorker; an exception thrown here
            // reaches the completion handler as e.Error.
            List<string> files = e.Argument as List<string>;
            if (files == null)
            {
                throw new ArgumentNullException("List<System.IO.FileInfo> is null");
            }

            // One DriverCard instance is reused for every file.
            var dc = new DriverCard(string.Empty, false) { };

            var cardDatas = new List<DriverCardDataType>();
            var list = new List<object>();

            var allFilesCount = files.Count;
            var progress = 0;
            for (int i=0; i<allFilesCount; i++)
            {
                fileAll[0] = files[i];                
                // Each call returns a fresh list of parsed objects for the current file, replacing
                // the previous one.
                list = dc.RestoreBinaryFiles(fileAll, false);

                //lege eine sleep Zeit ein, damit global dc.Initialization erstellt werden kann
                Thread.Sleep(100);

                // Files that yield a null or empty list are skipped, so they add nothing to the
                // result, but they still advance the progress.
                if (list != null && list.Count > 0)
                {
                    // For each type, the first list entry of exactly that type is taken, so
                    // subclasses are not matched. If the list has no DateTime, unboxing the null
                    // makes the cast throw, and the run ends with that error.
                    using (var data = new DriverCardDataType
                    {
                        // dabei fallen ja nur eine Schicht an       
                        driverActivity = (DriverActivityType)list.FirstOrDefault(p => p != null && p.GetType() == typeof(DriverActivityType)),
                        
                        driverInfo  = (WelleRex.Models.User)list.FirstOrDefault(p => p != null && p.GetType() == typeof(WelleRex.Models.User)),

                        vehiclesUsed  = (WelleRex.Models.VehiclesUsed)list.FirstOrDefault(p => p != null && p.GetType() == typeof(WelleRex.Models.VehiclesUsed)),

                        cardReadingDate = (DateTime)list.FirstOrDefault(p => p is DateTime)
                    })
                    {
                        // The temporary object is disposed when the using block ends, so a clone
                        // is stored instead.
                        cardDatas.Add(data.Clone() as DriverCardDataType);

                        // clean up
                        list.Clear(); list = null;
                    }
                }

                // Example with 4 files: i=0 gives 98-4*98/4=0, i=1 gives 98-73=25, i=3 gives
                // 98-24=74. The reports therefore rise towards 98 without reaching it, and the
                // final step below reports 99.
                progress = 98 - ((allFilesCount - i) * 98 / allFilesCount);
                // The message shows i, the zero-based index of the file just processed, against
                // the total.
                bw.ReportProgress(progress, string.Format(Resources.RestoreActivities_NbrOfInterpretedFiles, i, allFilesCount));
            }
            
            Thread.Sleep(150);
            // The final report shows all files as interpreted, with short pauses before and after
            // it.
            bw.ReportProgress(99, string.Format(Resources.RestoreActivities_NbrOfInterpretedFiles, allFilesCount, allFilesCount));
            Thread.Sleep(150);

            // The result may be an empty list if no file yielded data; it is still passed on to
            // subscribers.
            e.Result = cardDatas;            
        }
        
        /// <summary>
        /// Wenn der Prozess beendet wird (egal ob Fehler aufgetreten sind oder nicht),
        /// dann wird diese Methode aufgerufen, welche das Ergebnis in das ParseResults Fenster 
        /// anzeigt
        /// </summary>
        /// <param name="sender">BackgroundWorker</param>
        /// <param name="e">RunWorkerCompletedEventArgs</param>
        private void FileWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Declared outside the try block so the finally block can clear it.
            List<DriverCardDataType> cardDatas = null;
            try
            {
                // The progress view data is closed and released before any message is shown.
                if (_progressBarViewData != null)
                {
                    _progressBarViewData.Close();
                    _progressBarViewData = null;
                }

                if (_progressBar != null)
                {
                    _progressBar = null;
                }

                // Exceptions thrown in DoWork arrive here; the finally block still runs after this
                // return.
                if (e.Error != null)
                {
                    WPFMessageBox.Show(string.Format(Resources.Window_Title_Program, Resources.Extra_CardArchiv),
                                        e.Error.Message,
                                        WPFMessageBoxButtons.Ok,
                                        WPFMessageBoxImage.Error);
                    return;
                }

                // Speichert das Ergebnis
                cardDatas = e.Result as List<DriverCardDataType>;

                // A null result raises no event.
                if (cardDatas == null) return;
                

                // Warum auch immer - Übergebe die Ergebnisse an den EventHandler
                OnFileWorkerCompleted(cardDatas);
            }
            catch (Exception exception)
            {
                logger.Error(exception);
                WPFMessageBox.Show(string.Format(Resources.Window_Title_Program, Resources.Extra_CardArchiv),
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

                // The list passed in the event args is cleared here, after all handlers have
                // returned.
                if (cardDatas != null)
                {
                    cardDatas.Clear();
                    cardDatas = null;
                }
            }
        }

        /// <summary>
        /// Diese Methode wird vom Background Worker aufgerufen, um die View zu updaten
        /// </summary>
        /// <param name="sender">BackgroundWorker</param>
        /// <param name="e">ProgressChangedEventArgs</param>
        private void FileWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Reports that arrive after completion has nulled the view data are ignored.
            if (_progressBarViewData == null) return;
            _progressBarViewData.CurrentProgress = e.ProgressPercentage;
            if (e.UserState != null)
            {
                // A UserState that is not a string sets the status text to null.
                _progressBarViewData.StatusText = e.UserState as string;
            }
        }

        /// <summary>
        /// Prüft ob noch Referenzen vorhanden wurden und ruft dann den Eventhandler auf
        /// </summary>
        /// <param name="data"></param>
        private void OnFileWorkerCompleted(List<DriverCardDataType> data)
        {
            // Copying the delegate into a local keeps the null check and the call working on the
            // same set of handlers.
            var handler = WorkerCompleted;
            var arg = new BinaryFileWorkerCompletedEventArgs(data);
            if (handler != null)
            {
                handler(this, arg);
            }
        }

        #endregion
    }

    /// <summary>
    /// Carries the parsed card data list to WorkerCompleted subscribers; the list is emptied after
    /// the handlers return.
    /// </summary>
    public class BinaryFileWorkerCompletedEventArgs : EventArgs
    {
        public List<DriverCardDataType> Data { get; private set; }

        public BinaryFileWorkerCompletedEventArgs(List<DriverCardDataType> data)
        {
            this.Data = data;
        }
    }
}
