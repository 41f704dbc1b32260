/*
 * View model behind the highlight options window. It holds the highlight it acts on, an
 * IHighlightOptionsConfiguration, an IIdleSelectionOptionsConfiguration and the selection options.
 * It also exposes the button view models and reports the chosen option through Clicked as a
 * HighlightOptionType.
 */
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

using UiPath.Shared.Activities.Design.ViewModels.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface IHighlightOptionsViewModel: IBaseViewModel
{
    event EventHandler<HighlightOptionType> Clicked;

    event EventHandler VisibilityChanged;

    IHighlightOptionsWindow Window { get; set; }

    IHighlightControlViewModel Highlight { get; set; }

    IHighlightOptionsConfiguration Configuration { get; set; }

    IIdleSelectionOptionsConfiguration IdleConfiguration { get; set; }

    ISelectionOptions SelectionOptions { get; set; }

    IEnumerable<IHighlightOptionButtonViewModel> HighlightOptionButtons { get; }
    
    bool IsVisible { get; }

    void Close();

    void MouseDown(MouseInputEventArgs args);

    void MouseUp(MouseInputEventArgs args);
}
