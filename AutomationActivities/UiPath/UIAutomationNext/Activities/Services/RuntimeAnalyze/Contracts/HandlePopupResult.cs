/*
 * Carries the outcome of a popup-handling attempt: a handle state plus, when a button was matched,
 * the matched node, text, click targets and match method, along with close flags and any exception
 * from semantic matching.
 */
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts
{
    /// <summary>
    /// Represents result of UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts.IPopupHandler.HandlePopup* method.
    /// </summary>
    internal record HandlePopupResult
    {
        /// <summary>
        /// The presets are single shared instances created once; a with-expression yields a
        /// modified copy and leaves them unchanged.
        /// </summary>
        public static HandlePopupResult NotFound { get; } = new HandlePopupResult() { HandleState = NPopupHandleState.NotFound };

        public static HandlePopupResult NotMatched { get; } = new HandlePopupResult() { HandleState = NPopupHandleState.NotMatched };

        public static HandlePopupResult NotHandled { get; } = new HandlePopupResult() { HandleState = NPopupHandleState.NotHandled };

        public static HandlePopupResult HandledWithEscKey { get; } = new HandlePopupResult() { HandleState = NPopupHandleState.Handled, ClosedWithEscKey = true };

        public NPopupHandleState HandleState { get; set; }

        /// <summary>
        /// default! only silences the nullable warning; the value stays null until assigned, as it
        /// does in all four presets.
        /// </summary>
        public TargetAnchorableDtoNode MatchedButton { get; set; } = default!;

        public string? MatchedText { get; set; }

        public TargetAnchorableDto[]? ClickTargets { get; set; }

        public HandlePopupMatchMethod MatchMethod { get; set; }

        public bool SemanticFailedToClose { get; set; }

        public bool ClosedWithEscKey { get; set; }

        public HttpServiceException? SemanticMatchException { get; set; }
    }
}
