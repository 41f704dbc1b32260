// Stand-in for a page of a document of the PDF library, which no registry serves here. None exists
// without a document (see PdfDocument).
using System.IO;

namespace BitMiracle.Docotic.Pdf
{
    public class PdfPage
    {
        private PdfPage()
        {
        }

        public double Width { get; }

        public double Height { get; }

        public string GetText() => string.Empty;

        public void SaveImage(Stream stream, double scaleFactor)
        {
        }
    }
}
