/*
 * Declares XML-serializable models for the Excel-namespace parts of a SpreadsheetML workbook:
 * workbook window size, position and protection flags, and the worksheet options that a Worksheet
 * embeds. Every value is held as a string, so it is written exactly as set, with no conversion or
 * validation. Each property only passes through to its backing field.
 */
using System.Xml.Serialization;

namespace WelleRex.Models.Export.Office.Excel
{
	/// <summary>
	/// As a root, this serializes in the Excel namespace, and each non-null property becomes a
	/// child element named after it; null properties are left out.
	/// </summary>
	[System.Xml.Serialization.XmlRootAttribute(Namespace="urn:schemas-microsoft-com:office:excel", IsNullable=false)]
	public class ExcelWorkbook
	{
		private string _windowHeightField;
		
		private string _windowWidthField;
		
		private string _windowTopXField;
		
		private string _windowTopYField;
		
		private string _protectStructureField;
		
		private string _protectWindowsField;
		
		public string WindowHeight
		{
			get
			{
				return this._windowHeightField;
			}
			set
			{
				this._windowHeightField = value;
			}
		}
		
		public string WindowWidth
		{
			get
			{
				return this._windowWidthField;
			}
			set
			{
				this._windowWidthField = value;
			}
		}
		
		public string WindowTopX
		{
			get
			{
				return this._windowTopXField;
			}
			set
			{
				this._windowTopXField = value;
			}
		}
		
		public string WindowTopY
		{
			get
			{
				return this._windowTopYField;
			}
			set
			{
				this._windowTopYField = value;
			}
		}
		
		public string ProtectStructure
		{
			get
			{
				return this._protectStructureField;
			}
			set
			{
				this._protectStructureField = value;
			}
		}
		
		public string ProtectWindows
		{
			get
			{
				return this._protectWindowsField;
			}
			set
			{
				this._protectWindowsField = value;
			}
		}
	}
	
	/// <summary>
	/// When nested in Worksheet, the XmlElement there sets this element's name and namespace; this
	/// root attribute applies only when it is serialized alone.
	/// </summary>
	[System.Xml.Serialization.XmlRootAttribute(Namespace="urn:schemas-microsoft-com:office:excel", IsNullable=false)]
	public class WorksheetOptions
	{
		private string _selectedField;
		
		private string _protectObjectsField;
		
		private string _protectScenariosField;
		
		public string Selected
		{
			get
			{
				return this._selectedField;
			}
			set
			{
				this._selectedField = value;
			}
		}
		
		public string ProtectObjects
		{
			get
			{
				return this._protectObjectsField;
			}
			set
			{
				this._protectObjectsField = value;
			}
		}
		
		public string ProtectScenarios
		{
			get
			{
				return _protectScenariosField;
			}
			set
			{
				_protectScenariosField = value;
			}
		}
	}
}
