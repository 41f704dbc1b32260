using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// Hands the project's UI system settings to the driver.
/// </summary>
internal interface IUiSystemService
{
    void SetSystemSettings(UiSystemSettings settings);

    /// <summary>Turns the native WebView2 support on or off.</summary>
    void UpdateSystemSetting(bool? enableWebView2);
}
