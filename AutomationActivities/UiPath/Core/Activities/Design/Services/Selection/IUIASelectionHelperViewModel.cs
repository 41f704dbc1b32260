/*
 * Selection helper view model with help support, plus a settable pause duration, selector strategy
 * and selection mode.
 */
using UiPath.Core;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;

namespace UiPath.Core.Activities.Design.Services.Selection
{
    internal interface IUIASelectionHelperViewModel : IHelperControlViewModel, IHelpProvider
    {
        int PauseDuration { get; set; }
        SelectorStrategy Strategy { get; set; }
        SelectionMode SelectionMode { get; set; }
    }
}
