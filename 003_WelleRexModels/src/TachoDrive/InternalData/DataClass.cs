using System;
using System.Data.OleDb;

namespace WelleRex.Models.TachoDrive.InternalData
{
    /**
    * Abstract class for all our data classes.
    */
    public abstract class DataClass : BaseModelData
    {
        /**
        * Gets just the given part from a given array of bytes.
        *
        * @param value
        * @param from
        * @param length
        * @return
        */
        protected static Byte[] ArrayCopy(Byte[] value, Int32 from, Int32 length)
        {
            Byte[] result = new Byte[length];
            // Throws when from plus length goes past the end of value.
            Array.Copy(value, from, result, 0, length);
            return result;
        }

        /**
        * Converts an unsigned 1 byte int into an signed int
        *
        * @param b
        * @return
        */
        protected static Int16 ConvertIntoUnsigned1ByteInt(Byte b)
        {
            Int16 result;
            // Masking keeps the value unsigned, 0 to 255; for example 0xFF gives 255.
            result = (Int16)(b & 0xFF);
            return result;
        }

        protected static Int16 ConvertIntoUnsigned1ByteInt(Byte[] b)
        {
            return ConvertIntoUnsigned1ByteInt(b[0]);
        }

        /**
         * Converts an unsigned 2 byte int into an signed int
         *
         * @param b
         * @return
         */
        protected static Int32 ConvertIntoUnsigned2ByteInt(Byte[] b)
        {
            Int32 result = 0;
            // Big-endian: bytes 0x01 0x2C give 0x012C = 300.
            result += (b[0] & 0xFF) << 8;
            result += (b[1] & 0xFF);
            return result;
        }

        /**
         * Converts an unsigned 3 byte int into an signed int
         *
         * @param b
         * @return
         */
        protected static Int32 ConvertIntoUnsigned3ByteInt(Byte[] b)
        {
            Int32 result = 0;
            // Big-endian, 0 to 16777215; bytes 0x01 0x00 0x00 give 65536.
            result += (b[0] & 0xFF) << 16;
            result += (b[1] & 0xFF) << 8;
            result += (b[2] & 0xFF);
            return result;
        }

        /**
         * Converts an unsigned 4 byte int into an signed int
         *
         * @param b
         * @return
         */
        protected static Int64 ConvertIntoUnsigned4ByteInt(Byte[] b)
        {
            Int64 result = 0;
            // Built in Int64 so that a top byte of 0x80 or more stays positive; 0xFF 0xFF 0xFF
            // 0xFF gives 4294967295.
            Int64 part1 = ((b[0]) & 0xFFL) << 24;
            Int64 part2 = ((b[1]) & 0xFFL) << 16;
            Int64 part3 = ((b[2]) & 0xFFL) << 8;
            Int32 part4 = ((b[3]) & 0xFF);
            Int64 part5 = part4;

            result = part1 + part2 + part3 + part5;
            return result;
        }

        protected static String ConvertBCDStringIntoString(Byte[] b)
        {
            String result = String.Empty;

            for (var i = 0; i < b.Length; i++)
            {
                // Each byte yields two chars, high nibble first; nibbles above 9 become '_'
                // (0x5F). Example: 0x1A gives "1_".
                Int32 zw = b[i] & 0xF0;
                zw >>= 4;
                zw += 0x30;
                if (zw > 0x39)
                {
                    zw = 0x5F;
                }

                Int32 zw2 = b[i] & 0x0F;
                zw2 += 0x30;
                if (zw2 > 0x39)
                {
                    zw2 = 0x5F;
                }

                result += ((char)zw).ToString() + ((char)zw2).ToString();
            }

            return result;
        }

        protected static Boolean IsValidXMLString(String xmlString)
        {
            for (var i = 0; i < xmlString.Length; i++)
            {
                // Any control character, tab and newline included, makes the string invalid; an
                // empty string is valid.
                if (Convert.ToChar(xmlString.Substring(i, 1)) < 0x20)
                {
                    return false;
                }
            }

            return true;
        }

        /**
        * Query database and returns the max value of the table.
        *
        * @param oleDbCmd
        * @param idMax
        * @param idField
        * @param table
        */
        protected static Boolean GetMaxID(OleDbCommand oleDbCmd, out Int32 idMax, String idField, String table)
        {
            Boolean success = true;
            // Field and table names are concatenated into the SQL text as given.
            String sql = "SELECT MAX (" + idField + ") FROM " + table;
            try
            {
                oleDbCmd.CommandText = sql;
                using (OleDbDataReader entry = oleDbCmd.ExecuteReader())
                {
                    if (entry.Read())
                    {
                        // MAX over an empty table returns a single DBNull row, which is taken as 0.
                        idMax = entry.IsDBNull(0) ? 0 : Convert.ToInt32(entry.GetValue(0));
                        success = true;
                    }
                    else
                    {
                        success = false;
                        idMax = -1;
                        throw new Exception("Die Abfrage ist nicht erfolgreich");
                    }
                }
            }
            catch (Exception exception)
            {
                success = false;
                idMax = -1;
                // Every failure, including the no-row case above, is rethrown wrapped with the SQL
                // text; false is never actually returned.
                throw new Exception("DataClass.GetMaxID", new Exception(exception.Message + ": " + sql));
            }

            return success;
        }

        /**
        * Query database and returns true, if the query has found a result.
        * <br />Adjust the command text before you call this method!
        *
        * @param oleDbCmd
        * @return
        */
        protected static Boolean IsEntryExist(OleDbCommand oleDbCmd)
        {
            String fieldValue;
            return DataClass.IsEntryExist(oleDbCmd, null, out fieldValue);
        }

        /**
        * Query database and returns true, if the query has found a result.
        * <br />Adjust the command text before you call this method!
        *
        * @param oleDbCmd
        * @return
        */
        protected static Boolean IsEntryExist(OleDbCommand oleDbCmd, String column, out String fieldValue)
        {
            if (oleDbCmd is null)
            {
                throw new ArgumentNullException("Param 'oleDbCmd' is null");
            }

            if (oleDbCmd.Connection is null)
            {
                throw new ArgumentNullException("Param 'oleDbCmd.Connection' is null");
            }

            if (string.IsNullOrEmpty(oleDbCmd.CommandText))
            {
                throw new ArgumentNullException("Param 'oleDbCmd.CommandText' is null");
            }

            var success = false;
            fieldValue = string.Empty;

            try
            {
                using (OleDbDataReader entry = oleDbCmd.ExecuteReader())
                {
                    if (entry.Read())
                    {
                        // Read succeeded, so HasRows is true; only the first row is read.
                        success = entry.HasRows;

                        if (!string.IsNullOrEmpty(column)
                            && entry[column] != null)
                        {
                            // An unknown column name throws from the indexer and is rethrown below
                            // with the command text.
                            fieldValue = entry[column].ToString();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                success = false;
                throw new Exception("DataClass.IsEntryExist", new Exception(exception.Message + ": " + oleDbCmd.CommandText));
            }

            return success;
        }
    }
}
