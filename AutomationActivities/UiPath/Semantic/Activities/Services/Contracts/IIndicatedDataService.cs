using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services.Contracts;

/// <summary>
/// Gets images, text and PDF info from indicated data.
/// </summary>
internal interface IIndicatedDataService
{
    Task<ImageInfo[]> GetImagesAsync(IIndicatedData data, CancellationToken token);
    /// <summary>
    /// useScaled selects a scaled image instead of the original size.
    /// </summary>
    Task<ImageInfo[]> GetFirstImageAsync(IIndicatedData data, bool useScaled, CancellationToken token);
    /// <summary>
    /// useOCR reads the text by OCR instead of directly.
    /// </summary>
    Task<DocumentText> GetTextAsync(IIndicatedData data, bool useOCR, CancellationToken token);
    /// <summary>
    /// Get text information for the given node
    /// </summary>
    /// <param name="node">The node from which the text information will be extracted</param>
    /// <param name="isBrowser">Is the node belonging to a browser? (Local Driver)</param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<DocumentText> GetTextByNodeAsync(IUiNodeX node, bool isBrowser, CancellationToken token);
    Task<PdfInfo> GetPdfInfoAsync(IIndicatedData data, CancellationToken token);
    /// <summary>
    /// Returns whether the image was refreshed.
    /// </summary>
    Task<bool> RefreshImageAsync(IndicateElementData data, CancellationToken token);
}
