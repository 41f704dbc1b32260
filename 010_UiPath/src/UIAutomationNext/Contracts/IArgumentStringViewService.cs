namespace UiPath.UIAutomationNext.Contracts;

internal interface IArgumentStringViewService
{
}
