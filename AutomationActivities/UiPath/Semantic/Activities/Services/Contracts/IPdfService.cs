using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

/// <summary>
/// Reads, fills and renders PDF files; check IsEnabled first.
/// </summary>
internal interface IPdfService
{
    bool IsEnabled { get; }

    Task<Schema> GetSchemaAsync(
        PdfExtractSchemaRequest request, 
        CancellationToken token);

    Task<FillPdfSummary> FillPdfAsync(
        SchemaMatching matching,
        CancellationToken token);

    /// <summary>
    /// Page ranges start at startPageIndex and cover count pages.
    /// </summary>
    Task<DocumentText> GetDocumentTextAsync(string pdfFilePath, int startPageIndex, int count, CancellationToken token);

    Task<int> GetPdfPageCountAsync(string pdfFilePath);

    /// <summary>
    /// scaleFactor scales the rendered pages.
    /// </summary>
    Task<PdfInfo> GetPdfBase64Async(string pdfFilePath, int startPageIndex, int count, double scaleFactor, CancellationToken token);

    /// <summary>
    /// Returns each page separately instead of one combined result.
    /// </summary>
    Task<PdfPageInfo[]> GetPagesAsBase64Async(string pdfFilePath, int startPageIndex, int count, double scaleFactor, CancellationToken token);

    /// <summary>
    /// Get the number of pages for each specified pdf file
    /// </summary>
    /// <param name="pdfFilePaths">The files for which the number of pages will be recovered</param>
    /// <param name="token"></param>
    /// <returns>Sum of the pages for each pdf file specified</returns>
    Task<IEnumerable<PdfViewerInfo>> GetViewerInfos(IEnumerable<string> pdfFilePaths, CancellationToken token);

    /// <summary>
    /// Downloads the PDF at the URL and returns a string result.
    /// </summary>
    Task<string> DownloadPdfAsync(string url, CancellationToken token);
}
