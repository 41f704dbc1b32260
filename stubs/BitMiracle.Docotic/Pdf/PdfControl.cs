// Stand-in for BitMiracle.Docotic.Pdf.PdfControl (a form field of a PDF document) of the PDF
// library, which no registry serves here. None exists without a document (see PdfDocument).
namespace BitMiracle.Docotic.Pdf
{
    public class PdfControl
    {
        private PdfControl()
        {
        }

        public string Name { get; }

        public string Value { get; set; }
    }
}
