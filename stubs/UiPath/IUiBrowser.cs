// Stand-in for the native automation driver's IUiBrowser COM interface (the driver's type library
// is not here): a browser as the driver drives it.
namespace UiPath
{
    public interface IUiBrowser
    {
        IUiBrowser Navigate(string url);

        IUiBrowser Close();

        IUiBrowser Refresh();

        IUiBrowser Stop();

        IUiBrowser GoHome();

        IUiBrowser GoBack();

        IUiBrowser GoForward();

        IUiBrowser WaitPage(int timeout);

        IUiBrowser Activate();

        IUiBrowser AttachDebugger();

        IUiBrowser DetachDebugger();

        bool SupportsDebugger();

        string TakeScreenShotFullPage(UiWebScreenShotFormat format, int waitForPageLoad);

        bool IsBrowserRunning();

        bool IsBrowserExtensionInstalled();

        IUiBrowser OpenTab(string url);

        bool StartWebRequestMonitoring();

        bool HasAnyWebRequestsInFlight();

        void StopWebRequestMonitoring();
    }
}
