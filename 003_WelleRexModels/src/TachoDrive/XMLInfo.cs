/*
 * Keeps the export's source file name and its EURPK validation flag in static fields, so all
 * XMLInfo instances and callers share one pair of values. A setter overwrites them for everyone,
 * and creating an instance does not reset them.
 */
using WelleRex.Models.TachoDrive.InternalData;

namespace WelleRex.Models.TachoDrive {
    /**
     * class for handling the information to be stored inside the XML-export
     */
    public class XMLInfo : DataClass
    {
        private static string sourceFilename;
        private static bool dataValidatedWithEURPK;

        public XMLInfo()
        {
        }

        public static string GetSourceFilename()
        {
            return sourceFilename;
        }

        public static void SetSourceFilename(string sourceFile)
        {
            sourceFilename = sourceFile;
        }

        public static bool IsDataValidatedWithEURPK()
        {
            return dataValidatedWithEURPK;
        }

        public static void SetDataValidatedWithEURPK(bool dataValidated)
        {
            dataValidatedWithEURPK = dataValidated;
        }
    }
}
