using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using NLog;
using WelleRex.Models.TachoDrive.InternalData.VehicleUnit;

namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{
    public class VIN_History : DataClass
    {
        private VIN_History()
        {

        }
        /// <summary>
        /// Create's the specified state.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <returns>VIN_History.</returns>
        public static VIN_History Create(DateTime beginDate, DateTime endDate, VIN.StateOfVehicle state, Int64 vinId)
        {
            return new VIN_History
            {
                BeginDate = beginDate,
                EndDate = endDate,
                State = state,
                VIN_ID = vinId
            };
        }

        /// <summary>
        /// Create's the specified state.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <returns>VIN_History.</returns>
        public static VIN_History Create(DateTime creationDate, DateTime beginDate, DateTime endDate, VIN.StateOfVehicle state, Int64 vinId)
        {
            return new VIN_History
            {
                CreationDate = creationDate,
                BeginDate = beginDate,
                EndDate = endDate,
                State = state,
                VIN_ID = vinId
            };
        }
        /// <summary>
        /// Create's the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="state">The state.</param>
        /// <returns>VIN_History.</returns>
        private static VIN_History Create(Int64 id, DateTime creationDate, DateTime beginDate, DateTime endDate, VIN.StateOfVehicle state, Int64 vinId)
        {
            return new VIN_History
            {
                ID = id,
                CreationDate = creationDate,
                BeginDate = beginDate,
                EndDate = endDate,
                State = state,
                VIN_ID = vinId
            };
        }

        public static List<VIN_History> GetByVinID(Int64 vinID)
        {
            return LoadAll(vinID, false, false);
        }

        #region SQL*Server

        /// <summary>
        /// Loads all.
        /// </summary>
        /// <returns>List of VIN_History.</returns>
        public static List<VIN_History> LoadAll()
        {
            return LoadAll(false);
        }
        /// <summary>
        /// Loads all.
        /// </summary>
        /// <returns>List of VIN_History.</returns>
        public static List<VIN_History> LoadAll(bool ignoreInactives)
        {
            return LoadAll(-1, ignoreInactives, true);
        }
        /// <summary>
        /// Loads all.
        /// </summary>
        /// <returns>List of VIN_History.</returns>
        private static List<VIN_History> LoadAll(Int64 vinID, bool ignoreInactives, bool closeDbConnection)
        {
            #region Variables

            string strQuery = string.Empty;

            var db = BaseModelData.Database;
            #endregion
            if (db == null)
            {
                logger.Warn("OleDB is null");
                return null;
            }
            if (!db.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return null;
            }
            try
            {
                if (db.Connection == null) { return null; }

                #region Reading data from dBase

                var innerWhere = "";

                if (ignoreInactives)
                {
                    innerWhere += "WHERE StateID <> 2 AND StateID <> -1 ";
                }
                if (vinID > -1)
                {
                    if (innerWhere.StartsWith("WHERE"))
                    {
                        innerWhere += " AND ID_VIN = " + vinID;
                    }
                    else
                    {
                        innerWhere = "WHERE ID_VIN = " + vinID;
                    }
                }
                strQuery = "SELECT * FROM VIN_History {0};";
                strQuery = String.Format(strQuery, innerWhere);
                using (var da = new OleDbDataAdapter(strQuery, db.Connection))
                {
                    using (DataTable dtCustomers = new DataTable())
                    {
                        if (da.Fill(dtCustomers) > 0 && dtCustomers.Rows.Count > 0)
                        {
                            var ret = new List<VIN_History>();

                            foreach (DataRow row in dtCustomers.Rows)
                            {
                                ret.Add(VIN_History.Create(Convert.ToInt64(row["ID_VIN_History"]), Convert.ToDateTime(row["CreationDate"].ToString().Trim()),
                                    Convert.ToDateTime(row["BeginDate"].ToString().Trim()), Convert.ToDateTime(row["EndDate"].ToString().Trim()),
                                    (VIN.StateOfVehicle)((Int16)Convert.ToInt16(row["StateID"])), Convert.ToInt64(row["ID_VIN"])));
                            }
                            return ret;
                        }
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw;
            }
            finally
            {
                if (closeDbConnection && db != null && db.Connection != null && db.Connection.State != ConnectionState.Closed)
                {
                    db.Connection.Close();
                }
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Calculate if there is a gap (due to VIN inactive state) in VIN history activity exists from
        /// fromDate to toDate. Returns true or false.
        /// </summary>
        /// <param name="vinID">The vin identifier.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <returns><c>true</c> if [is activity date time on inactive state] [the specified vin identifier]; otherwise, <c>false</c>.</returns>
        public static bool IsActivityDateTimeOnInactiveState(Int64 vinID, DateTime fromDate, DateTime toDate)
        {
            List<VIN_History> ret = GetByVinID(vinID);

            return IsActivityDateTimeOnInactiveState(ret, fromDate, toDate);
        }
        /// <summary>
        /// Determines whether [is activity date time on inactive state] [the specified vin histories].
        /// </summary>
        /// <param name="vinHistories">The vin histories.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <returns><c>true</c> if [is activity date time on inactive state] [the specified vin histories]; otherwise, <c>false</c>.</returns>
        public static bool IsActivityDateTimeOnInactiveState(List<VIN_History> vinHistories, DateTime fromDate, DateTime toDate)
        {
            if (null != vinHistories && !vinHistories.IsNullOrEmpty())
            {
                var foundInactive = vinHistories.Exists(p => p.State == VIN.StateOfVehicle.Inactive);
                if (foundInactive)
                {
                    Dictionary<VIN_History, VIN_History> result = new Dictionary<VIN_History, VIN_History>();
                    VIN_History vinHistoryA, vinHistoryB;
                    for (int i = 0; i < vinHistories.Count; i++)
                    {
                        vinHistoryA = vinHistories[i];
                        if (vinHistoryA != null && vinHistoryA.State == VIN.StateOfVehicle.Inactive)
                        {
                            for (int j = 0; j < vinHistories.Count; j++)
                            {
                                if (i + j < vinHistories.Count)
                                {
                                    vinHistoryB = vinHistories[i + j];
                                    if (vinHistoryA.State != vinHistoryB.State)
                                    {
                                        result.Add(vinHistoryA, vinHistoryB);
                                        i += j; // increment i, because above we got range from ... to ... and we dont rerun isn't in new loop
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (result != null && result.Count() > 0)
                    {
                        var notFoundInactiveInPeriod = result.OrderBy(p => p.Key.VIN_ID).ThenBy(p => p.Key.EndDate.Date).Where(p => p.Key.EndDate.Date <= fromDate.Date && p.Value.BeginDate.Date >= toDate.Date);
                        if (notFoundInactiveInPeriod != null && notFoundInactiveInPeriod.Count() > 0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <returns>The new identifier, or -1.</returns>
        public int Save()
        {
            #region variable
            string strQuery = string.Empty;
            var id = -1;

            var dbConnection = BaseModelData.Database;
            if (dbConnection == null)
            {
                logger.Warn("OleDB is null");
                return id;
            }
            else if (!dbConnection.IsValid)
            {
                logger.Warn("OleDB is not valid.");
                return id;
            }
            #endregion
            try
            {
                using (var cmd = new OleDbCommand())
                {
                    cmd.Connection = dbConnection.Connection;

                    #region Inserting data into dBase

                    strQuery = "INSERT INTO VIN_History (CreationDate, BeginDate, EndDate, StateID, ID_VIN) VALUES (?, ?, ?, '"
                        + (int)State + "', '"
                        + VIN_ID +
                        "')";

                    strQuery = strQuery.Replace("\0", "");
                    cmd.Parameters.Add("@CreationDate", OleDbType.Date).Value = CreationDate;
                    cmd.Parameters.Add("@BeginDate", OleDbType.Date).Value = BeginDate;
                    cmd.Parameters.Add("@EndDate", OleDbType.Date).Value = EndDate;
                    #endregion

                    cmd.CommandText = strQuery;
                    try
                    {
                        cmd.ExecuteNonQuery();
                        #region Get new ID
                        GetMaxID(cmd, out id, "ID_VIN_History", "VIN_History");
                        #endregion
                    }
                    catch (OleDbException ex)
                    {
                        // For example:  violation of UNIQUE KEY constraint 'UQ__tmp_ms_x__656873775CF8201C'. Cannot insert duplicate key
                        if (ex.ErrorCode == -2147467259)
                        {
                            logger.Warn(ex, "Insert into VIN_History not executed (" + ex.ErrorCode + ")");
                        }
                        else
                        {
                            logger.Error(ex);
                            throw new Exception("VIN_History.AddRec", new Exception(ex.ErrorCode + " - " + ex.Message));
                        }
                        id = -1;
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex);
                        throw;
                    }
                }
            }
            finally
            {
            }
            return id;
        }

        #region Private fields
        /// <summary>
        /// The logger
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The _creation date
        /// </summary>
        private DateTime _creationDate = DateTime.Now;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public Int64 ID { get; set; }
        /// <summary>
        /// Gets or sets the creation date.
        /// </summary>
        /// <value>The creation date.</value>
        public DateTime CreationDate
        {
            get { return _creationDate; }
            set { _creationDate = value; }
        }
        /// <summary>
        /// Gets or sets the begin date.
        /// </summary>
        /// <value>The begin date.</value>
        public DateTime BeginDate { get; set; }
        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        /// <value>The end date.</value>
        public DateTime EndDate { get; set; }
        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>The state.</value>
        public VIN.StateOfVehicle State { get; set; }
        public Int64 VIN_ID { get; set; }
        #endregion
    }
}
