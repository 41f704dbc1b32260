/*
 * Contract for collecting popup data from a UI node, optionally capturing an image, and for
 * getting a popup image; both results are nullable.
 */
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts
{
    internal interface IPopupInformationService
    {
        Task<PopupDetection?> CollectPopupDataAsync(IUiNodeX popupNode, bool captureImage, CancellationToken token);
        Task<string?> GetPopupImageAsync(IUiNodeX node);
    }
}
