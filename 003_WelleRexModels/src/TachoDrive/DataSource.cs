/*
 * Declares a source that is given a byte array and supplies an XMLDumper.
 */
using WelleRex.Models.TachoDrive;

namespace WelleRex.Models.TachoDrive       
{    
    public interface DataSource
    {
        void SetSource(byte[] src);
        XMLDumper GetXMLDumper();
    }
}
