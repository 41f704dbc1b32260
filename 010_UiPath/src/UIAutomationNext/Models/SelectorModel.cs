namespace UiPath.UIAutomationNext.Models;

internal class SelectorModel
{
}
