/*
 * Serves as the base class for GUI view-models and also holds static helpers that open modal
 * dialogs. On the instance side, Save and Cancel commands are created on first use and call
 * virtual Save and Cancel; CanSave controls whether Save is enabled. Close raises RequestClose,
 * and Dispose forwards to the virtual OnDispose. Each static helper builds a view-data object from
 * item rows, texts, three button visibilities and an icon. It puts the matching user control into
 * a new window, wires the window's Close to RequestClose and shows the window modally. Where a
 * result is returned, it is the view-data's DialogResult, read after the window has closed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using NLog;
using TachiFox.Commons;
using TachiFox.GUI.View;
using TachiFox.GUI.View.UserControls;
using TachiFox.GUI.View.UserControls.Card;
using TachiFox.GUI.View.UserControls.Update;
using TachiFox.GUI.View.UserControls.User;
using TachiFox.GUI.ViewData.UserControlData;
using TachiFox.GUI.ViewData.UserControlData.CardVD;
using TachiFox.GUI.ViewData.UserControlData.Update;
using TachiFox.GUI.ViewData.UserControlData.UserVD;
using TachiFox.Properties;
using WelleRex;
using WelleRex.Models;
using WelleRex.Models.Program;
using WelleRex.Models.SmartCard;
using WPFControls;

namespace TachiFox.GUI.ViewData
{
	public abstract class BaseViewData : Base, IDisposable
	{
		public enum InfoImage
		{
			SolmeniaLogo,
			RoutiersLogo
		}
		private RelayCommand _cancelCommand;
		private RelayCommand _saveCommand;
		private static NLog.Logger logger = LogManager.GetCurrentClassLogger();

		public ICommand CancelCommand
		{
			get
			{
				// The command is created on first access and then reused, so every binding gets
				// the same instance. Running it calls the virtual Cancel, which does nothing here
				// unless a subclass overrides it.
				return this._cancelCommand ?? (this._cancelCommand = new RelayCommand(param => this.Cancel()));
			}
		}

		public ICommand SaveCommand
		{
			get
			{
				// CanSave is passed as the can-execute predicate, so a subclass that overrides
				// CanSave can disable whatever control is bound to SaveCommand.
				return this._saveCommand ?? (this._saveCommand = new RelayCommand(param => this.Save(), param => this.CanSave));
			}
		}

		/// <summary>
		/// The default is true, so Save stays enabled unless a subclass overrides this.
		/// </summary>
		protected virtual bool CanSave
		{
			get
			{
				return true;
			}
		}

		protected virtual void Save()
		{

		}

		protected virtual void Cancel()
		{

		}

		/// <summary>
		/// The static dialog helpers subscribe their window's Close to this event, so calling Close
		/// on a view-data closes the window that hosts it.
		/// </summary>
		public event Action RequestClose;

		#region Constructor
		public BaseViewData()
		{

		} 
		#endregion

		#region Instances Methods

		#region Start up

		public virtual void Close()
		{
			// With no subscriber, Close does nothing.
			if (this.RequestClose != null)
				this.RequestClose();
		}
		#endregion

		#region User Control Data
		/// <summary>
		/// Asks whether to delete old data, showing a cutoff date in the question: the first day of
		/// the month five years back from today.
		/// </summary>
		public static WPFMessageBoxResult ShowDeleteOldData()
		{
			DateTime date = DateTime.Now;
			string endDateString = string.Empty;

			// Drops the time of day, so the cutoff is a plain date at midnight.
			date = new DateTime(date.Year, date.Month, date.Day);
			date = date.AddYears(-5);

			int day = date.Day;
			// On day 1 the date needs no shift. Otherwise, adding 1 - day days lands on the 1st of
			// the same month; for example, the 17th becomes the 1st through AddDays(-16).
			if (day > 1)
				date = date.AddDays(-day + 1);

			endDateString = date.ToString(ShortDatePattern);

			ControlDateViewData viewData;
			// The first two button visibilities are Visible and the third is Hidden. Every
			// question dialog here uses this pattern, while ShowMaxUserInfo and ShowOkMessage
			// reverse it.
			viewData = ControlDateViewData.Create(Resources.DeleteOldData_Text_Info, new List<ListItem>(), string.Format(Resources.DeleteOldData_Text_Quest, endDateString),
													Visibility.Visible, Visibility.Visible, Visibility.Hidden, WPFMessageBoxImage.Question);

			return ShowDialog(string.Format(Resources.Window_Title_Program, Resources.DeleteOldData), viewData);
		}

		/// <summary>
		/// Returns true at once when the path is already in the registry, without showing the
		/// dialog. Otherwise the result tells whether the dialog wrote the path to the registry,
		/// where the caller reads it; any exception is logged and counts as no path.
		/// </summary>
		public static bool ShowSaveUserStoragePath()
		{
			bool hasPath = false;
			try
			{
				if (RegistryProvider.HasHKLMSubKeyEntryValue("SOFTWARE\\Solmenia\\TachiFox\\Driver", "UserStoragePath"))
					return true;

				StandardWindow view = new StandardWindow() { Title = string.Format(Resources.Window_Title_Program, Resources.UserStorage_Title) };
				UserStorage content = new UserStorage();

				Paths models = new Paths();

				UserStorageViewData viewdata = new UserStorageViewData(models);
				// This wiring lets the view-data close the window; without it, the modal
				// ShowDialog below would end only when the user closes the window.
				viewdata.RequestClose += new System.Action(view.Close);
				content.DataContext = viewdata;

				view.MainGrid.Children.Clear();
				view.MainGrid.Children.Add(content);

				// Blocks until the dialog closes, so the registry is read only after the user
				// has finished.
				view.ShowDialog();

				hasPath = RegistryProvider.HasHKLMSubKeyEntryValue("SOFTWARE\\Solmenia\\TachiFox\\Driver", "UserStoragePath");
			}
			catch (Exception ex)
			{
				hasPath = false;
				logger.Error(ex);
			}

			return hasPath;
		}

		public static WPFMessageBoxResult ShowNewCardInfo(User newUser, User currentUser)
		{
			string buttonInfoText = Resources.Card_DataInfo_NewCard_Info_ClickYes + Environment.NewLine + Environment.NewLine + Resources.Card_DataInfo_NewCard_Info_DataFusion;

			List<ListItem> items = new List<ListItem>();
			// Puts the new card's number next to the current user's number so both can be compared
			// in one dialog.
			items.Add(new ListItem(Resources.Card_DataInfo_CardNoNew, newUser.CardNumber));
			items.Add(new ListItem(Resources.Card_DataInfo_CardNoOwn, currentUser.CardNumber));

			NewCardDataViewData viewData;
			viewData = NewCardDataViewData.Create(Resources.Card_DataInfo_NewCard_TopInfo, items, buttonInfoText, Visibility.Visible, Visibility.Visible, Visibility.Hidden, WPFMessageBoxImage.Warning);

			return ShowDialog(string.Format(Resources.Window_Title_Program, Resources.Card_Title_ReadCardData), viewData);
		}

		public static WPFMessageBoxResult ShowCardDataInfo(User user, Import import, DriverCardDataType data)
		{
			List<ListItem> items = new List<ListItem>();
			items.Add(new ListItem(Resources.Card_DataInfo_CardNo, user.CardNumber));
			items.Add(new ListItem(Resources.Card_DataInfo_FullName, user.CompleteName));
			items.Add(new ListItem(Resources.Import, import.CardReadingDateTime));
			items.Add(new ListItem(Resources.Card_DataInfo_FromDate, import.FirstActivityDateTime));
			items.Add(new ListItem(Resources.Card_DataInfo_ToDate, import.LastActivityDateTime));

			CardDataViewData viewData;
			// Unlike the other card dialogs, this passes the user and the card data into the
			// view-data and gives no detail text (null).
			viewData = CardDataViewData.Create(user, data, Resources.Card_DataInfo_TopInfo, items, null, Visibility.Visible, Visibility.Visible, Visibility.Hidden, WPFMessageBoxImage.Question);

			return ShowDialog(string.Format(Resources.Window_Title_Program, Resources.Card_Title_ReadCardData), viewData);
		}

		public static WPFMessageBoxResult ShowNewSingleUserInfo(User user)
		{
			List<ListItem> items = new List<ListItem>();
			items.Add(new ListItem(Resources.Card_DataInfo_CardNo, user.CardNumber));
			items.Add(new ListItem(Resources.Card_DataInfo_FullName, user.CompleteName));
			
			string detailInfoText = Resources.MsgCardNewCard_Info_SingleUser;
			
			CardUserViewData viewData;
			viewData = CardUserViewData.Create(Resources.MsgCardFirstCard, items, detailInfoText, Visibility.Visible, Visibility.Visible, Visibility.Hidden, WPFMessageBoxImage.Question);

			return ShowDialog(string.Format(Resources.Window_Title_Program, Resources.Card_Title_ReadCardData), viewData);
		}

		public static WPFMessageBoxResult ShowNewMultiUserInfo(User user, int storedUser, int maxNbrOfUser)
		{
			List<ListItem> items = new List<ListItem>();
			items.Add(new ListItem(Resources.Card_DataInfo_CardNo, user.CardNumber));
			items.Add(new ListItem(Resources.Card_DataInfo_FullName, user.CompleteName));
			
			// The format gets the maximum user count first and the stored count second, the same
			// order ShowMaxUserInfo uses.
			string detailInfoText = string.Format(Resources.MsgCardNewCard_Info_MultiUser, maxNbrOfUser, storedUser);
			
			CardUserViewData viewData;
			viewData = CardUserViewData.Create(Resources.MsgCardFirstCard, items, detailInfoText, Visibility.Visible, Visibility.Visible, Visibility.Hidden, WPFMessageBoxImage.Question);

			return ShowDialog(string.Format(Resources.Window_Title_Program, Resources.Card_Title_ReadCardData), viewData);
		}

		public static WPFMessageBoxResult ShowMaxUserInfo(int storedUser, int maxNbrOfUser)
		{
			string infoText = string.Format(Resources.MsgCardNewCard_Info_MaxUser, maxNbrOfUser, storedUser);

			CardUserViewData viewData;
			// An empty header and no item rows, with only the third button visible and a warning
			// icon, make this a notice the user can only acknowledge.
			viewData = CardUserViewData.Create(string.Empty, new List<ListItem>(), infoText, Visibility.Hidden, Visibility.Hidden, Visibility.Visible, WPFMessageBoxImage.Warning);

			return ShowDialog(string.Format(Resources.Window_Title_Program, Resources.Card_Title_ReadCardData), viewData);
		}

		public static WPFMessageBoxResult ShowDateControl()
		{
			string info = Resources.MsgDateControl;

			ControlDateViewData viewData;
			DateTime current = DateTime.Now;
			// The time of day is dropped, and ToShortDateString formats the date with the current
			// culture.
			current = current.Date;
			string infoText = string.Format(info, current.ToShortDateString(), Resources.ProgramName);

			viewData = ControlDateViewData.Create(infoText, new List<ListItem>(), string.Empty, Visibility.Visible, Visibility.Visible, Visibility.Hidden, WPFMessageBoxImage.Question);

			return ShowDialog(string.Format(Resources.Window_Title_Program, Resources.Init_Title_DateControl), viewData);
		}

		public static WPFMessageBoxResult ShowOkMessage(string title, string message)
		{
			ControlDateViewData viewData;

			// Passes null for the item list and detail text, where the other helpers pass an empty
			// list.
			viewData = ControlDateViewData.Create(message, null, null, Visibility.Hidden, Visibility.Hidden, Visibility.Visible, WPFMessageBoxImage.Information);

			return ShowDialog(title, viewData);
		}

		public static void ShowSupportInfo()
		{
			string title = Resources.Support;
			string info = Resources.Support_Text_Intro + Environment.NewLine + Environment.NewLine + string.Format(Resources.Support_Text_Part1, Common.PROG_Name);
			string detailInfoText = Environment.NewLine + Resources.Support_Text_Part2;

			InfoViewData viewData;
			// No item rows are passed (null), unlike ShowHelpInfo. The program name from Common
			// goes into the first support paragraph.
			viewData = InfoViewData.Create(null, info, detailInfoText, Resources.Routiers_UrlCaption, Resources.Routiers_Email_Support, new Uri(Resources.Routiers_NavigateUrl), null, null, Visibility.Visible, Visibility.Collapsed);

			ShowHelpDialog(title, viewData);
		}

		public static void ShowHelpInfo()
		{
			string title = Resources.InfoText;
				
			// The storage path is read from the registry on each call, so the dialog shows the
			// current value.
			string userStorePath = RegistryProvider.GetValueFromHKLMSubKeyEntry("SOFTWARE\\Solmenia\\TachiFox\\Driver", "UserStoragePath");

			List<ListItem> items = new List<ListItem>();
			items.Add(new ListItem(Resources.ProgramNameText, Common.PROG_Name));
			// The program and database version texts are fixed literals in this method and are not
			// read at runtime.
			items.Add(new ListItem(Resources.VersionText, "2.5.0"));
			items.Add(new ListItem(Resources.DatabaseVersionText, "02.00.01"));
			items.Add(new ListItem(Resources.UserStorage, userStorePath));

			string infoText = string.Format(Resources.CopyRightInfo, Resources.ProgramName);
			string detailInfoText = string.Format(Resources.Help_Text_Info_Part1, Resources.ProgramName);

			InfoViewData viewData;
			viewData = InfoViewData.Create(infoText, detailInfoText, Resources.Help_Text_Info_Part2, Resources.Routiers_UrlCaption, Resources.Solmenia_UrlCaption, new Uri(Resources.Routiers_NavigateUrl), new Uri(Resources.Solmenia_NavigateUrl), items, Visibility.Visible);

			ShowHelpDialog(title, viewData);
		}

		public static WPFMessageBoxResult ShowImportIntro(PrevInstallation prevInstallation)
		{
			List<ListItem> items = new List<ListItem>();
			items.Add(new ListItem(Resources.ProgramNameText, prevInstallation.ProgramName));
			items.Add(new ListItem(Resources.VersionText, prevInstallation.Version));

			UpdateIntroViewData viewData;
			viewData = UpdateIntroViewData.Create(string.Format(Resources.Window_Title_Program, Resources.ImportDbData_Title), string.Format(Resources.Found_OldInstallation, Resources.ProgramName),
													items, string.Format(Resources.ImportDbData_ImportInfo + Environment.NewLine + Environment.NewLine + Resources.ImportDbData_Start_Quest, Resources.ProgramName),
													Visibility.Visible, Visibility.Visible, Visibility.Hidden, WPFMessageBoxImage.Question, Resources.DoNot_ShowMessageAgain, Visibility.Visible);

			// ShowDialog always hosts a CardDataView, so this method builds its own
			// StandardDataWindow around an UpdateIntroView.
			StandardDataWindow view = new StandardDataWindow();
			UpdateIntroView content = new UpdateIntroView();
			viewData.RequestClose += new Action(view.Close);
			content.DataContext = viewData;

			view.Title = viewData.Title;
			view.MainGrid.Children.Clear();
			view.MainGrid.Children.Add(content);

			view.ShowDialog();

			// This is read only after the modal window has closed, so it holds whatever the
			// view-data set before closing.
			return viewData.DialogResult;
		}

		public static WPFMessageBoxResult ShowImportDbFiles(PrevInstallation prevInstallation)
		{
			// The view-data is built from the previous installation. Its title is set first
			// because the window copies it below.
			DataBaseFileViewData viewData = new DataBaseFileViewData(prevInstallation);
			viewData.Title = string.Format(Resources.Window_Title_Program, Resources.ImportDbData_Title);

			StandardDataWindow view = new StandardDataWindow();
			DataBaseFileView content = new DataBaseFileView();
			viewData.RequestClose += new Action(view.Close);
			content.DataContext = viewData;

			view.Title = viewData.Title;
			view.MainGrid.Children.Clear();
			view.MainGrid.Children.Add(content);
			view.ShowDialog();

			return viewData.DialogResult;
		}

		public static WPFMessageBoxResult ShowImportDbDetails(PrevInstallation prevInstallation)
		{
			// Uses the same hosting pattern as ShowImportDbFiles, with the detail view and its
			// view-data in place of the file list.
			DataBaseDetailViewData viewData = new DataBaseDetailViewData(prevInstallation);
			viewData.Title = string.Format(Resources.Window_Title_Program, Resources.ImportDbData_Title);

			StandardDataWindow view = new StandardDataWindow();
			DataBaseDetailView content = new DataBaseDetailView();
			viewData.RequestClose += new Action(view.Close);
			content.DataContext = viewData;

			view.Title = viewData.Title;
			view.MainGrid.Children.Clear();
			view.MainGrid.Children.Add(content);

			view.ShowDialog();

			return viewData.DialogResult;
		}

		#endregion
		#endregion

		#region Static Methods

		/// <summary>
		/// This is the shared host for the card dialogs. Null content throws before any window is
		/// created; otherwise the method returns the content's DialogResult once the modal window
		/// closes.
		/// </summary>
		protected static WPFMessageBoxResult ShowDialog(string dialogTitle, BaseCardDataViewData content)
		{
			if (content == null)
				throw new ArgumentNullException("Content is null");

			StandardWindow view = new StandardWindow();
			CardDataView contentView = new CardDataView();
			content.RequestClose += new Action(view.Close);
			contentView.DataContext = content;

			view.Title = dialogTitle;
			view.MainGrid.Children.Clear();
			view.MainGrid.Children.Add(contentView);

			view.ShowDialog();

			return content.DialogResult;
		}

		/// <summary>
		/// Hosts an InfoView and puts the title into the program window-title format. Unlike
		/// ShowDialog, it returns no result.
		/// </summary>
		private static void ShowHelpDialog(string dialogTitle, BaseViewData content)
		{
			if (content == null)
				throw new ArgumentNullException("Content is null");

			StandardWindow view = new StandardWindow();
			InfoView contentView = new InfoView();
			content.RequestClose += new Action(view.Close);
			contentView.DataContext = content;

			view.Title = string.Format(Resources.Window_Title_Program, dialogTitle);
			view.MainGrid.Children.Clear();
			view.MainGrid.Children.Add(contentView);

			// Clears any cursor override set by a caller, so the modal dialog shows the normal
			// pointer instead of an overridden one.
			System.Windows.Input.Mouse.OverrideCursor = null;

			view.ShowDialog();
		}

		#endregion

		#region IDisposable members
		public void Dispose()
		{
			// The base OnDispose is empty, so disposal does something only in subclasses that
			// override it.
			OnDispose();
		}

		protected virtual void OnDispose()
		{

		}
		#endregion
	}
}
