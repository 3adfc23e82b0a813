/*
 * Holds the Info section of a signature as strings plus an integer Creator. IniSignature's
 * registry methods read and write these properties by name, so the property names also serve as
 * registry value names.
 */
using System;
using System.Xml.Serialization;

namespace WelleRex.Models.INI.IniSignatureModel
{
    [XmlRootAttribute("Info", Namespace = "")]
    public class IniSign_Info
    {
        #region FIELDS, PROPERTIES
        public string Program { get; set; }
        public string FileName { get; set; }
        public string FileDateTime { get; set; }
        public string CryptDateTime { get; set; }
        public string Version { get; set; }
        public string Code { get; set; }

        /// <summary>
        /// Kept out of the XML, so Creator survives only through the registry methods;
        /// deserialization leaves it 0, which is Undefined.
        /// </summary>
        [XmlIgnoreAttribute]
        public int Creator { get; set; }
        #endregion

        #region STATIC METHODS
        /// <summary>
        /// signatureCode fills Code, and creator is stored as its enum integer value.
        /// </summary>
        public static IniSign_Info CreateInfo(
            string program, 
            string fileName, 
            string fileDateTime,
            string cryptDateTime,
            string version,
            string signatureCode,
            IniSignature.CreatorOfSignature creator)
        {
            return (new IniSign_Info()
                {   
                    Program = program,
                    FileName = fileName,
                    FileDateTime = fileDateTime ,
                    CryptDateTime = cryptDateTime,
	                Version = version,
	                Code = signatureCode,
                    Creator = (int)creator
                });
        }
        #endregion
    }
}
