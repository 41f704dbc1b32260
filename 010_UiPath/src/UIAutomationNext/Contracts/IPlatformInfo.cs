namespace UiPath.UIAutomationNext.Contracts;

internal interface IPlatformInfo
{
}
