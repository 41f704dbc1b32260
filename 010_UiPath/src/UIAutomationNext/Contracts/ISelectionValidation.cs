namespace UiPath.UIAutomationNext.Contracts;

internal interface ISelectionValidation
{
}
