/*
 * Tells a selection highlight apart from a custom one.
 */
namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal enum HighlightType
{
    Selection,
    Custom
}
