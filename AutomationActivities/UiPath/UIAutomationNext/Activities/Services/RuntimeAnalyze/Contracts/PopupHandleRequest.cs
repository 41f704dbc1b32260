using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts
{
    /// <summary>
    /// Represents popup handle request.
    /// </summary>
    internal record PopupHandleRequest
    {
        /// <summary>
        /// Select a button from the array whose text matches first with items in buttonsOrder.
        /// </summary>
        public string[] ButtonsOrder { get; init; }

        /// <summary>
        /// Try this many time to close popup.
        /// Using fuzzy close button detection.
        /// </summary>
        public int CloseRetryCount { get; init; } = 3;

        /// <summary>
        /// Collected popup information.
        /// </summary>
        public PopupDetection PopupInformation { get; init; }

        /// <summary>
        /// Wait for popup to be closed e.g. with Escape key, if detected, then waits to popup be closed.
        /// </summary>
        public int WaitForPopupCloseTimeout { get; init; } = 250;

        /// <summary>
        /// Allow using on-prem popup button click detection fallback if semantic API haven't found a button text match.
        /// The on-prem detection may be based on static rules and may open memory to machine learning in the future.
        /// As this is a new feature, the parameter is disabled by default.
        /// </summary>
        public bool EnableAI { get; init; }
    }
}
