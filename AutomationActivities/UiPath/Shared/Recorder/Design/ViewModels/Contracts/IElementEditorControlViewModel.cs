/*
 * Control view model of the element editor; it adds only a settable selection control to the base.
 */
using UiPath.Shared.Recorder.Design.Controls.Contracts;

using UiPath.Shared.Activities.Design.ViewModels.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface IElementEditorControlViewModel : IBaseViewModel
{
    ISelectionControl Control { get; set; }
}
