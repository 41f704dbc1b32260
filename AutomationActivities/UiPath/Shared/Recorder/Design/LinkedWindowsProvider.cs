/*
 * Links a top and a bottom window by constructing a LinkedWindowsContainer for that pair.
 */
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

namespace UiPath.Shared.Recorder.Design
{
    internal class LinkedWindowsProvider : ILinkedWindowsProvider
    {
        public void Link(IWindow topWindow, IWindow bottomWindow)
        {
            // The container is not stored anywhere, and Link returns nothing.
            new LinkedWindowsContainer(topWindow, bottomWindow);
        }
    }
}
