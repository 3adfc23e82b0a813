/*
 * Builds a simple tree of named nodes in memory and writes it out with an XmlTextWriter. A node
 * created with a parent registers itself through that parent's AddChildNode, which rejects a
 * second child with the same name. Sibling names are therefore unique, and the string indexer can
 * find a child by name. WriteXml walks the tree depth-first and writes each node's attributes,
 * then its value, then its children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Microsoft.Win32;

namespace WelleRex.Models.XML
{
    public class XmlNode
    {
        protected string SName;
        protected string SValue;
        protected const string SErstelldatumTag = "Erstellungsdatum";
        protected const string SDateFormat = "dd.MM.yyyy";
        protected const string SNodeExistsErrorMsg = "Ein Eintrag mit dem Namen {0} besteht bereits.{1}Stellen Sie sicher, dass in der Inputdatei keine doppelten Einträge vorkommen.";

        protected List<XmlNode> _childNodes;
        protected Dictionary<string, string> Attributes;

        protected XmlNode _parentNode;

        public string Name
        {
            get { return SName; }
        }

        public string Value
        {
            get { return SValue; }
            set { SValue = value; }
        }

        /// <summary>
        /// Returns a new array, so changing the array does not change the tree.
        /// </summary>
        public XmlNode[] ChildNodes
        {
            get { return _childNodes.ToArray(); }
        }

        public XmlNode ParentNode
        {
            get { return _parentNode; }
        }

        /// <summary>
        /// Returns the first child whose name matches exactly, case-sensitive; throws an
        /// ArgumentException with no message when no child matches.
        /// </summary>
        public XmlNode this[string name]
        {
            get
            {
                foreach (var node in _childNodes.Where(node => node.Name.Equals(name)))
                {
                    return node;
                }
                throw new ArgumentException();
            }
        }
        public XmlNode this[int i]
        {
            get { return _childNodes[i]; }
        }

        public XmlNode(string sName)
        {
            SName = sName;
            SValue = string.Empty;
            _parentNode = null;

            _childNodes = new List<XmlNode>();
            Attributes = new Dictionary<string, string>();
        }

        /// <summary>
        /// Registers itself with parentNode, so a null parent throws NullReferenceException and a
        /// duplicate sibling name throws ArgumentException. Value starts as null, which WriteXml
        /// treats as empty.
        /// </summary>
        public XmlNode(string sName, XmlNode parentNode)
        {
            SName = sName;
            _parentNode = parentNode;

            _childNodes = new List<XmlNode>();
            Attributes = new Dictionary<string, string>();
            ParentNode.AddChildNode(this);
        }

        public XmlNode(string sName, string sValue, XmlNode parentNode)
        {
            SName = sName;
            SValue = sValue;
            _parentNode = parentNode;

            _childNodes = new List<XmlNode>();
            Attributes = new Dictionary<string, string>();
            ParentNode.AddChildNode(this);
        }

        public void AddChildNode(XmlNode node)
        {
            // Rejects both the same instance and any other child with the same name; the {1} in
            // the message puts a line break between its two sentences.
            if (!_childNodes.Contains(node) && !HasChildeNode(node.Name))
            {
                _childNodes.Add(node);
            }
            else
            {
                throw new ArgumentException(string.Format(SNodeExistsErrorMsg, node.Name, Environment.NewLine));
            }
        }

        /// <summary>
        /// Overwrites the value of an existing attribute instead of throwing, unlike AddChildNode.
        /// </summary>
        public void AddAttribute(string sAttributeName, string sAttributeValue)
        {
            if (!Attributes.ContainsKey(sAttributeName))
            {
                Attributes.Add(sAttributeName, sAttributeValue);
            }
            else
            {
                Attributes[sAttributeName] = sAttributeValue;
            }
        }

        public void WriteXml(XmlTextWriter xtw)
        {
            // Indentation begins at 2
            xtw.Indentation = 2;
            // A node with a null or empty name is skipped together with all of its children.
            if (string.IsNullOrEmpty(SName)) return;

            xtw.WriteStartElement(SName);
            foreach (string sAttributeName in Attributes.Keys)
            {
                xtw.WriteStartAttribute(sAttributeName);
                xtw.WriteValue(Attributes[sAttributeName]);
                xtw.WriteEndAttribute();
            }

            // An explicit value takes priority; only an empty Erstellungsdatum element gets the
            // current date, formatted as two-digit day, two-digit month and four-digit year
            // separated by dots.
            if (!string.IsNullOrEmpty(Value))
            {
                xtw.WriteValue(Value);
            }
            else if (SName.Equals(SErstelldatumTag))
            {
                xtw.WriteValue(DateTime.Now.ToString(SDateFormat));
            }

            foreach (var childNode in _childNodes)
            {
                childNode.WriteXml(xtw);
            }

            xtw.WriteEndElement();
        }

        public bool HasChildeNode(string sChildNodeName)
        {
            return _childNodes.Any(childNode => childNode.Name.Equals(sChildNodeName));
        }

        public override string ToString()
        {
            return SName;
        }
    }
}
