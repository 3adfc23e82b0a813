/*
 * Adds no behaviour to TimeReal; each constructor passes its argument, or none, unchanged to the
 * matching base constructor.
 */
using System.Xml.Serialization;

namespace WelleRex.Models.TachoDrive.InternalData.DataTypes
{
    /// <comment>7.5.4.5	<Current Date Time></comment> 
    public class CurrentDateTime : TimeReal
    {
        public CurrentDateTime() : base()
        {
        }
        public CurrentDateTime(byte[] value) : base(value)
        {
        }
        public CurrentDateTime(long i) : base(i)
        {
        }
    }
}
