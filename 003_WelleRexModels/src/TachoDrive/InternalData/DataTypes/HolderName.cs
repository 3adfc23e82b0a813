/*
 * Splits a 72-byte holder name into two Name values, surname first, each with a getter and a
 * setter that replaces the held object. The parameterless constructor starts both as empty Names,
 * so the getters do not return null before a set.
 */
namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <summary>
    /// Name of a card holder, 72 bytes: surname 0-35, first names 36-71, each a Name.
    /// </summary>
    public class HolderName : DataClass
    {
        public const int size = 72;
        private Name holderSurname;
        private Name holderFirstNames;

        public HolderName()
        {
            holderSurname = new Name();
            holderFirstNames = new Name();
        }

        public HolderName(byte[] value)
        {
            // Each half is 36 bytes, one code page byte plus the 35 name bytes that Name reads.
            holderSurname = new Name(ArrayCopy(value, 0, 36));
            holderFirstNames = new Name(ArrayCopy(value, 36, 36));
        }

        public Name getHolderSurname()
        {
            return holderSurname;
        }

        public void setHolderSurname(Name holderSurname)
        {
            this.holderSurname = holderSurname;
        }

        public Name getHolderFirstNames()
        {
            return holderFirstNames;
        }

        public void setHolderFirstNames(Name holderFirstNames)
        {
            this.holderFirstNames = holderFirstNames;
        }
    }
}
