#region Using

using System;
using System.Linq;
using System.IO;
using NLog;
using WelleRex.Properties;
using Subsembly.SmartCard;
using WelleRex.Models.SQL;

#endregion


namespace WelleRex.Models.SmartCard
{    
    /// <summary>
    /// Baseclass for all card reader based on TachiFox lib.
    /// </summary>    
    public abstract class CardBase
    {
        #region Enum
        /// <summary>
        /// Driver is 0; the others follow as 1 to 3.
        /// </summary>
        public enum CardType
        {
            Driver = 0,
            Control,
            Workshop,
            Company
        }
        
        #endregion

        #region Member

        private static Logger logger = LogManager.GetCurrentClassLogger();
        

        protected CardHandle _cardHandle;

        #endregion

        #region Properties

        public CardType Type { get; set; }
        #endregion

        #region Constructor
        
        /// <summary>
        /// Constructor
        /// </summary>
        protected CardBase(CardHandle cardHandle)
        {
            _cardHandle = cardHandle;
        }

        #endregion


        #region Method

        /// <summary>
        /// Sends a command to card.
        /// </summary>
        /// <returns>Value form card command.</returns>
        protected Subsembly.SmartCard.CardResponseAPDU _SendCardCommand(Subsembly.SmartCard.CardCommandAPDU aCommandAPDU)
        {
            // A response is returned even when sending fails; the exception is only logged.
            Subsembly.SmartCard.CardResponseAPDU _rspCardLocal = new Subsembly.SmartCard.CardResponseAPDU(0);
            try
            {
                _rspCardLocal = _cardHandle.SendCommand(aCommandAPDU);
                Subsembly.SmartCard.CardCommandAPDU cmdGetResponse;
                byte lowbit = _rspCardLocal.SW1;
                // SW1 is the first status byte and SW2 the second, despite the variable names.
                byte hibit = _rspCardLocal.SW2;
                // Checks what ever it is error massege in case of "9F" for remaining bytes or "67 XX" is more or less
                if ((lowbit == 0x9F) && (_rspCardLocal.Lr == 0))
                {
                    // Ask for an OK status with remaining bytes in
                    cmdGetResponse = new CardCommandAPDU(0xA0, 0xC0, 0x00, 0x00, (int)_rspCardLocal.SW2);
                    // GET RESPONSE with class byte A0 fetches the SW2 bytes the card holds back.
                    _rspCardLocal = _cardHandle.SendCommand(cmdGetResponse);
                }
                else if ((lowbit == 0x67) && (hibit != 0))
                {
                    // Return more or less bytes => try again with correct length 
                    aCommandAPDU.Le = (int)_rspCardLocal.SW2;
                    // On status 67 XX the same command is sent once more with Le set to the length
                    // the card reported in SW2.
                    _rspCardLocal = _cardHandle.SendCommand(aCommandAPDU);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            return _rspCardLocal;
        }

        /// <summary>
        /// Selects a specific file on Smart Card by id.
        /// </summary>
        /// <param name="fileid">File id.</param>
        protected Subsembly.SmartCard.CardResponseAPDU _SelectByID(int fileid)
        {
            int Fileid = fileid;
            Byte[] Data = new Byte[2];
            // The file id is sent big-endian; for 0x0501 this gives 05 then 01.
            Data[0] = (byte)(((int)Fileid >> 8) & 0xFF);
            Data[1] = (byte)((int)Fileid & 0xFF);

            // P1 02 selects an elementary file by id under the current directory; P2 0C asks for
            // no data in the response.
            CardCommandAPDU CmdSelectbyID = new CardCommandAPDU(0x00, 0xA4, 0x02, 0x0C, Data);
            return _SendCardCommand(CmdSelectbyID);
        }

        /// <summary>
        /// Read values from channel.
        /// </summary>
        /// <param name="offset">Start position.</param>
        /// <param name="length">Amount of bytes to read.</param>
        /// <returns>Transmitted byte array.</returns>
        protected byte[] _ReadBinary(int offset, int length)
        {
            // The offset is split into P1 high byte and P2 low byte, so it must fit in 16 bits;
            // 0x0123 gives P1 01 and P2 23.
            CardCommandAPDU CmdReadBinary = new CardCommandAPDU(0x00, 0xB0, (byte)((int)offset >> 8 & 0xFF), (byte)((int)offset & 0xFF), length);
            return _SendCardCommand(CmdReadBinary).GetData();            
        }
        #endregion

        #region Abstracts

        /// <summary>
        /// Reads data from card.
        /// </summary>
        public abstract bool ReadCard();

        #endregion
    }
}
