/*
 * Talks to a tachograph smart card through a CardHandle by building ISO 7816 command APDUs and
 * sending each through _SendDCardCommand, which resends on some status words and logs send errors
 * instead of throwing them. Most public Get methods pair a fixed FILE_ID with a byte length and go
 * through GetFileData. That method selects the file, sends _PerformHash, reads the file in chunks
 * of up to 250 bytes and then fetches a signature with _ComputePSO. The hash and signature steps
 * run only when the caller passes a non-null signature array. SetCardDownload writes bytes back to
 * EF_CARD_DOWNLOAD.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Subsembly.SmartCard;
using System.Diagnostics;
using NLog;

namespace WelleRex.Models.SmartCard
{
    public class Tacho_1B
    {
        /// <summary>
        /// Every command in this class is sent through this handle, so a null handle makes each
        /// send fail inside _SendDCardCommand.
        /// </summary>
        private CardHandle _cardHandle;
        private static Logger logger = LogManager.GetCurrentClassLogger();
        public Tacho_1B(CardHandle cardHandle)
        {
            _cardHandle = cardHandle;
        }

        #region "Privat Enums"

        /// <summary>
        /// Each value is a two-byte file identifier that the select methods split into a high and a
        /// low byte.
        /// </summary>
        internal enum FILE_ID : int
        {
            EF_ICC = 0x0002,
            EF_IC = 0x0005,

            EF_APP_IDENTIFICATION = 0x0501,
            EF_CARD_CERTIFICATE = 0xC100,
            EF_CA_CERTIFICATE = 0xC108,
            EF_IDENTIFICATION = 0x0520,
            EF_CARD_DOWNLOAD = 0x050E,
            EF_DRIVING_LICENCE_INFO = 0x0521,

            EF_EVENTS_DATA = 0x0502,
            EF_FAULTS_DATA = 0x0503,
            EF_DRIVER_ACTIVITY_DATA = 0x0504,
            EF_VEHICLE_USED = 0x0505,
            EF_PLACES = 0x0506,
            EF_CURRENT_USAGE = 0x0507,
            EF_CONTROL_ACTIVITY_DATA = 0x0508,
            EF_SPECIFIC_CONDITIONS = 0x0522,
            EF_Company_Activity_Data = 0x050D,
            MF = 0x3F00
        }

        #endregion "Private Enums"

        /// <summary>
        /// Name sent by the parameterless __Select; SelectDFTachograph builds the same six bytes
        /// inline instead of using this field.
        /// </summary>
        private byte[] AID = new byte[] { 0xFF, 0x54, 0x41, 0x43, 0x48, 0x4f };

        #region "Command Wrapper"
        /// <summary>
        /// Selektiert das Root-Directory (Master File) und entspricht 
        /// somit den Schritten nach RESET (im Befehlsmodus). 
        /// </summary>
        private CardResponseAPDU __Select()
        {
            return __Select(AID);
        }


        /// <summary>
        /// Selektiert Files und Directorys anhand des Namens (File-AID) entsprechend der 
        /// AID-Konventionen nach PlugAndPay (s. auch ISO 7816-5).
        /// </summary>
        /// <param name="name">File Id</param>
        private CardResponseAPDU __Select(byte[] name)
        {
            //Switch to Tachograph application explicit
            /*
                             * 00  CLA
                      Class Byte
                      A4  INS
                      Instruction Byte: SELECT
                      04  P1
                      Parameter: Select by AID
                      0C  P2
                      Parameter: no response required (Le absent)
                      06  Lc
                      File identifier length                
                      FF 54 41 43 48 4F
                      Data: AID for the Tachograph application                 */

            CardCommandAPDU cmd = new CardCommandAPDU(0x00, 0xA4, 0x04, 0x0C, name);
            return this._SendDCardCommand(cmd);
        }

        /// <summary>
        /// 3.2.3 (SELECT DF or EF by File ID)
        /// Apdu: 00 A4 02 0C 02 0f 00
        /// </summary>
        private CardResponseAPDU __SelectByID(FILE_ID fileid)
        {
            int temp = (int)fileid;

            byte[] _fileid = new byte[2];
            // High byte first: FILE_ID.EF_CARD_DOWNLOAD (0x050E) becomes the data bytes 0x05,
            // 0x0E.
            _fileid[0] = (byte)((temp >> 8) & 0xFF);
            _fileid[1] = (byte)(temp & 0xFF);
            CardCommandAPDU cmd = new CardCommandAPDU(0x00, 0xA4, 0x02, 0x0C, _fileid);
            return this._SendDCardCommand(cmd);
        }

        private byte[] __ReadBinary(int offset, int length)
        {
            // The offset is split into P1 (high byte) and P2 (low byte), so offset 300 (0x012C) is
            // sent as 0x01, 0x2C; only the low 16 bits of the offset reach the card.
            CardCommandAPDU cmd = new CardCommandAPDU(0x00, 0xB0, (byte)((offset >> 8) & 0xFF), (byte)(offset & 0xFF), length);

            return this._SendDCardCommand(cmd).GetData();
        }


        private CardResponseAPDU __ReadBinarySecure(byte offsetStart, byte offsetEnd, int length)
        {
            throw new NotImplementedException("This method has not been implemented yet. Please refer to the documentation under p. 155");
        }

        private CardResponseAPDU __MSE(byte[] keyIdentifier)
        {
            byte[] p1 = new byte[] { 0x83, 0x08 };

            // ConcatArray appends the key identifier after the two bytes 0x83, 0x08, so an 8-byte
            // identifier gives a 10-byte data field.
            CardCommandAPDU cmd = new CardCommandAPDU(0x00, 0x22, 0xC1, 0xB6, this.ConcatArray(p1, keyIdentifier));

            return this._SendDCardCommand(cmd);
        }
        #endregion

        /// <summary>
        /// Hilfsfunktionen
        /// </summary>
        private byte[] ConcatArray(byte[] x, byte[] y)
        {
            // The result holds x first and then y; two empty inputs give an empty array, and a
            // null input throws.
            byte[] array = new byte[x.Length + y.Length];
            x.CopyTo(array, 0);
            y.CopyTo(array, x.Length);

            return array;
        }

        /// <summary>
        /// Bearbeite den Request, überprüfe und mache evtl. Nacharbeiten
        /// </summary>
        private CardResponseAPDU _SendDCardCommand(CardCommandAPDU aCommandAPDU)
        {
            // The response starts as an empty CardResponseAPDU. Each exception below is wrapped,
            // logged by the outer catch and swallowed, so callers get this object or the last
            // response received instead of an exception and must check its status themselves.
            CardResponseAPDU cardResAPDU = new CardResponseAPDU(0);
            CardCommandAPDU cardCmdAPDU = null;

            try
            {
                try
                {
                    cardResAPDU = this._cardHandle.SendCommand(aCommandAPDU);
                }
                catch (Exception ex)
                {
                    throw new Exception("Catch 1", ex);
                }

                // With SW1 0x9F and no response data, a second command is built with SW2 as its
                // expected length, and its response replaces the first one.
                if (cardResAPDU.SW1 == 0x9F && cardResAPDU.Lr == 0x00)
                {
                    try
                    {
                        cardCmdAPDU = new CardCommandAPDU(160, 192, 0, 0, cardResAPDU.SW2);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Catch 2", ex);
                    }
                    try
                    {
                        cardResAPDU = this._cardHandle.SendCommand(cardCmdAPDU);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Catch 3", ex);
                    }
                }
                else if (cardResAPDU.SW1 == 0x67 && cardResAPDU.SW2 != 0)
                {
                    try
                    {
                        // With SW1 0x67 and a nonzero SW2, the caller's own command object gets Le
                        // set to SW2 and is sent again, so the caller sees the changed Le
                        // afterwards; a first response of 67 19 resends with Le 25.
                        aCommandAPDU.Le = (int)cardResAPDU.SW2;
                        cardResAPDU = this._cardHandle.SendCommand(aCommandAPDU);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Catch 4", ex);
                    }
                }
                else if (cardResAPDU.SW1 == 0x90 && cardResAPDU.SW2 == 0x00)
                {
                }
                else if (cardResAPDU.SW1 == 0x67 && cardResAPDU.SW2 == 0x00)
                {
                    //  sind weniger Daten als erwartet auf der Karte
                }
            }
            catch (Exception ex)
            {
                // Errors end here: the wrapped exception, labelled with the step that failed, is
                // logged and not rethrown.
                logger.Error< Exception >( ex );
            }

            return cardResAPDU;
        }

        /// <summary>
        /// Same select-by-file-ID command as __SelectByID but taking a plain int; GetFileData,
        /// GetFileDataSignature and UpdateLastCardRead all select through it.
        /// </summary>
        private CardResponseAPDU _Select(Int32 nFileID)
        {
            CardCommandAPDU aCommandAPDU = null;

            byte[] _fileid = new byte[2];
            try
            {
                _fileid[0] = (byte)((nFileID >> 8) & 0xFF);
                _fileid[1] = (byte)(nFileID & 0xFF);
                aCommandAPDU = new CardCommandAPDU(0x00, 0xA4, 0x02, 0x0C, _fileid);
            }
            catch (Exception exc)
            {
                logger.Error< Exception >( exc );
                throw;
            }

            return this._SendDCardCommand(aCommandAPDU);
        }

        private CardResponseAPDU _InternalAuthenticate()
        {
            byte[] data = new byte[16];
            // Sends a freshly allocated 16-byte buffer with an expected response length of 128.
            CardCommandAPDU cardCmd = new CardCommandAPDU(0x00, 0x88, 0x00, 0x00, (byte[])data, 128);

            return this._SendDCardCommand(cardCmd);
        }

        private CardResponseAPDU _ExternalAuthenticate()
        {
            CardCommandAPDU cardCmd = new CardCommandAPDU(0x00, 0x82, 0x00, 0x00, 128);

            return this._SendDCardCommand(cardCmd);
        }

        private CardResponseAPDU _GetChallenge()
        {
            // Asks the card for 8 bytes of response data and sends no command data.
            CardCommandAPDU cardCmd = new CardCommandAPDU(0x00, 0x84, 0x00, 0x00, 8);

            return this._SendDCardCommand(cardCmd);
        }

        /// <summary>
        /// Command without data or expected length; GetFileData sends it after the select and
        /// before the read, and a failure here stops the read.
        /// </summary>
        private CardResponseAPDU _PerformHash()
        {
            CardCommandAPDU cardCmd = null;

            try
            {
                cardCmd = new CardCommandAPDU(0x80, 0x2A, 0x90, 0x00);
            }
            catch (Exception exc)
            {
                logger.Error< Exception >( exc );
                throw;
            }
            return this._SendDCardCommand(cardCmd);
        }

        private CardResponseAPDU _ComputePSO()
        {
            CardCommandAPDU cardCmd = null;

            try
            {
                // Asks for 128 bytes back; GetFileData sends this after the read and takes the
                // returned data as the signature.
                cardCmd = new CardCommandAPDU(0x00, 0x2A, 158, 154, 128);
            }
            catch (Exception exc)
            {
                logger.Error< Exception >( exc );
                throw exc;
            }

            return this._SendDCardCommand(cardCmd);
        }

        /// <summary>
        /// Places the three bytes 0x9E, 0x81, 0x80 before data and expects 131 bytes back; 128
        /// bytes of data give a 131-byte data field.
        /// </summary>
        private CardResponseAPDU _VerifySignature(byte[] data)
        {
            CardCommandAPDU cardCmd = null;

            try
            {
                List<byte> dataForSigVerfiy = new List<byte>();
                dataForSigVerfiy.Add(0x9E);
                dataForSigVerfiy.Add(0x81);
                dataForSigVerfiy.Add(0x80);
                dataForSigVerfiy.AddRange(data);
                cardCmd = new CardCommandAPDU(0x00, 0x2A, 0x00, 0xA8, dataForSigVerfiy.ToArray(), 131);
            }
            catch (Exception exc)
            {
                logger.Error< Exception >( exc );
                throw exc;
            }

            return this._SendDCardCommand(cardCmd);
        }

        private CardResponseAPDU _VerifyComputedPSO()
        {
            CardCommandAPDU cardCmd = null;

            try
            {
            }
            catch (Exception exc)
            {
                logger.Error< Exception >( exc );
                throw exc;
            }

            return this._SendDCardCommand(cardCmd);
        }

        /// <summary>
        /// Umschalten ins Tachoverzeichnis
        /// </summary>
        public Boolean SelectDFTachograph()
        {
            // Reports the IsSuccessful of a select by name with the AID bytes. Because
            // _SendDCardCommand catches send errors, a card failure normally shows up here as
            // false and not as an exception.
            Boolean retVal = false;

            try
            {
                CardCommandAPDU cmd = new CardCommandAPDU(0x00, 0xA4, 0x04, 0x0C, new byte[] { 0xFF, 0x54, 0x41, 0x43, 0x48, 0x4F });

                CardResponseAPDU cardResAPDU = this._SendDCardCommand(cmd);

                retVal = cardResAPDU.IsSuccessful;
            }
            catch (Exception exc)
            {
                retVal = false;
                logger.Error< Exception >( exc );
                throw exc;
            }

            return retVal;
        }

        /// <summary>
        /// Liest Binär-Daten von der Karte
        /// </summary>
        /// <param name="nOffset">Offset, ab dem gelesen werden soll</param>
        /// <param name="nLength">Länge der zu lesenden Daten</param>
        /// <returns>Binary-Objekt mit Daten; Null, wenn Aktion nicht erfolgreich</returns>
        byte[] _ReadBinary(int nOffset, int nLength)
        {
            // Single read at nOffset; returns the data on success and null otherwise. ReadBinary
            // below is the chunked form that GetFileData uses.
            CardResponseAPDU cardResAPDU = null;
            CardCommandAPDU cmd = null;
            try
            {
                cmd = new CardCommandAPDU(0x00, 0xB0, (byte)((nOffset >> 8) & 0xFF), (byte)(nOffset & 0xFF), nLength);

                cardResAPDU = _SendDCardCommand(cmd);
            }
            catch (Exception exc)
            {
                logger.Error< Exception >( exc );
                throw exc;
            }

            if (!cardResAPDU.IsSuccessful)
            {
                return null;
            }
            else
            {
                return cardResAPDU.GetData();
            }
        }

        /// <summary>
        /// Reads nLength bytes from nOffset in requests of at most 250 bytes, advancing by the
        /// number of bytes actually returned. Reading 600 bytes from 0 sends lengths 250, 250 and
        /// 100 at offsets 0, 250 and 500 when each answer is full. A 240-byte first answer would
        /// instead move the next request to offset 240 with 360 bytes left. A failed status or an
        /// empty answer returns null, and nLength 0 returns an empty array without sending
        /// anything.
        /// </summary>
        private byte[] ReadBinary(int nOffset, int nLength)
        {
            bool bSuccessful = true;
            byte[] abData = new byte[nLength];
            try
            {
                Int32 nLengthToRead = nLength;
                Int32 nCurrentOffset = nOffset;

                Int32 nindex = 0;
                while (nLengthToRead > 0)
                {
                    Int32 nCurrentLenght = nLengthToRead > 250 ? 250 : nLengthToRead;
                    CardCommandAPDU cardCmdAPDU = new CardCommandAPDU(0x00, 0xB0, (byte)((nCurrentOffset >> 8) & 0xFF), (byte)(nCurrentOffset & 0xFF), nCurrentLenght);
                    CardResponseAPDU resRespAPDU = _SendDCardCommand(cardCmdAPDU);

                    if (!resRespAPDU.IsSuccessful)
                    {
                        bSuccessful = false;
                        break;
                    }

                    Byte[] abAnswer = resRespAPDU.GetData();
                    Int32 nAnswerLength = abAnswer.Length;
                    // Only used in the trace messages below, to show the offset and both lengths
                    // in hex.
                    String addText = "Cmd: 0x00 0xB0  Offset: 0x" + Convert.ToString(nCurrentOffset, 16).ToUpper() +
                                     "  Len Cmd: 0x" + Convert.ToString(nCurrentLenght, 16).ToUpper() + "  Len Resp: 0x" +
                                     Convert.ToString(nAnswerLength, 16).ToUpper();
                    if (nAnswerLength == nCurrentLenght)
                    {
                        //Passt…
                    }
                    else if (nAnswerLength < nCurrentLenght)
                    {
                        logger.Trace( "Antwort kürzer als erwartet. {0}",addText );
                    }
                    else
                    {
                        // Länge grösser als erwartet kommt am Anfang (Startadresse 0) vor: Dabei Länge ausgetben + grösser als gefordert kommt vielleicht vor->ignorieren
                        logger.Trace( "Länge grösser als erwartet. {0}", addText );
                        // Bytes beyond the requested length are dropped by treating the answer as
                        // exactly the requested size, which keeps the copy within abData.
                        nAnswerLength = (Int32)nCurrentLenght;
                    }

                    // An empty answer would never advance the offset, so it ends the read with
                    // null.
                    if (nAnswerLength == 0)
                    {
                        bSuccessful = false;
                        break;
                    }

                    for (Int32 i = 0; i < nAnswerLength; i++)
                    {
                        abData[nindex] = abAnswer[i];
                        nindex++;
                    }

                    nCurrentOffset = nCurrentOffset + nAnswerLength;
                    nLengthToRead = nLengthToRead - nAnswerLength;
                }
            }
            catch (Exception exc)
            {
                logger.Error< Exception >( exc );
                throw exc;
            }

            // abData always has nLength bytes; it is returned only when the loop ended because
            // everything was read.
            return bSuccessful ? abData : null;
        }

        byte[] _ReadRecord(int nRecord, int nLength)
        {
            CardResponseAPDU cardResAPDU = null;
            CardCommandAPDU cmd = null;
            try
            {
                // Sends a read-record command with class byte 0xA0 and P2 0x04; the record number
                // is cast to a byte.
                cmd = new CardCommandAPDU(0xA0, 0xB2, (byte)nRecord, 0x04, nLength);

                cardResAPDU = _SendDCardCommand(cmd);
            }
            catch (Exception exc)
            {

                throw exc;
            }

            if (!cardResAPDU.IsSuccessful)
            {
                return null;
            }
            else
            {
                return cardResAPDU.GetData();
            }
        }


        public Boolean GetIccIdentification(ref Byte[] efIccIdentification)
        {
            // This overload passes a null signature array, so the 25 bytes of EF_ICC are read
            // without the hash and signature steps.
            return this.GetFileData(FILE_ID.EF_ICC, 25, ref efIccIdentification);
        }

        public Boolean GetCompanyDownload(ref Byte[] efData, ref Byte[] signature)
        {
            // Selects the master file by ID and reads 19887 bytes from offset 0, which ReadBinary
            // sends as 79 requests of 250 bytes and a final one of 137 when each answer is full.
            return this.GetFileData(FILE_ID.MF, 19887, ref efData, ref signature);
        }

        public Boolean GetIcIdentification(ref Byte[] efIcIdentification)
        {
            return this.GetFileData(FILE_ID.EF_IC, 8, ref efIcIdentification);
        }

        public Boolean GetCardAppIdentification(ref Byte[] efCardAppIdentification, ref Byte[] efCardAppIdentificationSignature)
        {
            // Pass any non-null array, even an empty one, as the signature argument to have it
            // replaced with the card's signature; pass null to read only the data.
            return this.GetFileData(Tacho_1B.FILE_ID.EF_APP_IDENTIFICATION, 10, ref efCardAppIdentification, ref efCardAppIdentificationSignature);
        }

        /// <summary>
        /// Hier nur 5
        /// </summary>
        public Boolean GetEnterpriseCardAppIdentification(ref Byte[] efCardAppIdentification, ref Byte[] efCardAppIdentificationSignature)
        {
            return this.GetFileData(Tacho_1B.FILE_ID.EF_APP_IDENTIFICATION, 5, ref efCardAppIdentification, ref efCardAppIdentificationSignature);
        }

        public Boolean GetCardCertificate(ref Byte[] efCardCertificate)
        {
            return this.GetFileData(Tacho_1B.FILE_ID.EF_CARD_CERTIFICATE, 194, ref efCardCertificate);
        }

        public Boolean GetCACertificate(ref Byte[] efCACertificate)
        {
            return this.GetFileData(Tacho_1B.FILE_ID.EF_CA_CERTIFICATE, 194, ref efCACertificate);
        }

        public Boolean GetIdentification(ref Byte[] efIdentification, ref Byte[] efIdentificationSignature)
        {
            return this.GetFileData(Tacho_1B.FILE_ID.EF_IDENTIFICATION, 143, ref efIdentification, ref efIdentificationSignature);
        }

        public Boolean GetEnterpriseCardIdentificationSignature(ref Byte[] efIdentificationSignature)
        {
            // Reads no file data; it only selects EF_IDENTIFICATION and, for a non-null signature
            // array, runs the hash and signature steps.
            return this.GetFileDataSignature(Tacho_1B.FILE_ID.EF_IDENTIFICATION, ref efIdentificationSignature);
        }

        public Boolean GetCardDownload(ref Byte[] efData, ref Byte[] efDataSignature)
        {
            return this.GetFileData(Tacho_1B.FILE_ID.EF_CARD_DOWNLOAD, 4, ref efData, ref efDataSignature);
        }

        public Boolean SetCardDownload(byte[] dataBytes)
        {
            // Writes dataBytes to EF_CARD_DOWNLOAD through UpdateLastCardRead.
            return this.UpdateLastCardRead(Tacho_1B.FILE_ID.EF_CARD_DOWNLOAD, dataBytes);
        }

        public Boolean GetDrivingLicenceInfo(ref Byte[] efData, ref Byte[] efDataSignature)
        {
            return this.GetFileData(Tacho_1B.FILE_ID.EF_DRIVING_LICENCE_INFO, 53, ref efData, ref efDataSignature);
        }

        public Boolean GetEventsData(ref Byte[] efData, int efDataLength, ref Byte[] efDataSignature)
        {
            // Variable-size files take their length from the caller; ReadBinary returns either
            // that many bytes or null.
            return this.GetFileData(Tacho_1B.FILE_ID.EF_EVENTS_DATA, efDataLength, ref efData, ref efDataSignature);
        }

        public Boolean GetFaultsData(ref Byte[] efData, int efDataLength, ref Byte[] efDataSignature)
        {
            return this.GetFileData(Tacho_1B.FILE_ID.EF_FAULTS_DATA, efDataLength, ref efData, ref efDataSignature);
        }

        public Boolean GetDriverActivityData(ref Byte[] efIdentification, int blockLen, ref Byte[] efDataSignature)
        {
            return this.GetFileData(Tacho_1B.FILE_ID.EF_DRIVER_ACTIVITY_DATA, blockLen, ref efIdentification, ref efDataSignature);
        }

        public Boolean GetCompanyActivityData(ref Byte[] efIdentification, int blockLen, ref Byte[] efDataSignature)
        {
            return this.GetFileData(Tacho_1B.FILE_ID.EF_Company_Activity_Data, blockLen, ref efIdentification, ref efDataSignature);
        }
        
        public Boolean GetCardVehiclesUsed(ref Byte[] efCardVehiclesUsed, int blockLen, ref Byte[] efDataSignature)
        {
            return this.GetFileData(Tacho_1B.FILE_ID.EF_VEHICLE_USED, blockLen, ref efCardVehiclesUsed, ref efDataSignature);
        }

        public Boolean GetPlaces(ref Byte[] efData, int efDataLength, ref Byte[] efDataSignature)
        {
            return this.GetFileData(Tacho_1B.FILE_ID.EF_PLACES, efDataLength, ref efData, ref efDataSignature);
        }

        public Boolean GetCurrentUsage(ref Byte[] efData, ref Byte[] efDataSignature)
        {
            return this.GetFileData(Tacho_1B.FILE_ID.EF_CURRENT_USAGE, 19, ref efData, ref efDataSignature);
        }

        public Boolean GetControlActivityData(ref Byte[] efData, ref Byte[] efDataSignature)
        {
            return this.GetFileData(Tacho_1B.FILE_ID.EF_CONTROL_ACTIVITY_DATA, 46, ref efData, ref efDataSignature);
        }

        public Boolean GetSpecificConditions(ref Byte[] efData, ref Byte[] efDataSignature)
        {
            return this.GetFileData(Tacho_1B.FILE_ID.EF_SPECIFIC_CONDITIONS, 280, ref efData, ref efDataSignature);
        }

        /// <summary>
        /// Liest Daten aus einer EF-Datei und gibt Status-Information zurück (kein Digest)
        /// </summary>
        private Boolean GetFileData(Tacho_1B.FILE_ID fileID, int fileLength, ref Byte[] efData)
        {
            // A null signature array turns off the hash and signature steps in the overload below.
            byte[] dummy = null;
            return this.GetFileData(fileID, fileLength, ref efData, ref dummy);
        }

        /// <summary>
        /// Liest Daten aus einer EF-Datei und gibt Status-Information zurück
        /// </summary>
        private Boolean GetFileData(Tacho_1B.FILE_ID fileID, int fileLength, ref Byte[] efData, ref Byte[] efDataSignature)
        {
            bool retVal;
            // Whether a signature is produced depends only on the passed array being non-null, not
            // on its contents.
            bool doSignature = (efDataSignature != null);
            try
            {
                // GetName is used only for log text and returns null for a value not defined in
                // FILE_ID.
                string fileName = System.Enum.GetName(typeof(FILE_ID), fileID);
                CardResponseAPDU cardResAPDU = this._Select((Int32)fileID);

                if (!cardResAPDU.IsSuccessful)
                {
                    logger.Warn( "Selektieren der EF_Datei '{0}' nicht erfolgreich",fileName );
                    return false;
                }
                else
                {
                    logger.Trace( "Selektieren der EF_Datei '{0}' erfolgreich.",fileName );
                }

                if (doSignature)
                {
                    // The hash command goes between the select and the read; if it fails, no data
                    // is read and the method returns false.
                    cardResAPDU = this._PerformHash();

                    if (!cardResAPDU.IsSuccessful)
                    {
                        logger.Warn( "Erstellen des Hashs war nicht erfolgreich: {0}",fileName );
                        return false;
                    }
                }

                // Auslesen der Binary-Daten
                efData = this.ReadBinary(0, fileLength);

                // A failed read does not stop the signature step; the signature is still computed,
                // but the method returns false at the end.
                retVal = (efData != null);

                if (doSignature)
                {
                    cardResAPDU = this._ComputePSO();

                    if (!cardResAPDU.IsSuccessful)
                    {
                        logger.Warn( "Berechnen der Signatur war nicht erfolgreich. EF_Datei: {0}",fileName );
                        return false;
                    }

                    // The signature replaces the caller's array through ref; the original array's
                    // contents are never read.
                    efDataSignature = cardResAPDU.GetData();
                    if (efDataSignature == null)
                    {
                        return false;
                    }
                }

                logger.Trace( "Abfrage von EF_Datei {0} war erfolgreich",fileName );

                if (doSignature)
                {
                    logger.Trace( "Abfrage von EF_Datei {0} Signatur war erfolgreich",fileName );
                }
            }
            catch (Exception exc)
            {
                logger.Error< Exception >( exc );
                // Exceptions raised here are logged and rethrown unchanged; those inside
                // _SendDCardCommand are already caught there and do not arrive here.
                throw;
            }
            return retVal;
        }

        /// <summary>
        /// EF_IDDENTIFICATION liest und überprüft den Signatur-Status. EF_Datei wird nicht gelesen
        /// </summary>
        private Boolean GetFileDataSignature(Tacho_1B.FILE_ID fileID, ref Byte[] efDataSignature)
        {
            // Same select, hash and signature sequence as GetFileData without the read, so with a
            // null signature array it only checks that the select succeeds.
            bool retVal;
            bool doSignature = ( efDataSignature != null );
            try
            {
                string fileName = System.Enum.GetName( typeof( FILE_ID ), fileID );
                CardResponseAPDU cardResAPDU = this._Select((Int32)fileID);

                if (!cardResAPDU.IsSuccessful)
                {
                    logger.Warn( "Selektieren der EF_Datei '{0}' nicht erfolgreich",fileName );
                    return false;
                }
                else
                {
                    logger.Trace( "Selektieren der EF_Datei '{0}' erfolgreich.",fileName );
                }

                if (doSignature)
                {
                    //Hash wird erzeugt
                    cardResAPDU = this._PerformHash();

                    if (!cardResAPDU.IsSuccessful)
                    {
                        logger.Warn( "Erstellen des Hashs war nicht erfolgreich: {0}",fileName );
                        return false;
                    }
                }

                retVal = true;

                if (doSignature)
                {
                    cardResAPDU = this._ComputePSO();

                    if (!cardResAPDU.IsSuccessful)
                    {
                        logger.Warn( "Berechnen der Signatur war nicht erfolgreich. EF_Datei: {0}",fileName );
                        return false;
                    }

                    efDataSignature = cardResAPDU.GetData();
                    if (efDataSignature == null)
                    {
                        return false;
                    }
                }

                logger.Trace( "Abfrage von EF_Datei {0} war erfolgreich",fileName );

                if (doSignature)
                {
                    logger.Trace( "Abfrage von EF_Datei {0} Signatur war erfolgreich",fileName );
                }
            }
            catch (Exception exc)
            {
                logger.Error< Exception >( exc );
                throw;
            }
            return retVal;
        }

        private Boolean AuthenticateID()
        {
            return true;
        }

        /// <summary>
        /// Update beliebige EF-Datei mit variabler Länge
        /// </summary>
        private Boolean UpdateLastCardRead(Tacho_1B.FILE_ID fileID, Byte[] dataBytes)
        {
            // The select result does not stop the update, and the return value reflects only the
            // status of UpdateBinary.
            CardResponseAPDU cardResAPDU = this._Select((Int32)fileID);
            if (!cardResAPDU.IsSuccessful)
            {
                // ignoriere Status-Prüfung
            }

            cardResAPDU = _cardHandle.UpdateBinary(0, dataBytes);
            return cardResAPDU.IsSuccessful;
        }    
    }
}
