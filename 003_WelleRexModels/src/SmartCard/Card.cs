#region Using

using System;
using System.Linq;
using System.IO;
using NLog;
using WelleRex.Properties;
using WelleRex.Models.SQL;

#endregion


namespace WelleRex.Models.SmartCard
{
    /// <summary>
    /// Klasse für Tachokarte
    /// </summary>
    public class Card : Base
    {

        #region Properties

        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Archiv-Verzeichnis für die eingelesenen Karten
        /// </summary>
        public string CardArchivPath { get; set; }

        /// <summary>
        /// Verzeichnis von wo die Daten der Karte eingelesen werden
        /// </summary>
        public string FromCardPath { get; set; }

        /// <summary>
        /// Datenpfad der Datenbank
        /// </summary>
        public string DataPath { get; set; }

        /// <summary>
        /// Aktueller Status der Karte
        /// </summary>
        public CardRespType CardResponse { get; set; }

        /// <summary>
        /// Prüft, ob eine Karte eingelesen ist
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool IsCardAvailable
        {
            get
            {
                bool isAvailable = false;

                switch (ValidateCard())
                {
                    case CardRespType.validNewDriverCardFound:
                    case CardRespType.validOwnDriverCardFound:
                    case CardRespType.dataOK:
                        isAvailable = true;
                        break;
                    default:
                        break;
                }

                return isAvailable;
            }
        }

        /// <summary>
        /// Property, ob Unternehmenskarte gesteckt ist
        /// </summary>
        public bool IsCompanyCardAvailable
        {
            get
            {
                bool isAvailable = false;

                switch (ValidateCompanyCard())
                {
                    case CardRespType.validNewDriverCardFound:
                    case CardRespType.dataOK:
                    case CardRespType.ValidCompanyCardFound:
                        isAvailable = true;
                        break;
                    default:
                        break;
                }

                return isAvailable;
            }
        }

        public bool IsDDDRequest { get; set; }

        public string DDDArchivPath { get; set; }
        #endregion

        #region Constructor & Destructor

        public Card()
        {
        }
        #endregion

        

        /// <summary>
        /// Erzeugt KarteObject
        /// </summary>
        /// <param name="dataPath">Programm Datenpfad</param>
        /// <returns></returns>
        public static Card CreateCard(string dataPath)
        {
            Card card = new Card()
            {
                DataPath = dataPath,
                FromCardPath = dataPath + "FromCard\\",
                CardArchivPath = dataPath + "CardArchiv\\"
            };

            return card;
        }


        /// <summary>
        /// Erzeugt KarteObject
        /// </summary>
        /// <param name="dataPath">Programm Datenpfad</param>
        /// <returns></returns>
        public static Card CreateCard(string dataPath, bool isDDDRequest)
        {
            if (dataPath.Contains(".DDD"))//Spezial Fall wir möchten nur eine DDD Datei importieren.
            {  
                return new Card() 
                { 
                    DataPath = dataPath, 
                    FromCardPath = dataPath, 
                    CardArchivPath = dataPath, 
                    IsDDDRequest = isDDDRequest, 
                    DDDArchivPath = dataPath
                };
            }
            else
            {
                return new Card() 
                { 
                    DataPath = dataPath, 
                    FromCardPath = dataPath+ "FromCard\\",
                    CardArchivPath = dataPath + "CardArchiv\\",
                    IsDDDRequest = isDDDRequest,
                    DDDArchivPath = dataPath + "DownloadKeyArchiv\\" 
                };
            }
        }

