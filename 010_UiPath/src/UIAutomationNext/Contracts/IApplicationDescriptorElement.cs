namespace UiPath.UIAutomationNext.Contracts;

internal interface IApplicationDescriptorElement
{
}
