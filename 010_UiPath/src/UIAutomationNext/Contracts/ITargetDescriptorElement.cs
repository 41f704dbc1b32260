namespace UiPath.UIAutomationNext.Contracts;

internal interface ITargetDescriptorElement
{
}
