// Stand-in for BitMiracle.Docotic.Pdf.PdfDocument of the PDF library, which no registry serves here.
// The project only passes documents on; none can be opened, as the library is never licensed here
// (see LicenseManager): opening a file is refused as the library refuses it without a valid key.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace BitMiracle.Docotic.Pdf
{
    public class PdfDocument : IDisposable
    {
        private PdfDocument()
        {
        }

        public PdfDocument(string fileName)
        {
            throw new LicenseException(typeof(PdfDocument), this, "The PDF library is not licensed");
        }

        public IReadOnlyList<PdfPage> Pages { get; } = new List<PdfPage>();

        public int PageCount => Pages.Count;

        public string Title { get; }

        public bool IsEncrypted { get; }

        public IEnumerable<PdfControl> GetControls() => new List<PdfControl>();

        public void Save(string fileName)
        {
        }

        public void SavePages(Stream stream, IEnumerable<PdfPage> pages)
        {
        }

        public void Dispose()
        {
        }
    }
}
