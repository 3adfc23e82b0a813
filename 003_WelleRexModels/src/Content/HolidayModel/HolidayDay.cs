/*
 * Represents one holiday of one calendar year of a community holiday scheme, and reads and writes
 * it in the Feiertag table over the shared OleDb connection from BaseModelData.Database. Rows come
 * in through LoadCollection or LoadCollectionBySchemeId. Each builds a HolidayDay per row with
 * CreateInstance, copies NameDE into DisplayName and gives it a fresh ID_GUID. Save, Update and
 * Delete write changes back, and Save can read the new key through GetMaxID. DisplayName and Date
 * raise change notifications for each other. The validation members report to the UI through the
 * indexer and ErrorMessage, with duplicate checks driven by the IsDescriptionExist flag.
 */
using NLog;
using System;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;
using System.Data.OleDb;
using System.Data;
using WelleRex.Models;
using WelleRex;

namespace WelleRex.Models.Content.HolidayModel
{
  /// <summary>
  /// Model zur Darstellung der im jeweiligen Kalenderjahr ermittelten Feiertage eines Gemeinde-Feiertagsschemas
  /// </summary>
  [XmlRoot("Feiertag", Namespace = "")]
  public class HolidayDay : HolidayBase
  {
    /// <summary>
    /// Shared by all instances; the database methods use it to record stored rows and failures.
    /// </summary>
    private static Logger logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Only these property names are validated. GetValidationError returns null for any other name,
    /// and IsValid checks exactly these three, in this order.
    /// </summary>
    private static readonly string[] ValidatedProperties = new string[] { "DisplayName", "NameDE", "Date" };

    private DateTime _date = default(DateTime);
    /// <summary>
    /// A day counts as a full share unless another value is set. Save and Update send it as a
    /// single-precision column.
    /// </summary>
    private double _share = 1f;

    private string _displayName = String.Empty;
    /// <summary>
    /// Defaults to false, so neither validator reports a duplicate name until the flag is set from
    /// outside.
    /// </summary>
    private bool _isDescriptionExist = false;
    private string _comment = String.Empty;

    public HolidayDay()
      : base()
    { }

    #region allgemein

    /// <summary>
    /// Factory for rows read from Feiertag. It leaves ID_Scheme at zero and DisplayName empty,
    /// which is why the loaders set DisplayName afterwards. Date is assigned through its setter, so
    /// change notifications fire on the new object.
    /// </summary>
    public static HolidayDay CreateInstance(
      int iDFeiertag,
      int iDFeiertagjahr,
      DateTime fTagDatum,
      String fTagName,
      double fTagAnteil,
      String bemerkungFT
      )
    {
      HolidayDay holidayDay = new HolidayDay();
      holidayDay.ID = iDFeiertag;
      holidayDay.ID_FeiertagJahr = iDFeiertagjahr;
      holidayDay.Date = fTagDatum;
      holidayDay.NameDE = fTagName;
      holidayDay.Share = fTagAnteil;
      holidayDay.Comment = bemerkungFT;

      return holidayDay;
    }

    /// <summary>
    /// Same as the factory above, but it also records the owning scheme key in ID_Scheme.
    /// </summary>
    public static HolidayDay CreateInstance(int iDFeiertag,
      int iDFeiertagjahr,
      long idScheme,
      DateTime fTagDatum,
      String fTagName,
      double fTagAnteil,
      String bemerkungFT)
    {
      HolidayDay holidayDay = new HolidayDay();
      holidayDay.ID = iDFeiertag;
      holidayDay.ID_FeiertagJahr = iDFeiertagjahr;
      holidayDay.ID_Scheme = idScheme;
      holidayDay.Date = fTagDatum;
      holidayDay.NameDE = fTagName;
      holidayDay.Share = fTagAnteil;
      holidayDay.Comment = bemerkungFT;

      return holidayDay;
    }



    #region Summary

    /// <summary>
    /// Feiertage speichern
    /// </summary>
    /// <param name="idHolidayYear"></param>
    /// <returns></returns>
    public int Save(long idHolidayYear)
    {
      // Inserts without changing ID; see the overload below.
      return Save(idHolidayYear, false);
    }

