/*
 * Describes one kind of special day with German and French texts and two flags, and loads every
 * row of the SondertagArt table into such objects. GetSpecialDayTypes uses the shared
 * BaseModelData.Database connection and closes it afterwards, whether the load succeeds or fails.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace WelleRex.Models.Content.SpecialDayModel
{
	public class SpecialDayType : SpecialDayBase
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();

		public override long ID { get; set; }
		public String DescriptionDE { get; set; }
		public String DescriptionFR { get; set; }
		public Boolean Is26WeekRelevant { get; set; }
		public Boolean IsWork { get; set; }

		#region Create Instance

		public static SpecialDayType CreateInstance(long id, String descriptionDE, String descriptionFR, Boolean is26WeekRelevant, Boolean isWork, String comment)
		{
			return new SpecialDayType()
				   {
					   ID = id,
					   DescriptionDE = descriptionDE,
					   DescriptionFR = descriptionFR,
					   Is26WeekRelevant = is26WeekRelevant,
					   IsWork = isWork,
				   };
		}

		#endregion

		#region Database

		public static List<SpecialDayType> GetSpecialDayTypes()
		{
			String sqlString = "SELECT * FROM SondertagArt";
			OleDatabase db = BaseModelData.Database;
			// A missing or invalid database returns null, while an empty table returns an empty
			// list, so callers can tell the two apart.
			if(db == null)
			{
				logger.Warn("OleDB ist null");
				return null;
			}
			if(!db.IsValid)
			{
				logger.Warn("OleDB ist nicht valid.");
				return null;
			}

			List<SpecialDayType> specialDayTypes = null;
			try
			{
				using(OleDbDataAdapter myAdapter = new OleDbDataAdapter(sqlString, db.Connection))
				{
					using(DataSet myDataSet = new DataSet())
					{
						myAdapter.Fill(myDataSet, "SondertagArt");
						using(DataTable dataTable = myDataSet.Tables["SondertagArt"])
						{
							specialDayTypes = new List<SpecialDayType>();
							// Each flag is parsed from its text with Convert.ToBoolean, which
							// accepts True or False in any letter case. Other text throws a
							// FormatException, which is logged and rethrown below.
							foreach(DataRow row in dataTable.Rows)
							{
								// The ID goes through Int16, so an IDSondertagArt outside
								// -32768..32767 throws an OverflowException. A DBNull flag
								// defaults to false.
								SpecialDayType specialDayType = SpecialDayType.CreateInstance(Convert.ToInt16(row["IDSondertagArt"].ToString().Trim()),
																							  row["Bezeichnung1"].ToString().Trim(),
																							  row["Bezeichnung2"].ToString().Trim(),
																							  row["Arv26WoRelevant"] != DBNull.Value ? Convert.ToBoolean(row["Arv26WoRelevant"].ToString().Trim()) : false,
																							  row["IstArbeit"] != DBNull.Value ? Convert.ToBoolean(row["IstArbeit"].ToString().Trim()) : false,
																							  row["Bemerkung"].ToString().Trim()
																							 );
								if(specialDayType == null) continue;
								specialDayTypes.Add(specialDayType);
							}
						}

					}
				}
			}
			catch(Exception ex)
			{
				logger.Error(ex);
				throw ex;
			}
			finally
			{
				// The shared connection is closed whenever it is left open, after success and
				// after failure.
				if(db != null && db.Connection != null && db.Connection.State != ConnectionState.Closed)
				{
					db.Connection.Close();
				}
			}
			return specialDayTypes;
		}
		#endregion
	}
}
