// Stand-in for BitMiracle.Docotic.Pdf.PdfDocument of the PDF library, which no registry serves here.
// The project only passes documents on; none can be opened, as the library is never licensed here
// (see LicenseManager).
namespace BitMiracle.Docotic.Pdf
{
    public class PdfDocument
    {
        private PdfDocument()
        {
        }
    }
}
