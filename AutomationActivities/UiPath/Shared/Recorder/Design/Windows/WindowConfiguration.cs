using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

namespace UiPath.Shared.Recorder.Design.Windows
{
    /// <summary>
    /// How a window of a descriptor is shown beside the selection: its view model, what it is
    /// placed by and how the selection screen treats it; an element to point at only when its view
    /// model is a relative window.
    /// </summary>
    internal class WindowConfiguration : IWindowConfiguration
    {
        public WindowConfiguration(IWindowViewModel windowViewModel)
        {
            WindowViewModel = windowViewModel;
        }

        public IWindowViewModel WindowViewModel { get; }

        public IDescriptorElement RelativeElement { get; set; }

        public WindowPositionMode PositionMode { get; set; }

        public WindowBehaviours Behaviours { get; set; } = WindowBehaviours.IgnoredSimulated;

        public IRelativeWindowViewModel GetRelativeViewModel() => WindowViewModel as IRelativeWindowViewModel;
    }
}
