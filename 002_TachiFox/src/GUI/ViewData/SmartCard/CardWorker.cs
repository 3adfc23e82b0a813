/*
 * Runs the two driver-card jobs, reading a card and saving its data, on BackgroundWorker threads
 * while a small progress window shows their status. RunReadCardWorker and RunStoreCardWorker build
 * that window, bind a ProgressBarViewData to it and start a worker. The DoWork handlers run off
 * the UI thread, report staged percentages with status texts and put their outcome in e.Result.
 * The completion handlers run back on the UI thread that started the worker; they close the
 * progress view data, show errors or results, and raise WorkerCompleted or
 * StoreCardWorkerCompleted. Both jobs build their data path from the HKLM registry value
 * UserStoragePath with "Data\" appended.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using NLog;
using System.ComponentModel;
using System.Windows.Threading;
using System.Globalization;

using WelleRex;
using WelleRex.Models;
using SaveResult = WelleRex.Models.Base.SaveResult;
using WelleRex.Models.SmartCard;

using WPFControls;

using TachiFox.GUI.View;
using TachiFox.GUI.View.UserControls;
using TachiFox.GUI.View.UserControls.Card;
using TachiFox.GUI.ViewData;
using TachiFox.GUI.ViewData.UserControlData.CardVD;
using TachiFox.GUI.ViewData.UserControlData;

namespace TachiFox.GUI.ViewData.SmartCard
{
    /// <summary>
    /// Each instance owns one read worker and one store worker. Starting a job that is already
    /// running shows a message instead of queuing it. Read and store have separate progress bars
    /// and view data, so one of each can run at the same time.
    /// </summary>
    public class CardWorker : BaseViewData
    {
        private static NLog.Logger logger =
             NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// WorkerCompleted is raised only after a read whose user is valid and is accepted by
        /// UserInfoViewData.ProcessUser. It carries the user, the import summary and the raw card
        /// data.
        /// </summary>
        public delegate void WorkerCompletedEventHandler(object sender, WorkerCompletedEventArgs args);
        public event WorkerCompletedEventHandler WorkerCompleted;

        /// <summary>
        /// StoreCardWorkerCompleted is raised after every store run, whether it succeeded or
        /// failed, because it is called from the finally block of the completion handler.
        /// </summary>
        public delegate void StoreCardWorkerCompletedEventHandler(object sender, EventArgs args);
        public event StoreCardWorkerCompletedEventHandler StoreCardWorkerCompleted;

        private BackgroundWorker _readCardWorker;
        private BackgroundWorker _storeCardWorker;

        /// <summary>
        /// The completion handlers set the view-data and bar fields to null, and the Run methods
        /// recreate them when they are null, so every run binds a new view data to a new window.
        /// </summary>
        private ProgressBar _progressBar;
        private ProgressBarViewData _progressBarViewData;

        private ProgressBar _progressBarStore;
        private ProgressBarViewData _progressBarViewDataStore;

        /// <summary>
        /// A new instance always has null workers, so these checks always pass. Each worker is
        /// therefore created and wired exactly once per instance, and its handlers never run twice
        /// for one event.
        /// </summary>
        public CardWorker()
        {
            if (_readCardWorker == null)
            {
                _readCardWorker = new BackgroundWorker();
                // Without WorkerReportsProgress set to true, the ReportProgress calls in DoWork
                // would throw InvalidOperationException.
                _readCardWorker.WorkerReportsProgress = true;
                _readCardWorker.DoWork += new DoWorkEventHandler(ReadCardWorker_DoWork);
                _readCardWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ReadCardWorker_RunWorkerCompleted);
                _readCardWorker.ProgressChanged += new ProgressChangedEventHandler(ReadCardWorker_ProgressChanged);
            }

            if (_storeCardWorker == null)
            {
                _storeCardWorker = new BackgroundWorker();
                _storeCardWorker.WorkerReportsProgress = true;
                _storeCardWorker.DoWork += new DoWorkEventHandler(StoreCardWorker_DoWork);
                _storeCardWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(StoreCardWorker_RunWorkerCompleted);
                _storeCardWorker.ProgressChanged += new ProgressChangedEventHandler(StoreCardWorker_ProgressChanged);
            }

            // Both view data objects are created here as well, so the first run finds them
            // non-null and does not allocate them again.
            _progressBarViewData = new ProgressBarViewData();
            _progressBarViewDataStore = new ProgressBarViewData();
        }

        /// <summary>
        /// Start worker
        /// </summary>
        public void RunReadCardWorker()
        {
            // IsBusy stays true until the completion handler has returned. A second click during a
            // read only produces the "still running" message.
            if (!_readCardWorker.IsBusy)
            {
                StandardWindow _progressWW = new StandardWindow();
                _progressWW.Title = Properties.Resources.Card_Read_ThreadTxt_Title;

                if (_progressBar == null)
                {
                    _progressBar = new ProgressBar();
                }

                if (_progressBarViewData == null)
                {
                    _progressBarViewData = new ProgressBarViewData();
                }

                _progressBarViewData.Width = 230;
                _progressBarViewData.Height = 15;
                _progressBarViewData.ProgressVisibility = System.Windows.Visibility.Visible;
                _progressBarViewData.CurrentProgress = 0;
                // The window is tied to the view data only through RequestClose. The completion
                // handler later calls Close on this view data and then drops it.
                _progressBarViewData.RequestClose += new Action(_progressWW.Close);
                _progressBar.DataContext = _progressBarViewData;
                _progressWW.MainGrid.Children.Clear();
                _progressWW.MainGrid.Children.Add(_progressBar);
                _progressWW.MainGrid.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                _progressWW.Height = 100;
                _progressWW.Width = 250;
                _progressWW.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

                // The worker starts before the window is shown. ProgressChanged and
                // RunWorkerCompleted are delivered on this UI thread, so none of them can run
                // until this method returns. The window is already shown and bound by then. Show
                // is non-modal, so the method returns at once.
                _readCardWorker.RunWorkerAsync();


                _progressWW.Show();
            }
            else
            {
                WPFMessageBox.Show(
                    string.Format(Properties.Resources.Window_Title_Program, Properties.Resources.Card_Title_ReadCardData),
                    Properties.Resources.MsgProcessIsStillRunning,
                    WPFMessageBoxButtons.OK);
            }
        }

        #region Read card
        /// <summary>
        /// Runs on the worker thread. It always returns three entries in the fixed order user,
        /// import, card data, and the completion handler unpacks them by position. An entry is null
        /// when the card data or the matching part of it is missing.
        /// </summary>
        private List<object> ReadCard()
        {
            try
            {
                logger.Trace("Benutzer startet Einlesen der Fahrerkarte");

                //Get user storage path from Registry
                string key = "UserStoragePath";
                string regPath = "SOFTWARE\\Solmenia\\TachiFox\\Driver";
                string rootPath = RegistryProvider.GetValueFromHKLMSubKeyEntry(regPath, key);
                // The "Data\" folder name is appended directly to the registry value, without
                // adding a separator.
                string applDataPath = rootPath + "Data\\";

                //Import driver card data
                WelleRex.Models.SmartCard.Card card = WelleRex.Models.SmartCard.Card.CreateCard(applDataPath);
                DriverCardDataType cardData = card.ReadCard();

                //Build Result
                User user = null;
                Import import = null;

                if (cardData != null)
                {
                    if (cardData.driverInfo != null)
                    {
                        // The "as" cast leaves user null when driverInfo is not a User.
                        // ProcessResult later reads its IsValid.
                        user = cardData.driverInfo as User;
                    }
                }

                if (cardData != null)
                {
                    if (cardData.driverActivity != null)
                    {
                        // The reading date keeps seconds ("HH:mm:ss"), while the first and last
                        // activity events keep only "HH:mm". A read at 14:05:09 gives "<short
                        // date> 14:05:09", and an event at 06:30 gives "<short date> 06:30".
                        string cardReadingDate = cardData.cardReadingDate.ToString(WelleRex.Models.Base.ShortDatePattern) + " " + cardData.cardReadingDate.ToString("HH:mm:ss");
                        string firstEvent = cardData.driverActivity.dtFirstEvent.ToString(WelleRex.Models.Base.ShortDatePattern) + " " + cardData.driverActivity.dtFirstEvent.ToString("HH:mm");
                        string lastEvent = cardData.driverActivity.dtLastEvent.ToString(WelleRex.Models.Base.ShortDatePattern) + " " + cardData.driverActivity.dtLastEvent.ToString("HH:mm");
                        import = Import.CreateImport(cardReadingDate, firstEvent, lastEvent);
                    }
                }

                // The order of these Add calls must match the indexes 0, 1 and 2 read in
                // ReadCardWorker_RunWorkerCompleted.
                List<object> result = new List<object>();
                result.Add(user);
                result.Add(import);
                result.Add(cardData);

                return result;
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                // The bare throw keeps the original exception. BackgroundWorker then hands it to
                // the completion handler as e.Error, whose message is shown to the user.
                throw;
            }
        }

        /// <summary>
        /// A read ends here without raising any event when the user is not valid, or when
        /// ProcessUser returns false.
        /// </summary>
        private void ProcessResult(User user, Import import, DriverCardDataType cardData)
        {
            if (!user.IsValid)
            {
                return;
            }

            //Process user
            if (UserControlData.UserVD.UserInfoViewData.ProcessUser(user))
            {
                OnReadCardWorkerCompleted(user, import, cardData);
            }
        }
        #endregion

        #region Read Card Event Handler
        /// <summary>
        /// The stages report 5, 20, 40, 70, 90 and 100 percent. The Sleep calls hold each stage on
        /// screen for a moment and add 1.5 seconds to every read.
        /// </summary>
        private void ReadCardWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            if (worker != null)
            {
                // A worker thread does not take the UI culture. Setting it here makes the status
                // texts come from the French resources when French is the chosen language.
                if (WelleRex.Settings.Language == (int)WelleRex.Models.Base.Language.FR)
                {
                    Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("fr");
                }

                //Kartenleser bereit ?
                worker.ReportProgress(5, Properties.Resources.Card_Read_ThreadTxt_CheckCardAndReader);
                Thread.Sleep(250);
                // Both checks throw when the reader or the card is not available, which ends
                // DoWork before ReadCard runs. The thrown message reaches the user through
                // e.Error. Their return values are not used here.
                ValidateCardReader();
                ValidateCard();
                worker.ReportProgress(20, Properties.Resources.Card_Read_ThreadTxt_CardAndReaderExist);
                Thread.Sleep(250);

                //Karte einlesen
                worker.ReportProgress(40, Properties.Resources.Card_Read_ThreadTxt_ReadDataStart);
                e.Result = ReadCard();
                worker.ReportProgress(70);
                Thread.Sleep(250);

                worker.ReportProgress(90);
                Thread.Sleep(250);
                worker.ReportProgress(100, Properties.Resources.Card_Read_ThreadTxt_ReadDataFinish);
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Runs on the UI thread. The progress view data is closed first, so its window is gone
        /// before any message box appears.
        /// </summary>
        private void ReadCardWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            List<object> result = null;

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

                // When e.Error is set, reading e.Result would throw a TargetInvocationException.
                // That is why the handler returns before reaching it.
                if (e.Error != null)
                {
                    WPFMessageBox.Show(
                        string.Format(Properties.Resources.Window_Title_Program, Properties.Resources.Card_Title_ReadCardData),
                        e.Error.Message,
                        WPFMessageBoxButtons.OK,
                        WPFMessageBoxImage.Error);
                    return;
                }

                result = e.Result as List<object>;
                // A missing result or a list with fewer than three entries ends the read silently,
                // with no event and no message.
                if (result == null || result.Count < 3)
                {
                    return;
                }

                User user = result[0] as User;
                Import import = result[1] as Import;
                DriverCardDataType data = result[2] as DriverCardDataType;

                //Ergebnis verarbeiten
                ProcessResult(user, import, data);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                WPFMessageBox.Show(
                    string.Format(Properties.Resources.Window_Title_Program, Properties.Resources.Card_Title_ReadCardData),
                    ex.Message,
                    ex.ToString(),
                    WPFMessageBoxButtons.OK,
                    WPFMessageBoxImage.Error);
            }
            finally
            {
                // This repeats the cleanup from the top of the try block. The null checks make it
                // do nothing when that cleanup already ran. The list is cleared so the card data
                // it holds is released.
                if (_progressBarViewData != null)
                {
                    _progressBarViewData.Close();
                    _progressBarViewData = null;
                }

                if (_progressBar != null)
                {
                    _progressBar = null;
                }

                if (result != null)
                {
                    result.Clear();
                    result = null;
                }
            }
        }

        /// <summary>
        /// The args are built even when no one subscribed. Copying the event to a local first means
        /// a handler removed between the null check and the call cannot cause a
        /// NullReferenceException.
        /// </summary>
        private void OnReadCardWorkerCompleted(User user, Import import, DriverCardDataType data)
        {
            WorkerCompletedEventHandler handler = WorkerCompleted;
            WorkerCompletedEventArgs workerCompleteArgs = new WorkerCompletedEventArgs(user, import, data);
            if (handler != null)
            {
                handler(this, workerCompleteArgs);
            }
        }

        /// <summary>
        /// Runs on the UI thread. StatusText changes only when a state object is passed, so
        /// ReportProgress(70) moves the bar but keeps the previous "read data start" text.
        /// </summary>
        private void ReadCardWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (_progressBarViewData != null)
            {
                _progressBarViewData.CurrentProgress = e.ProgressPercentage;
                if (e.UserState != null)
                {
                    _progressBarViewData.StatusText = e.UserState as string;
                }
            }
        }
        #endregion

        #region Card Read Validation
        /// <summary>
        /// Called on the worker thread. An unavailable reader becomes a plain Exception whose text
        /// is the reader's response message. Otherwise the message for the current response is
        /// returned.
        /// </summary>
        public string ValidateCardReader()
        {
            CardReader cardRreader = new CardReader();

            if (!cardRreader.IsCardReaderAvailable)
            {
                string msg = CardReader.GetResponseMessage(cardRreader.CardReaderResponse);
                logger.Warn(msg);
                throw new Exception(msg);
            }

            return CardReader.GetResponseMessage(cardRreader.CardReaderResponse);
        }

        /// <summary>
        /// Creates its own Card for the same path that ReadCard uses, only to check that a card is
        /// present. Like ValidateCardReader, it reports failure by throwing with the card's
        /// response message.
        /// </summary>
        public string ValidateCard()
        {
            //Get user storage path from Registry
            string key = "UserStoragePath";
            string regPath = "SOFTWARE\\Solmenia\\TachiFox\\Driver";
            string rootPath = RegistryProvider.GetValueFromHKLMSubKeyEntry(regPath, key);
            string applDataPath = rootPath + "Data\\";

            //Create instance of card
            WelleRex.Models.SmartCard.Card card = WelleRex.Models.SmartCard.Card.CreateCard(applDataPath);

            if (!card.IsCardAvailable)
            {
                string msg = WelleRex.Models.SmartCard.Card.GetResponseMessage(card.CardResponse);
                logger.Warn(msg);
                throw new Exception(msg);
            }

            return WelleRex.Models.SmartCard.Card.GetResponseMessage(card.CardResponse);
        }
        #endregion

        #region Store Card
        /// <summary>
        /// The card data goes to RunWorkerAsync and reaches StoreCardWorker_DoWork as e.Argument.
        /// Apart from that, the window setup mirrors RunReadCardWorker, using the store-specific
        /// fields.
        /// </summary>
        public void RunStoreCardWorker(DriverCardDataType data)
        {
            if (!_storeCardWorker.IsBusy)
            {
                StandardWindow _progressWW = new StandardWindow();
                _progressWW.Title = Properties.Resources.Card_Save_ThreadTxt_Title;

                if (_progressBarStore == null)
                {
                    _progressBarStore = new ProgressBar();
                }

                if (_progressBarViewDataStore == null)
                {
                    _progressBarViewDataStore = new ProgressBarViewData();
                }

                _progressBarViewDataStore.Width = 230;
                _progressBarViewDataStore.Height = 15;
                _progressBarViewDataStore.ProgressVisibility = System.Windows.Visibility.Visible;
                _progressBarViewDataStore.CurrentProgress = 0;
                _progressBarViewDataStore.RequestClose += new Action(_progressWW.Close);
                _progressBarStore.DataContext = _progressBarViewDataStore;
                _progressWW.MainGrid.Children.Clear();
                _progressWW.MainGrid.Children.Add(_progressBarStore);
                _progressWW.MainGrid.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                _progressWW.Height = 100;
                _progressWW.Width = 250;
                _progressWW.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

                _storeCardWorker.RunWorkerAsync(data);

                _progressWW.Show();
            }
            else
            {
                WPFMessageBox.Show(
                    string.Format(Properties.Resources.Window_Title_Program, Properties.Resources.Card_Title_ReadCardData),
                    Properties.Resources.MsgProcessIsStillRunning,
                    WPFMessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// When the data or its driverInfo is null, the SaveResult created first is returned
        /// without anything being saved.
        /// </summary>
        private SaveResult StoreData(DriverCardDataType data)
        {
            SaveResult result = new SaveResult();
            try
            {
                if (data != null && data.driverInfo != null)
                {
                    //Get user storage path from Registry
                    string key = "UserStoragePath";
                    string regPath = "SOFTWARE\\Solmenia\\TachiFox\\Driver";
                    string rootPath = RegistryProvider.GetValueFromHKLMSubKeyEntry(regPath, key);
                    string applDataPath = rootPath + "Data\\";

                    //Import driver card data
                    WelleRex.Models.SmartCard.Card card = WelleRex.Models.SmartCard.Card.CreateCard(applDataPath);

                    result = card.SaveCardData(data);

                    // The totals add stored and not-stored counts. With 10 days stored and 25 not
                    // stored, the log shows 35 total days and 10 new ones; activities are counted
                    // the same way.
                    logger.Info("Resultat: Einlesung= {0}; Total Tage = {1}; Neue Tage = {2}; Total Tätigkeiten = {3}; Neue Tätigkeiten = {4};",
                        result.ImportDate,
                        result.NbrWorkingDayStored + result.NbrWorkingDayNotStored,
                        result.NbrWorkingDayStored,
                        result.NbrActivityStored + result.NbrActivityNotStored,
                        result.NbrActivityStored);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw ex;
            }

            return result;
        }

        /// <summary>
        /// The database is checked before anything is saved. The stages report 5, 20, 30, 40, 50,
        /// 60, 70, 80 and 100 percent, and the Sleep calls add 3.25 seconds. The UI culture is set
        /// for French exactly as in the read worker.
        /// </summary>
        private void StoreCardWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            if (worker != null)
            {
                if (WelleRex.Settings.Language == (int)WelleRex.Models.Base.Language.FR)
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr");
                }

                //Initialisierung
                worker.ReportProgress(5, Properties.Resources.Card_Save_ThreadTxt_Init);
                Thread.Sleep(500);

                //Datenbank bereit ?
                worker.ReportProgress(20, Properties.Resources.Card_Save_ThreadTxt_CheckDB);
                OleDatabase db = BaseModelData.Database;
                if (!db.IsValid)
                {
                    // An invalid database stops the job at 20 percent. Its ErrorMessage, read
                    // through the cast to WelleRex.Models.Base, is shown by the completion
                    // handler.
                    throw new Exception(((WelleRex.Models.Base)db).ErrorMessage);
                }
                Thread.Sleep(250);
                worker.ReportProgress(30);
                Thread.Sleep(250);
                worker.ReportProgress(40, Properties.Resources.Card_Save_ThreadTxt_DBExist);
                Thread.Sleep(250);
                worker.ReportProgress(50);
                Thread.Sleep(250);

                //Daten speichern
                worker.ReportProgress(60, Properties.Resources.Card_Save_ThreadTxt_SaveDataStart);
                Thread.Sleep(500);
                // An argument that is not a DriverCardDataType arrives as null here. StoreData
                // then returns an empty SaveResult.
                e.Result = StoreData(e.Argument as DriverCardDataType);
                worker.ReportProgress(70);
                Thread.Sleep(250);
                worker.ReportProgress(80);
                Thread.Sleep(500);

                //Fertig
                worker.ReportProgress(100, Properties.Resources.Card_Save_ThreadTxt_SaveDataFinish);
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Runs on the UI thread. The result dialog shown from here is modal, so the
        /// StoreCardWorkerCompleted event raised in finally reaches subscribers only after the user
        /// has closed that dialog.
        /// </summary>
        private void StoreCardWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SaveResult result = new SaveResult();
            try
            {
                if (_progressBarViewDataStore != null)
                {
                    _progressBarViewDataStore.Close();
                    _progressBarViewDataStore = null;
                }

                if (_progressBarStore != null)
                {
                    _progressBarStore = null;
                }

                if (e.Error != null)
                {
                    WPFMessageBox.Show(
                        string.Format(Properties.Resources.Window_Title_Program, Properties.Resources.Card_Title_SaveCardData),
                        e.Error.Message,
                        WPFMessageBoxButtons.OK,
                        WPFMessageBoxImage.Error);
                }
                else
                {
                    // The result is read only when there was no error; on the error path, reading
                    // e.Result would throw.
                    result = (SaveResult)e.Result;
                    ShowImportResult(result);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                WPFMessageBox.Show(
                    string.Format(Properties.Resources.Window_Title_Program, Properties.Resources.Card_Title_ReadCardData),
                    ex.Message,
                    ex.ToString(),
                    WPFMessageBoxButtons.OK,
                    WPFMessageBoxImage.Error);
            }
            finally
            {
                // The null checks make this second cleanup do nothing when the try block already
                // cleared the fields. The completion event that follows is raised on every path,
                // including errors.
                if (_progressBarViewDataStore != null)
                {
                    _progressBarViewDataStore.Close();
                    _progressBarViewDataStore = null;
                }

                if (_progressBarStore != null)
                {
                    _progressBarStore = null;
                }

                //Send event that worker is completed
                OnStoreCardWorkerCompleted();
            }
        }

        /// <summary>
        /// Same rule as the read progress handler: a report without a state object keeps the
        /// previous status text.
        /// </summary>
        private void StoreCardWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (_progressBarViewDataStore != null)
            {
                _progressBarViewDataStore.CurrentProgress = e.ProgressPercentage;
                if (e.UserState != null)
                {
                    _progressBarViewDataStore.StatusText = e.UserState as string;
                }
            }
        }

        private void OnStoreCardWorkerCompleted()
        {
            StoreCardWorkerCompletedEventHandler handler = StoreCardWorkerCompleted;
            if ( handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Ergebnisanzeige

        /// <summary>
        /// Builds the import summary and shows it in a modal window. If the entry already exists,
        /// only that notice is shown, with an empty list.
        /// </summary>
        private void ShowImportResult(SaveResult result)
        {
            //Generiere View Data
            List<ListItem> infos = new List<ListItem>();

            //Message for TOP Info
            string topInfo = Properties.Resources.Card_StoreResult_TopInfo;

            if (!result.IsEntryExist)
            {
                //Aktuelle Einlesung
                infos.Add(new ListItem(Properties.Resources.Import, result.ImportDate));

                //Tage total in DB
                infos.Add(new ListItem(Properties.Resources.Card_StoreResult_TotalDays, Convert.ToString(result.NbrWorkingDayStored + result.NbrWorkingDayNotStored)));

                //Neu einzulesende Tage
                infos.Add(new ListItem(Properties.Resources.Card_StoreResult_NewDays, Convert.ToString(result.NbrWorkingDayStored)));

                //Tätigkeiten total in DB
                infos.Add(new ListItem(Properties.Resources.Card_StoreResult_TotalActivities, Convert.ToString(result.NbrActivityStored + result.NbrActivityNotStored)));

                //Neu einzulesende Tätigkeiten
                infos.Add(new ListItem(Properties.Resources.Card_StoreResult_NewActivities, Convert.ToString(result.NbrActivityStored)));
            }
            else
            {
                // The list stays empty in this case, so the dialog shows the "entry exists" text
                // alone.
                topInfo = Properties.Resources.Card_DataInfo_EntryExist;
            }

            //Generate ViewData
            ImportResultViewData importResultDlg = ImportResultViewData.CreateImportResultInfo(
                topInfo,
                infos,
                null,
                System.Windows.Visibility.Hidden,
                System.Windows.Visibility.Hidden,
                System.Windows.Visibility.Visible,
                WPFMessageBoxImage.Information);

            //Create standard window with a driver view
            StandardWindow sw = new StandardWindow();
            // CardDataView is the view that displays the ImportResultViewData. Its RequestClose is
            // hooked to the host window's Close.
            CardDataView driverView = new CardDataView();
            //Hook up events
            importResultDlg.RequestClose += new Action(sw.Close);
            driverView.DataContext = importResultDlg;
            sw.Title = Properties.Resources.Card_Title_ReadCardData;
            sw.MainGrid.Children.Clear();
            sw.MainGrid.Children.Add(driverView);
            // ShowDialog blocks this UI-thread handler until the window is closed.
            bool? retVal = sw.ShowDialog();
        }
        #endregion
    }
}
