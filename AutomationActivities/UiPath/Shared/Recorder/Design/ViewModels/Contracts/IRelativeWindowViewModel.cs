/*
 * A window view model tied to a settable relative highlight.
 */
namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface IRelativeWindowViewModel: IWindowViewModel
{
    IHighlightControlViewModel RelativeHighlight { get; set; }
}
