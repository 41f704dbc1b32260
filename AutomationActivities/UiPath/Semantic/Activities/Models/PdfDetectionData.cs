/*
 * Detection data for a PDF: its file path and per-page info.
 */
namespace UiPath.Semantic.Activities.Models;

internal class PdfDetectionData : IDetectionData
{
    public string PdfFilePath { get; set; }
    public PdfPageInfo[] Pages { get; set; }
}
