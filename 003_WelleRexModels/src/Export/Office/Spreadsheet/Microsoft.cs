/*
 * Describes the SpreadsheetML worksheet tree for XmlSerializer: a Worksheet holds a Table of Rows,
 * each Row holds Cells, and each Cell holds a Data element with type and text, plus a style
 * reference. Styles and Style describe the formats that cells point to by ID. Arrays carry
 * XmlElement, so their items are written as repeated sibling elements rather than inside a wrapper
 * element. Attributes marked Qualified are written namespace-qualified, as SpreadsheetML expects
 * for Type, StyleID, ID and Name.
 */
using System.Xml.Serialization;

namespace WelleRex.Models.Export.Office.Spreadsheet
{
    /// <summary>
    /// Inside a Row, a cell is written as a Cell element whose Data child holds the value; a null
    /// Data leaves the Cell without that child.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute()]
    public class Cell
    {

        private Data _data;

        public Data Data
        {
            get { return _data; }
            set { _data = value; }
        }

        /// <summary>
        /// Refers to a Style by its ID; a null value leaves the attribute out.
        /// </summary>
        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public string StyleID { get; set; }
    }

    [System.Xml.Serialization.XmlRootAttribute("Data")]
    public class Data
    {

        private string _typeField;

        private string _valueField;

        /// <summary>
        /// Written as the qualified Type attribute, for example String or DateTime, matching the
        /// ColType constants.
        /// </summary>
        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public string Type
        {
            get { return _typeField; }
            set { _typeField = value; }
        }

        /// <summary>
        /// XmlText makes the value the element's own text content instead of a child element.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value
        {
            get { return _valueField; }
            set { _valueField = value; }
        }
    }

    [System.Xml.Serialization.XmlRootAttribute("Row")]
    public class Row
    {

        private Cell[] _cells;

        /// <summary>
        /// Without XmlElement the array would be wrapped in a Cells element; here each cell is a
        /// direct Cell child of Row in array order, and a null array writes none.
        /// </summary>
        [XmlElement("Cell", typeof(Cell))]
        public Cell[] Cells
        {
            get { return _cells; }
            set { _cells = value; }
        }
    }

    [System.Xml.Serialization.XmlRootAttribute("Style")]
    public class Style
    {
        private string _bordersField;

        private string _fontField;

        private string _interiorField;

        private StyleNumberFormat _numberFormatField;

        private string _protectionField;

        private string _idField;

        private string _nameField;

        public string Borders
        {
            get { return _bordersField; }
            set { _bordersField = value; }
        }

        public string Font
        {
            get { return _fontField; }
            set { _fontField = value; }
        }

        public string Interior
        {
            get { return _interiorField; }
            set { _interiorField = value; }
        }

        /// <summary>
        /// Unlike the other style parts, which are written as plain element text, this is its own
        /// element, so the format string can sit in a qualified Format attribute.
        /// </summary>
        public StyleNumberFormat NumberFormat
        {
            get { return _numberFormatField; }
            set { _numberFormatField = value; }
        }

        public string Protection
        {
            get { return _protectionField; }
            set { _protectionField = value; }
        }

        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public string ID
        {
            get { return _idField; }
            set { _idField = value; }
        }

        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public string Name
        {
            get { return _nameField; }
            set { _nameField = value; }
        }
    }

    [System.Xml.Serialization.XmlRootAttribute("NumberFormat")]
    public class StyleNumberFormat
    {

        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public string Format { get; set; }
    }

    [System.Xml.Serialization.XmlRootAttribute("Styles")]
    public class Styles
    {

        private Style[] _styles;

        /// <summary>
        /// Same flattening as Row.Cells: each style is written as a direct Style child.
        /// </summary>
        [XmlElement("Style", typeof(Style))]
        public Style[] Style
        {
            get { return _styles; }
            set { _styles = value; }
        }
    }

    [System.Xml.Serialization.XmlRootAttribute("Table")]
    public class Table
    {

        private Row[] _rows;

        /// <summary>
        /// Rows are written as direct, namespace-qualified Row children of Table, in array order.
        /// </summary>
        [XmlElement("Row", typeof(Row), Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public Row[] Rows
        {
            get { return _rows; }
            set { _rows = value; }
        }
    }

    /// <summary>
    /// Serializing a Worksheet as root writes it in the SpreadsheetML namespace; WorksheetOptions
    /// is the only member moved to another namespace.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("Worksheet", Namespace = "urn:schemas-microsoft-com:office:spreadsheet", IsNullable = false)]
    public class Worksheet
    {
        private string _name;

        private Table _table;

        private WelleRex.Models.Export.Office.Excel.WorksheetOptions _worksheetOptions;

        /// <summary>
        /// Becomes the qualified Name attribute, which holds the sheet's name.
        /// </summary>
        [XmlAttribute(AttributeName = "Name", Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlElement("Table")]
        public Table Table
        {
            get { return _table; }
            set { _table = value; }
        }

        /// <summary>
        /// Overriding the namespace writes WorksheetOptions and its children in the Excel
        /// namespace, while the rest of the sheet stays in the spreadsheet namespace.
        /// </summary>
        [XmlElement("WorksheetOptions", typeof(WelleRex.Models.Export.Office.Excel.WorksheetOptions), Namespace = "urn:schemas-microsoft-com:office:excel")]
        public WelleRex.Models.Export.Office.Excel.WorksheetOptions WorksheetOptions
        {
            get { return _worksheetOptions; }
            set { _worksheetOptions = value; }
        }
    }
}
