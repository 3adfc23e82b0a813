/*
 * Takes an XMLInfo, then generates XML as a returned string or for a given file name.
 */
namespace WelleRex.Models.TachoDrive
{
    public interface XMLDumper
    {
        void SetXMLInfo(XMLInfo xmlInfo);
        string GenerateXML();
	    void GenerateXML(string filename);
    }
}
