/*
 * Describes how a window is placed: its view model, a settable reference element, position mode,
 * behaviour flags and a getter for a relative view model.
 */
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;

namespace UiPath.Shared.Recorder.Design.Windows.Contracts
{
    internal interface IWindowConfiguration
    {
        IWindowViewModel WindowViewModel { get; }

        IDescriptorElement RelativeElement { get; set; }

        WindowPositionMode PositionMode { get; }

        WindowBehaviours Behaviours { get; }

        IRelativeWindowViewModel GetRelativeViewModel();
    }
}
