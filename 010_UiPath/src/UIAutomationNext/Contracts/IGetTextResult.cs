namespace UiPath.UIAutomationNext.Contracts;

internal interface IGetTextResult
{
}
