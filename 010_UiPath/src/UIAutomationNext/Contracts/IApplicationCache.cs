using System.Drawing;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// What a selection session keeps of one application window: its area, a screenshot, and the
/// text that OCR and the native scrape found in it.
/// </summary>
internal interface IApplicationCache : IDisposable
{
    IUiNodeX Application { get; }

    Rectangle ApplicationArea { get; }

    Image ApplicationScreenshot { get; }

    bool IsInitialized { get; }

    Task RefreshAsync(IUiNodeX application, bool refreshOcr, CancellationToken token);

    Task<Image> GetApplicationScreenshotAsync();

    Task<ScrapeResultModel> GetOcrResultAsync();

    bool IsNativeScrapingLoaded { get; }

    Task<ScrapeResultModel> GetNativeScrapingResultAsync(bool forceRefresh, CancellationToken token);

    /// <summary>
    /// The semantic elements of the application, once read.
    /// </summary>
    ISemanticCache SemanticCache { get; }

    Task<ISemanticCache> GetSemanticResultAsync(bool refresh, CancellationToken token);

    Task<ScrapeResultModel> ScrapeAsync(Rectangle clientRegion);

    Task<Image> GetScreenshotAsync(Rectangle clientRegion);
}
