/*
 * Converts objects to and from XML in the SpreadsheetML form that Excel opens. Serialization
 * writes an XML declaration and an mso-application instruction, then the object, with the
 * spreadsheet namespace as default and fixed prefixes for the office, excel, spreadsheet and html
 * namespaces. NonXsiTextWriter does the writing and drops any xmlns:xsd or xmlns:xsi declaration.
 * SerializeObject turns the stream into a string through TypeConvert, and DeserializeObject parses
 * it back without the custom namespace setup.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace WelleRex.Models.Export.Office
{
  public class Serializer
  {
    public static string SerializeObject(object obj, System.Type type)
    {
      string result;
      MemoryStream memoryStream = SerializeObjectToStream(obj, type);

      result = TypeConvert.UTF8ByteArrayToString(memoryStream.ToArray());

      return result;
    }

    public static System.IO.MemoryStream SerializeObjectToStream(object obj, System.Type type)
    {
      XmlSerializerNamespaces ns = AddCustomNameSpace();

      MemoryStream memoryStream = new MemoryStream();

      // The spreadsheet URN becomes the default namespace for elements that declare none of their
      // own.
      XmlSerializer xmlSerializer = new XmlSerializer(type, "urn:schemas-microsoft-com:office:spreadsheet");

      NonXsiTextWriter xmlWriter = new NonXsiTextWriter(memoryStream, System.Text.Encoding.UTF8);

      xmlWriter.Namespaces = true;
      // A processing instruction named "xml" is written as the XML declaration. The
      // mso-application progid tells Excel to open the file as a sheet.
      xmlWriter.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
      xmlWriter.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
      xmlSerializer.Serialize(xmlWriter, obj, ns);

      // BaseStream is the memoryStream created above. It is returned without being rewound.
      memoryStream = (System.IO.MemoryStream)xmlWriter.BaseStream;

      return memoryStream;
    }

    private static XmlSerializerNamespaces AddCustomNameSpace()
    {

      XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
      ns.Add(string.Empty, "urn:schemas-microsoft-com:office:spreadsheet");
      ns.Add("o", "urn:schemas-microsoft-com:office:office");
      ns.Add("x", "urn:schemas-microsoft-com:office:excel");
      ns.Add("ss", "urn:schemas-microsoft-com:office:spreadsheet");
      ns.Add("html", "http://www.w3.org/TR/REC-html40");

      return ns;
    }

    public static object DeserializeObject(string xmlizedString, System.Type type)
    {
      // This serializer is built without the spreadsheet default namespace used when writing.
      XmlSerializer xs = new XmlSerializer(type);
      MemoryStream memoryStream = new MemoryStream(TypeConvert.StringToUTF8ByteArray(xmlizedString));

      return xs.Deserialize(memoryStream);
    }
  }

  public class NonXsiTextWriter : XmlTextWriter
  {
    private bool _skip = false;

    public NonXsiTextWriter(TextWriter w) : base(w) { }

    public NonXsiTextWriter(Stream w, Encoding encoding) : base(w, encoding) { }

    public NonXsiTextWriter(string filename, Encoding encoding) : base(filename, encoding) { }

    /// <summary>
    /// Skipping spans three calls: starting an xmlns:xsd or xmlns:xsi attribute sets _skip instead
    /// of writing it, WriteString then swallows its value, and WriteEndAttribute clears the flag
    /// instead of closing an attribute.
    /// </summary>
    public override void WriteStartAttribute(string prefix, string localName, string ns)
    {
      if (prefix == "xmlns" &&
          (localName == "xsd" || localName == "xsi"))
      {
        _skip = true;
      }
      else
        base.WriteStartAttribute(prefix, localName, ns);
    }

    public override void WriteString(string text)
    {
      if (_skip)
        return;
      base.WriteString(text);
    }

    public override void WriteEndAttribute()
    {
      if (_skip)
        _skip = false;
      else
        base.WriteEndAttribute();
    }
  }
}
