/*
 * Dialog view model for importing a previous installation's database into the current one. The
 * constructor opens the old database and lists each table with its row count. It then builds an
 * import builder that pairs the old database with BaseModelData.Database, plus a worker that runs
 * the import. Yes closes the dialog, builds the content from the builder and runs the worker, and
 * sets DialogResult to Yes only when the worker reports success. No asks for confirmation first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using WelleRex;
using TachiFox.Properties;
using WelleRex.Models;
using WPFControls;
using TachiFox.GUI.ViewData.UserControlData.CardVD;
using TachiFox.Commons;

namespace TachiFox.GUI.ViewData.UserControlData.Update
{
    public class DataBaseDetailViewData : BaseCardDataViewData
    {
        #region Fields
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        private WelleRex.Models.Program.PrevInstallation _prevInstallation;
        /// <summary>
        /// Source of the import. It is opened in the constructor and read both for the table list
        /// and by the builder.
        /// </summary>
        private OleDatabase _prevOleDb;
        /// <summary>
        /// Target of the import, taken from the application's shared database.
        /// </summary>
        private OleDatabase _newOleDb;
        private Builders.Update.ImportDatabaseBuilder _importDbBuilder;
        /// <summary>
        /// Created once in the constructor with the window title and the builder, then run in
        /// Store.
        /// </summary>
        private DataBaseImportWorker _dbImportWorker;
        #endregion

        #region Ctor
        /// <summary>
        /// Fixed texts, the Info icon and a hidden OK button are set first, which leaves Yes and No
        /// as the only buttons. The old database must be open before SetDataBaseDetails reads it
        /// and before the builder receives it.
        /// </summary>
        public DataBaseDetailViewData(WelleRex.Models.Program.PrevInstallation prevInstallation)
        {
            if (prevInstallation == null)
                throw new ArgumentNullException("Konstruktor.DataBaseDetailViewData: Der Übergabeparameter ist NULL");

            _prevInstallation = prevInstallation;
            InfoTextTop = TachiFox.Properties.Resources.Database_PrevDb_ContentResult;
            InfoTextBottom = TachiFox.Properties.Resources.ImportDbData_StartImport_Info + Environment.NewLine + TachiFox.Properties.Resources.Process_Continue_Quest;
            SetImageSource(WPFMessageBoxImage.Info);
            VisibilityOkBtn = System.Windows.Visibility.Hidden;
            // The previous database is opened from the files chosen or typed in the file step.
            // The whole list is built in the constructor, so a failure there stops the
            // dialog from being created.
            _prevOleDb = OleDatabase.CreateOleDatabase(_prevInstallation.DatabaseFilePath, 
                                    _prevInstallation.SystemDatabaseFilePath, 
                                    BaseModelData.DbUser, BaseModelData.DbUserPassword);
            _newOleDb = BaseModelData.Database;
            SetDataBaseDetails();
            _importDbBuilder = new Builders.Update.ImportDatabaseBuilder(_prevOleDb, _newOleDb);

            _dbImportWorker = new DataBaseImportWorker(string.Format(TachiFox.Properties.Resources.Window_Title_Program, TachiFox.Properties.Resources.ImportDbData_Title),
                            _importDbBuilder);
        }
        #endregion

        #region Properties
        #region Title
        public string Title
        {
            get;
            set;
        }
        #endregion
        #endregion
        #region Internal Methods
        private void SetDataBaseDetails()
        {
            // The table list is read once. The finally block clears it after the rows have been
            // turned into ListItems, whether or not the loop throws.
            List<DataTable> dbTables = _prevOleDb.TablesWithContent;
            try
            {
                List<ListItem> items = new List<ListItem>();
                string tableNameGerman = string.Empty;
                foreach (DataTable table in dbTables)
                {
                    // Names are matched after trimming and lower-casing, so " Fahrzeug " maps to
                    // the Vehicle caption.
                    switch (table.TableName.Trim().ToLower())
                    {
                        case "arbeitstage":
                            tableNameGerman = TachiFox.Properties.Resources.WorkingDays;
                            break;
                        case "einlesung":
                            tableNameGerman = TachiFox.Properties.Resources.Import;
                            break;
                        case "fahrzeug":
                            tableNameGerman = TachiFox.Properties.Resources.Vehicle;
                            break;
                        case "inhaber":
                            tableNameGerman = TachiFox.Properties.Resources.Owner;
                            break;
                        case "installation":
                            tableNameGerman = TachiFox.Properties.Resources.Installation;
                            break;
                        case "taetigkeit":
                            tableNameGerman = TachiFox.Properties.Resources.Activity_ENG;
                            break;
                        default:
                            break;
                    }
                    // The version table gets no row. Every other table adds its caption and its
                    // row count as text; a table with 12 rows, for example, shows "12".
                    if (table.TableName.Trim().ToLower() != "version")
                    {
                        items.Add(new ListItem(tableNameGerman, table.Rows.Count.ToString()));
                    }
                }
                ListItems = items;
            }
            finally
            {
                if (dbTables != null)
                {
                    dbTables.Clear();
                    dbTables = null;
                }
            }
        }
        #endregion

        #region Control Methods
        /// <summary>
        /// The dialog closes before the import runs. If the worker does not return true,
        /// DialogResult keeps its previous value.
        /// </summary>
        protected override void Store()
        {
            Close();
            List<WelleRex.Models.BaseModelData> dbContent = _importDbBuilder.BuildDatabaseImportContent();
            if (_dbImportWorker.RunWorker(dbContent))
                DialogResult = WPFMessageBoxResult.Yes;
        }

        /// <summary>
        /// Title is used both as the caption of the confirmation box and in the log message. Only a
        /// Yes answer closes the dialog, with DialogResult Cancel.
        /// </summary>
        protected override void Cancel()
        {
            WPFMessageBoxResult result = WPFMessageBox.Show(Title,
                                    TachiFox.Properties.Resources.MsgCancel, WPFMessageBoxButtons.YesNo, WPFMessageBoxImage.Warning);
            if (result == WPFMessageBoxResult.Yes)
            {
                logger.Warn("Abbruch {0}. Vorgang vom Benutzer abgebrochen.", this.Title);
                DialogResult = WPFMessageBoxResult.Cancel;
                Close();
            }
        }
        #endregion
    }
}
