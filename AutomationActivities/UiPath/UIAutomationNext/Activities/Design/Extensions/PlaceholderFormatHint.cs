/*
 * Formatting hint for placeholders: no special format, or seconds.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
    internal enum PlaceholderFormatHint
    {
        None,
        Seconds,
    }
}
