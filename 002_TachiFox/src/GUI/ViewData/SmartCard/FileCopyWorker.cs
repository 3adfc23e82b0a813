/*
 * Copies a list of files on a background thread while a small non-modal window shows the
 * percentage done and a count text. RunWorker builds the window around a ProgressBar bound to
 * ProgressBarViewData, starts the BackgroundWorker with the list and returns at once. DoWork
 * creates each target directory, copies the file over any existing one and reports progress, which
 * ProgressChanged pushes into the view-data. RunWorkerCompleted closes the window through the
 * view-data, then either shows the error or raises FileCopyWorkerCompleted. If RunWorker is called
 * while a copy is running, it only shows a message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using NLog;
using TachiFox.Commons;
using Settings = WelleRex.Settings;
using TachiFox.GUI.View;
using TachiFox.GUI.View.UserControls;
using TachiFox.GUI.ViewData.UserControlData;
using TachiFox.Properties;
using WelleRex;
using WPFControls;
using System.Globalization;


namespace TachiFox.GUI.ViewData.SmartCard
{
	public class FileCopyWorker
	{
		#region Fields
		#region Private
		private ProgressBar _progressBar;
		private ProgressBarViewData _progressBarViewData;
		private BackgroundWorker _fileWorker;
		#endregion
		#endregion

		#region Event members
		public delegate void FileCopyWorkerWorkerCompletedEventHandler(object sender, EventArgs args);

		public event FileCopyWorkerWorkerCompletedEventHandler FileCopyWorkerCompleted;
		#endregion

		private static NLog.Logger logger = LogManager.GetCurrentClassLogger();
		
		private string _dialogTitle = string.Empty;

		#region Constructor
		public FileCopyWorker(string dialogTitle)
		{
			// In a constructor the field is still null, so the worker is always created here.
			if (_fileWorker == null)
			{
				this._fileWorker = new BackgroundWorker();
				this._fileWorker.WorkerReportsProgress = true;
				this._fileWorker.DoWork += new DoWorkEventHandler(_fileWorker_DoWork);
				this._fileWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_fileWorker_RunWorkerCompleted);
				this._fileWorker.ProgressChanged += new ProgressChangedEventHandler(_fileWorker_ProgressChanged);
			}

			// RunWorkerCompleted sets this to null, which is why RunWorker creates a new one when
			// it is missing.
			this._progressBarViewData = new ProgressBarViewData();

			this._dialogTitle = dialogTitle;
		} 
		#endregion

		public void RunWorker(List<ViewData.UserControlData.FileCopyInfo> files)
		{
			if (!this._fileWorker.IsBusy)
			{
				StandardWindow view = new StandardWindow();
				view.Title = this._dialogTitle;

				if (this._progressBar == null)
					this._progressBar = new ProgressBar();

				if (this._progressBarViewData == null)
					this._progressBarViewData = new ProgressBarViewData();


				this._progressBarViewData.Width = 230;
				this._progressBarViewData.Height = 15;
				this._progressBarViewData.ProgressVisibility = Visibility.Visible;
				this._progressBarViewData.CurrentProgress = 0;
				// Closing the view-data later raises RequestClose, and this subscription turns
				// that into closing the window.
				this._progressBarViewData.RequestClose += new Action(view.Close);
				this._progressBar.DataContext = _progressBarViewData;

				view.MainGrid.Children.Clear();
				view.MainGrid.Children.Add(this._progressBar);
				view.MainGrid.VerticalAlignment = VerticalAlignment.Center;
				view.Height = 100;
				view.Width = 250;
				view.WindowStartupLocation = WindowStartupLocation.CenterScreen;

				// The copy starts first. Show is non-modal, so RunWorker returns while the copy is
				// still running.
				this._fileWorker.RunWorkerAsync(files);
				view.Show();
			}
			else
				WPFMessageBox.Show(this._dialogTitle, Resources.MsgProcessIsStillRunning, WPFMessageBoxButtons.OK, WPFMessageBoxImage.None);
		}

		#region Event Methods
		private void _fileWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker worker = sender as BackgroundWorker;

			if (worker != null)
			{
				// Setting the worker thread's UI culture to French makes the resource strings in
				// the progress text French when the language setting is French.
				if (Settings.Language == (int)WelleRex.Models.Base.Language.FR)
					Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr");

				List<FileCopyInfo> lstFiles = e.Argument as List<FileCopyInfo>;
				if (lstFiles == null)
					throw new ArgumentNullException("List<FileCopyInfo> is null");

				int total = lstFiles.Count;
				int progressPercentage = 0;
				string destinationPath = string.Empty;

				for (int i = 0; i < total; i++)
				{
					// The target directory is everything before the last backslash, so each
					// destination path must contain one.
					destinationPath = lstFiles[i].DestionationFilePath.Substring(0, lstFiles[i].DestionationFilePath.LastIndexOf("\\"));

					if (!System.IO.Directory.Exists(destinationPath))
						System.IO.Directory.CreateDirectory(destinationPath);

					System.IO.File.Copy(lstFiles[i].SourceFilePath, lstFiles[i].DestionationFilePath, true);

					// Percentages rise from 0 and stay below 98. For 4 files: i=0 gives 98-98=0,
					// i=1 gives 98-73=25, i=2 gives 98-49=49, and i=3 gives 98-24=74. The loop
					// then reports 99.
					progressPercentage = 98 - (total - i) * 98 / total;
					// The count text shows i, the number of files copied before this one, so the
					// full total appears only in the final report.
					worker.ReportProgress(progressPercentage, string.Format(Resources.File_CopiedItems, i, total));

					Thread.Sleep(250);
				}

				Thread.Sleep(150);

				worker.ReportProgress(99, string.Format(Resources.File_CopiedItems, total, total));

				Thread.Sleep(150);

				e.Result = total;
			}
		}

		private void _fileWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				if (this._progressBarViewData != null)
				{
					this._progressBarViewData.Close();
					this._progressBarViewData = null;
				}

				if (this._progressBar != null)
					this._progressBar = null;
				
				// An exception thrown in DoWork arrives here as e.Error. It is shown to the user,
				// and FileCopyWorkerCompleted is not raised.
				if (e.Error != null)
				{
					WPFMessageBox.Show(this._dialogTitle, e.Error.Message, WPFMessageBoxButtons.OK, WPFMessageBoxImage.Error);
					return;
				}

				this.OnFileWorkerCompleted();
			}

			catch (Exception ex)
			{
				logger.Error(ex);
				// Any exception during completion is logged and shown along with its full text as
				// details.
				WPFMessageBox.Show(string.Format(Resources.Window_Title_Program, Resources.Extra_CardArchiv), ex.Message, ex.ToString(), WPFMessageBoxButtons.OK, WPFMessageBoxImage.Error);
			}
			finally
			{
				// This repeats the cleanup for the case where an exception skipped the lines at
				// the top of the try block.
				if (this._progressBarViewData != null)
				{
					this._progressBarViewData.Close();
					this._progressBarViewData = null;
				}

				if (this._progressBar != null)
					this._progressBar = null;
			}
		}

		private void _fileWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			if (this._progressBarViewData != null)
			{
				this._progressBarViewData.CurrentProgress = e.ProgressPercentage;
				if (e.UserState != null)
					this._progressBarViewData.StatusText = e.UserState as string;
			}
		}
		#endregion

		private void OnFileWorkerCompleted()
		{
			// Copies the handler to a local before the null check and the call.
			FileCopyWorkerWorkerCompletedEventHandler handler = this.FileCopyWorkerCompleted;
			EventArgs args = new EventArgs();

			if (handler != null)
				handler(this, args);
		}
	}
}
