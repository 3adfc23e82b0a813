/*
 * Enterprise-card reader on top of CardBase: ReadCard returns false when no card handle is set;
 * otherwise it resets the card, sends _SelectByID for EF_ICC and returns true.
 */
using NLog;

using Subsembly.SmartCard;


namespace WelleRex.Models.SmartCard
{
    public class EnterpriseCard : CardBase
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        public EnterpriseCard(CardHandle cardHandle) : base(cardHandle)
        {

        }

        public override bool ReadCard()
        {
            if (_cardHandle == null) {
                logger.Warn("Cardhandle is null");
                return false;
            }

            _cardHandle.Reset();

            // The select response is not inspected, so the result does not depend on it.
            CardResponseAPDU cmdResp = _SelectByID( (int)FileID.EF_ICC );
            return true;
        }

        internal enum FileID : int
        {
            EF_ICC = 0x0002,
            EF_IC = 0x0005,

            EF_APP_IDENTIFICATION = 0x0501,
            EF_CARD_CERTIFICATE = 0xC100,
            EF_CA_CERTIFICATE = 0xC108,
            EF_IDENTIFICATION = 0x0520,
            EF_COMPANY_ACTIVITY_DATA = 0x050D,
        }
    }
}
