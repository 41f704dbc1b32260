using UiPath.Shared.Recorder.Design.Windows.Contracts;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    /// <summary>
    /// Keeps a bottom window docked under a top window.
    /// </summary>
    internal interface ILinkedWindowsProvider
    {
        void Link(IWindow topWindow, IWindow bottomWindow);
    }
}
