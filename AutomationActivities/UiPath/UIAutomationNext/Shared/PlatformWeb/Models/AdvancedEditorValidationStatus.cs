/*
 * Validation outcomes for the advanced editor, numbered from zero, so the default value is None.
 */
namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Models
{
    internal enum AdvancedEditorValidationStatus
    {
        None,
        MatchesFound,
        NoMatchesFound,
        ChangesNotValidated
    }
}
