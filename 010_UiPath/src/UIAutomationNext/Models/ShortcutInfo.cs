namespace UiPath.UIAutomationNext.Models;

internal class ShortcutInfo
{
}
