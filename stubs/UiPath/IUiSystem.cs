// Stand-in for the native automation driver's IUiSystem COM interface (the driver's type library
// is not here): starts applications and browsers and hands back their nodes; it reaches SAP GUI
// directly or through the SAP connectivity SDK.
namespace UiPath
{
    public interface IUiSystem
    {
        UiNode StartInteractiveApplication(string bstrSelector, string bstrFilePath, string bstrArguments, StartApplicationFlags flags);

        UiNode StartBrowser(string bstrSelector, string bstrURL, string bstrArguments, UiBrowserName browserType, int timeoutMs, UiBrowserFlags browserFlags);

        void SapSdkSetDirectAccess();

        void SapSdkSetIndirectAccess(object sapWinGuiSdk);
    }
}
