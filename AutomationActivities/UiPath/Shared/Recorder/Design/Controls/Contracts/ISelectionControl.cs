namespace UiPath.Shared.Recorder.Design.Controls.Contracts;

/// <summary>
/// Marks a control that a selection window or helper shows.
/// </summary>
internal interface ISelectionControl
{
}
