using System.Drawing;
using System.Threading;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// Hands the searches the screenshot and the native scrape of an application window, from the
/// session's cache of that window.
/// </summary>
internal interface ISearchCacheProvider
{
    Task<Image> GetImageAsync(IUiNodeX application, CancellationToken token);

    Task<ScrapeResultModel> GetNativeScrapeResultAsync(IUiNodeX application, CancellationToken token);
}
