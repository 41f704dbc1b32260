namespace UiPath.Shared.Recorder.Design.Controls.Contracts;

internal interface ISelectionControl
{
}
