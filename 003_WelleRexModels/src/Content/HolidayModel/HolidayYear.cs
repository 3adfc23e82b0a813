/*
 * Models one calendar year of a holiday scheme together with its HolidayDay entries, and stores it
 * in the FeiertagJahr table over the shared connection from BaseModelData.Database.
 * LoadHolidayYear reads year rows and, on request, fills each year's days through
 * HolidayDay.LoadCollection. Save, Update and Delete write back, and Delete removes the year's
 * Feiertag rows before the year row itself. In XML it is a Jahr element with the year as its Name
 * attribute and the days as Feiertag children. Clone produces a copy that shares the days
 * collection with the original.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.OleDb;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Data;
using WelleRex.Models;
using WelleRex;

namespace WelleRex.Models.Content.HolidayModel
{
  [XmlRoot("Jahr", Namespace = "")]
  public class HolidayYear : HolidayBase, ICloneable
  {
    #region private properties

    private static Logger logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Stays null until first read; the HolidayDays getter then replaces it with an empty
    /// collection.
    /// </summary>
    private ObservableCollection<HolidayDay> _holidayDays = null;

    #endregion

    #region nicht XML-serialisierbar

    /// <summary>
    /// Leaves ID, ID_Scheme and Comment unset, and IsActive false.
    /// </summary>
    public static HolidayYear CreateInstance(
      Int32 year,
      ObservableCollection<HolidayDay> holidayDays)
    {
      return new HolidayYear { Year = year, HolidayDays = holidayDays };
    }

    /// <summary>
    /// Full factory used by LoadHolidayYear. The days collection is stored as given, not copied.
    /// </summary>
    public static HolidayYear CreateInstance(
      long idID,
      long idHolidayScheme,
      int year,
      ObservableCollection<HolidayDay> holidayDays,
      string comment, bool isActive)
    {
      return new HolidayYear
      {
        ID = idID,
        ID_Scheme = idHolidayScheme,
        Year = year,
        HolidayDays = holidayDays,
        Comment = comment,
        IsActive = isActive
      };
    }
    #endregion 


    #region public members

    /// <summary>
    /// MAX-WERT einer Tabelle rausfinden
    /// </summary>
    /// <returns></returns>
    public static long GetMaxID()
    {
      // Returns -1 when the table is empty, because MAX returns DBNull there.
      // It only logs at Trace level.
      using (OleDbCommand cmd = new OleDbCommand())
      {
        cmd.Connection = BaseModelData.Database.Connection;
        cmd.CommandText = "SELECT MAX (IDFeiertagJahr) FROM FeiertagJahr";

        using (OleDbDataReader rdr = cmd.ExecuteReader())
        {
          if (rdr.Read() && !rdr.IsDBNull(0))
          {
            return Convert.ToInt64(rdr.GetValue(0));
          }
          else
            logger.Trace("Max Wert von IDFeiertagJahr konnte nicht ausgelesen werden {0}", cmd.CommandText);
        }
      }

      return -1;
    }

    /// <summary>
    /// Returns the IDFeiertagSchema of the year row, or -1 when no row matches. The key is written
    /// into the SQL text, and a DBNull value would make Convert.ToInt64 throw. Like GetMaxID, it
    /// needs the shared connection to be open already.
    /// </summary>
    public static long GetSchemeIdById(long holidayYearId)
    {
      using (OleDbCommand cmd = new OleDbCommand())
      {
        cmd.Connection = BaseModelData.Database.Connection;
        cmd.CommandText = "SELECT IDFeiertagSchema FROM FeiertagJahr WHERE IDFeiertagJahr = " + holidayYearId;

        using (OleDbDataReader rdr = cmd.ExecuteReader())
        {
          if (rdr.Read())
          {
            return Convert.ToInt64(rdr.GetValue(0));
          }
          else
            logger.Warn("Wert von IDFeiertagSchema konnte nicht ausgelesen werden {0}", cmd.CommandText);
        }
      }

      return -1;
    }
    #endregion

    #region Summary

    /// <summary>
    /// Kalenderjahr speichern
    /// </summary>
    /// <param name="idHolidayScheme"></param>
    /// <returns></returns>
    public int Save(long idHolidayScheme)
    {
      // Inserts a year row under the given scheme, always with an empty Bemerkung whatever Comment
      // holds. It does not set ID, so the new key has to be read separately, for example with
      // GetMaxID. It returns 1 or -1 with the same error-code rule as the other writers and logs
      // success only at Trace level.
      using (OleDbCommand cmd = new OleDbCommand())
      {
        string command =
          "INSERT INTO FeiertagJahr (IDFeiertagSchema, Jahr, Bemerkung) " +
          "VALUES (?,?,?)";

        cmd.Connection = BaseModelData.Database.Connection;
        cmd.Parameters.Add("@IDFeiertagSchema", OleDbType.BigInt).Value = idHolidayScheme;
        cmd.Parameters.Add("@Jahr", OleDbType.Integer).Value = this.Year;
        cmd.Parameters.Add("@Bemerkung", OleDbType.VarChar).Value = "";

        try
        {
          cmd.CommandText = command;
          cmd.ExecuteNonQuery();

          cmd.Parameters.Clear();
          logger.Trace("ID FeiertagJahr {0} Jahr {1} in DB gespeichert", idHolidayScheme, this.Year);
          return 1;
        }
        catch (OleDbException ex)
        {
          if (ex.ErrorCode != -2147467259)
            logger.Error(ex);
          return -1;
        }
        catch (Exception ex)
        {
          logger.Error(ex);
          return -1;
        }
      }
    }



    public static List<HolidayYear> LoadHolidayYear(long idFeiertagSchema, int jahr, bool bLoadFT)
    {
      return HolidayYear.LoadHolidayYear(idFeiertagSchema, jahr, bLoadFT, true);
    }

    /// <summary>
    /// Execute SQL-Query for Load
    /// </summary>
    /// <returns></returns>
    public static List<HolidayYear> LoadHolidayYear(long idFeiertagSchema, int jahr, bool bLoadFT, bool doCloseDB)
    {
      // DB-Abfrage zusammenbauen
      string sqlSelect = "SELECT FTJ.IDFeiertagJahr, FTJ.IDFeiertagSchema, FTJ.Jahr, FTJ.Bemerkung "
        + "FROM FeiertagJahr AS FTJ ";

      // Within each scheme the newest year comes first.
      string sqlOrder = "ORDER BY FTJ.IDFeiertagSchema, FTJ.Jahr DESC";

      string sqlWhere = "WHERE (";
      bool hasParam = false;

      // Each non-negative argument adds one condition, joined with AND when both are given.
      // Example: scheme 3 with jahr -1 gives "WHERE ((FTJ.IDFeiertagSchema=3)) ". When both are
      // negative there is no WHERE clause and every year row is loaded.
      if (idFeiertagSchema >= 0)
      {
        sqlWhere += "(FTJ.IDFeiertagSchema=" + idFeiertagSchema.ToString() + ")";

        hasParam = true;
      }

      if (jahr >= 0)
      {
        if (hasParam)
          sqlWhere += " AND ";
        sqlWhere += "(FTJ.Jahr=" + jahr.ToString() + ")";
        hasParam = true;
      }

      sqlWhere += ") ";
      if (hasParam)
        sqlSelect += sqlWhere;

      sqlSelect += sqlOrder;

      // A missing or invalid database returns null. A valid database with no matching rows gives
      // an empty list.
      OleDatabase db = BaseModelData.Database;
      if (db == null)
      {
        logger.Warn("OleDB ist null");
        return null;
      }

      if (!db.IsValid)
      {
        logger.Warn("OleDB ist nicht valid.");
        return null;
      }

      List<HolidayYear> datas = null;
      try
      {
        // Adapter besorgen uns setup SQL-Query
        using (OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(sqlSelect, db.Connection))
        {
          // Dataset erzeugen und füllen
          using (DataSet dataSet = new DataSet())
          {
            // Inhalt als Tabelle "HolidayYear"
            adapter.Fill(dataSet, "HolidayYear");

            // Datei in normales Array dumpen und in data schreiben
            using (DataTable dataTable = dataSet.Tables["HolidayYear"])
            {
              HolidayYear data = null;
              // When bLoadFT is false, every loaded year receives this same empty collection
              // instance, so a day added to one year's HolidayDays appears in all of them. When it
              // is true, each row gets a fresh collection.
              ObservableCollection<HolidayDay> holidayDays = new ObservableCollection<HolidayDay>();
              HolidayDayCollection hdc = new HolidayDayCollection();
              datas = new List<HolidayYear>();

              foreach (DataRow row in dataTable.Rows)
              {
                // Feiertage zum Kalenderjahr laden
                if (bLoadFT)
                {
                  holidayDays = new ObservableCollection<HolidayDay>();

                  // doCloseDB is passed on. When it is true, the inner load closes the shared
                  // connection after each year's days. This loop is not affected, because the year
                  // rows are already held in the DataTable.
                  hdc = HolidayDay.LoadCollection(Convert.ToInt64(row["IDFeiertagJahr"].ToString().Trim()), doCloseDB);

                  foreach (HolidayDay holiday in hdc)
                    holidayDays.Add(holiday);
                }

                // Every loaded year is marked active, and the Bemerkung column becomes Comment.
                data = HolidayYear.CreateInstance(
                Convert.ToInt64(row["IDFeiertagJahr"].ToString().Trim()),
                Convert.ToInt64(row["IDFeiertagSchema"].ToString().Trim()),
                 Convert.ToInt32(row["Jahr"].ToString().Trim()),
                 holidayDays,
                 row["Bemerkung"].ToString().Trim(),
                 true);

                // ungültige Prüfungen schmeißen wir weg
                if (data == null)
                { }
                else
                  datas.Add(data);
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Errors are logged and thrown on. The finally block closes the connection only when
        // doCloseDB is true.
        logger.Error(ex);
        throw ex;
      }
      finally
      {
        // OleDB Verbindung schliessen
        if (doCloseDB && db != null && db.Connection != null && db.Connection.State != System.Data.ConnectionState.Closed)
          db.Connection.Close();
      }

      return datas;
    }


    /// <summary>
    /// Execute SQL-command for update
    /// </summary>
    /// <param name="idHolidayYear"></param>
    /// <param name="idFeiertagSchema"></param>
    /// <returns></returns>
    public int Update(long idHolidayYear, long idFeiertagSchema)
    {
      // Rewrites the scheme key, Jahr and Bemerkung of the row whose key is idHolidayYear; the key
      // comes from the parameter, not from ID. A null Comment is written as an empty string. It
      // returns 1 whenever the statement runs, even if no row matched, and -1 on failure.
      using (OleDbCommand cmd = new OleDbCommand())
      {
        string command =
          "UPDATE FeiertagJahr " +
          "SET " +
            "FeiertagJahr.IDFeiertagSchema=?, " +
            "FeiertagJahr.Jahr=?, " +
            "FeiertagJahr.Bemerkung=? " +
          "WHERE (FeiertagJahr.IDFeiertagJahr=?)";

        cmd.Connection = BaseModelData.Database.Connection;
        // Added in the same order as the placeholders above, with the WHERE key last, because
        // OleDb binds by position.
        cmd.Parameters.Add("@IDFeiertagSchema", OleDbType.BigInt).Value = idFeiertagSchema;
        cmd.Parameters.Add("@Jahr", OleDbType.Integer).Value = this.Year;
        cmd.Parameters.Add("@Bemerkung", OleDbType.VarChar).Value = this.Comment ?? "";
        cmd.Parameters.Add("@IDFeiertagJahr", OleDbType.BigInt).Value = idHolidayYear;

        try
        {
          cmd.CommandText = command;
          cmd.ExecuteNonQuery();

          cmd.Parameters.Clear();
          logger.Trace("ID Feiertagjahr {0} Jahr {1} in DB aktualisiert", idHolidayYear, Year);
          return 1;
        }
        catch (OleDbException ex)
        {
          if (ex.ErrorCode != -2147467259)
            logger.Error(ex);
          return -1;
        }
        catch (Exception ex)
        {
          logger.Error(ex);
          return -1;
        }
      }
    }

    /// <summary>
    /// SQL-Command ausführen
    /// </summary>
    /// <param name="idFeiertagJahr"></param>
    /// <returns></returns>
    static public bool Delete(long idFeiertagJahr)
    {
      // best. F-SQL-Tabelle-Anfang
      string sqlSelect = "DELETE Feiertag.* FROM FeiertagJahr INNER JOIN Feiertag ON FeiertagJahr.IDFeiertagJahr = Feiertag.IDFeiertagJahr ";

      // The days are deleted first, through a join on the year key, and the year row second, so no
      // Feiertag row is left pointing to a removed year. Both statements use the same WHERE text.
      string sqlSelect2 =
        "DELETE FeiertagJahr.* FROM FeiertagJahr ";

      // best. F-SQL-Tabelle-Mitte
      string sqlWhere = "WHERE (";
      bool hasParam = false;

      // A negative key returns false without touching the database.
      if (idFeiertagJahr >= 0)
      {
        sqlWhere += "(FeiertagJahr.IDFeiertagJahr=" + idFeiertagJahr.ToString() + ")";

        sqlWhere += ") ";
        sqlSelect += sqlWhere;
        sqlSelect2 += sqlWhere;
      }
      else
        return false;

      OleDatabase db = BaseModelData.Database;
      if (db == null)
      {
        logger.Warn("OleDB ist null");
        return false;
      }

      if (!db.IsValid)
      {
        logger.Warn("OleDB ist nicht valid.");
        return false;
      }

      // Once the database checks pass, the connection is closed in every case. Errors are logged
      // and rethrown, so a failure in the second statement leaves the days already deleted.
      try
      {
        // Adapter besorgen uns setup SQL-Query
        using (OleDbCommand cmd = new OleDbCommand())
        {
          cmd.Connection = db.Connection;
          cmd.CommandText = sqlSelect;
          cmd.ExecuteNonQuery();

          cmd.CommandText = sqlSelect2;
          cmd.ExecuteNonQuery();

          hasParam = true;
        }
      }
      catch (Exception ex)
      {
        logger.Error(ex);
        throw ex;
      }
      finally
      {
        // OleDB Verbindung schliessen
        if (db != null && db.Connection != null && db.Connection.State != System.Data.ConnectionState.Closed)
          db.Connection.Close();
      }

      return hasParam;
    }
    #endregion

    #region public properties

    #region Summary

    /// <summary>
    /// Feiertag
    /// </summary>
    /// <remarks>siehe BB_Region im SW-Pflichtenheft und/oder SW-Entwurf</remarks>
    [XmlElement("Feiertag", typeof(HolidayDay))]
    public ObservableCollection<HolidayDay> HolidayDays
    {
      get
      {
        // Never returns null; a missing collection is replaced by an empty one on first read.
        if (_holidayDays == null)
          _holidayDays = new ObservableCollection<HolidayDay>();

        return _holidayDays;
      }
      set
      {
        // Notifies only when a different collection is assigned. Adding or removing days is
        // reported by the ObservableCollection itself.
        if (this._holidayDays != value)
        {
          this._holidayDays = value;
          this.OnPropertyChanged(nameof(this.HolidayDays));
        }
      }
    }

    /// <summary>
    /// äquivalte Eigenschaft [Jahr]
    /// </summary>
    /// <remarks>siehe BB_Region im SW-Pflichtenheft und/oder SW-Entwurf</remarks>
    [XmlAttribute("Name")]
    public Int32 Year { get; set; }

    /// <summary>
    /// äquivalte Eigenschaft [Bemerkung]
    /// </summary>
    /// <remarks>siehe BB_Region im SW-Pflichtenheft und/oder SW-Entwurf</remarks>
    [XmlIgnore]
    public string Comment { get; set; }

    /// <summary>
    /// Kennzeichen, ob das Kalenderjahr aktiv ist
    /// </summary>
    /// <remarks>siehe BB_Region im SW-Pflichtenheft und/oder SW-Entwurf</remarks>
    [XmlIgnore]
    public bool IsActive { get; set; }

    #endregion

    #endregion Summary

    /// <summary>
    /// Copies the fields one by one. Reading HolidayDays on the original creates the collection if
    /// it is missing, so both HolidayDays and _holidayDays of the clone point to the original's
    /// collection. The clone therefore shares its days, and the HolidayDay objects themselves are
    /// not copied.
    /// </summary>
    public object Clone()
    {
      return new HolidayYear()
      {
        ID = this.ID,
        ID_GUID = this.ID_GUID,
        ID_Scheme = this.ID_Scheme,
        ID_Scheme_GUID = this.ID_Scheme_GUID,
        Year = this.Year,
        NameDE = this.NameDE,
        NameFR = this.NameFR,
        NameIT = this.NameIT,
        DisplayName = this.DisplayName,
        Comment = this.Comment,
        HolidayDays = this.HolidayDays,
        IsActive = this.IsActive,
        ErrorMessage = this.ErrorMessage,
        _holidayDays = this._holidayDays
      };
    }
  }
}
