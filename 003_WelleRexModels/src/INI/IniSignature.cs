/*
 * Keeps a signature record, a version string plus an Info section, and moves it between XML files,
 * strings, byte arrays and an HKLM registry subkey. CreateSignatureCode derives a Code from
 * arbitrary bytes by hashing, encrypting and cutting the result into dash-separated blocks of
 * eight, and Ini.IsValid compares such codes. The registry methods map Info properties to value
 * names by reflection, filtered by REG_HKLM_SUBKEY_VALUE_NAMES or by one property name.
 * SaveToRegistry encrypts only when given a key, while ReadFromRegistry always decrypts, so values
 * must be saved with the same key to be read back.
 */
using System;
using System.Linq;
using System.Text;
using TalriTro.All.Lib;
using TalriTro.Win.Lib;
using System.Xml.Serialization;
using System.IO;
using Microsoft.Win32;
using System.Reflection;

using WelleRex.Models.INI.IniSignatureModel;

namespace WelleRex.Models.INI
{
    /// <summary>
    /// Root element name of the serialized signature; Info appears as a child element named after
    /// its property.
    /// </summary>
    [XmlRoot("Signature", Namespace = "")]
    public class IniSignature
    {
        #region ENUM
        /// <summary>
        /// Stored in IniSign_Info.Creator as its integer value: Undefined 0, Dashboard 1, Portal 2,
        /// Installation 3.
        /// </summary>
        public enum CreatorOfSignature
        {
            Undefined,
            Dashboard,
            Portal,
            Installation,
        }
        #endregion
        #region CONST
        /// <summary>
        /// Info property names exchanged with the registry by default. FileName is absent, so it is
        /// stored or read only when passed explicitly as subKeyEntry. Creator is included even
        /// though it is left out of the XML.
        /// </summary>
        private static string[] REG_HKLM_SUBKEY_VALUE_NAMES = new string[]
        {
            REG_HKLM_SUBKEY_VALUE_NAME_PROGRAM,
            REG_HKLM_SUBKEY_VALUE_NAME_FILECREATIONDATE,
            REG_HKLM_SUBKEY_VALUE_NAME_SIGNATURECREATIONDATE,
            REG_HKLM_SUBKEY_VALUE_NAME_VERSION,
            REG_HKLM_SUBKEY_VALUE_NAME_CODE,
            REG_HKLM_SUBKEY_VALUE_NAME_CREATOR
        };

        private const string REG_HKLM_SUBKEY_VALUE_NAME_PROGRAM = "Program";
        private const string REG_HKLM_SUBKEY_VALUE_NAME_FILENAME = "FileName";
        private const string REG_HKLM_SUBKEY_VALUE_NAME_FILECREATIONDATE = "FileDateTime";
        private const string REG_HKLM_SUBKEY_VALUE_NAME_SIGNATURECREATIONDATE = "CryptDateTime";
        private const string REG_HKLM_SUBKEY_VALUE_NAME_VERSION = "Version";
        private const string REG_HKLM_SUBKEY_VALUE_NAME_CODE = "Code";
        private const string REG_HKLM_SUBKEY_VALUE_NAME_CREATOR = "Creator";
        public const string INI_SIGN_REG_SUBKEY = @"SOFTWARE\Solmenia\TachiFox\Driver\Signature";
        public const string INI_SIGN_REG_SUBKEY_TFPRO = @"SOFTWARE\Solmenia\TachiFox\Pro\Signature";
        #endregion

