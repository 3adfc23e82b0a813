/*
 * Describes the two main program variants through enums, and CreateDefaultByName builds a preset
 * for either one. Both presets use version code VC20 and differ only in ID, name and product ID.
 */
using System.Data.OleDb;

namespace WelleRex.Models.Program
{
	/// <summary>
	/// Class of this type provides basic properties of the main program.
	/// </summary>
	public class ProgramInstance
	{
		public enum Names
		{
			TachiFox = 1,
			TachiFoxPro = 2
		}

		public enum VersionsCode
		{
			VC20 = 20,
			VC25 = 25
		}

		public enum ProductID
		{
			TachiFox = 10,
			TachiFoxPro = 11
		}

		public int ID { get; set; }

		public string Name { get; set; }

		public ProductID ProdID { get; set; }

		public VersionsCode VersionCode { get; set; }

		public static ProgramInstance CreateDefaultByName(Names name)
		{
			ProgramInstance p = new ProgramInstance();
			if (name == Names.TachiFox) {
				p.ID = 1;
				// Convert.ToString gives the enum member name, here "TachiFox".
				p.Name = System.Convert.ToString(Names.TachiFox);
				p.VersionCode = VersionsCode.VC20;
				p.ProdID = ProductID.TachiFox;
			}
			else if (name == Names.TachiFoxPro) {
				p.ID = 2;
				p.Name = System.Convert.ToString(Names.TachiFoxPro);
				p.VersionCode = VersionsCode.VC20;
				p.ProdID = ProductID.TachiFoxPro;
			}
			// A value matching neither branch returns an instance with default fields and a null
			// Name.
			return p;
		}
	}
}
