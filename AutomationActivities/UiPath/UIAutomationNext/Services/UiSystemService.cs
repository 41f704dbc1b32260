using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Keeps the project's UI system settings in force for the driver. The driver's system object
    /// is not here (its stand-in takes no settings), so they are held and nothing else reads them.
    /// </summary>
    internal class UiSystemService : Contracts.IUiSystemService
    {
        private UiSystemSettings _settings = new UiSystemSettings();

        public void SetSystemSettings(UiSystemSettings settings) => _settings = settings ?? new UiSystemSettings();

        public void UpdateSystemSetting(bool? enableWebView2)
        {
            if (enableWebView2.HasValue)
            {
                _settings.EnableNativeWebView2 = enableWebView2.Value;
            }
        }
    }
}
