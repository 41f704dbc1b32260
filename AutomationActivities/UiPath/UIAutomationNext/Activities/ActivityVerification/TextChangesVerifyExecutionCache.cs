/*
 * Holds a located node and its initial text for a text-change verification, as a plain container
 * with no disposal.
 */
using UiPath.UIAutomationNext.Activities.ActivityVerification.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.ActivityVerification
{
    internal class TextChangesVerifyExecutionCache : IVerifyExecutionCache
    {
        public string InitialText { get; set; }

        public IUiNodeX Node { get; set; }
    }
}
