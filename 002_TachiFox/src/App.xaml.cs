using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Web.Services;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using NLog;

using TachiFox;
using TachiFox.Builders.INI;
using TachiFox.Commons;
using TachiFox.GUI.View;
using TachiFox.GUI.ViewData;
using TachiFox.GUI.ViewData.Communication;
using TachiFox.Models.Communication;
using WelleRex;
using WelleRex.Models;
using WelleRex.Models.Communication;
using WelleRex.Models.INI;
using WelleRex.Models.Program;
using WelleRex.Models.SQL;
using WelleRex.Models.SmartCard;

using WPFControls;


namespace TachiFox
{
	/// <summary>
	/// Interaction logic for Prolog.xaml
	/// </summary>
	public partial class Prolog : Application
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();

		private static Common _common = null;
		private static Paths _paths = null;

		private void Prolog_Startup(
			object sender,
			StartupEventArgs e)
		{
			try
			{
#if !DEBUG
				AppDomain.CurrentDomain.UnhandledException +=
					new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
#endif

				this.ShutdownMode =
					ShutdownMode.OnExplicitShutdown;

				if (WelleRex.Settings.Language == (int) WelleRex.Models.Base.Language.FR)
				{
					System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("fr");
					System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
					TachiFox.Properties.Resources.Culture = new System.Globalization.CultureInfo("fr");
					WelleRex.Properties.Resources.Culture = new System.Globalization.CultureInfo("fr");
					WPFControls.Properties.Resources.Culture = new System.Globalization.CultureInfo("fr");
				}

				// Fragt nach dem Pfad worin alle zugehorige Files die Verwaltung und Personalisierung
				// der Karten gesichert wird.
				if (!TachiFox.GUI.ViewData.BaseViewData.ShowSaveUserStoragePath())
				{
					return;
				}

				_paths = Paths.CreatePaths(RegistryProvider.GetValueFromHKLMSubKeyEntry(
					"SOFTWARE\\Solmenia\\TachiFox\\Driver",
					"UserStoragePath"));

				_common = Common.CreateCommon(_paths);

				if (!_paths.IsValid ||
					!_common.InitCommon())
				{
					string msg = _paths.ErrorMessage;
					WPFMessageBox.Show(
						string.Format(TachiFox.Properties.Resources.Window_Title_Program, "StartUp"),
						msg,
						WPFMessageBoxButtons.OK,
						WPFMessageBoxImage.Warning);
					return;
				}

				string fmt = _paths.DataBasePath + "\\{0}";
				string dbPath = string.Format(fmt, "DriverCard_V201.mdb");
				string dbConnectionPath = string.Format(fmt, "DriverCard_V201.mdw");

				BaseModelData.Database = OleDatabase.CreateOleDatabase(dbPath, dbConnectionPath,
					BaseModelData.DbUser, BaseModelData.DbUserPassword);

				OleDatabase database = BaseModelData.Database;
				if (!database.IsValid)
				{
					string msg = database.ErrorMessage;
					WPFMessageBox.Show(
						string.Format(TachiFox.Properties.Resources.Window_Title_Program, "StartUp"),
						msg,
						WPFMessageBoxButtons.OK,
						WPFMessageBoxImage.Warning);

					logger.Warn("Datenbank ist ungültig");
					logger.Error(database.Error);
					return;
				}

				if (!OleIO.IsDatabaseVersionValid("02.00.01", "Version"))
				{
					logger.Trace("Datenbakversion {0} ist ungültig.", "02.00.01");

					WPFMessageBox.Show(
					   string.Format(TachiFox.Properties.Resources.Window_Title_Program, "2.5.0"),
					   string.Format(
						   TachiFox.Properties.Resources.MsgValidationDBVersionInvalid,
						   "02.00.01",
						   TachiFox.Properties.Resources.ProgramName),
					   WPFMessageBoxButtons.OK,
					   WPFMessageBoxImage.Question);

					return;
				}

				Installation installation = Installation.LoadLastEntry();

				if (!Installation.IsDateEntry ||
					installation == null)
				{
					Installation.SaveEntry(DateTime.Now,
						"2.5.0",
						53);
				}
				else if (
					(installation.VersionCode < 53))
				{
					Installation.SaveEntry(DateTime.Now,
						"2.5.0",
						53);
				}

				CardDBManager cardDBManager = new CardDBManager();
				var succ = cardDBManager.DeleteWrongArbeitstage();

				if (ShowActivationWindow())
				{
					if (!ValidateIniAndIniSignature())
					{
						return;
					}

					string fileName = Paths.InstallationPath("SOFTWARE\\Solmenia\\TachiFox\\Driver");
					fileName = RegistryProvider.GetValueFromHKLMSubKeyEntry("SOFTWARE\\Solmenia\\TachiFox\\Driver", "UserStoragePath");
					string iniFile = fileName + "\\" + Ini.FileName;
					string iniSignatureFile = fileName + "\\" + IniSignature.FileName;

					MainWindow mainWindow = new MainWindow();
					MainViewData mainViewData = new MainViewData(iniFile);
					mainViewData.RequestClose += new Action(mainWindow.Close);
					mainWindow.DataContext = mainViewData;

					mainWindow.ShowDialog();
				}
			}
			catch (Exception ex)
			{
				logger.Error(ex);

				WPFMessageBoxResult result = WPFMessageBox.Show(
					string.Format(TachiFox.Properties.Resources.Window_Title_Program, "2.5.0") + " - Error",
					ex.Message,
					ex.ToString(),
					WPFMessageBoxButtons.OK,
					WPFMessageBoxImage.Warning);
			}
			finally
			{
				Mouse.OverrideCursor = Cursors.Arrow;

				logger.Info("{0} {1} wurde beendet", "TachiFox", "2.5.0");
				Application.Current.Shutdown();
			}
		}

