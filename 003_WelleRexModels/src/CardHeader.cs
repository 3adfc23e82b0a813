/*
 * Extends the shared header with card fields; Reset clears both card fields to empty, then clears
 * every inherited field.
 */
namespace WelleRex.Models
{
    public class CardHeader : DbHeader
    {
        public CardHeader()
        {
            // The base constructor already ran this override through the virtual call, so
            // construction resets twice with the same result.
            Reset();
        }

        public string KartenNummer { get; set; }

        public string GDatum { get; set; }

        public override void Reset()
        {
            KartenNummer = string.Empty;
            GDatum = string.Empty;
            base.Reset();
        }
    }
}
