/*
 * Holds header values as plain properties that are never null after construction. The constructor
 * calls the virtual Reset, so a derived class that overrides Reset and calls base.Reset gets its
 * own fields and these fields cleared together. InstOk starts false and all string properties
 * start empty.
 */
namespace WelleRex.Models
{
    public class DbHeader
    {
        public DbHeader()
        {
            // Reset is virtual, so for a derived instance this call already runs the derived
            // override.
            Reset();
        }

        public bool InstOk { get; set; }

        public string Name { get; set; }

        public string Vorname { get; set; }

        public string Sprache { get; set; }

        public string Installation { get; set; }

        public string Installation1 { get; set; }

        public string Installation2 { get; set; }

        public string Installation3 { get; set; }

        public string Installation4 { get; set; }

        public string Parameter { get; set; }

        public string Key { get; set; }

        public string Key1 { get; set; }

        public string Key2 { get; set; }

        public string Key3 { get; set; }

        public string Key4 { get; set; }

        public string User { get; set; }

        public string Plz { get; set; }

        public string Ort { get; set; }

        public string Land { get; set; }

        /// <summary>
        /// Empty strings rather than null let callers compare or concatenate fields without null
        /// checks; overrides must call this to clear the inherited fields.
        /// </summary>
        public virtual void Reset()
        {
            InstOk = false;
            Name = string.Empty;
            Vorname = string.Empty;
            Sprache = string.Empty;
            Installation = string.Empty;
            Installation1 = string.Empty;
            Installation2 = string.Empty;
            Installation3 = string.Empty;
            Installation4 = string.Empty;
            Parameter = string.Empty;
            Key = string.Empty;
            Key1 = string.Empty;
            Key2 = string.Empty;
            Key3 = string.Empty;
            Key4 = string.Empty;
            User = string.Empty;
            Plz = string.Empty;
            Ort = string.Empty;
            Land = string.Empty;
        }
    }
}
