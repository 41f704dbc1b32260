using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

/// <summary>
/// This service provides tab handling support for browser(s)
/// </summary>
internal interface IBrowserTabsService
{
    /// <summary>
    /// Get the available tabs for selected browser
    /// </summary>
    Task<BrowserTabInfo[]> GetTabsAsync();

    /// <summary>
    /// Activate the target tab
    /// </summary>
    Task ActivateTabAsync(IUiNodeX browserTab);
}
