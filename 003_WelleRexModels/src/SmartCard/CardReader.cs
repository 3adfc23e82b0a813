/*
 * Checks whether a usable card reader is present by querying a DriverCard with a key taken from
 * the stored installation id. It also turns reader response codes into user messages from the
 * resources. IsCardReaderAvailable reruns the full check, including loading the activation data,
 * on every read. The latest response is stored in CardReaderResponse.
 */
using System;

namespace WelleRex.Models.SmartCard
{
    public class CardReader
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger(); 

        /// <summary>
        /// Updated only when the installation id has the expected length and GetData is actually
        /// called; otherwise it keeps its previous value.
        /// </summary>
        public CardRespType CardReaderResponse { get; set; }

        public bool IsCardReaderAvailable
        {
            get
            {
                // Any response other than validCardReaderFound, including undefined from a skipped
                // check, gives false; exceptions from the check propagate out of this getter.
                if (ValidateCardReader() != CardRespType.validCardReaderFound) return false;
                return true;
            }
        }

        private CardRespType ValidateCardReader()
        {
            DriverCard driverCard = new DriverCard("", false);
            CardRespType cardResponse = CardRespType.undefined;
            string card1 = string.Empty;
            string card2 = string.Empty;
            string card3 = string.Empty;
            string card4 = string.Empty;

            try
            {
                Activation activation = Activation.Load();

                // Hyphens are removed before the length test; e.g. an id "ABCDE-12345-XY" becomes
                // "ABCDE12345XY", which has 12 characters, and its substring "12345" is passed on
                // as 12345.
                string installationId = activation.Installation.Replace("-", string.Empty);

                //Schlüssel zu den Kartslots
                if (!string.IsNullOrEmpty(installationId) && installationId.Length == 12)
                {
                    // Characters 5 to 9 of the id are passed to GetData as an int. If they are
                    // not numeric, Convert throws, and the exception is logged and rethrown.
                    installationId = installationId.Substring(5, 5) ;
                    cardResponse = driverCard.GetData(ref card1, CardAccessType.getCardReader, ref card2, ref card3, ref card4, Convert.ToInt32(installationId));
                    CardReaderResponse = cardResponse;
                }

            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw;
            }
            // Stays undefined when the id was empty or not 12 characters long, because GetData was
            // never called.
            return cardResponse;
        }

        /// <summary>
        /// Maps a response to its resource message; readingTimeout and every unlisted value are
        /// only traced and give an empty string.
        /// </summary>
        public static string GetResponseMessage(CardRespType response)
        {
            string responseMessage = string.Empty;
            switch (response)
            {
                case CardRespType.validCardReaderFound:
                    responseMessage = WelleRex.Properties.Resources.MsgCardReaderFoundCardReader;
                    break;
                case CardRespType.noCardReader:
                    responseMessage = WelleRex.Properties.Resources.MsgCardReaderNoCardReader;
                    break;
                case CardRespType.wrongCardReader:
                    responseMessage = WelleRex.Properties.Resources.MsgCardReaderWrongCardReader;
                    break;
                case CardRespType.multipleCardReaderFound:
                    responseMessage = WelleRex.Properties.Resources.MsgCardReaderMultiCardReader;
                    break;
                case CardRespType.terminalError:
                    responseMessage = WelleRex.Properties.Resources.MsgCardReaderInitError;
                    break;
                case CardRespType.readingTimeout:
                    logger.Trace("Timeout beim Einlesen");
                    break;
                default:
                    logger.Trace("Default Code={0}", response);
                    break;
            }
            return responseMessage;
        }


    }
}
