/*
 * PdfInfo element built on BaseTable, with a Name and Field children. XmlInclude registers
 * PdfInfoField so that entries held in the inherited BaseField list can be serialized as that
 * type.
 */
namespace WelleRex.Models.Report.ReportModel
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    [XmlRoot("PdfInfo", Namespace="")]
    [XmlInclude(typeof(PdfInfoField))]
    public class PdfInfo : BaseTable
    {
        /// <summary>
        /// Copies the entries into the inherited list; null leaves it empty.
        /// </summary>
        public static PdfInfo CreateInstance(string name, List<PdfInfoField> fields)
        {
            PdfInfo info = new PdfInfo();
            info.Name = name;
            if (fields != null)
            {
                foreach (PdfInfoField field in fields)
                {
                    info.TableFields.Add(field);
                }
            }
            return info;
        }
    }
}