		private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			Exception ex = (e.ExceptionObject as Exception);
			logger.Error(ex);

			WPFMessageBoxResult result = WPFMessageBox.Show(
				string.Format(TachiFox.Properties.Resources.Window_Title_Program, "2.5.0") + " - Error",
				ex.Message,
				ex.ToString(),
				WPFMessageBoxButtons.OK,
				WPFMessageBoxImage.Warning);
		}

		private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			logger.Error(e.Exception);

			WPFMessageBoxResult result = WPFMessageBox.Show(
				string.Format(TachiFox.Properties.Resources.Window_Title_Program, "2.5.0") + " - Error",
				e.Exception.Message,
				e.Exception.ToString(),
				WPFMessageBoxButtons.OK,
				WPFMessageBoxImage.Warning);

			e.Handled = true;
		}

		#region Aktivierungsvorgang

		/// <summary>
		/// Überprüft die Aktivierung des Programmes.
		/// </summary>
		/// <returns>
		/// True, wenn die Aktivierung erfolgreich überprüft wurde, false sonst.
		/// </returns>
		protected static bool ShowActivationWindow()
		{
			return ShowActivationWindow(false);
		}

		/// <summary>
		/// Überprüft die Aktivierung des Programmes.
		/// </summary>
		/// <param name="isNewActivation">
		/// True, wenn eine Aktivierung angestosst wurde, false sonst.
		/// </param>
		/// <returns>
		/// True, wenn die Aktivierung erfolgreich überprüft wurde, false sonst.
		/// </returns>
		public static bool ShowActivationWindow(bool isNewActivation)
		{
			bool result = false;

			try
			{
				// Wird Activierungsstatus geladen.
				Activation activation = Activation.Load();
				if (activation == null ||
					isNewActivation)
				{
					activation = new Activation();
				}
				else
				if (activation != null)
				{
					if (activation.IsActivationValid)
					{
						return true;
					}
				}

				// Ansonsten wird neue Aktivierung geöffnet.
				ActivationViewData viewData = new ActivationViewData(activation);
				ActivationWindows activationWindow = new ActivationWindows();
				viewData.RequestClose += new Action(activationWindow.Close);
				activationWindow.DataContext = viewData;
				activationWindow.ShowDialog();

				// Ergebnis vom Öffnen der ACtivationsfenter.
				result = activation.IsActivationValid;
			}
			catch (Exception ex)
			{
				result = false;
				logger.Error<Exception>(ex);
			}

			return result;
		}

		#endregion

		#region INI Logik

		private bool ValidateIniAndIniSignature()
		{
			try
			{
				string fileName = Paths.InstallationPath("SOFTWARE\\Solmenia\\TachiFox\\Driver");
				fileName = RegistryProvider.GetValueFromHKLMSubKeyEntry("SOFTWARE\\Solmenia\\TachiFox\\Driver", "UserStoragePath");
				string iniFile = fileName + "\\" + Ini.FileName;
				string iniSignatureFile = fileName + "\\" + IniSignature.FileName;

				Ini ini = new Ini(iniFile);
				IniSignature iniSignature = new IniSignature(iniSignatureFile);

				IniSignature installerIniSignature = IniSignature.ReadFromRegistry("SOFTWARE\\Solmenia\\TachiFox\\Driver\\Signature",
					"1727AD3F7AC910FB47D6BD82A0F7091CEB47628BD8FA7746BCDE084BA7F638AB172D6A83B40CB4F18C8845DF7EBA730824B74DD437F");

				IniSignature.CreatorOfSignature signatureCreator = IniSignature.CreatorOfSignature.Undefined;
				if (installerIniSignature != null)
				{
					signatureCreator = (IniSignature.CreatorOfSignature)installerIniSignature.Info.Creator;
				}

				List<RequestParameter> requestParams = IniHelper.GetReqParamsByIniSituation(
					signatureCreator,
					ini,
					iniSignature);

				Portal portal = null;
				if (ini.IsExist)
				{
					portal = new Portal(Ini.ReadFromFile(iniFile).Portal.URL);
				}
				else
				{
					portal = new Portal();
				}

				List<ResponseParameter> listOfResponseParams = new List<ResponseParameter>();

				if (portal.IsAvailable)
				{
					logger.Trace("Portal verfügbar. Starte Portalworker (RequestParams: {0})", requestParams.Count);

					PortalWorker portalWorker = new PortalWorker();
					portalWorker.RunAsync(true, requestParams);
				}
				else
				{
					logger.Trace("Portal nicht verfügbar. Starte Portalworker (RequestParams: {0})", requestParams.Count);

					// Keine Gültigkeitsprüfung
					foreach (RequestParameter reqParam in requestParams)
					{
						logger.Trace("RequestParam: {0}; RequestParam.Message: {1}", reqParam.Id, reqParam.Text);

						listOfResponseParams.AddRange(ResponseParameters.GetActionById(reqParam.Id.Replace("RP", "RS")));
					}

					if (!ResponseController.ExecuteResponseForIni(listOfResponseParams))
					{
						return false;
					}
				}

				if (!TachiFox.GUI.ViewData.ActivationViewData.IsInstallationAuthorized(iniFile))
				{
					return false;
				}

				return true;
			}
			catch (Exception ex)
			{
				logger.Error<Exception>(ex);
			}

			return false;
		}

		#endregion
	}
}
