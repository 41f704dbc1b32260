/*
 * Separates the raw selector editor from the advanced one, and Raw is the default value.
 */
namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Models
{
    internal enum SelectorEditorType
    {
        Raw,
        Advanced
    }
}
