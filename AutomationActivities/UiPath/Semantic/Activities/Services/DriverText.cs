/*
 * String constants for the checked and unchecked states as driver text.
 */
namespace UiPath.Semantic.Activities.Services;
internal static class DriverText
{
    public const string Checked = "checked";
    public const string Unchecked = "unchecked";
}
