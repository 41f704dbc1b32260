namespace UiPath.UIAutomationNext.Contracts;

internal interface ITargetApp
{
}
