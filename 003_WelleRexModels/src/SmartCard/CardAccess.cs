/*
 * Two byte-backed enums for card access: CardAccessType with three members and CardRespType with
 * nineteen response codes.
 */
namespace WelleRex.Models.SmartCard
{
    public enum CardAccessType : byte
    {
        getCardReader,
        getCardInfo,
        getCardData
    }

    public enum CardRespType : byte
    {
        /// <summary>
        /// Value 0, so a field of this type that is never set reads as undefined.
        /// </summary>
        undefined,
        noCardReader,
        cardReaderFound,
        multipleCardReaderFound,
        wrongCardReader,
        validCardReaderFound,
        noCardFound,
        unknownCardFound,
        wrongDriverCardFound,
        validDriverCardFound,
        validNewDriverCardFound,
        validOwnDriverCardFound,
        dataOK,
        terminalError,
        invalidIdData,
        fileConvertError,
        readingTimeout,
        ValidCompanyCardFound,
        NoDBCardFound
    }
}
