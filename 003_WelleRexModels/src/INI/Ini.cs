/*
 * Holds an XML-serialized settings document, a version string plus five sections (Installation,
 * Status, IniFile, Client, Portal), and moves it between objects, files, byte arrays and strings
 * through XmlSerializer. An instance comes from CreateIni, from the path constructor or from one
 * of the static Read methods. Of the Read methods, only ReadFromFile sets FilePath, and IsExist,
 * WriteToFile and WriteToFileBytes depend on it. SaveToRegistry copies up to five Installation
 * values into an HKLM subkey. Each value is encrypted with a key derived from a caller string and
 * stored as hex text. Every catch block rethrows unchanged, so callers see the original exception.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using TalriTro.All.Lib;
using Microsoft.Win32;
using System.Reflection;

using WelleRex.Models.INI.IniModel;

namespace WelleRex.Models.INI
{
    /// <summary>
    /// Root element name of the serialized document, placed in no XML namespace.
    /// </summary>
    [XmlRoot("TachiFox", Namespace = "")]
    public class Ini
    {
        #region CONST
        /// <summary>
        /// Registry value names for SaveToRegistry. Each one must equal a property name of
        /// Ini_Installation, because the array below is matched against those names by reflection.
        /// The LASTCOMM constant holds the property name ExpireDate, not the XML element name
        /// LastComm.
        /// </summary>
        private const string REG_HKLM_SUBKEY_VALUE_NAME_INSTALLATIONNUMBER = "InstNumber";
        private const string REG_HKLM_SUBKEY_VALUE_NAME_PROGRAM = "Program";
        private const string REG_HKLM_SUBKEY_VALUE_NAME_NEXTCOMM = "NextComm";
        private const string REG_HKLM_SUBKEY_VALUE_NAME_LASTCOMM = "ExpireDate";
        private const string REG_HKLM_SUBKEY_VALUE_NAME_MAC = "MAC";
        /// <summary>
        /// Only Ini_Installation properties named here are stored by SaveToRegistry, so properties
        /// such as MaxUser or Version never reach the registry.
        /// </summary>
        private readonly string[] REG_HKLM_SUBKEY_VALUE_NAMES = new string[]
        {
            REG_HKLM_SUBKEY_VALUE_NAME_INSTALLATIONNUMBER,
            REG_HKLM_SUBKEY_VALUE_NAME_PROGRAM,
            REG_HKLM_SUBKEY_VALUE_NAME_NEXTCOMM,
	        REG_HKLM_SUBKEY_VALUE_NAME_LASTCOMM,
            REG_HKLM_SUBKEY_VALUE_NAME_MAC
        };
        #endregion

        #region FIELDS, PROPERTIES
        /// <summary>
        /// Not serialized. It is set by the constructor, CreateIni or ReadFromFile, and used by
        /// IsExist, WriteToFile and WriteToFileBytes.
        /// </summary>
        [XmlIgnore]
        public string FilePath { get; set; }

        [XmlIgnore]
        public static string FileName { get { return ("TachiFoxIni.XML"); } }

        [XmlIgnore]
        public bool IsExist
        {
            get
            {
                // Checks the disk on every read. The result is false for a null or empty path as
                // well as for a missing file.
                if ((String.IsNullOrEmpty(FilePath)) || (!File.Exists(FilePath)))
                {
                    return (false);
                }
                else
                {
                    return (true);
                }
            }
        }

        /// <summary>
        /// Not serialized, so reading from file, bytes or string leaves RootCaption and
        /// VersionTagName null; only CreateIni fills them.
        /// </summary>
        [XmlIgnore]
        public string RootCaption { get; set; }
        [XmlIgnore]
        public string VersionTagName { get; set; }

        /// <summary>
        /// Serialized as a child of the root next to the sections below. Each section element takes
        /// its property name, because XmlRoot on the section classes applies only when they are
        /// serialized as the root.
        /// </summary>
        public string Version { get; set; }

        public Ini_Installation Installation { get; set; }
        public Ini_Status Status { get; set; }
        public Ini_IniFile IniFile { get; set; }
        public Ini_Client Client { get; set; }
        public Ini_Portal Portal { get; set; }
        #endregion

        #region STATIC METHODS
        /// <summary>
        /// Gives XmlSerializer the parameterless constructor it needs to create an instance before
        /// filling its properties.
        /// </summary>
        private Ini()
        {
        }

        public Ini(string filePath)
        {
            FilePath = filePath;
        }

        public static Ini CreateIni(
            string filePath,
            string rootCaption,
            string versionTagName,
            string version,
            Ini_Installation installation,
            Ini_Status status,
            Ini_IniFile iniFile,
            Ini_Client client,
            Ini_Portal portal)
        {
            return(new Ini(filePath)
            {
                FilePath = filePath,
                RootCaption = rootCaption,
                VersionTagName = versionTagName,
                Version = version,
                Installation = installation,
                Status = status,
                IniFile = iniFile,
                Client = client,
                Portal = portal
            });
        }

        /// <summary>
        /// Throws FileNotFoundException before deserializing when the path is missing. Afterwards
        /// it assigns FilePath, because that property is XmlIgnore and would otherwise be null on
        /// the result.
        /// </summary>
        public static Ini ReadFromFile(string iniFilePath)
        {
            Ini ini = null;

            try
            {
                //Prüfen, ob Datei existiert
                if (!File.Exists(iniFilePath))
                {
                    throw new FileNotFoundException("Die Ini-Datei existiert nicht!", iniFilePath);
                }

                //Serializer
                XmlSerializer serializer = new XmlSerializer(typeof(Ini));

                //Einlesen der Ini.XML-Datei
                using (StreamReader sr = new StreamReader(iniFilePath))
                {
                    // XmlSerializer throws InvalidOperationException for malformed XML or a root
                    // element other than the one declared on Ini.
                    ini = serializer.Deserialize(sr) as Ini;
                }

                //FilePath einmalig zuweisen
                ini.FilePath = iniFilePath;
            }
            catch (Exception)
            {
                throw;
            }

            return (ini);
        }

        /// <summary>
        /// Reads bytes such as those from WriteToBytes or WriteToFileBytes. Only null is rejected
        /// up front; an empty array reaches the serializer and fails there. FilePath, RootCaption
        /// and VersionTagName stay null on the result.
        /// </summary>
        public static Ini ReadFromBytes(byte[] bytes)
        {
            Ini ini = null;

            try
            {
                //Prüfen, ob Daten vorhanden sind
                if (bytes == null)
                {
                    throw new ArgumentNullException("Der Übergabeparameter 'bytes' darf nicht null oder leer sein!", "");
                }

                //Serializer
                XmlSerializer serializer = new XmlSerializer(typeof(Ini));

                //Einlesen der Ini.XML-Datei
                using (MemoryStream ms = new MemoryStream(bytes, 0, bytes.Count()))
                {
                    using (StreamReader sr = new StreamReader(ms))
                    {
                        ini = serializer.Deserialize(sr) as Ini;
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
        /// Reverses WriteToXmlString. Null and empty strings throw ArgumentNullException, while
        /// whitespace-only text is passed on to the serializer. FilePath stays null on the result.
        /// </summary>
        public static Ini ReadFromXmlString(string xmlString)
        {
            Ini ini = null;

            try
            {
                if (String.IsNullOrEmpty(xmlString))
                {
                    throw new ArgumentNullException("Der Übergabeparameter darf nicht null oder leer sein!", xmlString);
                }

                //Serializer
                XmlSerializer serializer = new XmlSerializer(typeof(Ini));

                //Einlesen der Ini.XML-Datei
                using (StringReader sr = new StringReader(xmlString))
                {
                    ini = serializer.Deserialize(sr) as Ini;
                }

            }
            catch (Exception)
            {
                throw;
            }

            return (ini);
        }
        #endregion

        #region INSTANCE METHODS
        /// <summary>
        /// Serializes the current object straight into memory without the tab-indent settings that
        /// WriteToXmlString and WriteToFile apply; ReadFromBytes reads the result back.
        /// </summary>
        public byte[] WriteToBytes()
        {
            try
            {
                //Serializer
                XmlSerializer serializer = new XmlSerializer(typeof(Ini));

                using (MemoryStream ms = new MemoryStream())
                {
                    //Ini-Objekt in Strom schreiben
                    serializer.Serialize(ms, this);

                    return (ms.ToArray());
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns what is currently stored in the file at FilePath, not a serialization of this
        /// object, so property changes appear only after WriteToFile. FilePath must be set and the
        /// file must exist, or FileStream throws.
        /// </summary>
        public byte[] WriteToFileBytes()
        {
            try
            {
                //Byte-Array anlegen
                byte[] bytes = null;

                //Datei zum Lesen öffnen
                using (FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
                {
                    //Byte-Array initialisieren
                    bytes = new byte[fs.Length];

                    //Inhalt der Datei in das Byte-Array einlesen...
                    fs.Read(bytes, 0, (Int32)fs.Length);
                }

                return (bytes);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Produces tab-indented XML with a declaration. It is encoded as UTF-8 without a byte
        /// order mark, so decoding the buffer does not start the string with a U+FEFF character.
        /// </summary>
        public string WriteToXmlString()
        {
            string xmlString = String.Empty;

            try
            {
                //Serializer
                XmlSerializer serializer = new XmlSerializer(typeof(Ini));

                using (MemoryStream ms = new MemoryStream())
                {
                    //XmlWriter-Settings zur Dateierstellung festlegen
                    XmlWriterSettings xws = new XmlWriterSettings();
                    xws.Indent = true;
                    xws.IndentChars = "\t";
                    xws.OmitXmlDeclaration = false;
                    xws.Encoding = new UTF8Encoding(false);

                    // Leaving this block flushes and disposes the writer, so the memory stream
                    // holds the whole document before ToArray runs below it.
                    using (XmlWriter writer = XmlWriter.Create(ms, xws))
                    {
                        //XML Dokumentstart kennzeichnen...
                        writer.WriteStartDocument();

                        //XML Dokumentinhalt schreiben...
                        serializer.Serialize(writer, this);

                        //XML Dokumentende kennzeichnen...
                        writer.WriteEndDocument();

                        //XML Dokument soll aus Puffer in Datei geschrieben werden...
                        writer.Flush();
                    }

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
        /// Replaces the content of FilePath with the same tab-indented layout as WriteToXmlString.
        /// Here the encoding comes from the StreamWriter, which writes UTF-8. After ReadFromBytes
        /// or ReadFromXmlString, FilePath is null and must be set first.
        /// </summary>
        public void WriteToFile()
        {
            try
            {
                //Prüfen, ob Datei existiert
                if (!File.Exists(FilePath))
                {
                    // Creates an empty file and releases its handle at once, so the StreamWriter
                    // below can open the same path.
                    File.Create(FilePath).Close();
                }

                //Serializer
                XmlSerializer serializer = new XmlSerializer(typeof(Ini));

                using (StreamWriter sw = new StreamWriter(FilePath))
                {
                    //XmlWriter-Settings zur Dateierstellung festlegen
                    XmlWriterSettings xws = new XmlWriterSettings();
                    xws.Indent = true;
                    xws.IndentChars = "\t";
                    xws.OmitXmlDeclaration = false;

                    using (XmlWriter writer = XmlWriter.Create(sw, xws))
                    {
                        //XML Dokumentstart kennzeichnen...
                        writer.WriteStartDocument();

                        //XML Dokumentinhalt schreiben...
                        serializer.Serialize(writer, this);

                        //XML Dokumentende kennzeichnen...
                        writer.WriteEndDocument();

                        //XML Dokument soll aus Puffer in Datei geschrieben werden...
                        writer.Flush();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Compares only the Code of the two Info sections, ignoring surrounding whitespace and
        /// letter case, and does not use this instance. For example, " ab-12 " and "AB-12" match.
        /// Both signatures, their Info and their Code must be non-null, or a NullReferenceException
        /// follows.
        /// </summary>
        public bool IsValid( IniSignature newIniSignature, IniSignature currrentIniSignature )
        {
            //Prüfung nach Signatur-Code
            if ((newIniSignature.Info.Code.Trim().ToUpper() == currrentIniSignature.Info.Code.Trim().ToUpper()))
                return (true);
            

            return false;
        }

        /// <summary>
        /// Ensures the subkey exists, then stores each selected Installation value under a value
        /// named after the property, for example ExpireDate rather than the XML name LastComm.
        /// Installation must be non-null. Null or empty values are skipped, so any registry value
        /// already present for them stays unchanged.
        /// </summary>
        public void SaveToRegistry(string REG_HKLM_INI_SUBKEY, string cryptoKey)
        {
            byte[] cryptoKey32 = null;
            byte[] cryptedBytes = null;
            byte[] bytes = null;

            try
            {
                //Prüfen, ob Registry-Key existiert
                if (!RegistryProvider.IsHKLMSubKeyEntry(REG_HKLM_INI_SUBKEY))
                {
                    //Wenn nicht vorhanden, dann neu anlegen
                    RegistryProvider.CreateHKLMSubKeyEntry(REG_HKLM_INI_SUBKEY);
                }

                //CryptoKey in byte-Array umwandeln
                KeyManager km = new KeyManager();
                // Turns the key string into the byte key that Crypto uses at the 256-bit AES size.
                km.PrepareCryptoKey32(cryptoKey, ref cryptoKey32);

                //Crypto-Objekt instanziieren
                Crypto crypto = new Crypto(Aes.KeySize.Bits256, cryptoKey32);



                //Reflection - GetProerties
                PropertyInfo[] pis = typeof(Ini_Installation).GetProperties();
                
                
                if (pis != null)
                {
                    // Keeps the Ini_Installation properties listed in REG_HKLM_SUBKEY_VALUE_NAMES.
                    // The query runs lazily when the loop enumerates it.
                    var sq = from p in pis
                                where REG_HKLM_SUBKEY_VALUE_NAMES.Contains(p.Name)
                                select (p);

                    if (sq != null)
                    {
                        foreach (PropertyInfo pi in sq)
                        {
                            if (pi == null)
                                continue;
                            //Wert in Registry schreiben
                            string val = Convert.ToString(pi.GetValue(this.Installation, null));
                            // Convert.ToString turns a null property into an empty string, so null
                            // and empty both skip the write.
                            if ( String.IsNullOrEmpty(val) )
                                continue;
                            // Encoding.Default depends on the runtime and system settings, so
                            // whatever reads these values must decode with the same encoding.
                            bytes = System.Text.Encoding.Default.GetBytes( val );
                            crypto.CryptDecryptByte(bytes, ref cryptedBytes, Crypto.CryptType.crypt);
                            RegistryProvider.SetValueToHKLMSubKeyEntry(REG_HKLM_INI_SUBKEY,
                                                                        pi.Name,
                                                                        cryptedBytes.ToHexString(),
                                                                        RegistryValueKind.String);
                        }
                    }

                }
            }
            catch (Exception)
            {
                throw;
            }

        }
        #endregion
    }
}
