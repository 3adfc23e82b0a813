/*
 * Dialog view model for choosing where user data is stored. The path itself lives in the supplied
 * Paths object, which also provides validation through IDataErrorInfo and the CanSave state. Save
 * resolves a mapped drive to its universal name, checks write access, writes the path to the
 * registry, copies the Data folder from the default location when the chosen path differs, and
 * then closes. Any exception is logged and shown. ChooseCommand opens a folder browser, and Cancel
 * closes only after confirmation.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using NLog;
using TachiFox.GUI.ViewData.UserControlData.CardVD;
using WelleRex;
using TachiFox.Properties;
using WelleRex.Models;
using WelleRex.Models.Directory;
using WelleRex.Models.INI;
using TachiFox.Commons;
using WPFControls;

namespace TachiFox.GUI.ViewData.UserControlData.UserVD
{
    public class UserStorageViewData : BaseViewData, IDataErrorInfo
    {
        #region Members
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        private RelayCommand _chooseCommand;
        /// <summary>
        /// Stored by reference, so path edits made here are visible to whoever passed the object
        /// in.
        /// </summary>
        private Paths _paths;
        #endregion

        #region Ctor
        public UserStorageViewData(Paths paths)
        {
            if (paths == null)
                throw new ArgumentNullException("paths");

            _paths = paths;
        }
        #endregion

        #region Propeties

        /// <summary>
        /// The caption for every message box of this dialog.
        /// </summary>
        private static string Title
        {
            get
            {
                return string.Format(Properties.Resources.Window_Title_Program, Properties.Resources.UserStorage_Title);
            }
        }
        /// <summary>
        /// Reads and writes go straight through to _paths. The change event is raised only when the
        /// value differs.
        /// </summary>
        public string UserStoragePath
        {
            get
            {
                return _paths.UserStoragePath;
            }
            set
            {
                if (_paths.UserStoragePath == value)
                    return;

                _paths.UserStoragePath = value;
                OnPropertyChanged("UserStoragePath");
            }
        }

        /// <summary>
        /// Whether saving is allowed is taken entirely from Paths.IsValid.
        /// </summary>
        protected override bool CanSave
        {
            get
            {
                return _paths.IsValid;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Recursive copy. The target is created if it is missing, every file in source is copied
        /// with overwrite, and then each subfolder is copied into a subfolder of the same name. For
        /// example, source\a.txt and source\x\b.txt end up as target\a.txt and target\x\b.txt. If
        /// source does not exist, GetFiles throws.
        /// </summary>
        public static void CopyAll(DirectoryInfo source, DirectoryInfo target)
        {
            if (!System.IO.Directory.Exists(target.FullName))
            {
                System.IO.Directory.CreateDirectory(target.FullName);
            }

            foreach (FileInfo fi in source.GetFiles())
            {
                logger.Trace("Copy von {0}\"{1}", target.FullName, fi.Name);
                fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);
            }

            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                // CreateSubdirectory returns the folder if it already exists, so repeated runs
                // merge into existing folders.
                DirectoryInfo nextTargetSubDir = target.CreateSubdirectory(diSourceSubDir.Name);
                CopyAll(diSourceSubDir, nextTargetSubDir);
            }
        }
        #endregion

        #region Commands (ChooseCommand)
        public ICommand ChooseCommand
        {
            get
            {
                if (_chooseCommand == null)
                    return _chooseCommand = new RelayCommand(param => ChooseUserStoragePath());
                else
                    return _chooseCommand;
            }
        }
        #endregion

        #region Control Methods
        protected override void Save()
        {
            try
            {
                // With a mapped drive the path is replaced by its universal name. If that folder
                // does not exist, Save returns without a message and the dialog stays open.
                if (_paths.HasMappedDrive)
                {
                    string universalPath = WelleRex.Models.Directory.BaseDirectory.GetUniversalName(UserStoragePath);

                    if (!System.IO.Directory.Exists(universalPath))
                        return;

                    //Universal Path wird für die weitere Bearbeitung verwendet
                    UserStoragePath = universalPath;
                }

                // Without write access an error box is shown and nothing is stored or copied.
                if (!WelleRex.Models.Directory.BaseDirectory.IsWriteAccess(UserStoragePath))
                {
                    WPFControls.WPFMessageBox.Show(Title,
                    Properties.Resources.MsgRegistrySaveFailed, Properties.Resources.Path_NoWriteAccess, WPFMessageBoxButtons.OK, WPFMessageBoxImage.Error);

                    return;
                }
                
                /* Speichern in Registry */
                if (!_paths.SaveUserPathToRegistry("SOFTWARE\\Solmenia\\TachiFox\\Driver"))
                {
                    // A failed registry write is reported but stops neither the copy step nor the
                    // close.
                    WPFControls.WPFMessageBox.Show(Title,
                        Properties.Resources.MsgRegistrySaveFailed, WPFMessageBoxButtons.OK, WPFMessageBoxImage.Error);
                }
                else
                {
                    logger.Info("Benutzerdaten Speicherort in Registry gespeichert: {0}", UserStoragePath);
                }
                /* Kopieren der Daten falls nötig */
                string defaultPath = RegistryProvider.GetValueFromHKLMSubKeyEntry("SOFTWARE\\Solmenia\\TachiFox\\Driver", "DefaultUserStoragePath");
                if (!string.IsNullOrEmpty(defaultPath))
                {
                    if (defaultPath.ToLower().Trim().TrimEnd('\\') != UserStoragePath.ToLower().Trim().TrimEnd('\\'))
                    {
                        logger.Info("Benutzerdaten Speicherort {0} ungleich dem Default: {1}", UserStoragePath, defaultPath);
                        DirectoryInfo di = new DirectoryInfo(defaultPath);
                        if (di.Exists)
                        {
                            // Files already present in the new Data folder are overwritten by
                            // those from the default location.
                            CopyAll(new DirectoryInfo(defaultPath + @"\Data"), 
                                    new DirectoryInfo(UserStoragePath + @"\Data"));
                        }
                    }
                }
                
                // Close is reached only when no step above has thrown or returned early.
                Close();
            }
            catch (Exception ex)
            {
                // Exceptions from the path lookup, the registry or the copy end up here, so the
                // dialog stays open after an error.
                logger.Error(ex);
                WPFControls.WPFMessageBox.Show(Title, ex.Message, ex.ToString(), WPFMessageBoxButtons.OK, WPFMessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Unlike the card dialogs, no DialogResult is set. A Yes in the confirmation box just
        /// closes the dialog.
        /// </summary>
        protected override void Cancel()
        {
            WPFMessageBoxResult result = WPFControls.WPFMessageBox.Show(Title,
                    Properties.Resources.MsgCancel, WPFMessageBoxButtons.YesNo, WPFMessageBoxImage.Warning);
            if (result == WPFMessageBoxResult.Yes)
            {
                logger.Warn("Abbruch Benutzerdaten Speicherort festlegen. Vorgang von Benutzer abgebrochen.");
                Close();
            }
        }
        #endregion

        #region Private Methods
        private void ChooseUserStoragePath()
        {
            try
            {
                // The browser starts at the current path and offers no new-folder button.
                System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog
                {
                    RootFolder = Environment.SpecialFolder.MyComputer,
                    SelectedPath = UserStoragePath,
                    ShowNewFolderButton = false,
                    Description = Properties.Resources.UserStorage_Info
                }; 
                dialog.ShowDialog();
                // Assigning through the property updates _paths and raises the change event when
                // the folder differs.
                UserStoragePath = dialog.SelectedPath;
            }
            catch (Exception ex)
            {
                WPFControls.WPFMessageBox.Show(Title, ex.Message, ex.ToString(), WPFMessageBoxButtons.OK, WPFMessageBoxImage.Error);
                logger.Error(ex);
            }
        }
        #endregion

        #region IDataErrorInfo Members

        string IDataErrorInfo.Error
        {
            // The overall error text is passed straight through from Paths.
            get { return (_paths as IDataErrorInfo).Error; }
        }

        /// <summary>
        /// Validation for each property name is answered by Paths. Each query also asks WPF to
        /// re-evaluate every command's CanExecute, because validity can change with each edit.
        /// </summary>
        string IDataErrorInfo.this[string propertyName]
        {
            get
            {
                string validationResult = null;

                // Hole Fehler von Paths 
                validationResult = (_paths as IDataErrorInfo)[propertyName];

                // Deaktiviere ggf. den Speichern Button
                CommandManager.InvalidateRequerySuggested();

                return validationResult;
            }
        }
        #endregion
    }
}
