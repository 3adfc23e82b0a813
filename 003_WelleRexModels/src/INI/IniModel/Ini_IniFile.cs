/*
 * Holds the IniFile section, with Date, Time and Builder as plain strings, for XML serialization.
 * It can also express the section as a WelleRex XmlNode tree, whose root is named by Caption and
 * whose children follow the order of TagNames.
 */
using System;
using System.Xml.Serialization;
using WelleRex.Models.XML;

namespace WelleRex.Models.INI.IniModel
{
    /// <summary>
    /// The XmlNode here is WelleRex.Models.XML.XmlNode, not System.Xml.XmlNode.
    /// </summary>
    [XmlRootAttribute("IniFile", Namespace = "")]
    public class Ini_IniFile
    {
        #region PROPERTIES
        [XmlIgnoreAttribute]
        public string Caption { get; set; }
        /// <summary>
        /// Rebuilt from the current values on every get. It holds one child per TagNames entry,
        /// Date, Time and Builder in that order, and each child's value may be null.
        /// </summary>
        public XmlNode XmlNode
        {
            get
            {
                XmlNode xmlNode = new XmlNode(Caption);
                foreach (var tagName in TagNames)
                {
                    var node = CreateXmlNode(tagName);
                    if (node != null)
                    {
                        xmlNode.AddChildNode(node);
                    }
                }
                return (xmlNode);
            }
        }

        public string Date { get; set; }
        public string Time { get; set; }
        public string Builder { get; set; }
        #endregion
        /// <summary>
        /// Sets which child nodes the XmlNode property builds and in what order. A name added here
        /// also needs a case in CreateXmlNode, or it yields null and is skipped.
        /// </summary>
        private readonly string[] TagNames = new string[]
        {
            "Date",
            "Time",
            "Builder"
        };

        #region STATIC FUNCTIONS
        public static Ini_IniFile CreateIniFile(
            string caption, 
            string date,
            string time,
            string builder)
        {
            return (new Ini_IniFile()
            {
                Caption = caption,
                Date = date,
                Time = time,
                Builder = builder
            });
        }
        #endregion

        /// <summary>
        /// Returns null for names outside TagNames. The IndexOf guard and the default branch lead
        /// to the same result.
        /// </summary>
        private XmlNode CreateXmlNode(string tagName )
        {
            if (Array.IndexOf<string>(TagNames, tagName) < 0)
            {
                return (null);
            }

            XmlNode xmlNode = null;
            switch (tagName)
	        {
                case "Date":
                    xmlNode = new XmlNode(tagName);
                    xmlNode.Value = this.Date;
                    break;
                case "Time":
                    xmlNode = new XmlNode(tagName);
                    xmlNode.Value = this.Time;
                    break;
                case "Builder":
                    xmlNode = new XmlNode(tagName);
                    xmlNode.Value = this.Builder;
                    break;
                default:
                    break;
	        }
            return (xmlNode);
        }
    }
}
