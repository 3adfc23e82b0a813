using System;
using System.IO;
using System.Linq;

namespace WelleRex.OS.IO
{
    /// <summary>
    /// Ein eingestecktes Wechsel-Laufwerk (z.B. der Download-Schlüssel). Die Eigenschaften müssen
    /// schreibbar sein: TachoDrive.ConvertToTachoDrive kopiert sie per Reflection.
    /// </summary>
    public class RemovableDrive
    {
        public string DeviceID { get; set; }

        /// <summary>
        /// Wurzel des Laufwerks ohne abschliessenden Trenner ("E:"), Pfade werden mit "\" angehängt
        /// </summary>
        public string DriveLetter { get; set; }

        /// <summary>
        /// Datenträgerbezeichnung
        /// </summary>
        public string DriveName { get; set; }

        public long FreeSpace { get; set; }

        public long TotalSpace { get; set; }
    }

    public static class RemovableDriveHelper
    {
        /// <summary>
        /// Liefert das erste bereite Wechsel-Laufwerk, dessen Bezeichnung einer der Namen ist, sonst null.
        /// </summary>
        public static RemovableDrive GetRemovableDriveByDriveName(string[] driveNames)
        {
            foreach (DriveInfo drive in DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Removable && d.IsReady))
            {
                string root = drive.RootDirectory.FullName.TrimEnd('\\', '/');
                // Unter Linux heisst der Einhängepunkt wie der Datenträger (/media/<user>/<Bezeichnung>)
                string label = string.IsNullOrEmpty(drive.VolumeLabel) || drive.VolumeLabel.Contains("/") ? Path.GetFileName(root) : drive.VolumeLabel;
                if (!driveNames.Any(n => string.Equals(n, label, StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }

                return new RemovableDrive
                {
                    DeviceID = label,
                    DriveLetter = root,
                    DriveName = label,
                    FreeSpace = drive.AvailableFreeSpace,
                    TotalSpace = drive.TotalSize
                };
            }

            return null;
        }
    }
}
