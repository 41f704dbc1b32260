namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// An open document exported to PDF: the file, its page count and the 1-based page shown.
/// </summary>
internal class PdfExportResult
{
    public string FilePath { get; init; }

    public int PageCount { get; init; }

    public int CurrentPage { get; init; }
}