        /// <summary>
        /// Start das Einlesen der Karte
        /// </summary>
        /// <returns>DriverCardDataType Stuktur</returns>
        public DriverCardDataType ReadCard()
        {
            DriverCard oCard = new DriverCard(FromCardPath, false);
            oCard.IsDDDRequest = this.IsDDDRequest;
            oCard.DDDArchivPath = this.DDDArchivPath;
            string sDest = string.Empty;
            string sHeader = string.Empty;
            string sData = string.Empty;
            try
            {
                // Own instalation key will be used
                Activation oActivation = Activation.Load();
                string sInstalation = oActivation.Installation.Replace("-", string.Empty);

                if (!string.IsNullOrEmpty(sInstalation) && sInstalation.Length == 12)
                {
                    sInstalation = sInstalation.Substring(5, 5);
                }

                DateTime date = DateTime.Now;
                string sUDF1 = FromCardPath + date.ToString("yyyyMMddHHmmss") + "DriverCardData.bin";
                logger.Trace("Start einlesen der Daten von {0}", sUDF1);
                CardResponse = oCard.GetData(ref sUDF1, CardAccessType.getCardData, ref sDest, ref sHeader, ref sData, Convert.ToInt32(sInstalation));
                if (sUDF1.Contains(".DDD") == false)
                {
                    MoveBaseFilesToCardArchiv(FromCardPath, CardArchivPath);
                }
                return oCard.DriverCardDataStruct;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Startet das Einlesen der Karte
        /// </summary>
        /// <returns>DB Karte - Struktur</returns>
        public DBCard ReadCompanyCard(string fileName = "")
        {
            CompanyCard oCard = new CompanyCard(FromCardPath, false);
            oCard.IsDDDRequest = this.IsDDDRequest;
            oCard.DDDArchivPath = this.DDDArchivPath;
            string sDest = string.Empty;
            string sHeader = string.Empty;
            string sData = string.Empty;

            try
            {
                DateTime date = DateTime.Now;
                string sUDF1 = FromCardPath + date.ToString("yyyyMMddHHmmss") + "CompanyCardData.bin";
                if (fileName != "")
                {
                    sUDF1 = fileName;
                }
                logger.Trace("Start einlesen der Daten von {0}", sUDF1);
                CardResponse = oCard.GetData(ref sUDF1, CardAccessType.getCardData, ref sDest, ref sHeader, ref sData);
                if (sUDF1.Contains(".DDD") == false)
                {
                    MoveBaseFilesToCardArchiv(FromCardPath, CardArchivPath);
                }
                return oCard.CompanyCardDataStruct;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Validiert die Tachokarte.
        /// </summary>
        private CardRespType ValidateCard()
        {
            DriverCard oCard = new DriverCard(string.Empty, false);
            CardRespType response = CardRespType.undefined;

            string path = string.Empty;
            string sHeader = string.Empty;
            string data = string.Empty;
            string destFile = string.Empty;

            try
            {

                // Own instalation key will be used
                Activation oActivation = Activation.Load();
                string sInstalation = oActivation.Installation.Replace("-", string.Empty);

                if (!string.IsNullOrEmpty(sInstalation) && sInstalation.Length == 12)
                {
                    sInstalation = sInstalation.Substring(5, 5);
                    response = oCard.GetData(ref path, CardAccessType.getCardInfo, ref destFile, ref sHeader, ref data, Convert.ToInt32(sInstalation));
                    CardResponse = response;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return response;
        }

        /// <summary>
        /// Validiert die Unternehmenskarte.
        /// </summary>
        private CardRespType ValidateCompanyCard()
        {
            CompanyCard oCard = new CompanyCard(string.Empty, false);
            CardRespType response = CardRespType.undefined;

            string path = string.Empty;
            string sHeader = string.Empty;
            string data = string.Empty;
            string destFile = string.Empty;

            try
            {
                response = oCard.GetData(ref path, CardAccessType.getCardInfo, ref destFile, ref sHeader, ref data);
                CardResponse = response;
            }
            catch (Exception)
            {
                throw;
            }

            return response;
        }

        /// <summary>
        /// ermittelt die zum Response passende Meldung
        /// </summary>
        public static string GetResponseMessage(CardRespType response)
        {
            string sMsg = string.Empty;

            switch (response)
            {
                case CardRespType.noCardFound:
                    sMsg = Resources.MsgCardNoCard;
                    break;
                case CardRespType.unknownCardFound:
                    sMsg = Resources.MsgCardInvalidCard;
                    break;
                case CardRespType.wrongDriverCardFound:
                    sMsg = Resources.MsgCardWrongCard;
                    break;
                case CardRespType.validNewDriverCardFound:
                    sMsg = Resources.MsgCardValidCard;
                    break;
                case CardRespType.validOwnDriverCardFound:
                    sMsg = Resources.MsgCardOwnCard;
                    break;
                case CardRespType.dataOK:
                    logger.Trace("Daten von Karte erfolgreich eingelesen");
                    break;
                case CardRespType.invalidIdData:
                    sMsg = Resources.MsgCardDataInvalid;
                    break;
                case CardRespType.fileConvertError:
                    sMsg = Resources.MsgCardFileConvertError;
                    break;
                case CardRespType.ValidCompanyCardFound:
                    sMsg = Resources.MsgCardValidCompanyCard;
                    break;
                default:
                    break;
            }
            return sMsg;
        }

        /// <summary>
        /// Verschiebt die gelesenen Dateien in das Archiv.
        /// </summary>
        public static void MoveBaseFilesToCardArchiv(string fromCardPath, string cardArchivPath)
        {
            logger.Trace("Moving file from {0} to {1}", fromCardPath, cardArchivPath);
            try
            {
                string[] fileEntries = System.IO.Directory.GetFiles(fromCardPath, "??????????????DriverCardDataCid.bin");
                foreach (string filename in fileEntries)
                {
                    CardDataHelper.MoveFile(filename, cardArchivPath);
                }

                fileEntries = System.IO.Directory.GetFiles(fromCardPath, "??????????????DriverCardDataDid.bin");
                foreach (string filename in fileEntries)
                {
                    CardDataHelper.MoveFile(filename, cardArchivPath);
                }

                fileEntries = System.IO.Directory.GetFiles(fromCardPath, "??????????????DriverCardDataAct.bin");
                foreach (string filename in fileEntries)
                {
                    CardDataHelper.MoveFile(filename, cardArchivPath);
                }

                fileEntries = System.IO.Directory.GetFiles(fromCardPath, "??????????????DriverCardDataVec.bin");
                foreach (string filename in fileEntries)
                {
                    CardDataHelper.MoveFile(filename, cardArchivPath);
                }

            }
            catch (Exception ex)
            {
                logger.Error(ex);

                throw;
            }
        }

        /// <summary>
        /// Speichert die Daten der Tachokarte
        /// </summary>
        /// <param name="driverCardData"></param>
        /// <returns></returns>
        public WelleRex.Models.Base.SaveResult SaveCardData(DriverCardDataType driverCardData)
        {
            Import import = null;
            WorkingDay workDay = new WorkingDay();
            Activity tat = new Activity();
            User user = new User();
            WelleRex.Models.Base.SaveResult result = new WelleRex.Models.Base.SaveResult();
            
            int userID;
            int recs;
            bool isImportSaved;

            try
            {
                import = Import.CreateImport(driverCardData.cardReadingDate.ToString("dd.MM.yyyy HH:mm:ss"),
                                           driverCardData.driverActivity.dtFirstEvent.ToString("dd.MM.yyyy HH:mm:ss"),
                                           driverCardData.driverActivity.dtLastEvent.ToString("dd.MM.yyyy HH:mm:ss"));

                user = driverCardData.driverInfo;
                if (user != null && user.IsValid == true)
                {
                    logger.Trace("Karte {0} von {1} einlesen", user.CardNumber, user.CompleteName);

                    if (user.IsUserExist == false)
                    {
                        user.Save();
                    }
                    else
                    {
                        logger.Trace("Benutzer {0} existiert bereits in der DB", user.CompleteName);
                    }
                    userID = user.ID;
                }
                else
                {
                    if (user == null)
                    {
                        logger.Warn("User Object is null");
                        throw new NullReferenceException("Card.SaveCardData user Obj ist NULL");
                    }
                    else
                    {
                        logger.Warn("User object is not valid");
                        throw new Exception("Card.SaveCardData user Obj ist nicht gültig.");
                    }
                }

                recs = 0;
                //Import Schreiben.
                isImportSaved = import.Save(userID);
                result.ImportID = (int)import.ImportID;
                result.ImportDate = import.CardReadingDateTime;
                result.IsEntryExist = import.IsExist;

                //Arbeistag und Tätigkeiten schreiben
                if (isImportSaved == true)
                {
                    foreach (DailyRecordType dailyRecord in driverCardData.driverActivity.dailyRecord.Where(x => x != null && x.recordDate > new DateTime(1970, 1, 1, 0, 0, 0)))
                    {
                        workDay = WorkingDay.CreateWorkingDay(dailyRecord.recordDate,
                                                             dailyRecord.dailyPresenceCounter,
                                                             dailyRecord.dailyDistance);
                        workDay.FK_UserID = userID;
                        recs = workDay.Save(result.ImportID);
                        if (recs == 0)
                        {
                            result.NbrWorkingDayNotStored += 1;
                        }
                        else
                        {
                            result.NbrWorkingDayStored += 1;
                        }
                    }

                    #region Get activities from database
                    ActivityCollection currentActivityList = Activity.LoadActivities(user.ID, WelleRex.Models.Base.ReportTime.UTC);
                    #endregion

                    for (int dayRecordIndex = 1; dayRecordIndex <= driverCardData.driverActivity.usedDailyRecords; dayRecordIndex++)
                    {
                        for (int chgNum = 1; chgNum <= driverCardData.driverActivity.dailyRecord[dayRecordIndex].usedChangeInfo; chgNum++)
                        {
                            tat.Datum = Convert.ToDateTime(driverCardData.driverActivity.dailyRecord[dayRecordIndex].recordDate.ToString(WelleRex.Models.Base.ShortDatePattern));
                            tat.Zeit = Convert.ToDateTime(driverCardData.driverActivity.dailyRecord[dayRecordIndex].events[chgNum].zeit);
                            tat.TatArt = (WelleRex.Models.Base.ActivityStatus)Convert.ToInt16(driverCardData.driverActivity.dailyRecord[dayRecordIndex].events[chgNum].taetigkeit.ToString());
                            tat.TatArtID = Convert.ToInt16(driverCardData.driverActivity.dailyRecord[dayRecordIndex].events[chgNum].taetigkeit.ToString());
                            tat.TatArtOrgin = tat.TatArt;                           //Kopie vom Originalstaus für die Abfrage
                            tat.TatArtOrginID = tat.TatArtID;
                            tat.FStat = driverCardData.driverActivity.dailyRecord[dayRecordIndex].events[chgNum].fahrerStatus.ToString();
                            tat.KStat = Convert.ToByte(driverCardData.driverActivity.dailyRecord[dayRecordIndex].events[chgNum].kartenStatus.ToString());
                            
                            /********************************************* Wichtig ###################################################
                            #### Fehler im Programm reset wird nun auf nO gesetzt e.g. ein Zeitwecker welcher einen fehler enthält.
                            #####*/
                            if (tat.TatArtOrgin == WelleRex.Models.Base.ActivityStatus.Lenken && tat.KStat == 0)
                            {
                                tat.TatArt = WelleRex.Models.Base.ActivityStatus.Ruhe;
                                tat.TatArtID = 0;
                            }

                            tat.Platz = driverCardData.driverActivity.dailyRecord[dayRecordIndex].events[chgNum].steckplatz.ToString();
                            tat.FK_UserID = userID;

                            if (currentActivityList != null && currentActivityList.Count > 0)
                            {
                                var activities = currentActivityList.Where(t => t.Zeit == new DateTime(tat.Datum.Year,
                                                              tat.Datum.Month,
                                                              tat.Datum.Day,
                                                              tat.Zeit.Hour,
                                                              tat.Zeit.Minute,
                                                              tat.Zeit.Second
                                                              ) && t.TatArtOrgin == tat.TatArtOrgin && t.TatArtID == tat.TatArtOrginID && t.KStat == tat.KStat);
                                //Test ob der Datensatz schon existiert
                                if (activities.Any() == false)
                                {
                                    recs = tat.Save(result.ImportID);   //Wurde der Datensatz gespeichert
                                }
                            }
                            else
                            {
                                recs = tat.Save(result.ImportID);   //Wurde der Datensatz gespeichert
                            }

                            if (recs == 0)
                            {
                                result.NbrActivityNotStored += 1;
                            }
                            else
                            {
                                result.NbrActivityStored += 1;
                            }
                        } //Change info
                    } // Tagesdatensatz Daten

                    Vehicle veh;

                    #region Process new read vehicles from Card
                    if (driverCardData.vehiclesUsed != null)
                    {
                        foreach (Vehicle current in driverCardData.vehiclesUsed.vehicleCollection)
                        {
                            if (current == null || current.VuIsUsed == false) continue;
                            veh = current;
                            veh.FK_UserID = userID;
                            recs = veh.Save(result.ImportID);
                            if (recs == 0)
                            {
                                result.NbrVehicleNotStored += 1;
                            }
                            else
                            {
                                result.NbrVehicleStored += 1;
                            }


                        }
                    }
                    #endregion
                } //IsImportSaved
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw;
            }
            finally
            {
                import = null;
                driverCardData = null;
            }
            return result;
        }

        /// <summary>
        /// Speichert die Unternehmenskarten Daten in die Datenbank.
        /// </summary>
        public WelleRex.Models.Base.SaveResult SaveCardData(CompanyCardDataType companyCardData)
        {
            Import import = null;
            WorkingDay workDay = new WorkingDay();
            Activity tat = new Activity();
            User user = new User();
            WelleRex.Models.Base.SaveResult result = new WelleRex.Models.Base.SaveResult();

            int userID;
            int recs;
            bool isImportSaved;

            try
            {
                import = Import.CreateImport(companyCardData.cardReadingDate.ToString(WelleRex.Models.Base.ShortDatePattern) + " " + companyCardData.cardReadingDate.ToString("HH:mm:ss"),
                                           companyCardData.companyActivity.dtFirstEvent.ToString(WelleRex.Models.Base.ShortDatePattern) + " " + companyCardData.companyActivity.dtFirstEvent.ToString("HH:mm"),
                                           companyCardData.companyActivity.dtLastEvent.ToString(WelleRex.Models.Base.ShortDatePattern) + " " + companyCardData.companyActivity.dtLastEvent.ToString("HH:mm"));

                user = companyCardData.companyInfo;
                if (user != null && user.IsValid == true)
                {
                    logger.Trace("Karte {0} von {1} einlesen", user.CardNumber, user.CompleteName);

                    if (user.IsUserExist == false)
                    {
                        user.Save();
                    }
                    else
                    {
                        logger.Trace("Benutzer {0} existiert bereits in der DB", user.CompleteName);
                    }
                    userID = user.ID;
                }
                else
                {
                    if (user == null)
                    {
                        logger.Warn("User Object is null");
                        throw new NullReferenceException("Card.SaveCardData user Obj ist NULL");
                    }
                    else
                    {
                        logger.Warn("User object is not valid");
                        throw new Exception("Card.SaveCardData user Obj ist nicht gültig.");
                    }
                }

                recs = 0;
                //Import Schreiben.
                isImportSaved = import.Save(userID);
                result.ImportID = (int)import.ImportID;
                result.ImportDate = import.CardReadingDateTime;
                result.IsEntryExist = import.IsExist;

                //Arbeistag und Tätigkeiten schreiben
                if (isImportSaved == true)
                {
                    for (int dayRecordIndex = 1; dayRecordIndex <= companyCardData.companyActivity.usedDailyRecords; dayRecordIndex++)
                    {
                        workDay = WorkingDay.CreateWorkingDay(companyCardData.companyActivity.dailyRecord[dayRecordIndex].recordDate,
                                                              companyCardData.companyActivity.dailyRecord[dayRecordIndex].dailyPresenceCounter,
                                                              companyCardData.companyActivity.dailyRecord[dayRecordIndex].dailyDistance);
                        workDay.FK_UserID = userID;
                        recs = workDay.Save(result.ImportID);
                        if (recs == 0)
                        {
                            result.NbrWorkingDayNotStored += 1;
                        }
                        else
                        {
                            result.NbrWorkingDayStored += 1;
                        }
                    }


                    #region Get activities from database
                    ActivityCollection currentActivityList = Activity.LoadActivities(user.ID, WelleRex.Models.Base.ReportTime.UTC);
                    #endregion

                    for (int dayRecordIndex = 1; dayRecordIndex <= companyCardData.companyActivity.usedDailyRecords; dayRecordIndex++)
                    {
                        for (int chgNum = 1; chgNum <= companyCardData.companyActivity.dailyRecord[dayRecordIndex].usedChangeInfo; chgNum++)
                        {
                            tat.Datum = Convert.ToDateTime(companyCardData.companyActivity.dailyRecord[dayRecordIndex].recordDate.ToString(WelleRex.Models.Base.ShortDatePattern));
                            tat.Zeit = Convert.ToDateTime(companyCardData.companyActivity.dailyRecord[dayRecordIndex].events[chgNum].zeit);
                            tat.TatArt = (WelleRex.Models.Base.ActivityStatus)Convert.ToInt16(companyCardData.companyActivity.dailyRecord[dayRecordIndex].events[chgNum].taetigkeit.ToString());
                            tat.TatArtID = Convert.ToInt16(companyCardData.companyActivity.dailyRecord[dayRecordIndex].events[chgNum].taetigkeit.ToString());
                            tat.TatArtOrgin = tat.TatArt;                           //Kopie vom Originalstaus für die Abfrage
                            tat.TatArtOrginID = tat.TatArtID;
                            tat.FStat = companyCardData.companyActivity.dailyRecord[dayRecordIndex].events[chgNum].fahrerStatus.ToString();
                            tat.KStat = Convert.ToByte(companyCardData.companyActivity.dailyRecord[dayRecordIndex].events[chgNum].kartenStatus.ToString());

                            /********************************************* Wichtig ###################################################
                            #### Fehler im Programm reset wird nun auf nO gesetzt e.g. ein Zeitwecker welcher einen fehler enthält.
                            #####*/
                            if (tat.TatArtOrgin == WelleRex.Models.Base.ActivityStatus.Lenken && tat.KStat == 0)
                            {
                                tat.TatArt = WelleRex.Models.Base.ActivityStatus.Ruhe;
                                tat.TatArtID = 0;
                            }

                            tat.Platz = companyCardData.companyActivity.dailyRecord[dayRecordIndex].events[chgNum].steckplatz.ToString();
                            tat.FK_UserID = userID;

                            if (currentActivityList != null && currentActivityList.Count > 0)
                            {
                                var activities = currentActivityList.Where(t => t.Zeit == new DateTime(tat.Datum.Year,
                                                              tat.Datum.Month,
                                                              tat.Datum.Day,
                                                              tat.Zeit.Hour,
                                                              tat.Zeit.Minute,
                                                              tat.Zeit.Second
                                                              ) && t.TatArtOrgin == tat.TatArtOrgin && t.TatArtID == tat.TatArtOrginID && t.KStat == tat.KStat);
                                //Test ob der Datensatz schon existiert
                                if (activities.Any() == false)
                                {
                                    recs = tat.Save(result.ImportID);   //Wurde der Datensatz gespeichert
                                }
                            }
                            else
                            {
                                recs = tat.Save(result.ImportID);   //Wurde der Datensatz gespeichert
                            }

                            if (recs == 0)
                            {
                                result.NbrActivityNotStored += 1;
                            }
                            else
                            {
                                result.NbrActivityStored += 1;
                            }
                        } //Change info
                    } // Tagesdatensatz Daten

                    Vehicle veh;

                    #region Process new read vehicles from Card
                    if (companyCardData.vehiclesUsed != null)
                    {
                        foreach (Vehicle current in companyCardData.vehiclesUsed.vehicleCollection)
                        {
                            if (current == null || current.VuIsUsed == false) continue;
                            veh = current;
                            veh.FK_UserID = userID;
                            recs = veh.Save(result.ImportID);
                            if (recs == 0)
                            {
                                result.NbrVehicleNotStored += 1;
                            }
                            else
                            {
                                result.NbrVehicleStored += 1;
                            }


                        }
                    }
                    #endregion
                } //IsImportSaved
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw;
            }
            finally
            {
                import = null;
                companyCardData = null;
            }
            return result;
        }

    }
}
