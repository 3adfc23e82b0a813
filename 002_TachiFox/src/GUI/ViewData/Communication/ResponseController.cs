using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Linq;

using NLog;

using WelleRex;
using WelleRex.Models;
using WelleRex.Models.Communication;
using WelleRex.Models.INI;
using WelleRex.Models.SmartCard;
using WelleRex.Properties;

using TachiFox.Commons;
using TachiFox.Builders.INI;
using TachiFox.GUI.ViewData.SmartCard;

namespace TachiFox.GUI.ViewData.Communication
{
    /// <summary>
    /// Carries out the portal's response actions in the order received. Each action's status is
    /// passed on to the actions after it.
    /// </summary>
    public static class ResponseController
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        private const string RegistrySignatureFixPart = IniBuilder.PublicKeyXmlFilePath;

        /// <summary>
        /// Returns false when an activation or file action failed, or when the last signature check
        /// failed. In the signature case it also shows the user an error first.
        /// </summary>
        public static bool ExecuteResponseForIni(List<ResponseParameter> respParams)
        {
            bool result = true;
            bool isFileActionOk = true;
            string requestParamValueKey = string.Empty;

            //Prepare INI and signatures of both ini file and registry
            string rootDir = RegistryProvider.GetValueFromHKLMSubKeyEntry("SOFTWARE\\Solmenia\\TachiFox\\Driver", "UserStoragePath");
            string iniFile = rootDir + "\\" + WelleRex.Models.INI.Ini.FileName;
            string iniSignFile = rootDir + "\\" + WelleRex.Models.INI.IniSignature.FileName;

            //Prepare ini with file
            Ini ini = new Ini(iniFile);    
            //Prepare ini signature with file
            IniSignature iniSign = new IniSignature(iniSignFile);
            //Prepare ini signature with registry
            IniSignature iniSignReg = IniSignature.ReadFromRegistry("SOFTWARE\\Solmenia\\TachiFox\\Driver\\Signature", RegistrySignatureFixPart);

            TachiFox.Models.Communication.Portal portal = new TachiFox.Models.Communication.Portal();            

            //Execute action based on response parameter collection
            foreach (ResponseParameter param in respParams)
            {
                // Entries without an action and unknown actions are skipped, so they do not change
                // the result.
                if( string.IsNullOrEmpty(param.Action))
                {
                    continue;
                }
                
                string paramAction = param.Action.Trim();

                //Validate ini file signature stored in separate file
                if (paramAction == "validateIniSign")
                {
                    // Each validation overwrites result. When both signature actions appear, only
                    // the later one decides.
                    result = ValidateIniSign(isFileActionOk, ini, iniSign, result, ref requestParamValueKey);
                    continue;
                }

                //Validate ini file signature stored in registry
                if (paramAction == "validateIniSignReg")
                {
                    result = ValidateIniSignRegistry(isFileActionOk, ini, result, ref requestParamValueKey);
                    continue;
                }

                //Display Activitaion window
                if (paramAction == "showActivationWindow")
                {
                    // The key set here is passed to the request that doCommunicate sends. Any
                    // later action that sets a key replaces it.
                    requestParamValueKey = ShowActivationWindow(requestParamValueKey, ref isFileActionOk);
                    continue;
                }

                //Build default ini file
                if (paramAction == "buildDefaultIni")
                {
                    requestParamValueKey = BuildDefaultIni(requestParamValueKey, iniFile, portal, ref isFileActionOk);                    
                    continue;
                }
                
                //Pre-Condition: File must be a valid TachiFox ini file
                if (paramAction == "doCommunicate")
                {
                    // This uses the key from the last action before it that set one.
                    portal = Communicate(isFileActionOk, portal, ini, requestParamValueKey);                    
                    continue;
                }

                //Shutdown app
                if (paramAction == "doShutdown")
                {
                    // Shutdown only asks the application to stop, so the loop keeps running over
                    // the remaining actions.
                    Shutdown();
                    continue;
                }
            }

            //Validiere aktionen. Wenn action fehlschlägt und als ungültig disqualifiziert ist, wird false zurückgegeben
            if(!isFileActionOk)
            {
                return false;
            }
            //Validiere Dateien. Wenn Dateivalidierung (e.g. signatur) fehlschlägt ist, wird false zurückgegeben
            else if (!result)
            {
                WPFControls.WPFMessageBox.Show(
                    string.Format(Properties.Resources.Window_Title_Program,Properties.Resources.Ini_Title_CheckIni),
                    string.Format(Properties.Resources.MsgIniFileSignatureInvalid,Properties.Resources.ProgramName),
                    WPFControls.WPFMessageBoxButtons.OK,
                    WPFControls.WPFMessageBoxImage.Error);
                logger.Warn(@"Ini Datei {0} wurde verändert",iniFile);
                return false;
            }
            //korrekt
            else
            {
                return true;
            }
        }

        private static void Shutdown()
        {
            logger.Info("Action Shutdown");
            Application.Current.Shutdown();
        }

