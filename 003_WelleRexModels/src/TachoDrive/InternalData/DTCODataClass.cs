using System;
using System.Collections.Generic;

namespace WelleRex.Models.TachoDrive.InternalData
{
    /**
     * Base class for all our splitted DTCO-File classes.
     */
    public abstract class DTCODataClass : DataClass
    {
        /**
         * Moved from decodeHandler:
         * reset for every new file, calculate the data it is decoded from the raw data, decoding and checking the signatures.
         */
        private Security.SecurityCAPublicKey caPublicKey;

        // Moved from Driver-Card-Data: Public Key for EC
        private String ecPubKeyModulus;
        /// <summary>
        /// Only initialised to empty; InitECPublicKey always returns false and never fills these
        /// fields.
        /// </summary>
        private String ecPubKeyExponent;
        private Boolean ecPublicKeyAvailable;

        // parameters for hexdump
        private Int32 hexdumpwidth;
        private Byte[] hexdumpbyte;
        private Int32 hexdumpcount;

        private XMLInfo xmlInfo;

        protected List<DataClass> dispatcherQueue;

        private DebugLogger debugLogger;

        private List<Object> _data;


        public DTCODataClass()
        {
            ecPubKeyModulus = String.Empty;
            ecPubKeyExponent = String.Empty;
            ecPublicKeyAvailable = false;
            _data = new List<Object>();

            dispatcherQueue = new List<DataClass>();
            debugLogger = new DebugLogger();
        }

        // Moved from Driver-Card-Data: Public Key for EC
        public Boolean InitECPublicKey()
        {
            return false;
        }

        // Moved from Driver-Card-Data: Public Key for EC
        public String GetECPubKeyModulus()
        {
            return ecPubKeyModulus;
        }

        // Moved from Driver-Card-Data: Public Key for EC
        public String getECPubKeyExponent()
        {
            return ecPubKeyExponent;
        }

        // Moved from Driver-Card-Data: Public Key for EC
        public Boolean IsECPublicKeyAvailable()
        {
            return ecPublicKeyAvailable;
        }

        /**
        * Print out all tags with the length.
        */
        public void PrintT()
        {
            foreach (Object o in _data)
            {
                // Each item is expected to be Object[] holding the tag bytes at index 0 and the
                // value bytes at index 1; any other shape throws an InvalidCastException.
                Object[] arr = (Object[])o;

                debugLogger.Print(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "tag: ");
                for (var i = 0; i < ((Byte[])arr[0]).Length; i++)
                {
                    debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " %02x", ((Byte[])arr[0])[i] & 0xFF);
                }

                debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED);
            }
        }

        /**
         * Print out all tags with the length.
         */
        public void PrintTL()
        {
            foreach (Object o in _data)
            {
                Object[] arr = (Object[])o;

                debugLogger.Print(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "tag: ");
                for (var i = 0; i < ((Byte[])arr[0]).Length; i++)
                {
                    debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " %02x", ((Byte[])arr[0])[i] & 0xFF);
                }

                debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "\t - length: " + ((Byte[])arr[1]).Length);
            }
        }

        /**
         * Print out all tags with the value. Default width of line is 16
         */
        public void PrintTV()
        {
            PrintTV(16);
        }

        /**
         * Print out all tags with the value.
         *
         * @param bytesperline How many bytes will be printed in a line
         */
        public void PrintTV(Int32 bytesperline)
        {
            hexdumpwidth = bytesperline;
            // The buffer is sized to the line width, so bytesperline must be at least 1 or Hexdump
            // writes past it.
            hexdumpbyte = new Byte[hexdumpwidth];
            hexdumpcount = 0;

            foreach (Object o in _data)
            {
                Object[] arr = (Object[])o;
                debugLogger.Print(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "tag: ");
                for (var i = 0; i < ((Byte[])arr[0]).Length; i++)
                {
                    debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " %02x", ((Byte[])arr[0])[i] & 0xFF);
                }

                debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "\t - length: " + ((Byte[])arr[1]).Length);
                debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "value:");

                for (var i = 0; i < ((Byte[])arr[1]).Length; i++)
                {
                    Hexdump((Byte)(((Byte[])arr[1])[i] & 0xFF));
                }

                // Flushes a partly filled line so that the next tag's value starts on a fresh
                // line.
                Hexdump_flush();

                debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED);
            }
        }

        /**
         * added for Print Hexdump to remember values
         * @param b Byte to print
         */
        private void Hexdump(Byte b)
        {
            hexdumpbyte[hexdumpcount] = b;
            hexdumpcount++;
            if (hexdumpcount == hexdumpwidth)
            {
                Hexdump_flush();
            }
        }

        /**
         * added for Print Hexdump to flush unprinted values
         */
        private void Hexdump_flush()
        {
            if (hexdumpcount > 0)
            {
                for (var i = 0; i < hexdumpcount; i++)
                {
                    debugLogger.Printf(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, " %02x", hexdumpbyte[i]);
                }

                debugLogger.Print(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "  ");

                // Pads a short last line by three spaces per missing byte, so the ASCII column
                // lines up with full lines.
                for (var i = 0; i < (hexdumpwidth - hexdumpcount); i++)
                {
                    debugLogger.Print(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, "   ");
                }

                for (var i = 0; i < hexdumpcount; i++)
                {
                    // Only printable ASCII, 32 to 126, is shown as a character; all other bytes
                    // print as '.'.
                    if (hexdumpbyte[i] >= 32 && hexdumpbyte[i] < 127)
                    {
                        debugLogger.Print(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, (Char)hexdumpbyte[i]);
                    }
                    else
                    {
                        debugLogger.Print(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED, ".");
                    }
                }

                hexdumpcount = 0;
                debugLogger.PrintLn(DebugLogger.DEBUG_LOGLEVEL_INFO_EXTENDED);
            }
        }

        /**
         * Returns the XML-Info class-object containing information about source-file and if data has been validated with EURPK
         */
        public XMLInfo GetXMLInfo()
        {
            return xmlInfo;
        }

        public void SetXMLInfo(XMLInfo xmlInfo)
        {
            this.xmlInfo = xmlInfo;
        }
    }
}
