namespace UiPath.UIAutomationNext.Recorder.Contracts;

internal interface IDriverSelectionProvider
{
}
