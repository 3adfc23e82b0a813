/*
 * Holds the installation section of the settings document as XML-serialized properties. Two of
 * them are date strings in dd.MM.yyyy form, which IsNextCommNeeded and IsExpired compare with
 * today's local date. Ini.SaveToRegistry reads InstNumber, Program, NextComm, ExpireDate and MAC
 * by name through reflection, so renaming any of them changes what is stored.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;

namespace WelleRex.Models.INI.IniModel
{
    [XmlRootAttribute("Installation", Namespace = "")]
    public class Ini_Installation
    {
        #region PROPERTIES
        [XmlIgnoreAttribute]
        public string Caption { get; set; }
        /// <summary>
        /// True from the NextComm day onward, comparing dates only: DateTime.Now.Date drops the
        /// time, and ParseExact without a time part yields midnight. A null NextComm throws
        /// ArgumentNullException, and any other layout, such as a two-digit year, throws
        /// FormatException.
        /// </summary>
        [XmlIgnoreAttribute]
        public bool IsNextCommNeeded
        {
            get
            {
                DateTime now = DateTime.Now.Date;
                DateTime nextCommDt = DateTime.ParseExact(this.NextComm,
                                                                    "dd.MM.yyyy",
                                                                    CultureInfo.InvariantCulture);
                if (now >= nextCommDt)
                {
                    return (true);
                }
                return (false);
            }
        }
        /// <summary>
        /// Same rule as IsNextCommNeeded, applied to ExpireDate, so on the expiry day itself the
        /// result is already true.
        /// </summary>
        [XmlIgnoreAttribute]
        public bool IsExpired
        {
            get
            {
                DateTime now = DateTime.Now.Date;
                DateTime expireDt = DateTime.ParseExact(this.ExpireDate,
                                                        "dd.MM.yyyy",
                                                        CultureInfo.InvariantCulture);
                if (now >= expireDt)
                {
                    return(true);
                }
                return (false);            
            }
        }
        public int KeyVersion { get; set; }
        public string InstNumber { get; set; }
        public string Program { get; set; }
        public int Version { get; set; }
        public int MaxUser { get; set; }
        public int MaxVehicle { get; set; }
        public string NextComm { get; set; }
        /// <summary>
        /// The property name ExpireDate is the registry value name used by Ini.SaveToRegistry,
        /// while the XML element is LastComm; the two names are independent.
        /// </summary>
        [XmlElement( "LastComm" )]
        public string ExpireDate { get; set; }
        /// <summary>
        /// Serialized as element Mac, while the registry value name stays MAC.
        /// </summary>
        [XmlElement( "Mac" )]
        public string MAC { get; set; }
        public string Machine { get; set; }
        public string System { get; set; }
        public string SysLanguage { get; set; }
        public string InstProgram { get; set; }
        public string InstVersion { get; set; }
        public int VehicleFactor { get; set; }
        public int DriverFactor { get; set; }
        #endregion

        #region STATIC FUNCTIONS
        /// <summary>
        /// Leaves VehicleFactor and DriverFactor at 0, so neither element is written.
        /// </summary>
        public static Ini_Installation CreateInstallation(
            string caption,
            int keyVersion,
            string instNumber,
            string program,
            int version,
            int maxUser,
            int maxVehicle,
            string nextComm,
            string expireDate,
            string mac,
            string machine,
            string system,
            string sysLanguage,
            string instProgram,
            string instVersion)
        {
            return (new Ini_Installation()
                {
                    Caption = caption,
                    KeyVersion = keyVersion,
                    InstNumber = instNumber,
                    Program = program,
                    Version = version,
                    MaxUser = maxUser,
                    MaxVehicle = maxVehicle,
                    NextComm = nextComm,
                    ExpireDate = expireDate,
                    MAC = mac,
                    Machine = machine,
                    System = system,
                    SysLanguage = sysLanguage,
                    InstProgram = instProgram,
                    InstVersion = instVersion
                });
        }

        public static Ini_Installation CreateInstallation(
            string caption,
            int keyVersion,
            string instNumber,
            string program,
            int version,
            int maxUser,
            int maxVehicle,
            string nextComm,
            string expireDate,
            string mac,
            string machine,
            string system,
            string sysLanguage,
            string instProgram,
            string instVersion,
            int vehicleFactor,
            int driverFactor)
        {
            return (new Ini_Installation()
            {
                Caption = caption,
                KeyVersion = keyVersion,
                InstNumber = instNumber,
                Program = program,
                Version = version,
                MaxUser = maxUser,
                MaxVehicle = maxVehicle,
                NextComm = nextComm,
                ExpireDate = expireDate,
                MAC = mac,
                Machine = machine,
                System = system,
                SysLanguage = sysLanguage,
                InstProgram = instProgram,
                InstVersion = instVersion,
                VehicleFactor = vehicleFactor,
                DriverFactor = driverFactor
            });
        }
        #endregion

        #region XmlSerializer
        /// <summary>
        /// ShouldSerialize pattern: a factor element is written only for a positive value. Zero or
        /// negative factors are omitted and read back as 0.
        /// </summary>
        public bool ShouldSerializeVehicleFactor()
        {
            return (this.VehicleFactor > 0);
        }
        public bool ShouldSerializeDriverFactor()
        {
            return (this.DriverFactor > 0);
        }
        #endregion
    }
}
