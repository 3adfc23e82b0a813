/*
 * Table element built on BaseTable that adds an ID attribute; XmlStore uses it for HeadTableInfo,
 * Chart and ActionInfo. XmlInclude registers TableField for the inherited BaseField list.
 */
namespace WelleRex.Models.Report.ReportModel
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    [XmlRoot("Table", Namespace="")]
    [XmlInclude(typeof(TableField))]
    public class Table : BaseTable
    {
        /// <summary>
        /// Copies the TableField entries into the inherited list; null leaves it empty.
        /// </summary>
        public static Table CreateInstance(string id, string name, List<TableField> fields)
        {
            Table table = new Table();
            table.ID = id;
            table.Name = name;
            if (fields != null)
            {
                foreach (TableField field in fields)
                {
                    table.TableFields.Add(field);
                }
            }
            return table;
        }

        [XmlAttribute]
        public string ID { get; set; }
    }
}
