/*
 * Holds the fields of one activity entry as plain settable properties, with no logic or
 * validation.
 */
using System;

namespace WelleRex.Models
{
	public class driverDataActivityList
	{
		public string TatArt { get; set; }
		public int FStat { get; set; }
		public int Platz { get; set; }
		public int KStat { get; set; }
		public string CopyState { get; set; }
		public DateTime LastModified { get; set; }
		public string Comment { get; set; }
	}
}
