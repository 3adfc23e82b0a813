/*
 * Eleven period choices from SinceLastDownload to All, numbered 0 to 10 in declaration order.
 */
namespace WelleRex.Models.TachoDrive
{
    public enum ConfigFile
    {
        SinceLastDownload,
        LastWeek,
        LastTwoWeeks,
        LastThreeWeeks,
        LastFourWeeks,
        LastMonth,
        LastThreeMonths,
        LastSixMonths,
        LastYear,
        LastTwoYears,
        All
    }
}