        private static TachiFox.Models.Communication.Portal Communicate(bool isActionOk, TachiFox.Models.Communication.Portal portal, Ini ini, string requestParamValueKey)
        {
            logger.Trace(@"Action '{0}' ausführen", "doCommunicate");

            //Validiere Aktion. Es muss sichergestellt werden, dass die vorherige Aktion erfolgreich verlaufen ist.
            if (isActionOk)
            {
                //Read from ini file. If not available, create default

                portal = (ini.IsExist) ?
                    new TachiFox.Models.Communication.Portal(WelleRex.Models.INI.Ini.ReadFromFile(ini.FilePath).Portal.URL) :
                    new TachiFox.Models.Communication.Portal();

                //Starte die Kommunikation, falls die Portal Url gültig ist
                if (portal.IsAvailable)
                {
                    logger.Trace(@"Action '{0}': Portal ist verfügbar. Starte PortalWorker", "doCommunicate");
                    PortalWorker portalWorker = new PortalWorker();;
                    // Starts the communication without waiting, so this method returns before the
                    // exchange is done.
                    portalWorker.RunAsync(true, new RequestParameter() { Id = requestParamValueKey });
                    logger.Trace(@"Action '{0}' abgeschlossen", "doCommunicate");
                }
                else
                {
                    //Portal nicht verfügbar. Keine Kommunikation möglich
                    logger.Trace(@"Action '{0}' nicht möglich. Portal nicht verfügbar.", "doCommunicate");
                }
            }
            else
            {
                logger.Trace(@"Action '{0}' ungültig, da vorheriger Prozess nicht abgeschlossen wurde.", "doCommunicate");
            }

            return portal;
        }

        private static string BuildDefaultIni(string requestParamValueKey, string iniFile, TachiFox.Models.Communication.Portal portal, ref bool isActionOk)
        {
            //Mache aus Cursor eine Sanduhr, da es einige Zeit dauern kann
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            logger.Trace(@"Action '{0}' ausführen", "buildDefaultIni");
            // The key is set even when the action is skipped because an earlier one failed.
            requestParamValueKey = RequestParameterValues.RP_1010;
            //Validiere Aktion. Es muss sichergestellt werden, dass die vorherige Aktion erfolgreich verlaufen ist.
            if (isActionOk)
            {
                // A failed write turns isActionOk false, and every later action that checks it is
                // skipped.
                isActionOk = IniBuilder.WriteDefaultIni(iniFile, TachiFox.Models.Communication.Portal.NextCommMonthInterval, TachiFox.Models.Communication.Portal.ExpireDateMonthInterval, portal.WebServiceUrlWithoutExtension);
                System.Windows.Input.Mouse.OverrideCursor = null;
                logger.Trace(@"Action '{0}' abgeschlossen", "buildDefaultIni");
            }
            else
            {
                logger.Trace(@"Action '{0}' ungültig, da vorheriger Prozess nicht abgeschlossen wurde.", "buildDefaultIni");
            }

            return requestParamValueKey;
        }

        private static string ShowActivationWindow(string requestParamValueKey, ref bool isActionOk)
        {
            logger.Trace(@"Action '{0}' ausführen", "showActivationWindow");
            // Declining activation sets isActionOk false, and the caller then returns false.
            requestParamValueKey = RequestParameterValues.RP_0900;
            //Validiere Aktion. Es muss sichergestellt werden, dass die vorherige Aktion erfolgreich verlaufen ist.
            if (isActionOk)
            {
                isActionOk = Prolog.ShowActivationWindow(true);
            }
            else
            {
                logger.Trace(@"Action '{0}' ungültig, da vorheriger Prozess nicht abgeschlossen wurde.", "showActivationWindow");
            }
            return requestParamValueKey;
        }

        private static bool ValidateIniSignRegistry(bool isActionOk, Ini ini, bool isIniOk, ref string requestParamValueKey)
        {
            logger.Trace(@"Action '{0}' ausführen", "validateIniSignRegistry");

            //Validiere Aktion. Es muss sichergestellt werden, dass die vorherige Aktion erfolgreich verlaufen ist.
            if (isActionOk)
            {
                //Read INI Signature from registry
                IniSignature iniSignReg = IniSignature.ReadFromRegistry("SOFTWARE\\Solmenia\\TachiFox\\Driver\\Signature", RegistrySignatureFixPart);
                //Build INI Signature with ini file
                IniSignature iniSignBld = IniBuilder.BuildIniSignature("TachiFox", ini.FilePath);
                //Validate
                isIniOk = ini.IsValid(iniSignBld, iniSignReg);
                // The registry check uses the keys RP_2045 and RP_2015, and the file check uses
                // RP_2040 and RP_2010, so the portal can tell the two checks apart.
                requestParamValueKey = (!isIniOk) ? RequestParameterValues.RP_2045 : RequestParameterValues.RP_2015;
            }
            else
            {
                logger.Trace(@"Action '{0}' ungültig, da vorheriger Prozess nicht abgeschlossen wurde.", "validateIniSignRegistry");
            }

            // When skipped, the incoming isIniOk is returned unchanged.
            return isIniOk;
        }

        private static bool ValidateIniSign(bool isActionOk, Ini ini, IniSignature iniSign, bool isIniOk, ref string requestParamValueKey)
        {
            logger.Trace(@"Action '{0}' ausführen", "validateIniSign");

            //Validiere Aktion. Es muss sichergestellt werden, dass die vorherige Aktion erfolgreich verlaufen ist.
            if (isActionOk)
            {
                //Vergleiche Signaturen                
                IniSignature iniSignBld = IniBuilder.BuildIniSignature("TachiFox", ini.FilePath);
                IniSignature iniSignFile = IniSignature.ReadFromFile(iniSign.FilePath);
                // The signature built from the current settings file is compared with the one
                // saved in the separate signature file.
                isIniOk = ini.IsValid(iniSignBld, iniSignFile);
                requestParamValueKey = (!isIniOk) ? RequestParameterValues.RP_2040 : RequestParameterValues.RP_2010;
            }
            else
            {
                logger.Trace(@"Action '{0}' ungültig, da vorheriger Prozess nicht abgeschlossen wurde.", "validateIniSign");
            }

            return isIniOk;
        }
    }
}
