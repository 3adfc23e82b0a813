/*
 * Holds program-wide values and prepares the data folder. Static properties give the program name,
 * the MAC address of the first active non-loopback adapter and the machine name. An instance is
 * made only through CreateCommon with a Paths object. InitCommon then creates the data subfolders,
 * writes the report pictures to disk and adds a daily trace file to the NLog configuration,
 * reporting failure through its return value and Paths.ErrorMessage instead of throwing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using NLog;
using NLog.Config;
using NLog.Targets;
using WelleRex.Models;

namespace TachiFox.Commons
{
    /// <summary>
    /// Programmweite Angaben (Programmname, Rechner) und die Einrichtung des Datenordners.
    /// </summary>
    public class Common
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private readonly Paths _paths;

        private Common(Paths paths)
        {
            _paths = paths;
        }

        /// <summary>
        /// Kennung des Programmes (INI, Support-Dateien, Ablaufprotokoll).
        /// </summary>
        public static string PROG_Name
        {
            get { return "TachiFox-Driver"; }
        }

        /// <summary>
        /// MAC-Adresse der ersten aktiven Netzwerkkarte (z.B. 00-1A-2B-3C-4D-5E), leer wenn keine da ist.
        /// </summary>
        public static string MacAdress
        {
            get
            {
                // Adapters that are up and not loopback are taken in the order the system lists
                // them, and those with an empty physical address are skipped.
                PhysicalAddress address = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(nic => nic.OperationalStatus == OperationalStatus.Up &&
                                  nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .Select(nic => nic.GetPhysicalAddress())
                    .FirstOrDefault(mac => mac.GetAddressBytes().Length > 0);

                if (address == null)
                {
                    return string.Empty;
                }

                // Each byte becomes two upper-case hex digits, and the pairs are joined with '-'.
                return string.Join("-", address.GetAddressBytes().Select(b => b.ToString("X2")));
            }
        }

        public static string MachineName
        {
            get { return Environment.MachineName; }
        }

        public static Common CreateCommon(Paths paths)
        {
            return new Common(paths);
        }

        /// <summary>
        /// Legt die Ordner unter Data\ an (mit PDF\PIC und den Bildern der Rapporte) und leitet
        /// das Ablaufprotokoll in den Ordner Trace. Bei einem Fehler steht die Meldung in
        /// Paths.ErrorMessage.
        /// </summary>
        public bool InitCommon()
        {
            try
            {
                // Folder names are appended directly to DataPath, so DataPath has to end with a
                // path separator. PDF\PIC comes after all SubFolderNames, and creation stops at
                // the first folder that fails.
                foreach (string folder in Paths.SubFolderNames.Concat(new[] { "PDF\\PIC" }))
                {
                    if (!Paths.CreateDir(_paths.DataPath + folder))
                    {
                        _paths.ErrorMessage = WelleRex.Properties.Resources.MsgValidationDataPathNotExist + " " + _paths.DataPath + folder;
                        return false;
                    }
                }

                string picPath = _paths.PDFPath + "PIC\\";
                // The pictures are written as PNG under PDFPath\PIC. Files already there are kept,
                // so a picture replaced on disk survives later starts.
                SavePicture(Properties.Resources.TachifoxLogo, picPath + "Tachifox_logo.png");
                SavePicture(Properties.Resources.RoutiersWimpel, picPath + "Routiers.png");
                SavePicture(Properties.Resources.Lenken, picPath + "Lenken.png");
                SavePicture(Properties.Resources.Arbeit, picPath + "Arbeit.png");
                SavePicture(Properties.Resources.Bereitschaft, picPath + "Bereitschaft.png");
                SavePicture(Properties.Resources.Ruhe, picPath + "Ruhe.png");

                // The trace is set up last, only after the folders and pictures succeeded.
                InitTrace();
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, such as a failed picture write, is logged and its message handed
                // to the caller in Paths.ErrorMessage.
                logger.Error(ex);
                _paths.ErrorMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Ein vorhandenes Bild bleibt.
        /// </summary>
        private static void SavePicture(Bitmap picture, string fileName)
        {
            if (!File.Exists(fileName))
            {
                using (FileStream stream = File.Create(fileName))
                {
                    picture.Save(stream, ImageFormat.Png);
                }
            }
        }

        /// <summary>
        /// Je Tag eine Datei yyyyMMddTachiFox-DriverTrace.txt (so findet sie der Support).
        /// </summary>
        private void InitTrace()
        {
            // An existing NLog configuration is extended rather than replaced. Assigning it back
            // to LogManager.Configuration puts the new target into effect, and the rule sends
            // every level from Trace to Fatal to the file.
            LoggingConfiguration config = LogManager.Configuration ?? new LoggingConfiguration();
            FileTarget trace = new FileTarget("trace")
            {
                FileName = _paths.TracePath + "${date:format=yyyyMMdd}" + PROG_Name + "Trace.txt",
                Layout = "${longdate} ${level:uppercase=true} ${logger} ${message} ${exception:format=ToString}"
            };
            config.AddTarget(trace);
            config.AddRule(LogLevel.Trace, LogLevel.Fatal, trace);
            LogManager.Configuration = config;
        }
    }
}
