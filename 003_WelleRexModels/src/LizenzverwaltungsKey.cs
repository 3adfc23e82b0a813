using System;

namespace WelleRex.Models
{
    /// <summary>
    /// Schlüssel der Lizenzverwaltung, mit dem der Freischaltcode gebildet wird (AES-256).
    /// Der Schlüssel ist nicht Teil dieses Quellcodes: ohne ihn lässt sich kein Freischaltcode
    /// bilden, und keine Freischaltung ist gültig.
    /// </summary>
    public class LizenzverwaltungsKey
    {
        /// <summary>
        /// Liefert den Schlüssel für den Freischaltcode der Fahrerkarten-Programme.
        /// </summary>
        public byte[] getDrivercardKey()
        {
            throw new InvalidOperationException("Der Schlüssel der Lizenzverwaltung ist nicht vorhanden.");
        }
    }
}
