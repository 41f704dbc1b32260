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

    /// <summary>
    /// True while the cache holds no screenshot of the application, so that it must be refreshed
    /// before it is searched.
    /// </summary>
    bool IsDirty { get; }

    /// <summary>
    /// Takes the application's screenshot again when asked, or when the cache is dirty; a
    /// computer vision result that was kept is then analysed again for the activity.
    /// </summary>
    Task RefreshAsync(bool refreshScreenshot, UiPath.UIAutomationNext.Contracts.SelectionActivityType activityType, CancellationToken token);

    /// <summary>
    /// What computer vision finds on the application's screenshot; null when there is no screenshot.
    /// </summary>
    Task<Models.CV.CVRuntimeCache> GetComputerVisionResultAsync(UiPath.UIAutomationNext.Enums.CvRefreshType refreshType, UiPath.UIAutomationNext.Contracts.SelectionActivityType activityType, CancellationToken token);

    /// <summary>
    /// The computer vision result once its analysis has ended; null before.
    /// </summary>
    Models.CV.CVRuntimeCache CVCache { get; }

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
