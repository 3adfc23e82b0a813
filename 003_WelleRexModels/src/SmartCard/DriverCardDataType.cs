/*
 * Holds a driver card's holder details, daily activities and used vehicles as one
 * JSON-serializable object, filled by the static ConvertFrom from a parsed DriverData tree.
 * ConvertFrom builds the activity part first. It then builds the holder User from the first
 * identification entry, decoding the BCD birth date through Bcd2Year, and builds the vehicle list
 * last. Activity conversion logs and rethrows its errors, while vehicle conversion logs them and
 * returns what it had collected so far. Clone gives a copy with its own cloned activity object,
 * and Dispose only suppresses finalization.
 */
using System;

using Newtonsoft.Json;

using WelleRex.Models.TachoDrive.InternalData.DataTypes;

using TachiFox_Library.Models.TachoDrive.RemoteCard;

#pragma warning disable 1591

namespace WelleRex.Models.SmartCard
{
    /// <summary>
    /// Daten des Fahrers
    /// </summary>
    [JsonObject( MemberSerialization.OptIn )]
    public class DriverCardDataType : ICloneable, IDisposable
    {
        /// <summary>
        /// Assigns cardReadingDate, driverInfo and vehiclesUsed directly but calls Clone on
        /// driverActivity, so the copy gets a separate activity object; a null driverActivity makes
        /// this throw a NullReferenceException.
        /// </summary>
        public object Clone( )
        {
            DriverCardDataType card = new DriverCardDataType( );
            card.cardReadingDate = this.cardReadingDate;
            card.driverActivity = (DriverActivityType) this.driverActivity.Clone( );
            card.driverInfo = this.driverInfo;
            card.vehiclesUsed = this.vehiclesUsed;
            return card;
        }

        /// <summary>
        /// With MemberSerialization.OptIn on the class, only the four fields carrying JsonProperty
        /// are serialized, each under the German key given in its attribute.
        /// </summary>
        [JsonProperty( "Fahrerkartendaten", ItemTypeNameHandling = TypeNameHandling.Objects )]
        public User driverInfo;

        [JsonProperty( "Daten des Lesezeitpunkts" )]
        public DateTime cardReadingDate;

        [JsonProperty( "Tages-Aktivitäten", ItemTypeNameHandling = TypeNameHandling.Objects )]
        public DriverActivityType driverActivity;

        [JsonProperty( "Verwendete Fahrzeuge", ItemTypeNameHandling = TypeNameHandling.Objects )]
        public VehiclesUsed vehiclesUsed;

