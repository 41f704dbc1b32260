/*
 * Selector kinds numbered from zero in declaration order, so default(SelectorType) is None.
 */
namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Models
{
    internal enum SelectorType
    {
        None,
        Strict,
        Fuzzy,
        Scope
    }
}
