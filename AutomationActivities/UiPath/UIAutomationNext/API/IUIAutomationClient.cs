using System.Threading;
using System.Threading.Tasks;

using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.API
{
    /// <summary>
    /// Provides an interface to call sample methods in Portable.Activities.Design (e.g. FindBySelector, BringIntoView, etc).
    /// </summary>
    public interface IUIAutomationClient
    {
        /// <summary>
        /// First activity. Provides an optional initialization of the browser extension.
        /// Other activities will exist even if the browser extension is missing from the computer.
        /// Provide user feedback is optional.
        /// </summary>
        Task<SelectionResponse> StartSelectionAsync(SelectionRequest request, CancellationToken token = default);

        /// <summary>
        /// Shows how to call a different portable function to match an element using a selector (to find products in the web page).
        /// </summary>
        Task<FindBySelectorResponse> FindBySelectorAsync(FindBySelectorRequest request, CancellationToken token = default);

        /// <summary>
        /// Shows how to call a different portable function on the element found earlier by FindBySelector.
        /// </summary>
        Task<BringIntoViewResponse> BringIntoViewAsync(BringIntoViewRequest request, CancellationToken token = default);

        /// <summary>
        /// Opens the table extraction wizard. The desktop caller treats a null response as a closed
        /// wizard with no change.
        /// </summary>
        Task<ExtractDataResponse> StartExtractDataWizard(ExtractDataRequest request, CancellationToken token = default);

        /// <summary>
        /// Asks the user at runtime to point at the element, or to skip or stop. Null when the user
        /// gave no answer.
        /// </summary>
        Task<AskAtRuntimeResponse> AskAtRuntimeAsync(AskAtRuntimeRequest request, CancellationToken token = default);

        Task<ShowMessageResponse> ShowMessageAsync(ShowMessageRequest request, CancellationToken token = default);
    }
}
