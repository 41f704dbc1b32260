using System;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.PropertySettings;
using CoreProperty = UiPath.Core.Activities.Property;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Makes the driver ready for the designers once, and keeps it set up as the project settings say:
/// the settings are handed to the driver when it starts and again whenever the user changes them.
/// </summary>
internal class DriverInitializationService : IDriverInitializationService
{
    private readonly IProjectSettingsService _projectSettingsService;
    private readonly IProjectSettingsMonitor _projectSettingsMonitor;
    private readonly IDriverFactoryService _driverFactoryService;
    private readonly IUiSystemService _uiSystemService;
    private readonly IWindowService _windowService;
    private readonly object _lock = new();
    private bool _isInitialized;

    public DriverInitializationService(IProjectSettingsService projectSettingsService, IProjectSettingsMonitor projectSettingsMonitor,
        IDriverFactoryService driverFactoryService, IUiSystemService uiSystemService, IWindowService windowService)
    {
        _projectSettingsService = projectSettingsService;
        _projectSettingsMonitor = projectSettingsMonitor;
        _driverFactoryService = driverFactoryService;
        _uiSystemService = uiSystemService;
        _windowService = windowService;
    }

    /// <summary>
    /// True once the driver is ready (without a factory there is nothing to start); a driver that
    /// cannot start is reported to the user, and the next call tries again.
    /// </summary>
    public bool Initialize()
    {
        lock (_lock)
        {
            if (_isInitialized)
            {
                return true;
            }

            string error = null;
            if (_driverFactoryService != null && !_driverFactoryService.TryCreateDriver(out error))
            {
                _windowService?.ShowError(error ?? Properties.UiPath_UIAutomationNext.SWErrorInitializingUIAForPlatform);
                return false;
            }

            ApplyProjectSettings();
            if (_projectSettingsMonitor != null)
            {
                _projectSettingsMonitor.Updated += (_, _) => ApplyProjectSettings();
            }

            return _isInitialized = true;
        }
    }

    public void ApplyProjectSettings()
    {
        _uiSystemService?.SetSystemSettings(new UiSystemSettings
        {
            EnforceSAPTimeout = Get(CoreProperty.GetKey("SAP", "EnforceHardTimeout"), false),
            EnableNativeWebView2 = Get(CoreProperty.GetKey("Browser", "NativeWebView2"), false),
            EnableSimulateClickWorkaroundForMV3 = Get(CoreProperty.GetKey("Browser", "EnableWorkaroundForSimulateClickMV3"), false),
            EnableWpf = Get(Property.Get("SearchStepsWnd", "WpfSelectors"), true),
            EnableSapAdditionalScaling = Get(CoreProperty.GetKey("SAP", "SapAdditionalScaling"), false),
            OpenChromeSettings = GetBrowserSettings("Chrome"),
            OpenEdgeSettings = GetBrowserSettings("Edge"),
        });
    }

    private OpenBrowserSettings GetBrowserSettings(string browser) => new()
    {
        ExtraCmdLineArgs = Get(CoreProperty.GetKey("Browser", "ExtraCmdLineArgs_" + browser), string.Empty),
        CustomExePath = Get(CoreProperty.GetKey("Browser", "CustomExePath_" + browser), string.Empty),
        EnableOpenBrowserRetry = Get(CoreProperty.GetKey("Browser", "EnableOpenBrowserRetry_" + browser), false),
    };

    private T Get<T>(string key, T defaultValue) =>
        _projectSettingsService != null && _projectSettingsService.TryGetValue<T>(key, out var value) ? value : defaultValue;
}
