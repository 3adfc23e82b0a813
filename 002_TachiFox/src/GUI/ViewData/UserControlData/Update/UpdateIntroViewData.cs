/*
 * Backs an intro card of the update process with an optional checkbox whose state is written to
 * the program settings. Create fills a new instance with texts, list items, button visibilities,
 * image and checkbox setup. The instance listens to its own PropertyChanged, so each real change
 * of IsChecked saves ShowImportDbData as its inverse at once, not when the dialog closes. Cancel
 * asks for confirmation before closing.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using NLog;
using TachiFox.Commons;
using Settings = WelleRex.Settings;
using TachiFox.GUI.ViewData.UserControlData.CardVD;
using WPFControls;

namespace TachiFox.GUI.ViewData.UserControlData.Update {
  /// <summary>
  /// Datenklasse für IntroView
  /// </summary>
  public class UpdateIntroViewData : BaseCardDataViewData {

    private static Logger logger = LogManager.GetCurrentClassLogger();
    private bool _isChecked;

    #region Constructors
    public UpdateIntroViewData()  {
      Settings settings = new Settings();

      // Subscribing to its own event routes every IsChecked change, however it is set, through the
      // settings save below.
      this.PropertyChanged += new PropertyChangedEventHandler(UpdateIntroViewData_PropertyChanged);
    }
    #endregion Constructors
    #region Properties
    /// <summary>
    /// true - soll die Daten nicht mehr anzeigen
    /// </summary>
    public bool IsChecked {
      get {
        return _isChecked;
      }
      // The equality guard means settings are saved only when the value really changes.
      set {
        if (this._isChecked == value) {
          return;
        }
        this._isChecked = value;
        this.OnPropertyChanged("IsChecked");
      }
    }
    /// <summary>
    /// Beschriftung der Checkbox
    /// </summary>
    public string CheckBoxText { get; set; }
    /// <summary>
    /// Wird die Checkbox gebraucht?
    /// </summary>
    public Visibility CheckBoxVisibility { get; set; }
    /// <summary>
    /// Titelzeile des Programms
    /// </summary>
    public string Title { get; set; }
    #endregion Properties
    #region Methods
    /// <summary>
    /// StaticInit
    /// </summary>
    public static UpdateIntroViewData Create (
      string title,
      string infoTextTop,
      List<ListItem> items,
      string infoTextBottom,
      Visibility visibilityYesBtn,
      Visibility visibilityNoBtn,
      Visibility visibilityOkBtn,
      WPFMessageBoxImage image,
      string checkBoxText,
      Visibility checkBoxVisibility) {
      // The object initializer sets base properties before SetImageSource and the checkbox fields;
      // IsChecked is not among them, so creating an instance does not write the settings.
      UpdateIntroViewData result = new UpdateIntroViewData() {
        Title = title,
        InfoTextTop = infoTextTop,
        ListItems = items,
        InfoTextBottom = infoTextBottom,
        VisibilityYesBtn = visibilityYesBtn,
        VisibilityNoBtn = visibilityNoBtn,
        VisibilityOkBtn = visibilityOkBtn
      };
      result.SetImageSource(image);
      result.CheckBoxText = checkBoxText;
      result.CheckBoxVisibility = checkBoxVisibility;

      return result;
    }
    /// <summary>
    /// Only an explicit Yes closes the dialog with No, on which ValidateMain stops the import. No
    /// leaves it open.
    /// </summary>
    protected override void Cancel() {
      WPFMessageBoxResult qResult = WPFMessageBox.Show(
        this.Title,
        Properties.Resources.MsgCancel,
        WPFMessageBoxButtons.YesNo,
        WPFMessageBoxImage.Warning
      );
      if (qResult == WPFMessageBoxResult.No) {
        return;
      }
      logger.Warn("Abbruch von {0} durch Benutzer.", this.Title);
      this.DialogResult = WPFMessageBoxResult.No;
      this.Close();
    }
    #endregion Methods
    #region Events
    private void UpdateIntroViewData_PropertyChanged (object sender, PropertyChangedEventArgs e) {
      if (e.PropertyName != "IsChecked") {
        return;
      }
      // A fresh Settings object is saved with ShowImportDbData set to the inverse of the checkbox,
      // so IsChecked true saves false and turns the intro off.
      Settings settings = new Settings();
      settings.ShowImportDbData = !this.IsChecked;
      settings.Save();
    }
    #endregion
  }
}
