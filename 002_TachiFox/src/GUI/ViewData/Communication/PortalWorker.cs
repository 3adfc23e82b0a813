/*
 * Runs a portal synchronisation on a BackgroundWorker while a small window shows a progress bar.
 * The RunAsync overloads turn their argument into a list of request parameters, build the progress
 * window and start the worker; a call made while the worker is still busy only shows a message.
 * Worker_DoWork reads or builds the user INI, authenticates, asks the portal for response
 * parameters, then writes the updated INI, activation data and signature, reporting progress that
 * Worker_ProgressChanged passes to the progress view data. Worker_RunWorkerCompleted closes that
 * view, turns the outcome into a message or a response action, and may shut the application down.
 * The _isAutoStart flag set in RunAsync is read later to choose a modal window and to decide
 * whether connection errors stay silent.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Web.Services.Protocols;
using System.Windows;
using System.Windows.Controls;
using TachiFox.Builders.INI;
using TachiFox.Commons;
using TachiFox.GUI.View;
using TachiFox.GUI.ViewData.UserControlData;
using TachiFox.Models.Communication;
using TachiFox.Properties;
using WelleRex;
using WelleRex.Models;
using WelleRex.Models.Communication;
using WelleRex.Models.INI;
using WPFControls;
using View=TachiFox.GUI.View.UserControls.ProgressBar;
using Microsoft.Win32;
using Microsoft.VisualBasic;

namespace TachiFox.GUI.ViewData.Communication
{
    /// <summary>
    /// Verwaltet das Portal 
    /// </summary>
    public class PortalWorker : BaseViewData
    {
        #region Members

        /// <summary>
        /// NLog Logger...
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Portal
        /// </summary>
        private Portal _portal = new Portal();

        /// <summary>
        /// BackgroundWorker
        /// </summary>
        private readonly BackgroundWorker _worker;

        /// <summary>
        /// Progressbar
        /// </summary>
        private View.UserControls.ProgressBar _progressBar;

        /// <summary>
        /// ProgressbarViewData
        /// </summary>
        private ProgressBarViewData _progressBarViewData;

        /// <summary>
        /// IsAutoStart
        /// </summary>
        private bool _isAutoStart;

        #endregion Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of TachiFox.GUI.ViewData.Communication.PortalWorker.
        /// </summary>
        public PortalWorker()
        {
            // _worker is readonly and assigned only here, so this check always passes in the
            // constructor and the three handlers are wired exactly once per instance.
            if (_worker == null)
            {
                _worker = new BackgroundWorker();
                // Without this, every ReportProgress call in Worker_DoWork would throw
                // InvalidOperationException.
                _worker.WorkerReportsProgress = true;
                _worker.DoWork += Worker_DoWork;
                _worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
                _worker.ProgressChanged += Worker_ProgressChanged;
            }

            // Created early, but the completion handler sets it back to null, so RunAsync
            // recreates it for each later run.
            _progressBarViewData = new ProgressBarViewData();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Asynchroner Aufruf
        /// </summary>
        /// <param name="isAutoStart">Auto-Start</param>
        /// <param name="requestParam">Request-Parameter</param>
        public void RunAsync(Boolean isAutoStart, String requestParam)
        {
            // A bare id is wrapped into a RequestParameter and handed down; only the list overload
            // actually starts the worker.
            RunAsync(isAutoStart, new RequestParameter { Id = requestParam });
        }

        /// <summary>
        /// Asynchroner Aufruf
        /// </summary>
        /// <param name="isAutoStart">Auto-Start</param>
        /// <param name="requestParam">Request-Parameter</param>
        public void RunAsync(Boolean isAutoStart, RequestParameter requestParam)
        {
            // A single parameter becomes a one-element list, so Worker_DoWork always receives a
            // List<RequestParameter> as its argument.
            RunAsync(isAutoStart, new List<RequestParameter> { requestParam });
        }

        /// <summary>
        /// Asynchroner Aufruf
        /// </summary>
        /// <param name="isAutoStart">Auto-Start</param>
        /// <param name="requestParams">Request-Parameter</param>
        public void RunAsync(Boolean isAutoStart, List<RequestParameter> requestParams)
        {
            // Only one run at a time: IsBusy stays true until RunWorkerCompleted has been raised,
            // so a second call lands in the else branch.
            if (!_worker.IsBusy)
            {
                _isAutoStart = isAutoStart;
                var window = new StandardWindow { Title = String.Format(Resources.Window_Title_Program, Resources.Portal_Connect) };

                // The previous run's completion handler nulls both the progress bar and its view
                // data, so both are rebuilt here when needed.
                if (_progressBar == null)
                {
                    _progressBar = new View.UserControls.ProgressBar();
                }

                if (_progressBarViewData == null)
                {
                    _progressBarViewData = new ProgressBarViewData();
                }

                _progressBarViewData.Width = 230.0;
                _progressBarViewData.Height = 15.0;
                _progressBarViewData.ProgressVisibility = Visibility.Visible;
                _progressBarViewData.CurrentProgress = 0;
                // The completion handler calls Close on this view data, and this subscription is
                // what closes the window.
                _progressBarViewData.RequestClose += window.Close;

                _progressBar.DataContext = _progressBarViewData;

                window.MainGrid.Children.Clear();
                window.MainGrid.Children.Add(_progressBar);

                window.MainGrid.VerticalAlignment = VerticalAlignment.Center;
                window.Height = 100;
                window.Width = 250;
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                logger.Info(isAutoStart ? "Automatisches verbinden zum Portal." : "Benutzer startet verbinden zum Portal.");
                // The worker starts before the window is shown; with auto-start, ShowDialog blocks
                // the caller until the completion handler closes the window, while Show returns at
                // once.
                _worker.RunWorkerAsync(requestParams);

                if (isAutoStart)
                    window.ShowDialog();
                else
                    window.Show();
            }
            else
            {
                // The busy case starts nothing and only tells the user that a run is still in
                // progress.
                WPFMessageBox.Show(String.Format(Resources.Window_Title_Program, Resources.Portal_Connect),
                                   Resources.MsgProcessIsStillRunning,
                                   WPFMessageBoxButtons.OK,
                                   WPFMessageBoxImage.None);
            }
        }

        #endregion Methods

        #region EventHandling

        /// <summary>
        /// Runs on the worker thread; every exception thrown here reaches Worker_RunWorkerCompleted
        /// as e.Error, and the order of steps is: load INI, authenticate, fix URL, check
        /// availability, fetch responses, update INI and activation, then build and store the
        /// signature.
        /// </summary>
        void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
           
            var worker = sender as BackgroundWorker;

            // If the sender is not a BackgroundWorker, e.Result stays null, which the completion
            // handler converts to false and reports as Process_Error.
            if (worker == null) 
                return;

            var isSuccess = false;
            var hasRequestParams = false;

            // hasRequestParams later decides whether the first parameter's Id replaces the default
            // request id.
            var requestParams = e.Argument as List<RequestParameter>;
            if (requestParams != null && requestParams.Count > 0)
                hasRequestParams = true;

            // The INI and signature file paths are both built by appending their file names to the
            // storage directory read from HKLM.
            var baseDir = RegistryProvider.GetValueFromHKLMSubKeyEntry("SOFTWARE\\Solmenia\\TachiFox\\Driver", "UserStoragePath");

            var userIni = baseDir + "\\" + Ini.FileName;
            var userIniSignature = baseDir + "\\" + IniSignature.FileName;

            worker.ReportProgress(5, Resources.Portal_Connect_Init);
            // The Thread.Sleep calls between progress steps only pause the worker thread; they
            // change no data.
            Thread.Sleep(250);

            // Ini einlesen. Wenn nicht vorhanden, dann Default-Ini erstellen. Falls URL falsch, richtige URL ermitteln
            Ini currentIni;
            // Without a user INI, a default INI is built only in memory, with next-communication
            // and expiry dates shifted from now by the Portal month intervals; it is not written
            // to disk here.
            if (!File.Exists(userIni))
            {
                var nextCommDate = DateTime.Now.AddMonths(Portal.NextCommMonthInterval).ToString(Base.ShortDatePattern);
                var expireDate = DateTime.Now.AddMonths(Portal.ExpireDateMonthInterval).ToString(Base.ShortDatePattern);
                _portal = new Portal();

                currentIni = IniBuilder.BuildIni(null, 1, nextCommDate, expireDate, _portal.WebServiceUrlWithoutExtension);
            }
            else
            {
                currentIni = Ini.ReadFromFile(userIni);
            }

            // Wenn wir uns nicht am Portal anmelden können, dann eine neue Default-Ini erstellen.
            if (!_portal.AuthenticateClient(currentIni.Installation.InstNumber, currentIni.Client.Email))
            {
                // On a failed login the user INI is replaced by a freshly written default one and
                // then read back, so currentIni holds the default values from here on.
                try
                {
                    Interaction.MsgBox(Resources.LoginError, MsgBoxStyle.Information, null);
                    File.Delete(userIni);
                    IniBuilder.WriteDefaultIni(userIni, Portal.NextCommMonthInterval, Portal.ExpireDateMonthInterval, _portal.WebServiceUrlWithoutExtension);

                    Thread.Sleep(1000);

                    if (File.Exists(userIni))
                    {
                        // The activation window is WPF UI, so it is run on the UI thread through
                        // the dispatcher; Invoke blocks this worker until the delegate returns.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            Prolog.ShowActivationWindow(true);
                        });

                    }

                    currentIni = Ini.ReadFromFile(userIni);
                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception);
                    // Rethrowing hands the exception to the completion handler as e.Error.
                    throw;
                }
                
            }

            var url = currentIni.Portal.URL;

            // Any URL in the INI other than the fixed portal address is replaced by that address
            // and logged; ".asmx" is appended afterwards to form the service endpoint.
            if (url != "https://tachifox.portal.example/TachiFoxPortal")
            {
                url = "https://tachifox.portal.example/TachiFoxPortal";
                logger.Log(LogLevel.Error, "Falscher Pfad in INI-File! Falscher Pfad = " + currentIni.Portal.URL);
            }

            url += ".asmx";

            // Sprache setzen
            if (WelleRex.Settings.Language == (int)WelleRex.Models.Base.Language.FR)
                System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr");

            // Portal initialisieren
            _portal = new Portal(url);

            worker.ReportProgress(15, Resources.Portal_Connect_InitFinish);
            Thread.Sleep(250);


            // Portal erreichbar prüfen!
            worker.ReportProgress(20, Resources.Portal_Connect_CheckConnection);
            if (!_portal.IsAvailable)
            {
                // The completion handler compares this message text to decide that, in auto-start
                // mode, the failure is only logged.
                throw new Exception(Resources.MsgPortalNoConnectionAvailable);
            }

            _portal.AuthenticateClient(currentIni.Installation.InstNumber, currentIni.Client.Email);

            worker.ReportProgress(40, Resources.Portal_Connect_CheckConnectionFinish);
            Thread.Sleep(500);


            worker.ReportProgress(45, Resources.Portal_Connect_ReadData);

            // Parameter auslesen
            var responseParams = _portal.GetIniResponse(requestParams);

            // Only the first response's Action matters: anything other than updateIni or
            // updateIniSign stops the run through ResponseParameterFoundException, which the
            // completion handler passes to ResponseController.
            if (responseParams != null && responseParams.Count > 0)
            {
                if (responseParams[0].Action != "updateIni" && responseParams[0].Action != "updateIniSign")
                {
                    worker.ReportProgress(100);
                    Thread.Sleep(500);

                    throw new ResponseParameterFoundException(responseParams);
                }
                
                // updateIniSign marks success even if UpdateIni later returns null, in which case
                // the signature is built from currentIni.
                if (responseParams[0].Action == "updateIniSign")
                {
                    isSuccess = true;
                }
            }

            // Ini (vom Portal zurückgelesen einlesen)
            var requestId = WelleRex.Properties.RequestParameterValues.RP_9950;
            // The default request id is used unless the caller passed parameters, in which case
            // the first parameter's Id is used.
            if (hasRequestParams)
                requestId = requestParams[0].Id;

            logger.Trace("UpdateIni starten.");
            var newIni = _portal.UpdateIni(currentIni, requestId);
            if (newIni != null)
            {
                // The INI from the portal overwrites the user INI file at the same path.
                newIni.FilePath = userIni;
                newIni.WriteToFile();

                if (newIni.Client != null)
                {
                    var activation = Activation.Load();

                    // Each client field is copied only when it is non-empty and differs after
                    // trimming, and the activation is saved only if at least one field changed;
                    // City and Country are compared trimmed but stored as received.
                    var hasChanged = false;
                    if(!String.IsNullOrEmpty(newIni.Client.FirstName) &&
                        activation.FirstName != newIni.Client.FirstName.Trim())
                        {
                            activation.FirstName = newIni.Client.FirstName.Trim();
                            hasChanged = true;
                        }
                    if (!String.IsNullOrEmpty(newIni.Client.LastName) &&
                        activation.LastName != newIni.Client.LastName.Trim())
                    {
                        activation.LastName = newIni.Client.LastName.Trim();
                        hasChanged = true;
                    }
                    if (!String.IsNullOrEmpty(newIni.Client.Email) &&
                        activation.Email != newIni.Client.Email.Trim())
                    {
                        activation.Email = newIni.Client.Email.Trim();
                        // Email is written to both Email and EmailConfirm so the two activation
                        // fields stay equal.
                        activation.EmailConfirm = newIni.Client.Email.Trim();
                        hasChanged = true;
                    }
                    if (!String.IsNullOrEmpty(newIni.Client.Commune) &&
                        activation.City != newIni.Client.Commune.Trim())
                    {
                        activation.City = newIni.Client.Commune;
                        hasChanged = true;
                    }
                    if (!String.IsNullOrEmpty(newIni.Client.Country) &&
                        activation.Country != newIni.Client.Country.Trim())
                    {
                        activation.Country = newIni.Client.Country;
                        hasChanged = true;
                    }
                    if (!String.IsNullOrEmpty(newIni.Client.PostCode) &&
                        activation.PostalCode != newIni.Client.PostCode.Trim())
                    {
                        activation.PostalCode = newIni.Client.PostCode.Trim();
                        hasChanged = true;
                    }
                    
                    if(hasChanged)
                        activation.Save();
                }
                logger.Trace("UpdateIni erfolgreich");
                isSuccess = true;
            }

            // IniSignature (base64 encoded)
            IniSignature newIniSignature = null;
            // The signature is created only on success, from the new INI when one arrived and
            // otherwise from the current INI.
            if (isSuccess)
            {
                if (newIni != null)
                {
                    logger.Trace("Update IniSignature starten");
                    newIniSignature = _portal.CreateSignature("TachiFox", newIni, requestId);
                }
                else
                {
                    logger.Trace("Update IniSignature starten ({0})", "Current-Ini");
                    newIniSignature = _portal.CreateSignature("TachiFox", currentIni, requestId);
                }
            }


            worker.ReportProgress(70, Resources.Portal_Connect_Update_Data_Validate);
            Thread.Sleep(250);


            worker.ReportProgress(80, Resources.Portal_Connect_Update_Data);
            Thread.Sleep(250);


            if (isSuccess && newIniSignature != null)
            {
                // The signature is stored twice, in the registry under the Signature key with
                // Creator set to 2, and as a file next to the user INI.
                newIniSignature.Info.Creator = 2;
                newIniSignature.SaveToRegistry("SOFTWARE\\Solmenia\\TachiFox\\Driver\\Signature", IniBuilder.PublicKeyXmlFilePath, "Creator");

                // LEGACY
                newIniSignature.FilePath = userIniSignature;
                newIniSignature.WriteToFile();
                
                logger.Trace("UpdateIniSignature erfolgreich");
            }


            worker.ReportProgress(100);
            Thread.Sleep(500);


            // Any run that reaches this line reports true, whether or not the INI or signature was
            // updated; failures reach the completion handler only as exceptions.
            e.Result = true;
        }

        /// <summary>
        /// Runs on the thread that started the worker; it closes the progress view first, which
        /// also closes the window through RequestClose.
        /// </summary>
        void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bool isSuccess = false;
            var shutdown = false;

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

                // Errors are handled in order: silent no-connection in auto-start mode, SOAP
                // fault, response-parameter exception, then a general error dialog; each branch
                // returns so the success messages below are skipped.
                if (e.Error != null)
                {
                    // The comparison ignores case and surrounding spaces and matches the message
                    // thrown when the portal is unavailable.
                    if (_isAutoStart && (e.Error.Message.ToLower().Trim() == Resources.MsgPortalNoConnectionAvailable.ToLower().Trim()))
                    {
                        logger.Error(e.Error);
                        return;
                    }

                    // Only the exact SoapException type matches; the fault detail text is used as
                    // a resource key with "_Msg" appended, so a detail "X" looks up "X_Msg".
                    if (e.Error.GetType() == typeof(SoapException))
                    {
                        SoapException soapException = e.Error as SoapException;
                        var response = soapException.Detail.InnerText;

                        String msg = WelleRex.Properties.ResponseParameterValues.ResourceManager.GetString(response + "_Msg");

                        // An unknown fault key falls back to the SOAP message and marks the
                        // application for shutdown after the dialog.
                        if (String.IsNullOrEmpty(msg))
                        {
                            msg = soapException.Message;
                            shutdown = true;
                        }

                        var supportPart = Resources.Support_Text_Part2 + " " + Resources.Routiers_Email_Support;
                        WPFMessageBox.Show(String.Format(Resources.Window_Title_Program, Resources.Portal_Connect),
                                                         msg + Environment.NewLine + Environment.NewLine + supportPart, "SoapException - " + soapException.Detail.InnerText,
                                                         WPFMessageBoxButtons.OK,
                                                         WPFMessageBoxImage.Warning);

                        logger.Warn("{0} {1}", response, msg);
                        return;
                    }

                    if (e.Error.GetType() == typeof(ResponseParameterFoundException))
                    {
                        ResponseParameterFoundException rpLookupException = e.Error as ResponseParameterFoundException;
                        if (rpLookupException != null)
                        {
                            var erg = rpLookupException.ResponseParameters;

                            if (erg != null && erg.Count > 0)
                            {
                                // When ExecuteResponseForIni returns false, the application shuts
                                // down; an empty parameter list falls through to the general error
                                // dialog.
                                if (!ResponseController.ExecuteResponseForIni(erg))
                                    shutdown = true;

                                return;
                            }
                        }
                    }

                    // Allgemeiner Error
                    string innerException = null;
                    // The inner exception's message, if there is one, becomes the dialog's detail
                    // text.
                    if (e.Error.InnerException != null)
                    {
                        innerException = e.Error.InnerException.Message;
                        logger.Error(e.Error.InnerException);
                    }

                    WPFMessageBox.Show(String.Format(Resources.Window_Title_Program, Resources.Portal_Connect),
                                                     e.Error.Message, innerException,
                                                     WPFMessageBoxButtons.OK,
                                                     WPFMessageBoxImage.Warning);

                    logger.Warn("Fehler beim Verbinden zum Portal");
                    return;
                }

                // A null result (the early return in DoWork) converts to false.
                isSuccess = Convert.ToBoolean(e.Result);
                if (isSuccess)
                {
                    // Automatic runs that succeed stay silent; only manual runs get a
                    // confirmation.
                    if (!_isAutoStart)
                    {
                        WPFMessageBox.Show(String.Format(Resources.Window_Title_Program, Resources.Portal_Connect), Resources.Process_Sucessful,
                                           WPFMessageBoxButtons.OK,
                                           WPFMessageBoxImage.Information);
                    }
                }
                else
                {
                    WPFMessageBox.Show(String.Format(Resources.Window_Title_Program, Resources.Portal_Connect), Resources.Process_Error,
                                       WPFMessageBoxButtons.OK,
                                       WPFMessageBoxImage.Warning);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                WPFMessageBox.Show(String.Format(Resources.Window_Title_Program, Resources.Portal_Connect), ex.Message, ex.ToString(),
                                   WPFMessageBoxButtons.OK,
                                   WPFMessageBoxImage.Warning);
            }
            finally
            {
                // Repeats the cleanup for the case where the try block threw before the fields
                // were cleared.
                if (_progressBarViewData != null)
                {
                    _progressBarViewData.Close();
                    _progressBarViewData = null;
                }

                if (_progressBar != null)
                {
                    _progressBar = null;
                }

                // Shutdown sits in finally so it runs after the dialogs and despite the early
                // returns in the try block.
                if (shutdown)
                {
                    Application.Current.Shutdown();
                }
            }
        }

        /// <summary>
        /// Raised on the starting thread; it does nothing once the completion handler has cleared
        /// the view data.
        /// </summary>
        void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (_progressBarViewData == null)
                return;

            _progressBarViewData.CurrentProgress = e.ProgressPercentage;

            // ReportProgress calls without a state, such as the final 100, keep the previous
            // status text.
            if (e.UserState != null)
            {
                _progressBarViewData.StatusText = e.UserState as String;
            }
        }

        #endregion EventHandling
    }
}