        /// <summary>
        /// Every path into driverData.Identification assumes index 0 exists. A missing or empty
        /// array throws out of this method, as does a day record that cannot be converted. The
        /// vehicle conversion catches its own exceptions instead.
        /// </summary>
        public static DriverCardDataType ConvertFrom( DriverData driverData )
        {
            DriverCardDataType dtCard = new DriverCardDataType( );
            // The reading time is the moment of conversion on the local clock, not a value taken
            // from driverData.
            dtCard.cardReadingDate = DateTime.Now;
            dtCard.disposed = false;
            // Activities are converted before anything else, so a failure there leaves the method
            // before driverInfo and vehiclesUsed are built.
            dtCard.driverActivity = convertToDriverActivityType( driverData );



            User user = new User( );

            user.BeginDate = Convert.ToDateTime( driverData.Identification[0].CardIdentification[0].CardIssueDate[0].DateTime );
            user.EndDate = Convert.ToDateTime( driverData.Identification[0].CardIdentification[0].CardExpiryDate[0].DateTime );

            user.CardValidityBegin = Convert.ToDateTime( driverData.Identification[0].CardIdentification[0].CardValidityBegin[0].DateTime );
            // EndDate and CardExpiryDate both come from CardExpiryDate, so they always hold the
            // same value.
            user.CardExpiryDate = Convert.ToDateTime( driverData.Identification[0].CardIdentification[0].CardExpiryDate[0].DateTime );

            // The card number is the driver identification followed directly by the replacement
            // index and then the renewal index, with no separator; parts "A", "0" and "1" give
            // "A01".
            user.CardNumber = Convert.ToString( driverData.Identification[0].CardIdentification[0].CardNumber[0].DriverIdentification );
            user.CardNumber +=
                Convert.ToString( driverData.Identification[0].CardIdentification[0].CardNumber[0].CardReplacementIndex );

            user.CardNumber +=
                Convert.ToString( driverData.Identification[0].CardIdentification[0].CardNumber[0].CardRenewalIndex );

            user.CardIssuingAuthorityName = Convert.ToString( driverData.Identification[0].CardIdentification[0].CardIssuingAuthorityName );
            // The member state value is narrowed to a byte before NationNumeric turns it into a
            // name; Convert.ToByte throws for numbers outside 0 to 255.
            NationNumeric nationNumeric = new NationNumeric( Convert.ToByte( driverData.Identification[0].CardIdentification[0].CardIssuingMemberState ) );

            user.CardIssuingMemberStateName = nationNumeric.toString( );


            user.HolidaySchemeID = 1; // derzeit hier nicht vorhanden mal halb-fest verdrahten
            string cal;
            // The four BCD bytes go in day, month, year1, year2 order, which is the ddMMyyyy
            // layout Bcd2Year parses; an invalid date leaves DateOfBirth as an empty string.
            cal = Bcd2Year( Convert.ToByte( driverData.Identification[0].DriverCardHolderIdentification[0].CardHolderBirthDate[0].day[0].Value ),
                Convert.ToByte( driverData.Identification[0].DriverCardHolderIdentification[0].CardHolderBirthDate[0].month[0].Value ),
                Convert.ToByte( driverData.Identification[0].DriverCardHolderIdentification[0].CardHolderBirthDate[0].year1[0].Value ),
                Convert.ToByte( driverData.Identification[0].DriverCardHolderIdentification[0].CardHolderBirthDate[0].year2[0].Value ) );
            user.DateOfBirth = Convert.ToString( cal );

            user.FirstName = Convert.ToString( driverData.Identification[0].DriverCardHolderIdentification[0].CardHolderFirstNames );
            user.LastName = Convert.ToString( driverData.Identification[0].DriverCardHolderIdentification[0].CardHolderSurname );
            user.Language = Convert.ToString( driverData.Identification[0].DriverCardHolderIdentification[0].CardHolderPreferredLanguage[0].Value );

            dtCard.driverInfo = user;

            // vehiclesUsed is filled even when a vehicle record fails to convert, because
            // convertToVehicleUsed returns its collection after logging the error.
            VehiclesUsed vehicleInfo = convertToVehicleUsed( driverData );
            dtCard.vehiclesUsed = vehicleInfo;


            return dtCard;
        }
        /// <summary>
        /// Decodes each byte as two BCD digits, low nibble as units and high nibble as tens, so
        /// 0x25 gives 5 + 2 * 10 = 25 and appends "25". The joined digits are parsed as ddMMyyyy in
        /// the invariant culture and rewritten as dd.MM.yyyy. Digits that do not form a valid date,
        /// such as a day byte of 0x32 giving "32", leave the result empty.
        /// </summary>
        private static string Bcd2Year( params byte[] dts )
        {
            DateTime dtDatum;
            dtDatum = new DateTime( );
            string calendar = string.Empty;
            try
            {
                string temp = "";
                foreach ( byte bBCD in dts )
                {
                    byte und = (byte) ( bBCD & 0x0F );
                    byte oder = (byte) ( ( bBCD & 0xF0 ) >> 4 );
                    temp += ( und + oder * 10 ).ToString( "00" );
                }

                if ( DateTime.TryParseExact( temp.ToString( ), "ddMMyyyy",
                    System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None,
                    out dtDatum ) )
                {
                    calendar = dtDatum.ToString( "dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture );
                }
            }
            catch ( Exception ex )
            {
                // Exceptions go only to the debug output, so callers see the empty string instead
                // of an error.
                System.Diagnostics.Debug.Print( ex.ToString( ) );
            }

            return calendar;
        }

        /// <summary>
        /// Copies the newest-record pointer and then one Vehicle per CardVehiclesUsed entry,
        /// turning the registration nation code into a short name through the nationShortTbl of a
        /// DriverCard instance. Any exception ends the loop, for example a missing sub-array or a
        /// nation code outside the table; it is written to debug output and the vehicles added so
        /// far are returned.
        /// </summary>
        private static VehiclesUsed convertToVehicleUsed( DriverData driverData )
        {
            VehiclesUsed vehicleMultiple = new VehiclesUsed( );

            DriverCard card = new DriverCard( "", false );
            try
            {
                vehicleMultiple.pointerNewestRecord = Convert.ToInt32( driverData.VehiclesUsed[0].VehiclesUsedNewestRecord[0].Value );

                for ( int i = 0; i < driverData.VehiclesUsed[0].CardVehiclesUsed.Length; i++ )
                {
                    Vehicle vehicle = new Vehicle( );
                    vehicle.VuFirstUse = Convert.ToDateTime( driverData.VehiclesUsed[0].CardVehiclesUsed[i].VehicleFirstUse[0].DateTime );
                    vehicle.VuLastUse = Convert.ToDateTime( driverData.VehiclesUsed[0].CardVehiclesUsed[i].VehicleLastUse[0].DateTime );

                    vehicle.VuOdometerBegin = Convert.ToInt32( driverData.VehiclesUsed[0].CardVehiclesUsed[i].VehicleOdometerBegin );
                    vehicle.VuOdometerEnd = Convert.ToInt32( driverData.VehiclesUsed[0].CardVehiclesUsed[i].VehicleOdometerEnd );

                    vehicle.VuRegistrationNationCode = Convert.ToInt32( driverData.VehiclesUsed[0].CardVehiclesUsed[i].VehicleRegistration[0].VehicleRegistrationNation );
                    vehicle.VuRegistrationNumber = Convert.ToString( driverData.VehiclesUsed[0].CardVehiclesUsed[i].VehicleRegistration[0].VehicleRegistrationNumber );

                    vehicle.VuDataBlockCounter = Convert.ToInt32( driverData.VehiclesUsed[0].CardVehiclesUsed[i].VuDataBlockCounter[0].Value );

                    // The nation code is used directly as an index into nationShortTbl, so a code
                    // past the table's end throws and stops the list at this vehicle.
                    vehicle.VuRegistrationNationShort = Convert.ToString( card.nationShortTbl[vehicle.VuRegistrationNationCode] );

                    vehicleMultiple.vehicleCollection.Add( vehicle );
                }
            }
            catch ( Exception exc )
            {
                System.Diagnostics.Debug.Print( exc.ToString( ) );
            }
            finally
            {

            }
            return vehicleMultiple;
        }

        /// <summary>
        /// Builds one DailyRecordType per ActivityDailyData entry and one EventType per activity
        /// change, then derives the first and last event times and the record counters. Days are
        /// stored from dailyRecord index 1 and events from events index 1, with index 0 holding
        /// null and a blank EventType respectively. When ActivityDailyData is null, only
        /// dailyRecord[0] is cleared before the object is returned; any exception is logged and
        /// rethrown.
        /// </summary>
        private static DriverActivityType convertToDriverActivityType( DriverData driverData )
        {

            DriverActivityType driverActivity = new DriverActivityType( );
            try
            {
                DateTime d;
                d = new DateTime( );

                string e;
                string _strTimeLastEvent = string.Empty;

                int actualDailyRecordLength = 0;

                driverActivity.dailyRecord[0] = null;

                DriverDataDriverActivityDataDriverCardActivityActivityDailyData[] activityDailyData = driverData.DriverActivityData[0].ActivityDailyData;

                if ( activityDailyData != null )
                {

                    for ( int i = 0; i < driverData.DriverActivityData[0].ActivityDailyData.Length; i++ )
                    {

                        DailyRecordType dailyRecord = new DailyRecordType( );

                        // currentRecordLength and usedChangeInfo both hold the number of change
                        // entries for this day.
                        dailyRecord.currentRecordLength = driverData.DriverActivityData[0].ActivityDailyData[i].ActivityChangeInfo.Length;

                        DateTime ac;
                        // DateTime.Parse uses the current culture, so the date string format must
                        // match it. A parse failure is passed on to the caller.
                        d = DateTime.Parse( driverData.DriverActivityData[0].ActivityDailyData[i].DateTime );
                        dailyRecord.recordDate = d;
                        dailyRecord.dailyPresenceCounter = Convert.ToInt32( driverData.DriverActivityData[0].ActivityDailyData[i].DailyPresenceCounter );
                        dailyRecord.usedChangeInfo = driverData.DriverActivityData[0].ActivityDailyData[i].ActivityChangeInfo.Length;

                        int cd = 0;
                        // cd starts at zero for each day, so dailyDistance is just that day's
                        // Distance.
                        cd += Convert.ToInt32( driverData.DriverActivityData[0].ActivityDailyData[i].Distance );

                        EventType eventType = new EventType( );
                        dailyRecord.events[0] = eventType;
                        for ( int j = 0; j < driverData.DriverActivityData[0].ActivityDailyData[i].ActivityChangeInfo.Length; j++ )
                        {

                            EventType eventTypeActivityChangeInfo = new EventType( );
                            eventTypeActivityChangeInfo.fahrerStatus = Convert.ToByte( driverData.DriverActivityData[0].ActivityDailyData[i].ActivityChangeInfo[j].Status );

                            // An inserted card maps to kartenStatus 0 and a card that is not
                            // inserted to 1, the reverse of the boolean's numeric value.
                            if ( Convert.ToBoolean( driverData.DriverActivityData[0].ActivityDailyData[i].ActivityChangeInfo[j].Inserted ) )
                            {
                                eventTypeActivityChangeInfo.kartenStatus = 0;
                            }
                            else
                            {
                                eventTypeActivityChangeInfo.kartenStatus = 1;
                            }

                            eventTypeActivityChangeInfo.steckplatz = Convert.ToByte( driverData.DriverActivityData[0].ActivityDailyData[i].ActivityChangeInfo[j].Slot );

                            string taetigkeit = driverData.DriverActivityData[0].ActivityDailyData[i].ActivityChangeInfo[j].Activity;
                            // Enum.Parse throws for a name that is not in ActivityStatus. The
                            // outer catch passes the exception on to the caller.
                            eventTypeActivityChangeInfo.taetigkeit = Convert.ToByte( Enum.Parse( typeof( Base.ActivityStatus ), taetigkeit ) );

                            ac = DateTime.Parse( driverData.DriverActivityData[0].ActivityDailyData[i].ActivityChangeInfo[j].Time );
                            // Seconds are dropped, so 08:15:42 is stored as "08:15";
                            // _strTimeLastEvent keeps the latest time across all days and feeds
                            // dtLastEvent below.
                            _strTimeLastEvent = ac.ToString( "HH:mm" );
                            eventTypeActivityChangeInfo.zeit = _strTimeLastEvent;

#pragma warning disable 1584
                            dailyRecord.events[j + 1] = eventTypeActivityChangeInfo;
                        }

                        dailyRecord.dailyDistance = cd;

                        actualDailyRecordLength = driverData.DriverActivityData[0].ActivityDailyData[i].ActivityChangeInfo.Length;


                        // Day i lands at dailyRecord[i + 1], so with three days indices 1 to 3 are
                        // filled.
                        driverActivity.dailyRecord[i + 1] = dailyRecord;

                    }

                    //Erstes Datum
                    e = Convert.ToString( driverData.DriverActivityData[0].ActivityDailyData[0].DateTime );
                    // dtFirstEvent comes from the first array entry, not the earliest date, so it
                    // relies on the array order.
                    driverActivity.dtFirstEvent = Convert.ToDateTime( e );

                    //Letztes Datum
                    string ContactType = d.ToString( "dd.MM.yyyy" ) + " " + Convert.ToString( _strTimeLastEvent );
                    // dtLastEvent joins the date of the last day parsed with the last change time
                    // seen. If that day has no change entries, the time still comes from an
                    // earlier day. The joined string is parsed with the current culture, which
                    // must accept the dd.MM.yyyy HH:mm form.
                    driverActivity.dtLastEvent = Convert.ToDateTime( ContactType );

                    //Ein Wert für anzeige zum Gesamt pointerNewestDayRecord Wert gelesen von Karte
                    driverActivity.pointerNewestDayRecord = driverData.DriverActivityData[0].ActivityDailyData[0].ActivityChangeInfo.Length;

#pragma warning restore 1584
                    // pointerNewestDayRecord above takes the first day's change count and
                    // pointerOldestDayRecord the last day's, both counts of entries rather than
                    // positions; usedDailyRecords is the number of days.
                    driverActivity.pointerOldestDayRecord = actualDailyRecordLength;
                    driverActivity.usedDailyRecords = driverData.DriverActivityData[0].ActivityDailyData.Length;

                }
            }
            catch ( Exception exc )
            {
                System.Diagnostics.Debug.Print( Convert.ToString( exc ) );
                // The bare throw passes the original exception and its stack trace on to
                // ConvertFrom's caller.
                throw;
            }

            return driverActivity;
        }

        #region IDisposable Members

        // Flag to detect redundant calls
        private bool disposed = false;
        private System.ComponentModel.Component component = new System.ComponentModel.Component( );
        // Public implementation of Dispose pattern callable by consumers
        public void Dispose( )
        {
            // Only suppresses finalization so the empty finalizer below is skipped; the disposed
            // flag and component field are left as they are.
            GC.SuppressFinalize( this );
        }

        ~DriverCardDataType( )
        {
        }
        #endregion IDisposable Members

    }

}


#pragma warning restore 1591
