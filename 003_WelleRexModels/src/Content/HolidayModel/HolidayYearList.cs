/*
 * Formats the Year of each active item as a comma-separated list; for example, active 2023,
 * inactive 2024 and active 2025 give "2023, 2025", and no active items give an empty string.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Data.OleDb;

using NLog;	

namespace WelleRex.Models.Content.HolidayModel
{
	public class HolidayYearList : ObservableCollection<HolidayYear>
	{
		public override string ToString()
		{
			var yearList = new StringBuilder();
			for (int i = 0; i < this.Count; i++)
			{
				if (!this.Items[i].IsActive) continue;

				yearList.Append(this.Items[i].Year);
				yearList.Append(", ");
			}

			string result = yearList.ToString().TrimEnd().TrimEnd(',');

			return result;
		}
	}
}