    /// <summary>
    /// Feiertag speichern
    /// </summary>
    /// <param name="setID">Wenn gesetzt, dann neue ID setzen; ansonsten wird ID im Model nicht geändert!</param>
    /// <param name="idHolidayYear"></param>
    /// <returns></returns>
    public int Save(long idHolidayYear, bool setID)
    {
      // Inserts one row into Feiertag under the given year key. It returns 1 on success and -1 on
      // any failure, and it never throws. With setID the model's ID is then set to the largest
      // IDFeiertag in the table. The shared connection is used as it is and is neither opened nor
      // closed here.
      using (OleDbCommand cmd = new OleDbCommand())
      {
        // OleDb matches the ? placeholders by position, not by parameter name, so the five
        // parameters below must be added in exactly this column order.
        string command =
          "INSERT INTO Feiertag (IDFeiertagJahr, FTagDatum, FTagName, FTagAnteil, Bemerkung) " +
          "VALUES (?,?,?,?,?)";
        // The stored name follows the program language: NameFR when it is FR, otherwise NameDE. It
        // is sent with a parameter size of 50 characters.
        string name = this.NameDE;
        if (ProgramLanguage == Base.Language.FR)
          name = NameFR;

        cmd.Connection = BaseModelData.Database.Connection;
        cmd.Parameters.Add("@IDFeiertagJahr", OleDbType.BigInt).Value = idHolidayYear;
        cmd.Parameters.Add("@FTagDatum", OleDbType.Date).Value = this.Date;
        cmd.Parameters.Add("@FTagName", OleDbType.VarChar, 50).Value = name;
        cmd.Parameters.Add("@FTagAnteil", OleDbType.Single).Value = this.Share;
        cmd.Parameters.Add("@Bemerkung", OleDbType.VarChar).Value = "TF2-Pro";

        try
        {
          cmd.CommandText = command;
          cmd.ExecuteNonQuery();
          cmd.Parameters.Clear();
          logger.Info("ID FeiertagJahr: {0}; Name: {1} in DB gespeichert.", idHolidayYear, name);

          // GetMaxID runs a second query after the insert. If it throws, the catch below returns
          // -1 even though the row has already been inserted.
          if (setID)
            this.ID = GetMaxID();

          return 1;
        }
        catch (OleDbException ex)
        {
          // An OleDbException with this one error code is not logged, while all other database
          // errors are. Both paths return -1 and nothing is rethrown.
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


    #endregion Summary



    /// <summary>
    /// Loads the days of one year and closes the shared connection afterwards.
    /// </summary>
    public static HolidayDayCollection LoadCollection(long idFeiertagJahr)
    {
      return HolidayDay.LoadCollection(idFeiertagJahr, true);
    }

    /// <summary>
    /// Execute SQL-Query for Load
    /// </summary>
    /// <param name="idFeiertagJahr"></param>
    /// <param name="doCloseDB"></param>
    /// <returns></returns>
    public static HolidayDayCollection LoadCollection(long idFeiertagJahr, bool doCloseDB)
    {
      // The filter is written into the query text. Example: idFeiertagJahr 7 gives "... FROM
      // Feiertag AS FT WHERE ((FT.IDFeiertagJahr=7)) ORDER BY FT.IDFeiertagJahr, FT.FTagDatum". A
      // negative value adds no WHERE clause, so every holiday in the table is loaded.
      string sqlSelect = "SELECT FT.IDFeiertag, FT.IDFeiertagJahr, FT.FTagDatum, FT.FTagName, FT.FTagAnteil, FT.Bemerkung "
        + "FROM Feiertag AS FT ";

      string sqlOrder = "ORDER BY FT.IDFeiertagJahr, FT.FTagDatum";

      string sqlWhere = "WHERE (";
      // hasParam decides whether the WHERE text is appended at all. Without a filter the bare
      // "WHERE () " would not be valid SQL, so it is dropped.
      bool hasParam = false;

      if (idFeiertagJahr >= 0)
      {
        sqlWhere += "(FT.IDFeiertagJahr=" + idFeiertagJahr.ToString() + ")";
        hasParam = true;
      }

      sqlWhere += ") ";
      if (hasParam)
        sqlSelect += sqlWhere;

      sqlSelect += sqlOrder;

      HolidayDayCollection data = null;
      OleDatabase db = BaseModelData.Database;
      // A missing or invalid database gives null rather than an empty collection, so callers must
      // check for null. A valid database with no matching rows gives an empty collection.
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

      // OleDbDataAdapter.Fill opens a closed connection itself and closes it again, but leaves an
      // already open one open. The finally block also closes it whenever doCloseDB is true, on
      // success or error.
      try
      {
        // Adapter besorgen uns setup SQL-Query
        using (OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(
          sqlSelect, db.Connection))
        {
          // Dataset erzeugen und füllen
          using (DataSet dataSet = new DataSet())
          {
            //  Inhalt als Tabelle "HolidayDay"
            adapter.Fill(dataSet, "HolidayDay");

            // Datei in normales Array dumpen und in data schreiben
            using (DataTable dataTable = dataSet.Tables["HolidayDay"])
            {
              data = new HolidayDayCollection();
              HolidayDay newData;

              foreach (DataRow row in dataTable.Rows)
              {
                // Each column is converted through its string form. Convert.ToDateTime parses with
                // the current culture, and FTagAnteil passes through single precision before it
                // lands in the double Share. A DBNull in a numeric or date column becomes an empty
                // string, and converting that throws, which aborts the whole load.
                newData = HolidayDay.CreateInstance(
                 Convert.ToInt32(row["IDFeiertag"].ToString().Trim()),
                 Convert.ToInt32(row["IDFeiertagJahr"].ToString().Trim()),
                 Convert.ToDateTime(row["FTagDatum"].ToString().Trim()),
                 row["FTagName"].ToString().Trim(),
                 Convert.ToSingle(row["FTagAnteil"].ToString().Trim()),
                 row["Bemerkung"].ToString().Trim());

                // ungültige Prüfungen schmeißen wir weg
                if (newData == null)
                { }
                else
                {
                  // Every load assigns a new ID_GUID, so the same row gets a different GUID each
                  // time it is loaded. DisplayName is seeded from NameDE whatever the program
                  // language.
                  newData.DisplayName = newData.NameDE;
                  newData.ID_GUID = Guid.NewGuid();
                  data.Add(newData);
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Errors are logged and thrown on to the caller; the finally block still runs first.
        logger.Error(ex);
        throw ex;
      }
      finally
      {
        // OleDB Verbindung schliessen
        if (doCloseDB && db != null && db.Connection != null && db.Connection.State != System.Data.ConnectionState.Closed)
          db.Connection.Close();
      }

      return data;
    }

    /// <summary>
    /// Loads every holiday of every year of one scheme by joining Feiertag through FeiertagJahr to
    /// FeiertagSchema. Example: schemeId 4 adds "WHERE ((FeiertagSchema.IDFeiertagschema=4)) ". A
    /// negative value drops the filter. Sorting by year key and then date keeps each year's days
    /// together. Unlike LoadCollection, it always closes the connection in finally, and the loaded
    /// days keep ID_Scheme at zero.
    /// </summary>
    public static HolidayDayCollection LoadCollectionBySchemeId(long schemeId)
    {
      // DB-Abfrage zusammenbauen
      string sqlSelect = @"SELECT Feiertag.IDFeiertag, Feiertag.IDFeiertagJahr, Feiertag.FTagDatum, Feiertag.FTagName, Feiertag.FTagAnteil, Feiertag.Bemerkung
                          FROM FeiertagSchema 
                          INNER JOIN (FeiertagJahr INNER JOIN Feiertag ON FeiertagJahr.IDFeiertagJahr = Feiertag.IDFeiertagJahr) 
                          ON FeiertagSchema.IDFeiertagschema = FeiertagJahr.IDFeiertagSchema ";
      string sqlOrder = "ORDER BY Feiertag.IDFeiertagJahr, Feiertag.FTagDatum";

      string sqlWhere = "WHERE (";
      bool hasParam = false;

      if (schemeId >= 0)
      {
        sqlWhere += "(FeiertagSchema.IDFeiertagschema=" + schemeId.ToString() + ")";
        hasParam = true;
      }

      sqlWhere += ") ";
      if (hasParam)
        sqlSelect += sqlWhere;

      sqlSelect += sqlOrder;

      HolidayDayCollection data = null;
      OleDatabase db = BaseModelData.Database;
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
        // Adapter besorgen uns setup SQL-Query
        using (OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(sqlSelect, db.Connection))
        {
          // Dataset erzeugen und füllen
          using (DataSet dataSet = new DataSet())
          {
            //  Inhalt als Tabelle "HolidayDay"
            adapter.Fill(dataSet, "HolidayDay");

            // Datei in normales Array dumpen und in data schreiben
            using (DataTable dataTable = dataSet.Tables["HolidayDay"])
            {
              data = new HolidayDayCollection();
              HolidayDay newData;

              foreach (DataRow row in dataTable.Rows)
              {
                newData = HolidayDay.CreateInstance(
                 Convert.ToInt32(row["IDFeiertag"].ToString().Trim()),
                 Convert.ToInt32(row["IDFeiertagJahr"].ToString().Trim()),
                 Convert.ToDateTime(row["FTagDatum"].ToString().Trim()),
                 row["FTagName"].ToString().Trim(),
                 Convert.ToSingle(row["FTagAnteil"].ToString().Trim()),
                 row["Bemerkung"].ToString().Trim());

                // ungültige Prüfungen schmeißen wir weg
                if (newData == null)
                { }
                else
                {
                  // Same per-row setup as in LoadCollection: a new GUID and DisplayName taken from
                  // NameDE.
                  newData.DisplayName = newData.NameDE;
                  newData.ID_GUID = Guid.NewGuid();
                  data.Add(newData);
                }
              }
            }
          }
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

      return data;
    }


    /// <summary>
    /// Execute SQL-command for update
    /// </summary>
    /// <param name="idHolidayYear"></param>
    /// <returns></returns>
    public int Update(long idHolidayYear)
    {
      // Overwrites the Feiertag row whose IDFeiertag equals this.ID and can also move it to the
      // given year key. Unlike Save, it writes Comment into Bemerkung. It returns 1 whenever the
      // statement runs, even if no row matched, and -1 on failure, with the same logging rule as
      // Save.
      using (OleDbCommand cmd = new OleDbCommand())
      {
        // Six positional placeholders; the key for the WHERE clause is the last one, so its
        // parameter must be added last.
        string command =
          "UPDATE Feiertag " +
          "SET " +
          "Feiertag.IDFeiertagJahr=?, " +
          "Feiertag.FTagDatum=?, " +
          "Feiertag.FTagName=?, " +
          "Feiertag.FTagAnteil=?, " +
          "Feiertag.Bemerkung=? " +
          "WHERE (Feiertag.IDFeiertag=?)";

        cmd.Connection = BaseModelData.Database.Connection;

        // The name follows the program language exactly as in Save.
        string name = NameDE;
        if (ProgramLanguage == Base.Language.FR)
          name = NameFR;

        cmd.Parameters.Add("@IDFeiertagJahr", OleDbType.BigInt).Value = idHolidayYear;
        cmd.Parameters.Add("@FTagDatum", OleDbType.Date).Value = this.Date;
        cmd.Parameters.Add("@FTagName", OleDbType.VarChar, 50).Value = name;
        cmd.Parameters.Add("@FTagAnteil", OleDbType.Single).Value = this.Share;
        cmd.Parameters.Add("@Bemerkung", OleDbType.VarChar).Value = this.Comment;
        cmd.Parameters.Add("@IDFeiertag", OleDbType.BigInt).Value = this.ID;

        try
        {
          cmd.CommandText = command;
          cmd.ExecuteNonQuery();
          cmd.Parameters.Clear();
          logger.Info("ID Feiertag: {0}; Name: {1} in DB aktualisiert", this.ID, name);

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
    /// <param name="idFeiertag"></param>
    /// <returns></returns>
    static public bool Delete(long idFeiertag)
    {
      // best. F-SQL-Tabelle-Anfang
      string sqlSelect = "DELETE Feiertag.* FROM Feiertag ";

      // best. F-SQL-Tabelle-Mitte
      string sqlWhere = "WHERE (";
      // hasParam is reused as the result flag and becomes true only after the DELETE has run.
      bool hasParam = false;

      // A negative key returns false before the database is touched; any other key is written into
      // the SQL text.
      if (idFeiertag >= 0)
      {
        sqlWhere += "(Feiertag.IDFeiertag=" + idFeiertag.ToString() + ")";

        sqlWhere += ") ";
        sqlSelect += sqlWhere;
      }
      else
        return false;

      // A missing or invalid database returns false. Past these checks the connection is closed in
      // every case, and database errors are logged and rethrown rather than returned as false.
      OleDatabase db = BaseModelData.Database;
      if (db == null)
      {
        logger.Warn("OleDB is null");
        return false;
      }

      if (!db.IsValid)
      {
        logger.Warn("OleDB is not valid.");
        return false;
      }
      try
      {
        // Adapter besorgen uns setup SQL-Query
        using (OleDbCommand cmd = new OleDbCommand())
        {
          cmd.Connection = db.Connection;
          cmd.CommandText = sqlSelect;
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



    /// <summary>
    /// MAX-WERT einer Tabelle rausfinden
    /// </summary>
    /// <returns></returns>
    public static long GetMaxID()
    {
      // Throws if the table cannot be read, and returns -1 when no row comes back or, as MAX over
      // an empty table yields DBNull, when the table is empty.
      using (OleDbCommand cmd = new OleDbCommand())
      {
        // ExecuteReader needs the shared connection to be open already; this method neither opens
        // nor closes it.
        cmd.Connection = BaseModelData.Database.Connection;
        cmd.CommandText = "SELECT MAX (IDFeiertag) FROM Feiertag";

        using (OleDbDataReader rdr = cmd.ExecuteReader())
        {
          if (rdr.Read() && !rdr.IsDBNull(0))
          {
            return Convert.ToInt64(rdr.GetValue(0));
          }
          else
            logger.Warn("Max Wert von IDFeiertag konnte nicht ausgelesen werden. Command: {0}", cmd.CommandText);
        }
      }

      return -1;
    }
    #endregion

    #region public properties

    #region Summary

    /// <summary>
    /// äquivalte Eigenschaft [Name1]
    /// </summary>
    /// <remarks>siehe BB_Regionszuordnungen im SW-Pflichtenheft und/oder SW-Entwurf</remarks>
    [XmlIgnore]
    public override string DisplayName
    {
      get
      {
        return _displayName;
      }
      // Both notifications fire only on a real change, so bindings and validation for Date refresh
      // together with the name.
      set
      {
        // Prüfung ob DisplayName modifiziert wurde!
        if (_displayName != value)
        {
          _displayName = value;
          this.OnPropertyChanged(nameof(this.DisplayName));
          // WICHTIG! DisplayName korrespondiert mit Datum! 
          this.OnPropertyChanged(nameof(this.Date));
        }
      }
    }

    /// <summary>
    /// äquivalte Eigenschaft [DatumText]
    /// </summary>
    /// <remarks>siehe BB_Regionszuordnungen im SW-Pflichtenheft und/oder SW-Entwurf</remarks>
    [XmlElement("Datum")]
    public String DateString
    {
      get
      {
        DateTime d = this.Date;
        string dateString = d.ToString("dd.MM.yyyy");
        return "";
      }
      // Accepts only a two-digit day, two-digit month and four-digit year separated by dots,
      // parsed with the invariant culture. Any other text throws FormatException. The value goes
      // through the Date setter, so its change notifications fire.
      set
      {
        Date = DateTime.ParseExact(value, "dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture);
      }
    }


    /// <summary>
    /// äquivalte Eigenschaft [Anteil]
    /// </summary>
    /// <remarks>siehe BB_Feiertag im SW-Pflichtenheft und/oder SW-Entwurf</remarks>
    [XmlElement("Anteil")]
    public double Share
    {
      get
      {
        return this._share;
      }
      // No change notification is raised here, unlike Date and DisplayName, so bound views are not
      // told when the share changes.
      set
      {
        if (this._share != value)
        {
          this._share = value;
        }
      }
    }


    /// <summary>
    /// äquivalte Eigenschaft [Bemerkung]
    /// </summary>
    /// <remarks>siehe BB_Feiertag im SW-Pflichtenheft und/oder SW-Entwurf</remarks>
    [XmlIgnore]
    public String Comment
    {
      get
      {
        return this._comment;
      }
      // Plain storage with no change notification. Update writes this value to the Bemerkung
      // column.
      set
      {
        this._comment = value;
      }
    }

    /// <summary>
    /// äquivalte Eigenschaft [IDFeiertagJahr]
    /// </summary>
    /// <remarks>siehe BB_Regionszuordnungen im SW-Pflichtenheft und/oder SW-Entwurf</remarks>
    [XmlIgnore]
    public long ID_FeiertagJahr { get; set; }

    /// <summary>
    /// äquivalte Eigenschaft [_Datum]
    /// </summary>
    /// <remarks>siehe BB_Regionszuordnungen im SW-Pflichtenheft und/oder SW-Entwurf</remarks>
    [XmlIgnore]
    public DateTime Date
    {
      get
      {
        return this._date;
      }
      // Mirrors the DisplayName setter. A real change notifies both properties, so validation
      // bound to either one is refreshed.
      set
      {
        // Prüfung ob Date modifiziert wurde!
        if (this._date != value)
        {
          this._date = value;
          this.OnPropertyChanged(nameof(this.Date));
          // WICHTIG! Datum korrespondiert mit DisplayName! 
          this.OnPropertyChanged(nameof(this.DisplayName));
        }
      }
    }


    #region UI-States

    /// <summary>
    /// Validierungs-Ergebnis der Feiertagsliste UND eines bislang eingegebenen Feiertags: gibt es bereits eine Feiertags-Beschreibung mit dem eingegebenen Namen?
    /// </summary>
    /// <remarks>Wird über TKView eingestellt; s. a. bei Validierung</remarks>
    [XmlIgnore]
    public bool IsDescriptionExist
    {
      get
      {
        return this._isDescriptionExist;
      }
      // Nothing in this class sets the flag. Setting it runs no validation, it only raises a
      // notification on a change, and the next validation call then reads it.
      set
      {
        if (this._isDescriptionExist != value)
        {
          this._isDescriptionExist = value;

          this.OnPropertyChanged(nameof(this.IsDescriptionExist));
        }
      }
    }

    #endregion UI-States


    #region Validierung

    /// <summary>
    /// Stops at the first failing property. Because GetValidationError overwrites ErrorMessage on
    /// every call, reading IsValid leaves ErrorMessage holding that first failure's message, or
    /// null when all three pass.
    /// </summary>
    public bool IsValid
    {
      get
      {
        // Prüfung, ob Daten in den unterstützten Eigenschaften valide sind
        foreach (string propertyName in ValidatedProperties)
          if (GetValidationError(propertyName) != null)
            return false;

        return true;
      }
    }

    /// <summary>
    /// Wird bei jedem TB-change aufgerufen
    /// </summary>
    /// <param name="propertyName"></param>
    /// <returns></returns>
    public override string GetValidationError(string propertyName)
    {
      // Names outside ValidatedProperties return null here, without touching ErrorMessage.
      if (Array.IndexOf(ValidatedProperties, propertyName) < 0)
        return null;

      string error = null;

      switch (propertyName)
      {
        case nameof(this.DisplayName):
          {
            error = this.ValidateDescription(this.DisplayName);
            break;
          }
        // NameDE is judged by the DisplayName text, so it always reports the same error as
        // DisplayName.
        case nameof(this.NameDE):
          {
            error = ValidateDescription(DisplayName);
            break;
          }

        case nameof(this.Date):
          {
            error = this.ValidateDate(this.Date);
            break;
          }
        default:
          Debug.Fail("Unerwartete HolidayCalendarScheme-Eigenschaft soll validiert werden: " + propertyName);
          break;
      }

      // Each validated call overwrites ErrorMessage, so it reflects only the property checked
      // last, not the whole object.
      ErrorMessage = error;

      return error;
    }

    // Validiert das Datum
    private string ValidateDate(DateTime value)
    {
      // The result depends only on IsDescriptionExist: the duplicate message when the flag is set,
      // otherwise null.
      string result = null;



      // Prüfung, ob die Beschriftung in der globalen Liste bereits vorhanden ist
      if (IsDescriptionExist)
        result = Properties.Resources.MsgValidationDescriptionAlreadyExist;

      return result;
    }

    // Validiert den Feiertags-Beschreibungs-Text
    private string ValidateDescription(string value)
    {
      // The missing-text message takes precedence. The duplicate message appears only when the
      // text is present and IsDescriptionExist is set.
      string result = this.ValidateString(value);

      // Prüfung, ob die Beschriftung in der globalen Liste bereits vorhanden ist
      if (String.IsNullOrEmpty(result) && this.IsDescriptionExist)
        result = Properties.Resources.MsgValidationDescriptionAlreadyExist;

      return result;
    }

    // generelle Validierung eines Textes/Strings
    private string ValidateString(string value)
    {
      // Prüfung, ob der Text aus Leerzeichen besteht oder leer ist
      if (Base.IsStringMissing(value))
        return Properties.Resources.MsgValidationStringIsMissing;

      return null; // no error
    }

    //  Fehlerinfo indizierter Eigenschaften           
    public override string this[string propertyName]
    {
      // Reading the indexer runs the full validation, so it also updates ErrorMessage as a side
      // effect.
      get
      {
        return GetValidationError(propertyName);
      }
    }
    #endregion Validierung
    #endregion

    #endregion Summary
  }
}
