namespace UiPath.UIAutomationNext.Contracts;

internal interface ITargetingMethodsService
{
}
