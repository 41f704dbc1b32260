namespace UiPath.UIAutomationNext.Contracts;

internal interface IStudioService
{
}
