/*
 * Like IHighlightOptionsConfiguration, but adds IsOptionAvailable, which keeps an option's
 * availability separate from CanExecute.
 */
using UiPath.Shared.Recorder.Design.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface IIdleSelectionOptionsConfiguration
{
    bool IsOptionAvailable(HighlightOptionType option, IElementInfo elementInfo);

    bool CanExecute(HighlightOptionType option, IElementInfo elementInfo);

    IEnumerable<IHighlightOptionButton> GetCustomButtons(IElementInfo elementInfo);
}
