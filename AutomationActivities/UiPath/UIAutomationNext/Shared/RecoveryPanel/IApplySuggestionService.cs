/*
 * Contract whose single method applies a suggestion synchronously, taking no arguments and
 * returning nothing.
 */
namespace UiPath.UIAutomationNext.Shared.RecoveryPanel
{
    internal interface IApplySuggestionService
    {
        void ApplySuggestion();
    }
}
