/*
 * Lets the user confirm or change the two database file paths of a previous installation before
 * its data is carried over. The view data wraps the PrevInstallation given to the constructor:
 * both path properties read and write straight through to it, so edits in the view change that
 * object, and its IsValid decides CanStore. The choose command opens a file dialog set up by the
 * command parameter and writes the picked file back through the same properties, which raise
 * PropertyChanged. Validation is forwarded to the PrevInstallation's own IDataErrorInfo.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Forms;
using NLog;
using WelleRex.Models.Program;
using TachiFox.GUI.ViewData.UserControlData.CardVD;
using WPFControls;

namespace TachiFox.GUI.ViewData.UserControlData.Update {

  /// <summary>
  /// Dialog zur Auswahl der Übergangsdateien
  /// </summary>
  public class DataBaseFileViewData : BaseCardDataViewData, IDataErrorInfo {

    private static Logger logger = LogManager.GetCurrentClassLogger();
    private PrevInstallation _prevInstallation;
    #region Constructors
    public DataBaseFileViewData () {
    }
    public DataBaseFileViewData (PrevInstallation prevInstallation) {
      // Null is rejected because the path properties, CanStore, the file dialog and the validation
      // all dereference _prevInstallation.
      if (prevInstallation == null) {
        throw new ArgumentNullException("Konstruktor.DataBaseFileViewData: Der Übergabeparameter ist NULL");
      }

      _prevInstallation = prevInstallation;

      // Assigning the model's own values hits the equality guard in each setter, so no
      // PropertyChanged is raised here.
      DatabaseFilePath = _prevInstallation.DatabaseFilePath;
      SystemDatabaseFilePath = _prevInstallation.SystemDatabaseFilePath;

      // The command parameter selects which path the dialog fills: "dataDB" for the database file,
      // "sysDB" for the system database file.
      ChooseCommand = new RelayCommand(param => ChooseDbFiles(param as string));
      InfoTextTop = Properties.Resources.ImportDbData_Files_Detected;
      InfoTextBottom = Properties.Resources.Process_Continue_Quest;
      SetImageSource(WPFMessageBoxImage.Quest);

      // Der Button wird nicht gebraucht
      VisibilityOkBtn = Visibility.Hidden;
    }
    #endregion

    #region Properties
    /// <summary>
    /// true - _prevInstallation.IsValid
    /// </summary>
    protected override bool CanStore {
      get {
        return _prevInstallation.IsValid;
      }
    }
    /// <summary>
    /// Command der View
    /// </summary>
    public static ICommand ChooseCommand { get; private set; }
    /// <summary>
    /// Text des Buttons
    /// </summary>
    public static string ChooseText { get { return Properties.Resources.Database_FilePath_Choose; } }
    /// <summary>
    /// Pfad der letzten Datenbankversion
    /// </summary>
    public string DatabaseFilePath {
      get {
        return _prevInstallation.DatabaseFilePath;
      }
      // Writes go into the PrevInstallation itself; an unchanged value returns early so no
      // redundant PropertyChanged reaches the binding.
      set {
        if (_prevInstallation.DatabaseFilePath == value) {
          return;
        }
        _prevInstallation.DatabaseFilePath = value;
        OnPropertyChanged("DatabaseFilePath");
      }
    }
    /// <summary>
    /// Pfad der letzten SystemdatenbankDatei
    /// </summary>
    public string SystemDatabaseFilePath {
      get {
        return _prevInstallation.SystemDatabaseFilePath;
      }
      set {
        if (_prevInstallation.SystemDatabaseFilePath == value) {
          return;
        }
        _prevInstallation.SystemDatabaseFilePath = value;
        OnPropertyChanged("SystemDatabaseFilePath");
      }
    }

    /// <summary>
    /// Titelzeile des Programms
    /// </summary>
    public string Title { get; set; }
    /// <summary>
    /// Beschriftung des Pfadtextfeldes
    /// </summary>
    public string DatabaseFileText {
      get {
        return Properties.Resources.DatabaseText + ":";
      }
    }
    /// <summary>
    /// Beschriftung des Pfadtextfeldes
    /// </summary>
    public string SystemDatabaseFileText {
      get {
        return Properties.Resources.SystemDatabaseText + ":";
      }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Auswahl der Übergangs-Datenbankdateien
    /// Methode ist für den Button Command binding gedacht
    /// </summary>
    private void ChooseDbFiles (string cmdParam) {
      // The dialog opens in the installation's DatabasePath with a default file name and filter
      // chosen by the parameter; any other parameter still shows the dialog, without filter, and
      // the picked file is then not stored anywhere.
      try {
        OpenFileDialog opf = new OpenFileDialog();
        opf.CheckPathExists = true;
        opf.Title = this.Title;
        opf.InitialDirectory = _prevInstallation.DatabasePath;
        switch (cmdParam) {
          case "dataDB": {
              opf.DefaultExt = ".mdb";
              opf.FileName = "DriverCard_V101.mdb";
              opf.Filter = "Database|*.mdb";
            }
            break;
          case "sysDB": {
              opf.DefaultExt = ".mdw";
              opf.FileName = "DriverCard_V101.mdw";
              opf.Filter = "System-Database|*.mdw";
            }
            break;
        }
        // Cancelling or closing the dialog leaves both paths unchanged.
        if (opf.ShowDialog() != System.Windows.Forms.DialogResult.OK) {
          return;
        }
        switch (cmdParam) {
          case "dataDB": {
              DatabaseFilePath = opf.FileName;
            }
            break;
          case "sysDB": {
              SystemDatabaseFilePath = opf.FileName;
            }
            break;
        }
      } catch (Exception exc) {
        // Errors are logged and shown with the full exception text instead of propagating into the
        // command binding.
        logger.Error(exc);
        WPFMessageBox.Show(
          this.Title,
          exc.Message,
          exc.ToString(),
          WPFMessageBoxButtons.Ok,
          WPFMessageBoxImage.Error
        );
      }
    }
    /// <summary>
    /// Beenden mit Abfrage
    /// </summary>
    protected override void Cancel () {
      // A No answer keeps the dialog open; only Yes logs the cancellation and closes it with
      // DialogResult Cancel.
      WPFMessageBoxResult qResult = WPFMessageBox.Show(
        this.Title,
        Properties.Resources.MsgCancel,
        WPFMessageBoxButtons.YesNo,
        WPFMessageBoxImage.Warning
      );
      if (qResult == WPFMessageBoxResult.No) {
        return;
      }
      logger.Warn("Abbruch von {0} durch Benutzer", this.Title);
      this.DialogResult = WPFMessageBoxResult.Cancel;
      this.Close();
    }
    #endregion
    #region Interface IDateErrorInfo
    string IDataErrorInfo.Error {
      get {
        string result = (_prevInstallation as IDataErrorInfo).Error;
        return result;
      }
    }
    string IDataErrorInfo.this[string propertyName] {
      get {
        string result = null;

        // The property name is passed unchanged to the wrapped PrevInstallation, so the result is
        // whatever error it reports for that name.
        result = (_prevInstallation as IDataErrorInfo)[propertyName];
        // WPF calls this indexer on each validation, so requerying here makes commands re-evaluate
        // whether they can execute after every edit of a bound path.
        CommandManager.InvalidateRequerySuggested();

        return result;
      }
    }
    #endregion
  }
}
