using System.Threading.Tasks;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Contracts.ActivityActions;

namespace UiPath.Semantic.Activities.Services.Contracts;

/// <summary>
/// Takes the screenshots the semantic activities read forms and documents from.
/// </summary>
internal interface IScreenshotService
{
    Task<ITakeScreenshotResult?> TakeScreenshotAsync(TakeScreenshotRequest request);
}