        #region FIELDS, PROPERTIES
        [XmlIgnore]
        public static string FileName { get { return ("TachiFoxIni_Key.XML"); } }
        /// <summary>
        /// False for a null or empty FilePath or a missing file. FilePath is set only by the path
        /// constructor or CreateIniSignature, never by the Read methods.
        /// </summary>
        [XmlIgnore]
        public bool IsExist
        {
            get
            {
                if ((FilePath == null) || 
                    (FilePath == String.Empty) ||
                    (!File.Exists(FilePath)))
                {
                    return (false);
                }
                else
                {
                    return (true);
                }
            }
        }
        public string Version { get; set; }
        public IniSign_Info Info { get; set; }
        /// <summary>
        /// Not serialized; it is the target path of WriteToFile.
        /// </summary>
        [XmlIgnore]
        public string FilePath { get; set; }
        #endregion

        #region STATIC METHODS
        /// <summary>
        /// Parameterless constructor used by XmlSerializer, CreateIniSignature and
        /// ReadFromRegistry.
        /// </summary>
        private IniSignature()
        {
        }

        /// <summary>
        /// Konstruktor mit Dateipfad
        /// </summary>
        /// <param name="filePath">Pfad der Signatur-Datei</param>
        public IniSignature(string filePath)
        {
            FilePath = filePath;  
        }

        public static IniSignature CreateIniSignature(
            string filePath,
            string version,
            IniSign_Info info)
        {
            return (new IniSignature()
            {
                FilePath = filePath,
                Version = version,
                Info = info
            });
        }

        /// <summary>
        /// Throws FileNotFoundException for a missing path. FilePath is not assigned, so the result
        /// has FilePath null and IsExist false until the caller sets it.
        /// </summary>
        public static IniSignature ReadFromFile(string filePath)
        {
            IniSignature ini = null;

            try
            {
                //Prüfen, ob Datei existiert
                if (!File.Exists(filePath))
                {
                    throw new FileNotFoundException("Die Ini-Signatur-Datei existiert nicht!", filePath);
                }

                //Serializer
                XmlSerializer serializer = new XmlSerializer(typeof(IniSignature));

                //Einlesen der Ini.XML-Datei
                using (StreamReader sr = new StreamReader(filePath))
                {
                    ini = serializer.Deserialize(sr) as IniSignature;
                }
                
            }
            catch (Exception)
            {
                throw;
            }

            return (ini);
        }

        /// <summary>
        /// Null or empty input throws ArgumentNullException. Other text goes to the serializer,
        /// which throws InvalidOperationException if it is not a Signature document.
        /// </summary>
        public static IniSignature ReadFromXmlString(string xmlString)
        {
            IniSignature ini = null;

            try
            {
                if (String.IsNullOrEmpty(xmlString))
                {
                    throw new ArgumentNullException("Der Übergabeparameter darf nicht null oder leer sein!", xmlString);
                }

                //Serializer
                XmlSerializer serializer = new XmlSerializer(typeof(IniSignature));

                //Einlesen der Ini.XML-Datei
                using (StringReader sr = new StringReader(xmlString))
                {
                    ini = serializer.Deserialize(sr) as IniSignature;
                }

            }
            catch (Exception)
            {
                throw;
            }

            return (ini);
        }

        /// <summary>
        /// Only null is rejected; an empty array reaches the serializer and fails there.
        /// </summary>
        public static IniSignature ReadFromBytes(byte[] bytes)
        {
            IniSignature ini = null;

            try
            {
                //Prüfen, ob Daten vorhanden sind
                if (bytes == null)
                {
                    throw new ArgumentNullException("Der Übergabeparameter 'bytes' darf nicht null oder leer sein!", "");
                }

                //Serializer
                XmlSerializer serializer = new XmlSerializer(typeof(IniSignature));

                //Einlesen der Ini.XML-Datei
                using (MemoryStream ms = new MemoryStream(bytes, 0, bytes.Count()))
                {
                    using (StreamReader sr = new StreamReader(ms))
                    {
                        ini = serializer.Deserialize(sr) as IniSignature;
                    }
                }

            }
            catch (Exception)
            {
                throw;
            }

            return (ini);
        }

