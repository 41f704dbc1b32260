/*
 * Identifies a highlight option, as reported by Clicked and tested by CanExecute.
 */
namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal enum HighlightOptionType
{
    Ok,
    AddAnchor,
    Edit,
    Delete,
    Cancel,
    ExitLeftArrow,
}
