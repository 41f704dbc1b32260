namespace UiPath.UIAutomationNext.Contracts;

internal interface IUiNodeElementMatch
{
}
