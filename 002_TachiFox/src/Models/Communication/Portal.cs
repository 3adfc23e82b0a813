using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Web.Services;
using System.Web.Services.Protocols;
using NLog;
using TachiFox.ch.tachifox.portal;
using WelleRex.Models;
using WelleRex.Models.Communication;
using WelleRex.Models.INI;

namespace TachiFox.Models.Communication
{
    /// <summary>
    /// Kommunikations-Klasse zum TachiFox-Portal.
    /// Baut die Verbindung erst auf, sobald die erste Kommunikation 
    /// benötigt wird.
    /// </summary>
    public class Portal : Base
    {
        #region Fields
        /// <summary>
        /// The proxy and header are static, so every Portal instance in the process shares one
        /// connection and one login state.
        /// </summary>
        static NLog.Logger logger = LogManager.GetCurrentClassLogger();
        private static TachiFoxPortal _tFPortalInstance;
        private static SecuredWebServiceHeader _soapHeader;
        public enum PortalCommStates : byte
        {
            Offline = 1,
            TemporaryOnline = 2,
            Online = 3
        }

        /// <summary>
        /// Webservice URL ohne Extension 
        /// </summary>
        public const string WebServiceExtension = ".asmx";
        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="Portal" /> Klasse.
        /// </summary>
        public Portal()
        {
            CreateTFPortalInstance();
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="Portal" /> Klasse.
        /// </summary>
        /// <param name="webserviceUrl">The webservice URL.</param>
        public Portal(string webserviceUrl)
        {
            CreateTFPortalInstance(webserviceUrl);
        }

        /// <summary>
        /// Returns the local machine's network state only; it says nothing about whether the portal
        /// itself answers.
        /// </summary>
        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);

