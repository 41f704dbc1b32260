/*
 * Contract for handling popups from a request, plus an enum naming how a popup is matched: none,
 * by text, or semantically.
 */
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts
{
    internal interface IRuntimePopupHandlerService
    {
        Task<HandlePopupResult> HandlePopupsAsync(PopupHandleRequest request, CancellationToken token);
    }

    internal enum HandlePopupMatchMethod
    {
        None,
        Text,
        Semantic,
    }
}
