/*
 * Backs an activation dialog with an Activation model. Bound properties read and write straight
 * through to the model and raise PropertyChanged only when a value actually differs. The object
 * listens to its own PropertyChanged, so any real change marks it as changed, and Cancel then asks
 * before closing. Save shows the model's ActivationResult, and it saves and closes only when the
 * model reports the activation valid. Validation is delegated to the model through IDataErrorInfo,
 * and each validation query prompts WPF commands to re-check whether they can execute.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using NLog;
using TachiFox.Commons;
using Settings = WelleRex.Settings;
using WelleRex.Models;
using WelleRex.Properties;
using WPFControls;
using Properties = TachiFox.Properties;
using Resources = TachiFox.Properties.Resources;

namespace TachiFox.GUI.ViewData
{
    /// <summary>
    /// Overrides Save, Cancel and CanSave from BaseViewData and uses its OnPropertyChanged,
    /// PropertyChanged and Close members.
    /// </summary>
    public class ActivationViewData : BaseViewData, IDataErrorInfo
    {
        /// <summary>
        /// Never null once constructed: both constructors throw before assigning it, so members
        /// dereference it without checks.
        /// </summary>
        private readonly Activation _activation;
        /// <summary>
        /// Stays false with the one-argument constructor; it selects the title and header texts and
        /// which message boxes Save shows.
        /// </summary>
        private readonly bool _isEditMode;
        /// <summary>
        /// Set only by the own PropertyChanged handler and never cleared, so after the first change
        /// every Cancel asks for confirmation.
        /// </summary>
        private bool _isChanged;
        /// <summary>
        /// LanguageIndex reports 0 until it is set, whatever Settings.Language currently holds.
        /// </summary>
        private int _languageIndex = 0;
        private static Logger logger = LogManager.GetCurrentClassLogger();

        #region Constructor

        /// <summary>
        /// Leaves edit mode off.
        /// </summary>
        public ActivationViewData(Activation activation)
        {
            if (activation == null)
            {
                throw new ArgumentNullException("Konstruktor1.ActivationViewData: Der Übergabeparameter activation ist NULL");
            }

            this._activation = activation;
            // Subscribing to the inherited event lets every OnPropertyChanged call from the
            // setters mark the data as changed.
            base.PropertyChanged += new PropertyChangedEventHandler(ActivationViewData_PropertyChanged);
        }

        /// <summary>
        /// Same as the first constructor, but it also fixes edit mode for the object's lifetime.
        /// </summary>
        public ActivationViewData(Activation activation, bool isEditMode)
        {
            if (activation == null)
            {
                throw new ArgumentNullException("Konstruktor2.ActivationViewData: Der Übergabeparameter activation ist NULL");
            }

            this._activation = activation;
            this._isEditMode = isEditMode;
            base.PropertyChanged += new PropertyChangedEventHandler(ActivationViewData_PropertyChanged);
        }

        #endregion

        /// <summary>
        /// A null or empty ActivationResult only logs a warning and returns, leaving the dialog
        /// open. Otherwise the response is shown outside edit mode before validity is checked, so
        /// the user sees it even when activation fails.
        /// </summary>
        protected override void Save()
        {
            try
            {
                var response = _activation.ActivationResult;
                if(string.IsNullOrEmpty(response)) { logger.Warn("Rückgabewert ist leer"); return; }
                
                logger.Trace("Rückgabewert = {0}", response);
                // Der Zusatz bei einer Freischaltung muss nur einmal angezeigt werden. Bei Mehrfachversuchen nicht mehr.
                if(!IsEditMode)
                {
                    WPFMessageBox.Show(Title, response);
                }

                // When the activation is not valid, only a trace is written and the dialog stays
                // open for another attempt.
                if (_activation.IsActivationValid)
                {
                    logger.Trace("Rückgabewert ist true");
                    // The dialog closes whether _activation.Save succeeds or fails; only the
                    // message differs. Success shows a confirmation only in edit mode, and failure
                    // shows a warning in both modes.
                    if (_activation.Save())
                    {
                        if (IsEditMode)
                        {
                            WPFMessageBox.Show(Title, Resources.MsgActivationUpdateSaveOk, WPFMessageBoxButtons.OK, WPFMessageBoxImage.Information);
                        }

                        this.Close();
                    }
                    else
                    {
                        WPFMessageBox.Show(Title, Resources.MsgActivationSaveFailed, WPFMessageBoxButtons.OK, WPFMessageBoxImage.Warning);
                        this.Close();
                    }
                }
                else
                {
                    logger.Trace("Rückgabewert ist false");
                }
            }
            catch (Exception e)
            {
                // Any exception, whether from reading the result, checking validity or saving, is
                // shown with its full text as details and logged; the dialog stays open.
                WPFMessageBox.Show(Title, e.Message, e.ToString(), WPFMessageBoxButtons.OK, WPFMessageBoxImage.Warning);
                logger.Error(e);
            }
        }

        /// <summary>
        /// Without changes the dialog closes at once; otherwise the user must confirm.
        /// </summary>
        protected override void Cancel()
        {
            // Wenn keine Änderung vorgenommen wurde, keine Rückfrage
            if (!_isChanged) {this.Close(); return; }

            var retVal = WPFMessageBox.Show(Title, Resources.MsgCancel, WPFMessageBoxButtons.OKCancel, WPFMessageBoxImage.Exclamation);
            // Any answer other than OK, including closing the message box, keeps the dialog open.
            if(retVal != WPFMessageBoxResult.OK) return;

            logger.Trace("Abbruch der Freischaltung. Vorgang wurde vom Benutzer abgebrochen");
            this.Close();
        }

        /// <summary>
        /// Returns false only when the file exists, parses to a non-null Ini with a non-null
        /// Status, and Status.Authorized equals 0. A missing file, a null Ini or a null Status
        /// counts as authorized. In the false case it also shows a warning box, so calling it has a
        /// UI side effect.
        /// </summary>
        public static bool IsInstallationAuthorized(string iniFile)
        {
            if (System.IO.File.Exists(iniFile))
            {
                var ini = WelleRex.Models.INI.Ini.ReadFromFile(iniFile);
                // Einstellung erforderlich
                if (ini!=null && ini.Status != null && ini.Status.Authorized == 0)
                {
                    // The message is the RS_1075 text formatted with the program name, followed by
                    // a blank line and the support text with the support email.
                    var supportText = Resources.Support_Text_Part2 + " " + Resources.Routiers_Email_Support;
                    var retVal = string.Format(ResponseParameterValues.RS_1075_Msg, Resources.ProgramName);
                    WPFMessageBox.Show(string.Format(Resources.Window_Title_Program, Resources.Portal_Connect), retVal + Environment.NewLine + Environment.NewLine + supportText, String.Empty, WPFMessageBoxButtons.OK, WPFMessageBoxImage.Warning);
                    logger.Trace(retVal);
                    return false;
                }
                    
            }

            return true;
        }

        #region Properties

        /// <summary>
        /// Read-only: edit mode is fixed at construction.
        /// </summary>
        public bool IsEditMode { get { return (_isEditMode); } }

        /// <summary>
        /// Depends only on the model's IsValid, not on _isChanged, so an unchanged but valid form
        /// can be saved.
        /// </summary>
        protected override bool CanSave
        {
            get
            {
                return this._activation.IsValid;
            }
        }

        /// <summary>
        /// Formats Window_Title_Program with Init_Title, and in edit mode replaces that with
        /// Init_Title_Edit; HeaderInfo below switches its text the same way.
        /// </summary>
        public string Title
        {
            get
            {
                string retText = string.Format(Resources.Window_Title_Program, Resources.Init_Title);
                if (IsEditMode)
                {
                    retText = string.Format(Resources.Window_Title_Program, Resources.Init_Title_Edit);
                }

                return retText;

            }
        }

        public string WelcomeTitle
        {
            get
            {
                return (string.Format(Resources.Init_Text_Welcome, Resources.ProgramName));
            }
        }

        public string HeaderInfo
        {
            get
            {
                string retText = string.Format(Resources.Init_Text_Info_Header, Resources.ProgramName);
                if (IsEditMode)
                {
                    retText = string.Format(Resources.Init_Text_Info_Header_Edit, Resources.ProgramName);
                }

                return retText;

            }
        }

        /// <summary>
        /// This and the other string properties below share one pattern. The getter reads the
        /// model, and the setter returns early on an equal value (ordinal comparison, null equals
        /// null), so rebinding the same text neither raises PropertyChanged nor marks the data as
        /// changed.
        /// </summary>
        public string SerialNumber
        {
            get
            {
                return this._activation.SerialNumber;
            }

            set
            {
                if (value == this._activation.SerialNumber)
                {
                    return;
                }

                
		        this._activation.SerialNumber = value;
                OnPropertyChanged("SerialNumber");
            }
        }

        public string City
        {
            get
            {
                return this._activation.City;
            }

            set
            {
                if (value == this._activation.City)
                {
                    return;
                }

                
		        this._activation.City = value;
                OnPropertyChanged("City");
            }
        }

        /// <summary>
        /// Reading Country can write to the model. When the stored country is null or empty, the
        /// first CountryList entry is stored without raising PropertyChanged, so _isChanged is not
        /// set. For example, with a list "X;Y" and an empty model value, the getter stores and
        /// returns "X".
        /// </summary>
        public string Country
        {
            get
            {
                if (string.IsNullOrEmpty(this._activation.Country) && this.CountryList!= null && this.CountryList.Length>0)
                {
                     this._activation.Country = CountryList.GetValue(0) as string;
                }
                return this._activation.Country;
            }

            set
            {
                if (value == this._activation.Country)
                {
                    return;
                }

                
		        this._activation.Country = value;
                OnPropertyChanged("Country");
            }
        }

        /// <summary>
        /// Splits the resource on ';' on every access and returns a new array each time; the first
        /// entry becomes Country's default.
        /// </summary>
        public string[] CountryList
        {
            get
            {
                return Resources.CountryList.Split(';');
            }
        }

        public string Installation
        {
            get
            {
                return this._activation.Installation;
            }

            set
            {
                if (value == this._activation.Installation)
                {
                    return;
                }

                
		        this._activation.Installation = value;
                OnPropertyChanged("Installation");
            }
        }

        public string Parameter
        {
            get
            {
                return this._activation.Parameter;
            }

            set
            {
                if (value == this._activation.Parameter)
                {
                    return;
                }

                
		        this._activation.Parameter = value;
                OnPropertyChanged("Parameter");
            }
        }

        public string PostalCode
        {
            get
            {
                return this._activation.PostalCode;
            }

            set
            {
                if (value == this._activation.PostalCode)
                {
                    return;
                }

                
		        this._activation.PostalCode = value;
                OnPropertyChanged("PostalCode");
            }
        }

        public string User
        {
            get
            {
                return this._activation.User;
            }

            set
            {
                if (value == this._activation.User)
                {
                    return;
                }

                
		        this._activation.User = value;
                OnPropertyChanged("User");
            }
        }

        public string Email
        {
            get
            {
                return this._activation.Email;
            }

            set
            {
                if (value == this._activation.Email)
                {
                    return;
                }

                
		        this._activation.Email = value;
                OnPropertyChanged("Email");
            }
        }

        public string EmailConfirm
        {
            get
            {
                return this._activation.EmailConfirm;
            }

            set
            {
                if (value == this._activation.EmailConfirm)
                {
                    return;
                }

                
		        this._activation.EmailConfirm = value;
                OnPropertyChanged("EmailConfirm");
            }
        }

        public string FirstName
        {
            get
            {
                return this._activation.FirstName;
            }

            set
            {
                if (value == this._activation.FirstName)
                {
                    return;
                }

                
		        this._activation.FirstName = value;
                OnPropertyChanged("FirstName");
            }
        }

        public string LastName
        {
            get
            {
                return this._activation.LastName;
            }

            set
            {
                if (value == this._activation.LastName)
                {
                    return;
                }

                
		        this._activation.LastName = value;
                OnPropertyChanged("LastName");
            }
        }

        /// <summary>
        /// Settings.Language is stored one-based, so index 0 writes 1 and index 2 writes 3. The
        /// global setting changes immediately, independent of Save, and Cancel does not undo it.
        /// </summary>
        public int LanguageIndex
        {
            get
            {
                return this._languageIndex;
            }

            set
            {
                if (value == this._languageIndex)
                {
                    return;
                }
		        this._languageIndex = value;
                Settings.Language = value+1;
                OnPropertyChanged("LanguageIndex");
            }
        }

        /// <summary>
        /// Defaults to the first LanguageList entry in the same silent way Country does.
        /// </summary>
        public string Language
        {
            get
            {
                if (string.IsNullOrEmpty(this._activation.Language) && this.LanguageList != null && this.LanguageList.Length > 0)
                {
                    this._activation.Language = LanguageList.GetValue(0) as string;
                }
                return this._activation.Language;
            }

            set
            {
                if (value == this._activation.Language)
                {
                    return;
                }

                
		        this._activation.Language = value;
                OnPropertyChanged("Language");
            }
        }

        /// <summary>
        /// Split on ';' on every access; the first entry is the default used by Language.
        /// </summary>
        public string[] LanguageList
        {
            get
            {
                return Resources.LanguageList.Split(';');
            }
        }

        public bool IsNewsLetter
        {
            get
            {
                return this._activation.IsNewsLetter;
            }

            set
            {
                if (value == this._activation.IsNewsLetter)
                {
                    return;
                }

                
		        this._activation.IsNewsLetter = value;
                OnPropertyChanged("IsNewsLetter");
            }
        }
        #endregion //Properties

        /// <summary>
        /// Runs for every property name, including LanguageIndex, so changing only the language
        /// also makes Cancel ask for confirmation.
        /// </summary>
        private void ActivationViewData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Merken, dass es Änderungen gab. Wenn beim Abbrechen die freigegebenen Änderungen noch nicht gespeichert wurden, Dialog zeigen.
            _isChanged = true;
        }

        #region Error Handling
        /// <summary>
        /// Forwards to the model's own IDataErrorInfo implementation, so all validation rules live
        /// in Activation.
        /// </summary>
        public string Error
        {
            get { return ((IDataErrorInfo)this._activation).Error; }
        }

        /// <summary>
        /// Explicit interface member, reached by WPF binding validation through IDataErrorInfo.
        /// After the model's message is fetched, InvalidateRequerySuggested prompts commands to
        /// re-check CanExecute, so button states follow each field's validation.
        /// </summary>
        string IDataErrorInfo.this[string propertyName]
        {
            get
            {
                string retMsg = null;
                retMsg = ((IDataErrorInfo)this._activation)[propertyName];
                CommandManager.InvalidateRequerySuggested();
                return retMsg;
                }
        }

        #endregion // Error Handling
    }
}