        /// <summary>
        /// Both arguments must be non-null. The data is hashed, CryptHash encrypts the hash bytes
        /// with key at the 256-bit AES size and returns ASCII text, and that text is cut into
        /// upper-case blocks of eight joined by dashes. Characters after the last full block are
        /// dropped.
        /// </summary>
        public static string CreateSignatureCode(byte[] bytes, byte[] key)
        {
            byte[] hashBytes = null;
            string enStr = String.Empty;
            string formatStr = String.Empty;
            string sig = String.Empty;

            try
            {
                //Prüfen, ob Daten vorhanden sind
                if (bytes == null)
                {
                    throw new ArgumentNullException("Der Übergabeparameter 'bytes' darf nicht null sein!");
                }

                //Prüfen, ob Schlüssel vorhanden ist
                if (key == null)
                {
                    throw new ArgumentNullException("Der Übergabeparameter 'key' darf nicht null sein!");
                }

                //SHA1-Hash-Klasse erzeugen
                SHA1_MD5Hash hasher = new SHA1_MD5Hash();
                //SHA1-Hashcode der Daten als byte-Array erzeugen (0: SHA-1)
                hashBytes = hasher.BytesToHashBytes(bytes, 0);
                //Hashbyte-Array verschlüsseln
                enStr = hasher.CryptHash(hashBytes, Aes.KeySize.Bits256, key, Crypto.EncodingType.Ascii);
                
                //Erstellt einen formatierten Seriennummern-String 
                return(GetSerialStringStyle(enStr, 8, "-"));
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Appends each complete block of iStepSize characters, trimmed, followed by the trimmed
        /// separator, then removes trailing dashes and upper-cases the result. Example with step 8
        /// and the 19-character input abcdefghijklmnopqrs: position 8 appends abcdefgh- and
        /// position 16 appends ijklmnop-, the last three characters never get in, and the output is
        /// ABCDEFGH-IJKLMNOP. Input shorter than the step yields an empty string, and a step of 0
        /// throws DivideByZeroException.
        /// </summary>
        private static string GetSerialStringStyle(
            string sInputText,
            int iStepSize,
            string sSeparatorChar)
        {
            string sResult = string.Empty;
            string sOutput = string.Empty;

            try
            {
                //Iteration über die Länge des Eingangs-Texts...
                for (int iCnt = 1; iCnt <= sInputText.Length; iCnt++)
                {
                    if (iCnt % iStepSize == 0) //Schrittweise
                    {
                        sResult += sInputText.Substring(iCnt - iStepSize, iStepSize).Trim() + sSeparatorChar.Trim();
                    }
                }

                sOutput = sResult.TrimEnd('-').ToUpper();
            }
            catch (Exception)
            {
                throw;
            }

            return (sOutput);
        }

        /// <summary>
        /// Reads every property in the default list, with no single-entry filter.
        /// </summary>
        public static IniSignature ReadFromRegistry(string REG_HKLM_SIGNATURE_SUBKEY, string cryptoKey)
        {
            return (ReadFromRegistry(REG_HKLM_SIGNATURE_SUBKEY, cryptoKey, null));
        }

        /// <summary>
        /// Returns null when the subkey is missing. Otherwise it builds a new IniSignature whose
        /// Info is filled from decrypted registry values, with Version and FilePath left null. A
        /// property with a missing or empty value keeps its default, null or 0, so the result can
        /// be partly filled. A subKeyEntry that names no property gives an empty Info.
        /// </summary>
        public static IniSignature ReadFromRegistry(string REG_HKLM_SIGNATURE_SUBKEY, string cryptoKey, string subKeyEntry)
        {
            byte[] cryptoKey32 = null;
            byte[] cryptedBytes = null;
            string hexStringBlock = string.Empty;
            string defStr = string.Empty;

            try
            {
                //Prüfen, ob Registry-Key existiert
                if (!RegistryProvider.IsHKLMSubKeyEntry(REG_HKLM_SIGNATURE_SUBKEY))
                {
                    return (null);
                }

                //CryptoKey in byte-Array umwandeln
                KeyManager km = new KeyManager();
                km.PrepareCryptoKey32(cryptoKey, ref cryptoKey32);

                //Crypto-Objekt instanziieren
                Crypto crypto = new Crypto(Aes.KeySize.Bits256, cryptoKey32);

                //Reflection - GetProerties
                PropertyInfo[] pis = typeof(IniSign_Info).GetProperties();
                if (pis != null)
                {
                    var sq = from p in pis
                                     where REG_HKLM_SUBKEY_VALUE_NAMES.Contains(p.Name)
                                     select (p);
                    // A non-empty subKeyEntry replaces the default list with one exact,
                    // case-sensitive property name, which need not be in
                    // REG_HKLM_SUBKEY_VALUE_NAMES.
                    if (!String.IsNullOrEmpty(subKeyEntry))
                    {
                        sq = from p in pis
                            where subKeyEntry == p.Name
                            select (p);
                    }

                    if (sq == null)
                    {
                        return(null);
                    }
        
                    //Signatur-Objekt erstellen
                    IniSignature iniSig = new IniSignature();
                    iniSig.Info = new IniSign_Info();
                    //Signatur-Werte aus der Registry in die Info-Properties einlesen
                    foreach (PropertyInfo pi in sq)
                    {
                        if (pi == null)
                            continue;
                        //Wert aus Registry lesen
                        hexStringBlock = RegistryProvider.GetValueFromHKLMSubKeyEntry(REG_HKLM_SIGNATURE_SUBKEY, pi.Name);
                        if (String.IsNullOrEmpty(hexStringBlock))
                            continue;
                        //Gelesenen Cryto-Hex-String in ein Byte-Array umwandeln
                        crypto.CryptDecryptByte(hexStringBlock.ToByteArray(), ref cryptedBytes, Crypto.CryptType.decrypt);
                        // Decodes with Encoding.Default, matching the encrypting write in
                        // SaveToRegistry, and strips NUL characters from the decrypted text before
                        // conversion.
                        defStr = System.Text.Encoding.Default.GetString(cryptedBytes, 0, cryptedBytes.Count()).Replace("\0", "");
                        // Converts the text to the property's type: strings pass through,
                        // Creator's text "2" becomes 2, and text that is not an integer throws
                        // FormatException.
                        pi.SetValue(iniSig.Info, Convert.ChangeType(defStr, pi.PropertyType), null);
                    }
                    return (iniSig);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return (null);
        }
        #endregion

        #region INSTANCE METHODS
        /// <summary>
        /// Replaces the content of FilePath with the serializer's default layout, without the
        /// tab-indent writer settings of Ini.WriteToFile. FilePath must be set.
        /// </summary>
        public void WriteToFile()
        {
            try
            {
                //Prüfen, ob Datei existiert
                if (!File.Exists(FilePath))
                {
                    // Creates the file and closes its handle at once, so the StreamWriter can open
                    // it.
                    File.Create(FilePath).Close();
                }

                //Serializer
                XmlSerializer serializer = new XmlSerializer(typeof(IniSignature));

                using (StreamWriter sw = new StreamWriter(FilePath))
                {
                    //Objectstream schreiben
                    serializer.Serialize(sw, this);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Serializes into memory and decodes the bytes as UTF-8; ReadFromXmlString reads the
        /// result back.
        /// </summary>
        public string WriteToXmlString()
        {
            string xmlString = String.Empty;

            try
            {
                //Serializer
                XmlSerializer serializer = new XmlSerializer(typeof(IniSignature));

                using (MemoryStream ms = new MemoryStream())
                {
                    //Objectstream schreiben
                    serializer.Serialize(ms, this);
                    //XML Byte-Array in einen String konvertieren...
                    xmlString = Encoding.UTF8.GetString(ms.ToArray());
                }
            }
            catch (Exception)
            {
                throw;
            }

            return (xmlString);
        }

        /// <summary>
        /// Passes no key, so values are stored as plain text rather than hex-encoded ciphertext.
        /// </summary>
        public void SaveToRegistry(string REG_HKLM_SIGNATURE_SUBKEY)
        {
            SaveToRegistry(REG_HKLM_SIGNATURE_SUBKEY, (string)null);
        }        
        
        public void SaveToRegistry(string REG_HKLM_SIGNATURE_SUBKEY, string cryptoKey)
        {
            SaveToRegistry(REG_HKLM_SIGNATURE_SUBKEY, cryptoKey, null);
        }
        
        /// <summary>
        /// Creates the subkey if needed and writes each selected Info property as a string value
        /// named after the property. Info must be non-null. With a null or empty cryptoKey the text
        /// is stored as is; otherwise it is encoded with Encoding.Default, encrypted and stored as
        /// hex. Empty values are skipped and leave existing ones untouched, but Creator is an int,
        /// so even 0 is written as "0".
        /// </summary>
        public void SaveToRegistry(string REG_HKLM_SIGNATURE_SUBKEY, string cryptoKey, string subKeyEntry)
        {
            byte[] cryptoKey32 = null;
            byte[] bytesToCrypt = null;
            byte[] outBytes = null;
            string clearString = string.Empty;
            bool isCryptoSave = false;
            Crypto crypto = null;

            try
            {
                //Crypto-Objekt
                if ( !String.IsNullOrEmpty(cryptoKey) )
                {
                    isCryptoSave = true;
                    //CryptoKey in byte-Array umwandeln
                    KeyManager km = new KeyManager();
                    km.PrepareCryptoKey32(cryptoKey, ref cryptoKey32);

                    //Crypto-Objekt instanziieren
                    crypto = new Crypto(Aes.KeySize.Bits256, cryptoKey32);
                }
                //Prüfen, ob Registry-Key existiert
                if (!RegistryProvider.IsHKLMSubKeyEntry(REG_HKLM_SIGNATURE_SUBKEY))
                {
                    //Wenn nicht vorhanden, dann neu anlegen
                    RegistryProvider.CreateHKLMSubKeyEntry(REG_HKLM_SIGNATURE_SUBKEY);
                }

                //Reflection - GetProerties
                PropertyInfo[] pis = typeof(IniSign_Info).GetProperties();
                if (pis != null)
                {
                    var sq = from p in pis
                             where REG_HKLM_SUBKEY_VALUE_NAMES.Contains(p.Name)
                             select (p);
                    // Same filter rule as ReadFromRegistry: one exact property name replaces the
                    // default list.
                    if (!String.IsNullOrEmpty(subKeyEntry))
                    {
                        sq = from p in pis
                             where subKeyEntry == p.Name
                             select (p);
                    }

                    if (sq != null)
                    {
                        //Signatur-Werte in die Registry schreiben
                        foreach (PropertyInfo pi in sq)
                        {
                            if (pi == null)
                                continue;
                            //Wert in Registry schreiben
                            string val = Convert.ToString(pi.GetValue(this.Info, null));
                            if (String.IsNullOrEmpty(val))
                                continue;
                            //verschlüsselter String benötigt?
                            if (isCryptoSave)
                            {
                                bytesToCrypt = System.Text.Encoding.Default.GetBytes(val);
                                //verschlüsseln
                                crypto.CryptDecryptByte(bytesToCrypt, ref outBytes, Crypto.CryptType.crypt);
                                //in string ändern
                                val = outBytes.ToHexString();
                            }
                            
                            RegistryProvider.SetValueToHKLMSubKeyEntry(REG_HKLM_SIGNATURE_SUBKEY,
                                pi.Name,
                                val,
                                RegistryValueKind.String);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var cm = ex.ToString();
                throw;
            }
        }
        #endregion
    }
}
