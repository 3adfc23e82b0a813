/*
 * Builds the program's INI data from the stored activation and the last installation entry, writes
 * it to disk and can also store it in the registry. It also produces signatures over the INI
 * bytes. WriteDefaultIni drives a first setup: it turns month offsets into the next-communication
 * and expiry dates, calls WriteIni with registry saving on, then reads the written file back
 * through BuildIniSignature and stores that signature under the "Signature" subkey of the driver
 * path. IniHelper turns the caller kind and the presence of INI and signature files into request
 * parameter ids, rebuilding a signature and comparing it where a check is needed. Both classes
 * share the registry path and key constants.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using NLog;
using TalriTro.All.Lib;
using TachiFox.Commons;
using WelleRex.Models;
using WelleRex.Models.Communication;
using WelleRex.Models.INI;
using WelleRex.Models.INI.IniModel;
using WelleRex.Models.INI.IniSignatureModel;
using WelleRex.Models.Program;
using WelleRex.Properties;
using Activation = WelleRex.Models.Activation;

namespace TachiFox.Builders.INI
{
    /// <summary>
    /// Stateless; every member is static, so callers use it without creating an instance.
    /// </summary>
    public class IniBuilder
    {
        #region Private Field(s)

        //Logging
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Base registry path. INI data is saved directly under it, and the signature under it plus
        /// "\\Signature". IniHelper also passes it to Paths.InstallationPath.
        /// </summary>
        internal const string DriverRegistryPath = "SOFTWARE\\Solmenia\\TachiFox\\Driver";

        /// <summary>
        /// Passed with the registry path to every SaveToRegistry and ReadFromRegistry call here, so
        /// writing and reading always use the same value.
        /// </summary>
        internal const string PublicKeyXmlFilePath =
            "1727AD3F7AC910FB47D6BD82A0F7091CEB47628BD8FA7746BCDE084BA7F638AB172D6A83B40CB4F18C8845DF7EBA730824B74DD437F";

        #endregion

        #region Public Methods

        /// <summary>
        /// Erstellt eine Ini-Datei
        /// </summary>
        /// <param name="iniFile"> Die Ini-Datei, in welche geschrieben werden soll </param>
        /// <param name="portalCommState"> Der Comm-State der Ini </param>
        /// <param name="portalNextCommDate"> Das Datum der nächsten Kommunikation </param>
        /// <param name="expireDate"> Das Datum, an welchem Ini ungültig wird </param>
        /// <param name="saveToRegistry"> Gibt an, ob die Ini-Datei in Registry gespeichert werden soll </param>
        public static bool WriteIni( string iniFile, int portalCommState, string portalNextCommDate,
            string expireDate, bool saveToRegistry, string webServiceUrlWithoutExtension )
        {
            // Any exception is logged and rethrown, so this method never returns false; true only
            // means every step ran.
            try {
                // Loads activation and installation data and assembles the sections; nothing
                // touches disk yet.
                Ini ini = BuildIni( iniFile, portalCommState, portalNextCommDate, expireDate, webServiceUrlWithoutExtension );

                logger.Trace( "Ini Datei wird erstellt" );

                // The file is written before the registry step, so a failure while saving to the
                // registry still leaves the new file on disk.
                ini.WriteToFile();

                logger.Trace( "Ini Datei wurde erfolgreich erstellt." );



                //Wenn nicht in Registry gespeichert werden soll, abbrechen
                if( !saveToRegistry ) {
                    return true;
                }

                logger.Trace( "Ini-Daten ({0}) werden in Registry gespeichert...", iniFile );

                // Stores the same Ini object that was just written, so the file and the registry
                // hold matching content.
                ini.SaveToRegistry( DriverRegistryPath, PublicKeyXmlFilePath );

                logger.Trace( "Ini-Daten ({0}) wurden in Registry gespeichert...", iniFile );

                return true;
            } catch( Exception ex ) {
                logger.Error( ex );
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }

        /// <summary>
        /// Erstellt eine Ini-Datei
        /// </summary>
        /// <param name="iniFile"> Die Ini-Datei, in welche geschrieben werden soll </param>
        /// <param name="commState"> Der Comm-State der Ini </param>
        /// <param name="nextCommDate"> Das Datum der nächsten Kommunikation </param>
        /// <param name="expireDate"> Das Datum, an welchem Ini ungültig wird </param>

        public static Ini BuildIni( string iniFile, int commState, string nextCommDate, string expireDate,
            string webServiceUrlWithoutExtension )
        {
            // Neither load result is checked for null, so both loads must succeed before the
            // members below are read.
            var activation = Activation.Load();

            //Installation
            Installation program = Installation.LoadLastEntry();

            // Combines the activation's installation value, the program version code, the given
            // dates (passed through unchanged as strings), the MAC address, the machine name, the
            // OS version and the current culture name.
            var installation = Ini_Installation.CreateInstallation( "Installation", 1, activation.Installation,
                Common.PROG_Name, program.VersionCode, 1, 1, nextCommDate, expireDate, Common.MacAdress,
                Common.MachineName, Environment.OSVersion.VersionString, CultureInfo.CurrentCulture.Name,
                Common.PROG_Name, "2.5.0" );

            //Status
            var status = Ini_Status.CreateStatus( "Status", commState, Convert.ToInt16( true ) );

            //IniFile
            DateTime now = DateTime.Now;
            // Date and time come from one DateTime.Now value, so they always describe the same
            // moment; the time uses the 24-hour form, e.g. "14:05:09".
            var iniFileInfo = Ini_IniFile.CreateIniFile( "IniFile", now.ToString( Base.ShortDatePattern ),
                now.ToString( "HH:mm:ss" ), Common.PROG_Name );

            //Client
            var client = Ini_Client.CreateClient( "Client", activation.LastName, activation.FirstName, activation.City,
                activation.PostalCode, activation.Country, activation.Language, activation.Email,
                Convert.ToInt16( activation.IsNewsLetter ) );

            // The portal section carries only the web service URL given by the caller.
            var portal = Ini_Portal.CreatePortal( "Portal", webServiceUrlWithoutExtension );

            //INI erstellen
            return Ini.CreateIni( iniFile, "TachiFox", "Version", "1.0", installation, status, iniFileInfo, client,
                portal );
        }

        /// <summary>
        /// Erstellt eine Ini-Signatur
        /// </summary>
        /// <param name="ident"> Der Ident für den Schlüssel </param>
        /// <param name="iniFile"> Die zu signierende Ini-Datei </param>
        public static IniSignature BuildIniSignature( string ident, string iniFile )
        {
            // Delegates with a null signature file name, which then ends up in the info section as
            // that name.
            return BuildIniSignature( ident, iniFile, null );
        }

        /// <summary>
        /// Erstellt eine Ini-Signatur
        /// </summary>
        /// <param name="ident"> Der Ident für den Schlüssel </param>
        /// <param name="iniFile"> Die zu signierende Ini-Datei </param>
        /// <param name="iniSignatureFile"> Die zu erstellende Ini-Signatur-Datei </param>
        public static IniSignature BuildIniSignature( string ident, string iniFile, string iniSignatureFile )
        {
            // The file is parsed and serialised again, so the signature covers the bytes produced
            // by WriteToFileBytes and not bytes read straight from disk.
            Ini ini = Ini.ReadFromFile( iniFile );

            return BuildIniSignature( ident, iniFile, iniSignatureFile, ini.WriteToFileBytes() );
        }

        /// <summary>
        /// Erstellt eine Ini-Signatur
        /// </summary>
        /// <param name="ident"> Der Ident für den Schlüssel </param>
        /// <param name="iniFile"> Die zu signierende Ini-Datei </param>
        /// <param name="iniSignatureFile"> Die zu erstellende Ini-Signatur-Datei </param>
        /// <param name="iniFileBytes"> die Bytes der Ini-Datei</param>
        public static IniSignature BuildIniSignature( string ident, string iniFile, string iniSignatureFile,
            byte[] iniFileBytes )
        {
            // The key is built from the ident and "1"; the same "1" is written into the info
            // below, so the key version and the recorded version match.
            var iniReader = new IniReader();
            byte[] key = iniReader.BuildKey( ident, 1.ToString() );

            // Records the program name, the signature file name, the INI file's last write time,
            // the current time (both formatted with the current culture) and the signature code.
            // The creator is always set to Dashboard.
            var info = IniSign_Info.CreateInfo( Common.PROG_Name, iniSignatureFile,
                Convert.ToString( File.GetLastWriteTime( iniFile ) ), Convert.ToString( DateTime.Now ),
                1.ToString(), IniSignature.CreateSignatureCode( iniFileBytes, key ),
                IniSignature.CreatorOfSignature.Dashboard );

            // Only builds the object; saving it is up to the caller, as WriteDefaultIni does with
            // the registry.
            return IniSignature.CreateIniSignature( iniSignatureFile, "1.0", info );
        }

        /// <summary>
        /// Unlike WriteIni, this catches every exception, including those rethrown by WriteIni,
        /// logs it and returns false.
        /// </summary>
        public static bool WriteDefaultIni( string iniFile, int nextCommMonthInterval, int expireDateMonthInterval,
            string webServiceUrlWithoutExtension )
        {
            logger.Info( "Erstellen der Ini Dateien {0}", iniFile );

            try {
                // AddMonths clamps to the month's last day: on 31 January an interval of 1 gives
                // 28 or 29 February.
                DateTime dt = DateTime.Now;

                //Zeitpunkt der nächsten Kommunikation
                dt = dt.AddMonths( nextCommMonthInterval );

                string nextCommDate = dt.ToString( Base.ShortDatePattern );

                //Ablaufdatum setzen
                dt = DateTime.Now;
                // Expiry is counted from a fresh DateTime.Now, not from the next-communication
                // date.
                dt = dt.AddMonths( expireDateMonthInterval );

                string expireDate = dt.ToString( Base.ShortDatePattern );

                //Comm-State
                int commState = 1;

                logger.Info( "Default: NextCommDate = {0}; ExpireDate = {1};", nextCommDate, expireDate );

                //Ini schreiben
                WriteIni( iniFile, commState, nextCommDate, expireDate, true, webServiceUrlWithoutExtension );

                //IniSignatureBuilder bauen
                logger.Info( "Default Ini Signatur Registry Einträge werden erstellt." );
                // Must run after WriteIni, because it reads back the file just written. The ident
                // "TachiFox" matches the one IniHelper uses when it rebuilds signatures to
                // compare.
                var signatureBuilder = BuildIniSignature( "TachiFox", iniFile );
                // IniHelper reads from this same subkey for Dashboard and Installation callers.
                signatureBuilder.SaveToRegistry( DriverRegistryPath + "\\Signature",
                    PublicKeyXmlFilePath );

                logger.Info( "Default Ini Datei und Registry Einträge wurden erstellt." );

                return true;
            } catch( Exception ex ) {
                logger.Error( ex );
                return false;
            }
        }

        #endregion
    }

    /// <summary>
    /// Holds a single static helper that classifies the INI situation for requests.
    /// </summary>
    public class IniHelper
    {
        /// <summary>
        /// Returns the ids for the caller kind and for which of the two files exist. Dashboard and
        /// Installation callers get one presence id, plus a validity id when a check is made. Any
        /// other creator always gets RP_4001 followed by one presence id.
        /// </summary>
        public static List<RequestParameter> GetReqParamsByIniSituation(
            IniSignature.CreatorOfSignature creator, Ini ini, IniSignature iniSign )
        {
            var loadIniSignFromReg = false;
            List<RequestParameter> reqParams = new List<RequestParameter>();

            // Both presence flags are read once, and every branch below tests these copies.
            bool isIni = ini.IsExist;
            bool isIniSign = iniSign.IsExist;

            string curIniFile = Paths.InstallationPath( IniBuilder.DriverRegistryPath ) + "\\" + Ini.FileName;
            string curIniSignFile = Paths.InstallationPath( IniBuilder.DriverRegistryPath ) + "\\" +
                                    IniSignature.FileName;

            // Stays null for creators other than Dashboard and Installation; only the Dashboard
            // check reads it.
            IniSignature curSign = null;

            //Läuft auf Dashboard oder Installation; dort soll die INI-Signatur verwendet werden
            if( creator == IniSignature.CreatorOfSignature.Dashboard ||
                creator == IniSignature.CreatorOfSignature.Installation ) {
                loadIniSignFromReg = true;
                // Loads the signature that WriteDefaultIni stored under the Signature subkey.
                curSign = IniSignature.ReadFromRegistry( IniBuilder.DriverRegistryPath + "\\Signature",
                    IniBuilder.PublicKeyXmlFilePath );
            }
            //Läuft im Driver-Normalbetrieb
            else {
                // Added first, so for these creators the presence id always comes second.
                reqParams.Add( new RequestParameter { Id = RequestParameterValues.RP_4001 } );
            }

            //Selbst erstellte Signatur
            if( loadIniSignFromReg ) {

                //Dashboard
                if( creator == IniSignature.CreatorOfSignature.Dashboard ) {
                    // Dashboard with an INI but no signature file: it adds the presence id, then
                    // RP_2015 if the freshly built signature validates against the registry one,
                    // otherwise RP_2045.
                    if( isIni && !isIniSign ) {
                        reqParams.Add( new RequestParameter { Id = RequestParameterValues.RP_0001_0001_0001_0000 } );

                        // Reads ini.FilePath from disk; a read failure propagates out of this
                        // method.
                        IniSignature iniSignCur = IniBuilder.BuildIniSignature( "TachiFox", ini.FilePath );
                        var reqPar = new RequestParameter
                        {
                            Id = ini.IsValid( iniSignCur, curSign )
                                ? RequestParameterValues.RP_2015
                                : RequestParameterValues.RP_2045
                        };

                        reqParams.Add( reqPar );
                    }
                    else if( !isIni && !isIniSign ) {
                        reqParams.Add( new RequestParameter { Id = RequestParameterValues.RP_0001_0001_0000_0000 } );
                    }
                    else if( !isIni & isIniSign ) {
                        reqParams.Add( new RequestParameter { Id = RequestParameterValues.RP_0001_0001_0000_0001 } );
                    }
                    else if( isIni & isIniSign ) {
                        reqParams.Add( new RequestParameter { Id = RequestParameterValues.RP_0001_0001_0001_0001 } );
                    }
                    else {
                        reqParams.Add( new RequestParameter { Id = RequestParameterValues.RP_9900 } );
                    }
                }
                    //Installation
                else if( creator == IniSignature.CreatorOfSignature.Installation ) {
                    //Wenn Inidatei und Signaturdatei vorhanden ist
                    if( isIni & isIniSign ) {
                        // Installation with both files: it compares a fresh signature with the one
                        // in the signature file, not the registry, giving RP_2010 if valid and
                        // RP_2040 if not.
                        reqParams.Add( new RequestParameter { Id = RequestParameterValues.RP_0001_0002_0001_0001 } );
                        IniSignature iniSignCur = IniBuilder.BuildIniSignature( "TachiFox", ini.FilePath );
                        IniSignature iniSignFile = IniSignature.ReadFromFile( iniSign.FilePath );

                        if( !ini.IsValid( iniSignCur, iniSignFile ) ) {
                            reqParams.Add( new RequestParameter { Id = RequestParameterValues.RP_2040 } );
                        }
                        else {
                            reqParams.Add( new RequestParameter { Id = RequestParameterValues.RP_2010 } );
                        }
                    }
                        //Wenn nur die Signaturdatei vorhanden ist
                    else if( !isIni & isIniSign ) {
                        reqParams.Add( new RequestParameter { Id = RequestParameterValues.RP_0001_0002_0000_0001 } );
                    }
                        //Wenn nur die Inidatei vorhanden ist
                    else if( isIni && !isIniSign ) {
                        reqParams.Add( new RequestParameter { Id = RequestParameterValues.RP_0001_0002_0001_0000 } );
                    }
                        //Wenn weder Inidatei noch Signaturdatei vorhanden ist
                    else if( !isIni && !isIniSign ) {
                        reqParams.Add( new RequestParameter { Id = RequestParameterValues.RP_0001_0002_0000_0000 } );
                    }
                    else {
                        reqParams.Add( new RequestParameter { Id = RequestParameterValues.RP_9900 } );
                    }
                }
            }
                //Fremd erstellte Signatur
            else if( !loadIniSignFromReg ) {
                // Creators outside Dashboard and Installation add only a presence id after
                // RP_4001, with no validity check.
                if( !isIni && !isIniSign ) {
                    reqParams.Add( new RequestParameter { Id = RequestParameterValues.RP_0000_0000_0000_0000 } );
                }
                else if( !isIni & isIniSign ) {
                    reqParams.Add( new RequestParameter { Id = RequestParameterValues.RP_0000_0000_0000_0001 } );
                }
                else if( isIni && !isIniSign ) {
                    reqParams.Add( new RequestParameter { Id = RequestParameterValues.RP_0000_0000_0001_0000 } );
                }
                else if( isIni & isIniSign ) {
                    reqParams.Add( new RequestParameter { Id = RequestParameterValues.RP_0000_0000_0001_0001 } );
                }
                else {
                    reqParams.Add( new RequestParameter { Id = RequestParameterValues.RP_9900 } );
                }
            }

            return reqParams;
        }
    }
}
