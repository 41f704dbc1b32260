namespace UiPath.UIAutomationNext.Contracts;

internal interface IApplicationCache
{
}
