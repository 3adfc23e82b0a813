/*
 * Serialises an XmlStore object to FilePath as tab-indented XML with a declaration and no
 * namespace attributes, replacing any earlier content of the file.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using WelleRex.Models.Report;
using WelleRex.Models.Report.ReportModel;

namespace TachiFox.Builders.Report
{
    public class ReportBuilder
    {
        public string FilePath { get; set; }

        public void Write( XmlStore store )
        {
            try {
                // Creates the file when it is missing and closes the handle at once, so the
                // StreamWriter below can open it.
                if( !File.Exists( FilePath ) ) {
                    File.Create( FilePath ).Close();
                }

                var ns = new XmlSerializerNamespaces();

                // An empty prefix and namespace stop XmlSerializer from adding the xsi and xsd
                // declarations to the root element.
                ns.Add( "", "" );

                var s = new XmlSerializer( typeof( XmlStore ) );

                // StreamWriter overwrites any existing content.
                using( var fs = new StreamWriter( FilePath ) ) {
                    var settings = new XmlWriterSettings {
                        Indent = true,
                        IndentChars = "\t",
                        OmitXmlDeclaration = false
                    };

                    using( XmlWriter writer = XmlWriter.Create( fs, settings ) ) {
                        writer.WriteStartDocument();

                        s.Serialize( writer, store, ns );

                        writer.WriteEndDocument();

                        writer.Flush();
                    }
                }
            } catch( Exception ex ) {
                throw ex;
            }
        }
    }
}
