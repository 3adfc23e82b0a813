/*
 * Moves data from another OLE database into this program's model. BuildDatabaseImportContent reads
 * each table of the old database by name and turns its rows into model objects, all held in one
 * mixed list. ImportUser picks the first User from that list, prepares it and saves it as the
 * selected user. ImportImports saves each Import, in ImportID order, together with the working
 * days, activities and vehicles that share its ImportID. Saving imports needs that User's ID, so
 * the content has to be built and the user imported first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using TachiFox.Commons;
using Settings = WelleRex.Settings;
using TachiFox.GUI.ViewData.UserControlData.UserVD;
using WelleRex.Models;
using Program = WelleRex.Models.Program;

namespace TachiFox.Builders.Update
{
    public class ImportDatabaseBuilder
    {
        /// <summary>
        /// Die Datenbank zu importieren
        /// </summary>
        private OleDatabase _oldDb;

        /// <summary>
        /// Die eigene Datenbank
        /// </summary>
        private OleDatabase _newDb;

        #region Ctor

        /// <summary>
        /// Erstellt ein neues ImportDatabaseBuilder-Objekt mit den zu bearbeitenden Datenbanken
        /// </summary>
        /// <param name="oldDb"> Die Datenbank zu importieren </param>
        /// <param name="newDb"> Die eigene Datenbank </param>
        public ImportDatabaseBuilder( OleDatabase oldDb, OleDatabase newDb )
        {
            // Both databases are required; a null argument throws before any field is set.
            if( oldDb == null ) {
                throw new ArgumentNullException();
            }

            if( newDb == null ) {
                throw new ArgumentNullException();
            }

            _oldDb = oldDb;
            _newDb = newDb;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Führt das Importieren des Benutzers aus und speichert ihn als ausgewählten Benutzer.
        /// </summary>
        /// <param name="modelData"> Die Daten, worin sich der Benutzer befindet </param>
        public User ImportUser( List<BaseModelData> modelData )
        {
            //Benutzerobjekt
            IEnumerable<BaseModelData> users =
                modelData.Where( data => data.GetType() == typeof( User ) );

            //Wenn kein Benutzer vorhanden oder keine Benutzerdaten gefunden, null zurückgeben
            if( users == null || !users.Any() ) {
                // Matching is by exact type, so subclasses of User are not found. When no User is
                // present the caller gets null and nothing is saved.
                return null;
            }

            //Wir können auf den firstOrDefault ohne Check verzichten, weil wir einen Booleanwert (Any) zurückerhalten
            var user = (User) users.First();

            //Vorbereiten des Benutzers (die Einstellungen, Installation etc. des Driver)
            if( !UserInfoViewData.ProcessUser( user ) ) {
                // Returns null also when preparing the user fails; the selected user in the
                // settings is left unchanged.
                return null;
            }
            //Wenn der Benutzer korrekt erstellt wurde, diesen als ausgewählten Benutzer speichern
            var set = new Settings();
            // The ID is stored only after successful preparation and saved to the settings at
            // once.
            set.SelectedUserID = user.ID;
            set.Save();

            return user;
        }

        /// <summary>
        /// Speichert die Einlesungen mit ihren Arbeitstagen, Aktivitäten und Fahrzeugen in der eigenen Datenbank
        /// </summary>
        /// <param name="modelData"> Die zu speichernden Daten </param>
        /// <param name="user"> der Fahrer </param>
        private int ImportImports( List<BaseModelData> modelData, User user )
        {
            // Exact-type filter, ordered by ascending ImportID, so imports are saved in id order.
            IOrderedEnumerable<Import> imports = modelData.Where( data => data.GetType() == typeof( Import ) )
                .Cast<Import>()
                .OrderBy( imp => imp.ImportID );

            // Returns -1 when the list holds no Import.
            if( imports == null || imports.Count() == 0 ) {
                return -1;
            }

            var importCounter = -1;

            // These counters add up the values returned by each Save call.
            int importWDayCounter = 0;
            int importActCounter = 0;
            int importVehCounter = 0;

            // Set on each pass and read by the filters below; the ToList calls in the same pass
            // run those filters, so they see the current import's id.
            long lastImportID = 0;

            //Import speichern
            foreach( Import import in imports ) {
                lastImportID = import.ImportID;
                import.Save( user.ID );

                //Arbeitstage speichern
                IOrderedEnumerable<WorkingDay> wDays = modelData.Where( wData => wData.GetType() == typeof( WorkingDay ) )
                    .Cast<WorkingDay>()
                    .Where( x => x.ImportID == lastImportID )
                    .OrderBy( wDay => wDay.Date );

                // Where and OrderBy never return null, so this always runs; an import with no
                // matching rows passes an empty list and adds 0.
                if( wDays != null ) {
                    // Working days are saved in date order under this import's id.
                    importWDayCounter += ImportWorkingDays( wDays.ToList(), import.ImportID );
                }

                //Aktivitäten speichern
                IOrderedEnumerable<Activity> activities =
                    modelData.Where( wData => wData.GetType() == typeof( Activity ) )
                        .Cast<Activity>()
                        .Where( x => x.ImportID == lastImportID )
                        .OrderBy( act => act.Zeit );

                if( activities != null ) {
                    // Activities are saved in order of their Zeit value.
                    importActCounter += ImportActivities( activities.ToList(), import.ImportID );
                }

                //Fahrzeuge speichern
                IOrderedEnumerable<Vehicle> vehicles = modelData.Where( wData => wData.GetType() == typeof( Vehicle ) )
                    .Cast<Vehicle>()
                    .Where( x => x.ImportID == lastImportID )
                    .OrderBy( veh => veh.VuFirstUse );

                if( vehicles != null ) {
                    // Vehicles are saved in order of first use.
                    importVehCounter += ImportVehicles( vehicles.ToList(), import.ImportID );
                }
            }

            return importCounter;
        }

        /// <summary>
        /// Sums what each Save returns. The long id is cast to int, and without a checked context
        /// an id above 2,147,483,647 would be truncated.
        /// </summary>
        private int ImportWorkingDays( List<WorkingDay> modelData, long importID )
        {
            var counter = 0;
            foreach( WorkingDay day in modelData ) {
                counter += day.Save( (int) importID );
            }
            return counter;
        }

        /// <summary>
        /// Same pattern as ImportWorkingDays, for activities.
        /// </summary>
        private int ImportActivities( List<Activity> modelData, long importID )
        {
            var counter = 0;
            foreach( Activity day in modelData ) {
                counter += day.Save( (int) importID );
            }
            return counter;
        }

        /// <summary>
        /// Same pattern as ImportWorkingDays, for vehicles.
        /// </summary>
        private int ImportVehicles( List<Vehicle> modelData, long importID )
        {
            var counter = 0;
            foreach( Vehicle day in modelData ) {
                counter += day.Save( (int) importID );
            }
            return counter;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Holt sich die benötigten Daten aus der zu importierenden DB und wandelt sie in eine generische Liste um, 
        /// welche in die neue Datenbank gespeichert werden kann
        /// </summary>
        public List<BaseModelData> BuildDatabaseImportContent()
        {
            // Each table is handled by its TableName; tables with other names are skipped by the
            // switch.
            List<DataTable> tables = _oldDb.TablesWithContent;

            var modelData = new List<BaseModelData>();

            foreach( var table in tables ) {
                switch( table.TableName ) {
                    // Only the first row is read, so at most one User comes from each old
                    // database; the birthday is reformatted with Base.ShortDatePattern.
                    case "Inhaber":
                        modelData.Add(
                            User.CreateUser( table.Rows[0]["KartenNummer"].ToString(),
                                table.Rows[0]["Name"].ToString(), table.Rows[0]["Vorname"].ToString(),
                                Convert.ToDateTime( table.Rows[0]["Geburtstag"] ).ToString( Base.ShortDatePattern ),
                                table.Rows[0]["Sprache"].ToString() ) );

                        break;
                    case "Installation":
                        // One installation entry per row; the version code goes through ToString
                        // and then Int32 parsing.
                        foreach( DataRow row in table.Rows ) {
                            modelData.Add(
                                Program.Installation.CreateInstallation( Convert.ToDateTime( row["Inst_Datum"] ),
                                    row["Inst_Version"].ToString(),
                                    Convert.ToInt32( row["Inst_VersionCode"].ToString() ) ) );
                        }
                        break;
                    case "Einlesung":
                        foreach( DataRow row in table.Rows ) {
                            // The three timestamps are written as text in the form dd.MM.yyyy
                            // HH:mm:ss with the invariant culture, so the result does not depend
                            // on the machine's locale.
                            modelData.Add(
                                Import.CreateImport( Convert.ToInt64( row["IDEinlesung"].ToString() ),
                                    string.Format( CultureInfo.InvariantCulture, "{0:dd.MM.yyyy HH:mm:ss}", row["EinleseDZ"] ),
                                    string.Format( CultureInfo.InvariantCulture, "{0:dd.MM.yyyy HH:mm:ss}", row["StartDZ"] ),
                                    string.Format( CultureInfo.InvariantCulture, "{0:dd.MM.yyyy HH:mm:ss}", row["EndDZ"] ) ) );
                        }
                        break;
                    case "Arbeitstage":
                        foreach( DataRow row in table.Rows ) {
                            // Day counter and distance are parsed as Int16, so values above 32767
                            // throw an OverflowException and stop the whole build.
                            modelData.Add(
                                WorkingDay.CreateWorkingDay( Convert.ToInt64( row["IDEinlesung"].ToString() ),
                                    Convert.ToDateTime( row["Datum"] ), Convert.ToInt16( row["Tageszaehler"].ToString() ),
                                    Convert.ToInt16( row["Distanz"].ToString() ) ) );
                        }
                        break;
                    case "Taetigkeit":
                        foreach( DataRow row in table.Rows ) {
                            // Datum and Zeit both come from DZUTC_Card. The card status values are
                            // parsed as Int16 and then cast to byte, which in an unchecked context
                            // keeps only the low 8 bits for values above 255.
                            modelData.Add(
                                new Activity() {
                                    ImportID = Convert.ToInt64( row["IDEinlesung"].ToString() ),
                                    Datum = Convert.ToDateTime( row["DZUTC_Card"] ),
                                    Zeit = Convert.ToDateTime( row["DZUTC_Card"] ),
                                    TatArtOrginID = Convert.ToInt16( row["Taetigkeit_Card"].ToString() ),
                                    FStat = row["FuehrungsStatus_Card"].ToString(),
                                    Platz = row["Steckplatz_Card"].ToString(),
                                    KStat = (byte) Convert.ToInt16( row["Kartenstatus_Card"].ToString() ),
                                    CopyState = Convert.ToInt16( row["StateOfCopy"].ToString() ),
                                    DateUTC_Copy = Convert.ToDateTime( row["DZUTC_Copy"] ),
                                    DateLocal_Copy = Convert.ToDateTime( row["DZLokal_Copy"] ),
                                    TatArtID = Convert.ToInt16( row["Taetigkeit_Copy"].ToString() ),
                                    FStat_Copy = row["FuehrungsStatus_Copy"].ToString(),
                                    Platz_Copy = row["Steckplatz_Copy"].ToString(),
                                    KStat_Copy = (byte) Convert.ToInt16( row["Kartenstatus_Copy"].ToString() )
                                } );
                        }
                        break;
                    case "Fahrzeug":
                        foreach( DataRow row in table.Rows ) {
                            // One Vehicle per row, linked to its import through IDEinlesung; the
                            // odometer readings are read as Int64.
                            modelData.Add(
                                new Vehicle() {
                                    ImportID = Convert.ToInt64( row["IDEinlesung"].ToString() ),
                                    VuDataBlockCounter = Convert.ToInt16( row["BlockNummer"] ),
                                    VuOdometerBegin = Convert.ToInt64( row["KmBeginn"] ),
                                    VuOdometerEnd = Convert.ToInt64( row["KmEnde"] ),
                                    VuFirstUse = Convert.ToDateTime( row["DatumUTCBeginn"] ),
                                    VuLastUse = Convert.ToDateTime( row["DatumUTCEnde"] ),
                                    VuFirstUseLocal = Convert.ToDateTime( row["DatumLokalBeginn"] ),
                                    VuLastUseLocal = Convert.ToDateTime( row["DatumLokalEnde"] ),
                                    VuRegistrationNationCode = Convert.ToInt16( row["NationCode"] ),
                                    VuRegistrationNationShort = row["NationShort"].ToString(),
                                    VuCodePage = Convert.ToInt16( row["CodePage"].ToString() ),
                                    VuRegistrationNumber = row["Kennzeichen"].ToString()
                                } );
                        }
                        break;
                }
            }


            // The list mixes every model type in table order; the import methods pick out their
            // items by exact type.
            return modelData;
        }

        #endregion
    }
}
