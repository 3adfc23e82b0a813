namespace WelleRex.Models.INI.IniModel
{
    /// <summary>
    /// Portal informations for ini file.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("Portal", Namespace = "")]
    public class Ini_Portal
    {
      /// <summary>
      /// Builds a portal entry. Caption becomes the element name of XmlNode, and URL becomes its
      /// only child element.
      /// </summary>
      public static Ini_Portal CreatePortal(string caption, string url)
      {
        return new Ini_Portal()
        {
          Caption = caption,
          URL = url
        };
      }

      #region [ - Members - ]

      /// <summary>
      /// Reads the tag names.
      /// </summary>
      public readonly string[] TagNames = {
        "URL"
      };

      #endregion

      #region [ - Methods - ]

      /// <summary>
      /// Creates the XML node.
      /// </summary>
      /// <param name="tagName">TheName of the tag.</param>
      private XML.XmlNode CreateXmlNode(string tagName)
      {
        // A tag that is not in TagNames gives null, and the XmlNode getter skips null children.
        if (System.Array.IndexOf(TagNames, tagName) < 0)
        {
          return null;
        }
        else
        {
          XML.XmlNode node = null;
          // Each name in TagNames needs a case here. A name with no case leaves node null, so that
          // tag never appears in the output.
          switch (tagName)
          {
            case "URL":
              node = new XML.XmlNode(tagName);
              node.Value = this.URL;
              break;
          }
          return node;
        }
      }

      #endregion

      #region [ - Properties - ]

      /// <summary>
      /// Gets or sets the caption.
      /// </summary>
      /// <value>The caption.</value>
      [System.Xml.Serialization.XmlIgnore]
      public string Caption
      {
        get;
        set;
      }

      /// <summary>
      /// Gets the XML node.
      /// </summary>
      /// <value>The XML node.</value>
      public Models.XML.XmlNode XmlNode
      {
        get
        {
          // Caption names the outer element. Child elements follow the order of TagNames.
          XML.XmlNode node = new XML.XmlNode(this.Caption);
          foreach (string tag in this.TagNames)
          {
            XML.XmlNode childNode = this.CreateXmlNode(tag);
            if (childNode != null)
            {
              node.AddChildNode(childNode);
            }
          }
          return node;
        }
      }
      /// <summary>
      /// Gets or sets the UR l.
      /// </summary>
      /// <value>The UR l.</value>
      public string URL
      {
        get;
        set;
      }
      #endregion
    }

    /// <summary>
    /// Status informations for ini file.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("Status", Namespace = "")]
    public class Ini_Status
    {
      /// <summary>
      /// Builds a status entry. Caption becomes the element name, with Stat and Authorized as its
      /// child elements.
      /// </summary>
      public static Ini_Status CreateStatus(string caption, int stat, int authorized)
      {
        return new Ini_Status()
        {
          Caption = caption,
          Stat = stat,
          Authorized = authorized
        };
      }

      #region [ - Members - ]

      /// <summary>
      /// Reads the tag names.
      /// </summary>
      private readonly string[] TagNames = {
        "Stat",
        "Authorized"
      };

      #endregion

      #region [ - Methods - ]

      /// <summary>
      /// Creates the XML node.
      /// </summary>
      /// <param name="tagName">TheName of the tag.</param>
      private XML.XmlNode CreateXmlNode(string tagName)
      {
        if (System.Array.IndexOf(TagNames, tagName) < 0)
        {
          return null;
        }
        else
        {
          XML.XmlNode node = null;
          switch (tagName)
          {
            case "Stat":
              node = new XML.XmlNode(tagName);
              node.Value = this.Stat.ToString();
              break;
            case "Authorized":
              node = new XML.XmlNode(tagName);
              // Authorized goes through Int16 before it becomes text. A value outside
              // -32768..32767 throws OverflowException, and 1 is written as "1".
              node.Value = System.Convert.ToInt16(this.Authorized).ToString();
              break;
          }
          return node;
        }
      }

      #endregion

      #region [ - Properties - ]

      /// <summary>
      /// Gets or sets the caption.
      /// </summary>
      /// <value>The caption.</value>
      [System.Xml.Serialization.XmlIgnore]
      public string Caption
      {
        get;
        set;
      }

      /// <summary>
      /// Gets the XML node.
      /// </summary>
      /// <value>The XML node.</value>
      public Models.XML.XmlNode XmlNode
      {
        get
        {
          // Caption names the outer element. Children are added in TagNames order: Stat first,
          // then Authorized.
          XML.XmlNode node = new XML.XmlNode(this.Caption);
          foreach (string tag in this.TagNames)
          {
            XML.XmlNode childNode = this.CreateXmlNode(tag);
            if (childNode != null)
            {
              node.AddChildNode(childNode);
            }
          }
          return node;
        }
      }
      /// <summary>
      /// Gets or sets the stat.
      /// </summary>
      /// <value>The stat.</value>
      public int Stat
      {
        get;
        set;
      }

      /// <summary>
      /// Gets or sets the authorized.
      /// </summary>
      /// <value>The authorized.</value>
      public int Authorized
      {
        get;
        set;
      }
      #endregion
    }
}
