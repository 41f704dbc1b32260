namespace UiPath.UIAutomationNext.Contracts;

internal interface IVariablesProvider
{
}
