/*
 * Describes one Action element: ID and Name attributes plus a list of ActionField entries. The
 * entries are written as repeated Cell children directly under the Action element, with no
 * wrapping list element. XmlStore holds these tables in its ActionTables list.
 */
namespace WelleRex.Models.Report.ReportModel
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [XmlRoot("Action", Namespace="")]
    [XmlInclude(typeof(ActionField))]
    public class ActionTable
    {
        private List<ActionField> _fields = new List<ActionField>();

        /// <summary>
        /// Copies the given entries into the table's own list instead of keeping the caller's list,
        /// so later changes to that list do not reach the table; a null list yields an empty table.
        /// </summary>
        public static ActionTable CreateInstance(string id, string name, List<ActionField> fields)
        {
            ActionTable table = new ActionTable();
            table.ID = id;
            table.Name = name;
            if (fields != null)
            {
                foreach (ActionField field in fields)
                {
                    table.ActionFields.Add(field);
                }
            }
            return table;
        }

        [XmlAttribute]
        public string ID { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlElement("Cell", typeof(ActionField))]
        public virtual List<ActionField> ActionFields
        {
            get
            {
                return this._fields;
            }
            // Assigning the list already held changes nothing; any other value, null included,
            // replaces it.
            set
            {
                if (!object.ReferenceEquals(this._fields, value))
                {
                    this._fields = value;
                }
            }
        }
    }
}