        //Creating a function that uses the API function...
        public static bool IsConnectedToInternet()
        {
            int Desc;
            return InternetGetConnectedState(out Desc, 0);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Creates the TF portal instance.
        /// </summary>
        private static void CreateTFPortalInstance()
        {
            // With a null URL the proxy keeps its generated default address.
            CreateTFPortalInstance(null);
        }
        /// <summary>
        /// Creates the TF portal instance.
        /// </summary>
        /// <param name="webServiceUrl">The web service URL.</param>
        private static void CreateTFPortalInstance(string webServiceUrl)
        {
            try
            {
                //Webservice Aufruf-Instanz
                if (_tFPortalInstance == null)
                {
                    _tFPortalInstance = new TachiFoxPortal();
                    if (!string.IsNullOrEmpty(webServiceUrl))
                    {
                        //Avoid typing mistakes in INI-File

                        if (webServiceUrl != "https://portal.example/TachiFoxPortal")
                        {
                            logger.Log(NLog.LogLevel.Error, "Falscher Pfad in INI-File! Falscher Pfad = " + webServiceUrl);
                            webServiceUrl = "https://portal.example/TachiFoxPortal";   
                        }


                        
                        // The comparison ignores case, so "X.ASMX" is not given a second
                        // extension; for example ".../TachiFoxPortal" becomes
                        // ".../TachiFoxPortal.asmx".
                        if (!webServiceUrl.ToLower().EndsWith(WebServiceExtension))
                        {
                            webServiceUrl += WebServiceExtension;
                        }
                        _tFPortalInstance.Url = webServiceUrl;
                        
                    }
                }

                //Anmelde-Header
                if (_soapHeader == null)
                {
                    // The header is created empty here and filled in only by AuthenticateClient.
                    _soapHeader = new SecuredWebServiceHeader();
                }
            }
            catch (WebException)
            {
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Liest die von TachiFox.Portal angeforderten Parameter.
        /// Es werden jeweils die letzten Werte zurück geliefert.
        /// </summary>
        /// <param name="requestParams">Die Anforderungsparameter.</param>
        /// <returns></returns>
        /// <exception cref="System.Web.Services.Protocols.SoapException"></exception>
        /// <exception cref="System.Net.WebException"></exception>
        public List<ResponseParameter> GetIniResponse(List<RequestParameter> requestParams)
        {
            List<ResponseParameter> resultList = null;
            try
            {
                // An empty or null request list skips the service call and returns null, not an
                // empty list.
                if (_tFPortalInstance != null && requestParams != null && requestParams.Count != 0)
                {
                    List<string> identList = new List<string>();
                    foreach (RequestParameter param in requestParams)
                    {
                        // Null entries and entries without an Id are dropped, so the array sent
                        // can be shorter than the input list.
                        if (param == null || string.IsNullOrEmpty(param.Id))
                        {
                            continue;
                        }

                        identList.Add(param.Id);
                    }

                    string[] ResponseParams = _tFPortalInstance.GetIniResponse(identList.ToArray());
                    // Each returned string becomes one ResponseParameter's Action; an empty reply
                    // gives null, just as no call does.
                    if (ResponseParams != null && ResponseParams.Any())
                    {
                        resultList = ResponseParams.Select(s => new ResponseParameter { Action = s }).ToList();
                    }
                }
            }    
            catch (SoapException ex)
            {
                logger.Error(ex);
                throw;
            }
            catch (WebException ex)
            {
                logger.Error(ex);
                throw;
            }

            return resultList;
        }

        /// <summary>
        /// Übermittelt den INI-Inhalt an den TachiFox.Portal.
        /// Von TachiFox.Portal wird das aktualisierte INI zurück geliefert.
        /// </summary>
        /// <param name="ini">Der INI-Inhalt.</param>
        /// <param name="requestParam">Parameter-Anforderung.</param>
        /// <returns></returns>
        /// <exception cref="System.Web.Services.Protocols.SoapException"></exception>
        /// <exception cref="System.Net.WebException"></exception>
        public Ini UpdateIni(Ini ini, string requestParam)
        {
            // Null means no proxy, nothing to serialise, or an empty service reply; transport and
            // SOAP errors are logged and rethrown instead.
            if (_tFPortalInstance == null)
            {
                return null;
            }

            Ini result;
            try
            {
                byte[] fileContent = ini.WriteToFileBytes();
                if (fileContent == null)
                {
                    return null;
                }

                byte[] newFileContent = _tFPortalInstance.UpdateIni(fileContent, requestParam);
                if (newFileContent == null)
                {
                    return null;
                }

                result = Ini.ReadFromBytes(newFileContent);
            }
            catch (SoapException ex)
            {
                logger.Error(ex);
                throw;
            }
            catch (WebException ex)
            {
                logger.Error(ex);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Erstellt auf Anforderung vom TachiFox.Portal, anhand der Werte im
        /// übermittelten INI, anhand des übermittelten Ident, eine 
        /// IniSignatur.
        /// </summary>
        /// <param name="ident">Requester-Identifikation.</param>
        /// <param name="ini">Anforderungsparameter im INI.</param>
        /// <param name="requestParam">Parameter-Anforderung.</param>
        /// <returns></returns>
        public IniSignature CreateSignature(string ident, Ini ini, string requestParam)
        {
            if (_tFPortalInstance == null)
            {
                return null;
            }

            IniSignature iniSignature;
            try
            {
                byte[] fileContent = ini.WriteToFileBytes();
                if (fileContent == null)
                {
                    return null;
                }

                var result = Ini.ReadFromBytes(fileContent);

                // Unlike UpdateIni, service failures here are logged and turned into null rather
                // than rethrown.
                byte[] signature = _tFPortalInstance.GetIniSign(ident, fileContent, requestParam);
                iniSignature = signature != null ? IniSignature.ReadFromBytes(signature) : null;
            }
            catch (SoapException ex)
            {
                logger.Error(ex);
                return null;
            }
            catch (WebException ex)
            {
                logger.Error(ex);
                return null;
            }

            return iniSignature;
        }

        /// <summary>
        /// Authentifizieren am Portal.
        /// </summary>
        /// <param name="installationNbr">Die Installations-Nbr.</param>
        /// <param name="email">Die Email.</param>
        /// <returns></returns>
        public bool AuthenticateClient(string installationNbr, string email)
        {
            try
            {
                if (_tFPortalInstance == null)
                {
                    logger.Warn("Portal nicht verfügbar");
                    return false;
                }

                // The email goes out only on the authentication call; after success it is cleared
                // and the token alone identifies later calls.
                _soapHeader.InstallationNbr = installationNbr;
                _soapHeader.Email = email;

                // Assigning the shared header here means every later call from any Portal instance
                // carries these credentials.
                _tFPortalInstance.SecuredWebServiceHeaderValue = _soapHeader;

                string authenticatedToken = _tFPortalInstance.AuthenticateInstClient();
                // An empty token counts as failure and leaves the header holding installation
                // number and email without a token.
                if (string.IsNullOrEmpty(authenticatedToken))
                {
                    return false;
                }

                _soapHeader.AuthenticatedToken = authenticatedToken;
                _soapHeader.Email = null;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return false;
            }

            return true;
        }

        #endregion

        #region Public Properties

        public string WebServiceUrl
        {
            get 
            {
                // Throws if no proxy exists, unlike the other properties, which check for null.
                return _tFPortalInstance.Url; 
            }
            private set
            {
                if (_tFPortalInstance.Url == value)
                    return;

                _tFPortalInstance.Url = value;
            }
        }

        public string WebServiceUrlWithoutExtension
        {
            get
            {
                // Strips every occurrence of ".asmx", not just a trailing one; no extension gives
                // an empty string rather than the URL.
                if ((!string.IsNullOrEmpty(WebServiceUrl)) && (WebServiceUrl.Contains(WebServiceExtension)))
                {
                    return WebServiceUrl.Replace(WebServiceExtension, string.Empty);
                }
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether Portal is available.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is available; otherwise, <c>false</c>.
        /// </value>
        public bool IsAvailable
        {
            get
            {
                if (_tFPortalInstance == null)
                {
                    return false;
                }

                byte commOk;
                try
                {
                    
                    // The returned state is not inspected; any answer without an exception counts
                    // as available.
                    commOk = (byte)_tFPortalInstance.GetCommState();
                    
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                    return false;
                }
                return true;
            }
        }


        /// <summary>
        /// Gets a value indicating whether a connection to the internet is available.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is available; otherwise, <c>false</c>.
        /// </value>
        public bool IsInternetAvailable
        {
            get { return IsConnectedToInternet(); }
        }


        /// <summary>
        /// Erhält das nächste Kommunikations-Datum.
        /// </summary>
        /// <value>Das nächste Kommunikations-Datum.</value>
        public string NextCommDate
        {
            get
            {
                if (_tFPortalInstance == null)
                {
                    return null;
                }

                try
                {
                    string dateString = _tFPortalInstance.GetInstallationNextCommDate();
                    return dateString;
                }
                catch (Exception)
                {

                    return null;
                }
            }
        }

        /// <summary>
        /// Gibt das Ablaufdatum der Online-Überwachung zurück. 
        /// Das Ablaufdatum ergibt sich vom letzen Ausgabe-Datum + 12 Monate.
        /// Dieses Datum wird direkt vom TForxDevice in dessen INI-Konfigurationsdatei
        /// abgelegt und vom TachiFox.Portal abgefragt.
        /// </summary>
        /// <value>Das Ablaufdatum der Online-Überwachung.</value>
        public string ExpireDate
        {
            get
            {
                if (_tFPortalInstance == null)
                {
                    return null;
                }

                try
                {
                    string expireDate = _tFPortalInstance.GetInstallationExpireDate();
                    return expireDate;
                }
                catch (WebException ex)
                {
                    logger.Error(ex);
                    return null;
                }
            }
        }

        public PortalCommStates CommState
        {
            get
            {
                if (_tFPortalInstance == null)
                {
                    return PortalCommStates.Offline;
                }

                try
                {
                    byte commState = (byte)_tFPortalInstance.GetCommState();
                    // The byte is cast without a range check, so a value outside 1..3 gives an
                    // unnamed enum value.
                    return (PortalCommStates)commState;
                }
                catch (Exception ex)
                {
                    logger.Error(ex);
                    return PortalCommStates.Offline;
                }
            }
        }

        public static int NextCommMonthInterval
        {
            get { return 1; }
        }

        public static int ExpireDateMonthInterval
        {
            get { return 12; }
        }
        #endregion
    }
}
