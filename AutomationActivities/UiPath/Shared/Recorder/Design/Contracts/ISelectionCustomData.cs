namespace UiPath.Shared.Recorder.Design.Contracts;

/// <summary>
/// Marks data that a selection change carries for the provider that asked for it.
/// </summary>
internal interface ISelectionCustomData
{
}
