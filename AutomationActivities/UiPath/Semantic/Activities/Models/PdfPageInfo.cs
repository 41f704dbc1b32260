/*
 * One PDF page: base64 image, size, page index, raw elements and a scale factor defaulting to one.
 */
using System.Drawing;

namespace UiPath.Semantic.Activities.Models;

internal class PdfPageInfo
{
    public string ImageBase64 { get; set; }

    public Size Size { get; set; }

    public int PageIdx { get; set; }

    public double ScaleFactor { get; set; } = 1;

    public RawPdfElement[] RawElements { get; set; }
}
