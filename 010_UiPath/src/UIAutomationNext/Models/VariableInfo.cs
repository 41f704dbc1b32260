namespace UiPath.UIAutomationNext.Models;

internal class VariableInfo
{
}
