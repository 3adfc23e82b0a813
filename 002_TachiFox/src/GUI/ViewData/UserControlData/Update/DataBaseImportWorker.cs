/*
 * Imports a previously read list of model objects into the database on a BackgroundWorker while a
 * modal window shows a progress bar. RunWorker, on the UI thread, builds the window, calls
 * ImportUser on the builder and stops if that returns null, then starts DbTableImportWorker_DoWork
 * and blocks in ShowDialog. DoWork saves installations, then for each import in ImportID order its
 * working days, activities and vehicles, reporting percent and status text through ProgressChanged
 * into the shared ProgressBarViewData, and finally compacts the Access database.
 * RunWorkerCompleted closes and releases the progress view data and shows either the error or a
 * summary of the stored counts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using NLog;
using WelleRex.Models;
using static WelleRex.Models.Base;
using WelleRex.Models.Program;
using WelleRex.Models.SQL;
using TachiFox.Builders.Update;
using TachiFox.Commons;
using Settings = WelleRex.Settings;
using TachiFox.GUI.View;
using TachiFox.GUI.View.UserControls;
using TachiFox.GUI.View.UserControls.Card;
using TachiFox.GUI.ViewData.UserControlData.CardVD;
using WPFControls;

namespace TachiFox.GUI.ViewData.UserControlData.Update {
  /// <summary>
  /// Funktionen zum Thread zum Einlesen der Datenbanktabellen
  /// mit benutzerdefinierte Oberfläche
  /// </summary>
  public class DataBaseImportWorker {

    private static Logger logger = LogManager.GetCurrentClassLogger();

    // Held as object: the worker's type then loads without WPF's ProgressBar type, which only the
    // progress window needs.
    private object _progressBar;
    /// <summary>
    /// Shared by RunWorker, which sets it up, ProgressChanged, which writes progress into it, and
    /// RunWorkerCompleted, which closes and clears it; all three run on the UI thread.
    /// </summary>
    private ProgressBarViewData _progressBarViewData;
    private BackgroundWorker _dbTableImportWorker;
    private ImportDatabaseBuilder _importDbBuilder;
    private string _dialogTitle = string.Empty;
    #region KonstruktorMethods
    public DataBaseImportWorker (string dialogTitle, ImportDatabaseBuilder importDbBuilder) {
      if (this._dbTableImportWorker == null) {
        // WorkerReportsProgress must be true, otherwise the ReportProgress calls in DoWork throw
        // InvalidOperationException.
        _dbTableImportWorker = new BackgroundWorker() {
          WorkerReportsProgress = true
        };
        _dbTableImportWorker.DoWork += new DoWorkEventHandler(DbTableImportWorker_DoWork);
        _dbTableImportWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DbTableImportWorker_RunWorkerCompleted);
        _dbTableImportWorker.ProgressChanged += new ProgressChangedEventHandler(DbTableImportWorker_ProgressChanged);
      }
      if (this._progressBarViewData == null) {
        _progressBarViewData = new ProgressBarViewData();

      }
      _dialogTitle = dialogTitle;
      _importDbBuilder = importDbBuilder;
    }
    #endregion KonstruktorMethods
    #region Methods
    public bool RunWorker (List<BaseModelData> data) {
      // A call while the worker is still busy only shows a notice and returns false.
      if (!this._dbTableImportWorker.IsBusy) {
        StandardWindow standWin = new StandardWindow();
        standWin.Title = _dialogTitle;
        if (_progressBar == null) {
          _progressBar = new ProgressBar();
        }
        if (_progressBarViewData == null) {
          _progressBarViewData = new ProgressBarViewData();
        }
        _progressBarViewData.Width = 430;
        _progressBarViewData.Height = 15;
        _progressBarViewData.ProgressVisibility = Visibility.Visible;
        _progressBarViewData.CurrentProgress = 0;
        // The view data's RequestClose is wired to the window's Close, so the view data can end
        // the modal window.
        _progressBarViewData.RequestClose += new Action(standWin.Close);
        ((ProgressBar)_progressBar).DataContext = _progressBarViewData;
        standWin.MainGrid.Children.Clear();
        standWin.MainGrid.Children.Add((ProgressBar)_progressBar);
        standWin.MainGrid.VerticalAlignment = VerticalAlignment.Center;
        standWin.Height = 150;
        standWin.Width = 450;
        standWin.WindowStartupLocation = WindowStartupLocation.CenterScreen;

        // The user is imported before the worker starts; a null result aborts the run without
        // showing the window, and DoWork later takes its user from the same list.
        if (_importDbBuilder.ImportUser(data) == null) {
          return false;
        }
        // The worker must start before ShowDialog, because ShowDialog blocks this thread until the
        // window closes; true is returned only after that.
        this._dbTableImportWorker.RunWorkerAsync(data);
        standWin.ShowDialog();
        return true;
      } else {
        WPFMessageBox.Show(_dialogTitle,
          Properties.Resources.MsgProcessIsStillRunning,
          WPFMessageBoxButtons.Ok,
          WPFMessageBoxImage.Quest)
        ;
      }
      return false;
    }
    private void ShowImportResult (SaveResult result) {
      // Fenster Dialog
      List<ListItem> printItems = new List<ListItem>();
      // Lists the six counts gathered in SaveResult, formatted independently of the current
      // culture, in a modal card view with the success image.
      string resultInfo = Properties.Resources.Database_ImportedItems_ResultInfo;
      printItems.Add(new ListItem(Properties.Resources.WorkingDays,
        result.NbrWorkingDayStored.ToString(CultureInfo.InvariantCulture)));
      printItems.Add(new ListItem(Properties.Resources.Import,
        result.NbrImportStored.ToString(CultureInfo.InvariantCulture)));
      printItems.Add(new ListItem(Properties.Resources.Vehicle,
        result.NbrVehicleStored.ToString(CultureInfo.InvariantCulture)));
      printItems.Add(new ListItem(Properties.Resources.User,
        result.NbrUserStored.ToString(CultureInfo.InvariantCulture)));
      printItems.Add(new ListItem(Properties.Resources.Installation,
        result.NbrInstallationStored.ToString(CultureInfo.InvariantCulture)));
      printItems.Add(new ListItem(Properties.Resources.Activity_ENG,
        result.NbrActivityStored.ToString(CultureInfo.InvariantCulture)));
      var viewData = ImportResultViewData.CreateImportResultInfo(
        resultInfo,
        printItems,
        null,
        Visibility.Hidden,
        Visibility.Hidden,
        Visibility.Visible,
        WPFMessageBoxImage.Success
      );
      StandardWindow standView = new StandardWindow();
      CardDataView cardView = new CardDataView();
      viewData.RequestClose += new Action(standView.Close);
      cardView.DataContext = viewData;
      standView.Title = _dialogTitle;
      standView.MainGrid.Children.Clear();
      standView.MainGrid.Children.Add(cardView);
      var dr = standView.ShowDialog();
    }
    #endregion Methods
    #region Events
    /// <summary>
    /// Runs on the worker thread; it is static, gets the data through e.Argument and hands the
    /// SaveResult back through e.Result. Any exception thrown here reaches RunWorkerCompleted as
    /// e.Error.
    /// </summary>
    private static void DbTableImportWorker_DoWork (object sender, DoWorkEventArgs e) {
      var worker = sender as BackgroundWorker;
      if (worker == null) {
        return;
      }
      // The worker thread does not inherit the UI culture, so French resources are set here when
      // the language is French.
      if (Settings.Language == (int)WelleRex.Models.Base.Language.FR) {
        Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr");
      }

      // Arbeitsvariablen
      SaveResult saveResult = new SaveResult();
      int itemCounter = 1, itemMax = 0, progress = 0, importItemCounter = 0,
        importItems = 0, importCounter = 0;

      // Kopiere die zu importierenden Daten in eine Arbeitsliste
      List<BaseModelData> data = e.Argument as List<BaseModelData>;
      if (data == null) {
        throw new ArgumentNullException("List<BaseModelData> is null");
      }

      // Countdown für Benutzermeldung
      saveResult.NbrUserStored = 1;

      // Importeinträge 
      var imports = data
        .Where(d => d.GetType() == typeof(Import))
        .Cast<Import>()
        .OrderBy(imp => imp.ImportID);

      // Anzahl der Importtabelleneinträge
      importItems = imports.Count();

      // Installationseinträge 
      // !!! Nur die, die in der GUI ausgewählt wurden
      var installations = data
        .Where(d => d.GetType() == typeof(Installation));

      // Anzahl der Installationstabelleneinträge
      itemMax = installations.Count();

      // import Installation Table
      string text = "";
      // Entries are picked by exact runtime type, so subclasses of Installation, Import and the
      // other model types are not matched by these filters.
      foreach (Installation inst in installations) {
        importItemCounter++;
        // Progress rises to 98 with integer division: with itemMax 4 the first entry gives 98 - (3
        // * 98) / 4 = 98 - 73 = 25 and the last gives 98; when itemMax is 0 the loop body never
        // runs.
        progress = (98 - (((itemMax - importItemCounter) * 98)) / itemMax);
        Installation.SaveEntry(inst.Date, inst.Version, inst.VersionCode);

        // During the installation phase the step counter reads 1 of importItems.
        text = string.Format(Properties.Resources.Step_Counter, 1, importItems) + Environment.NewLine + Environment.NewLine +
          string.Format(Properties.Resources.Database_ImportedItems_ToTable, importItemCounter, itemMax, "Installation");
        worker.ReportProgress(progress, text);
        Thread.Sleep(500);
      }
      saveResult.NbrInstallationStored = importItemCounter;

      itemCounter++;

      // The imported data is attached to the driver ImportUser took from the same list.
      var user = (User)data.First(d => d.GetType() == typeof(User));
      // If the list holds no User, First above throws and the run ends through e.Error.
      long lastImportID = 0;
      int sleepTimeout = 0;
      int sleepCutOff = 50;

      // Importtabelle ausgeben
      foreach (var import in imports) {
        lastImportID = import.ImportID;
        importCounter++;

        // An import whose Save fails is skipped together with its working days, activities and
        // vehicles; NbrImportStored then keeps the position of the last import that saved,
        // counting failed ones before it.
        if (!import.Save(user.ID)) continue;
        saveResult.NbrImportStored = importCounter;

        // Arbeitstageinträge nach Import
        var workingDays = data
          .Where(wData => wData.GetType() == typeof(WorkingDay))
          .Cast<WorkingDay>()
          .Where(x => x.ImportID == lastImportID)
          .OrderBy(wDay => wDay.Date);

        if (workingDays != null) {
          // Anzahl bestimmen
          itemMax = workingDays.Count();

          // SleepTimeout bestimmen
          if (itemMax < sleepCutOff) {
            // Tables with fewer than sleepCutOff (50) entries get a 250 ms pause per entry so each
            // step stays visible in the progress window.
            sleepTimeout = 250;
          }
          // Tabelleneinträge in die Datenbank boximieren
          progress = 0;
          importItemCounter = 0;

          // ToList runs the ordered query once for the loop; Count above evaluated it separately.
          foreach (var wDay in workingDays.ToList()) {
            importItemCounter++;
            progress = (98 - (((itemMax - importItemCounter) * 98)) / itemMax);

            // Each entry is assigned to the imported user before saving and is saved under its
            // import's ID narrowed to int.
            wDay.FK_UserID = user.ID;
            wDay.Save(((int)(import.ImportID)));
            
            text = string.Format(Properties.Resources.Step_Counter, importCounter, importItems) + Environment.NewLine + Environment.NewLine +
              string.Format(Properties.Resources.Database_ImportedItems_ToTable, 
              importItemCounter, itemMax, "Arbeitstage");
            worker.ReportProgress(progress, text);
            Thread.Sleep(sleepTimeout);
          }
          // Working day, activity and vehicle counts accumulate across imports with +=, unlike
          // NbrImportStored, which is overwritten.
          saveResult.NbrWorkingDayStored += importItemCounter;
          itemCounter++;
        }

        // Activityeinträge nach Import
        var activities = data
          .Where(wData => wData.GetType() == typeof(Activity))
          .Cast<Activity>()
          .Where(x => x.ImportID == lastImportID)
          .OrderBy(act => act.Zeit)
        ;

        if (activities != null) {
          // Anzahl bestimmen
          itemMax = activities.Count();

          // SleepTimeout bestimmen
          sleepTimeout = 0;
          if (itemMax < sleepCutOff) {
            sleepTimeout = 250;
          }

          // Tabelleneinträge in die Datenbank boximieren
          progress = 0;
          importItemCounter = 0;
          foreach (var activity in activities.ToList()) {
            importItemCounter++;
            progress = (98 - (((itemMax - importItemCounter) * 98)) / itemMax);

            activity.FK_UserID = user.ID;
            activity.Save(((int)(import.ImportID)));

            text = string.Format(Properties.Resources.Step_Counter, importCounter, importItems) + Environment.NewLine + Environment.NewLine +
              string.Format(Properties.Resources.Database_ImportedItems_ToTable,
              importItemCounter, itemMax, "Taetigkeiten");
            worker.ReportProgress(progress, text);
            Thread.Sleep(sleepTimeout);
            Thread.Sleep(sleepTimeout);
          }
          // Save schreibt die Kartenaktivität auch in die Kopie: die Korrektur aus TachiFox 1 (Taetigkeit_Copy) nachtragen
          foreach (var copy in Activity.LoadActivities(user.ID, ReportTime.UTC, new DateTime(), false).Where(s => s.ImportID == import.ImportID)
            .Join(activities, s => s.Zeit, a => a.Zeit, (stored, imported) => new { stored, imported.TatArtID }).Where(c => c.stored.TatArtID != c.TatArtID)) {
            // Stored activities of this user and import are paired with the imported ones by equal
            // Zeit; where the activity type differs, the stored entry takes the imported TatArtID
            // and is updated. A stored entry matching several imported entries at the same Zeit is
            // written once per differing pair.
            copy.stored.TatArtID = copy.TatArtID;
            copy.stored.Update();
          }
          saveResult.NbrActivityStored += importItemCounter;
          itemCounter++;
        }

        // Vehicleeinträge nach Import
        var vehicles = data
          .Where(wData => wData.GetType() == typeof(Vehicle))
          .Cast<Vehicle>()
          .Where(x => x.ImportID == lastImportID)
          .OrderBy(veh => veh.VuFirstUse)
        ;

        if (vehicles != null) {
          // Anzahl bestimmen
          itemMax = vehicles.Count();

          // SleepTimeout bestimmen
          sleepTimeout = 0;
          if (itemMax < sleepCutOff) {
            sleepTimeout = 250;
          }

          // Tabelleneinträge in die Datenbank boximieren
          progress = 0;
          importItemCounter = 0;
          foreach (var vehicle in vehicles.ToList()) {
            importItemCounter++;
            progress = (98 - (((itemMax - importItemCounter) * 98)) / itemMax);

            vehicle.FK_UserID = user.ID;
            vehicle.Save(((int)(import.ImportID)));

            text = string.Format(Properties.Resources.Step_Counter, importCounter, importItems) + Environment.NewLine + Environment.NewLine +
              string.Format(Properties.Resources.Database_ImportedItems_ToTable,
              importItemCounter, itemMax, "Fahrzeuge");
            worker.ReportProgress(progress, text);
            Thread.Sleep(sleepTimeout);
            Thread.Sleep(sleepTimeout);
          }
          saveResult.NbrVehicleStored += importItemCounter;
          itemCounter++;
        }
        itemCounter = 1;
      }

      // Fertig
      text = string.Format(Properties.Resources.Step_Counter, importItems, importItems) + Environment.NewLine + Environment.NewLine +
        string.Format(Properties.Resources.Database_ImportedItems_ToTable, importItems, importItems, "Einlesung");
      // The final step text shows importItems of importItems whether or not every import was
      // saved.
      worker.ReportProgress(99, text);

      // Datenbank komprimieren
      worker.ReportProgress(99, Properties.Resources.Database_CompactDb);
      System.Threading.Thread.Sleep(500);
      // Compaction runs after all saves, while the window still shows the compact-database text.
      OleIO.CompactAccessDB();
      // This report carries no UserState, so ProgressChanged keeps the previous status text.
      worker.ReportProgress(100);
      Thread.Sleep(250);
      e.Result = saveResult;
    }
    private void DbTableImportWorker_RunWorkerCompleted (object sender, RunWorkerCompletedEventArgs e) {
      try {
        // The view data is closed and released before the result dialog opens; nulling both fields
        // makes the next RunWorker create new ones and makes late ProgressChanged calls return
        // early.
        if (_progressBarViewData != null) {
          _progressBarViewData.Close();
          _progressBarViewData = null;
        }
        if (_progressBar != null) {
          _progressBar = null;
        }

        // A failure in DoWork, such as a null list or a missing User, is shown here and no summary
        // follows.
        if (e.Error != null) {
          WPFMessageBox.Show(_dialogTitle, e.Error.Message,
              WPFMessageBoxButtons.Ok, WPFMessageBoxImage.Error);
          return;
        }
        SaveResult eResult = (SaveResult)e.Result;
        ShowImportResult(eResult);
      } catch(Exception exc) {
        logger.Error(exc);
        WPFMessageBox.Show(
          _dialogTitle,
          exc.Message,
          exc.ToString(),
          WPFMessageBoxButtons.Ok,
       WPFMessageBoxImage.Error
        );
      } finally {
        // The finally block repeats the cleanup for the error and exception paths; the null checks
        // keep the view data from being closed twice.
        if (_progressBarViewData != null) {
          _progressBarViewData.Close();
          _progressBarViewData = null;
        }
        if (_progressBar != null) {
          _progressBar = null;
        }
      }
    }

    private void DbTableImportWorker_ProgressChanged (object sender, ProgressChangedEventArgs e) {
      if (this._progressBarViewData == null) {
        return;
      }
      // Runs on the UI thread, so the bound properties can be set directly.
      _progressBarViewData.CurrentProgress = e.ProgressPercentage;
      if (e.UserState != null) {
        _progressBarViewData.StatusText = (e.UserState as string);
      }
    }
    #endregion Events
  }

}
