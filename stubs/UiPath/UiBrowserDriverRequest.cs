// Stand-in for the native automation driver's UiBrowserDriverRequest enumeration (the driver's COM type library is not here).
namespace UiPath
{
    public enum UiBrowserDriverRequest
    {
        DetachBrowserExtensionDebugger,
        ExecuteScript,
        ForceDetachBrowserExtensionDebugger,
        GetBrowserData,
        GetReliableElement,
        IsCoveredByPopup,
        LoadScript,
        RouteEventsToMainFrame,
        SetBrowserData,
        ToggleBlurEventsInTab
    }
}
