/*
 * Wraps the detailed speed block of a vehicle unit download. The byte constructor hands the whole
 * array to VuDetailedSpeedData and derives a size from its first two bytes, and SaveToDB passes
 * the VIN and user ids on to that object's save method.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Data.OleDb;
using WelleRex.Models.TachoDrive.InternalData.DataTypes;

namespace WelleRex.Models.TachoDrive.InternalData.VehicleUnit
{
    public class PRDT_Detailed_Speed : DataClass
    {
        private int          _size;
        private DataTypes.VuDetailedSpeedData   _vuDetailedSpeedData;
        
        //Konstruktoren
        public PRDT_Detailed_Speed()
        {
        }

        public PRDT_Detailed_Speed(byte[] value)
        {
            // The first two bytes are read as an unsigned number and multiplied by 64, so 3 gives
            // a size of 192; the array handed on below is not trimmed to that length.
            int size = ConvertIntoUnsigned2ByteInt(ArrayCopy(value, 0, 2)) * 64;
            _vuDetailedSpeedData = new DataTypes.VuDetailedSpeedData(value);
            _size = size;
        }

        public bool SaveToDB(int id_VIN, int id_User)
        {
            bool value = false;
            try
            {
                _vuDetailedSpeedData.SpeedSaveToVuDetailedSpeedData(id_VIN, id_User);
                // Reached only when the save call returns without throwing, so false is never
                // actually returned.
                value = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return value;
        }

        //Eigenschaften
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public DataTypes.VuDetailedSpeedData vuDetailedSpeedData
        {
            get { return _vuDetailedSpeedData; }
            set { _vuDetailedSpeedData = value; }
        }
    }
}
