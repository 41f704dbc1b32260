/*
 * Loads project settings once per instance from the executor runtime into a key/value cache, then
 * pushes a fixed set of UI system settings to the UI system service. GetProjectSettingsKeys builds
 * the list of keys, each with a value type and default. Load reads every key through a generic
 * reader call chosen by reflection at runtime. Reads through GetValue, TryGetValue and IsEnabled
 * come from the cache. GetValue requires Load to have run first.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UiPath.Activities.Api.Base;
using UiPath.Robot.Activities.Api;
using UiPath.Shared.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.PropertySettings;
using System.Activities;
using UiPath.UIAutomationNext.Activities.Extensions;
using CoreProperty = UiPath.Core.Activities.Property;

namespace UiPath.UIAutomationNext.Activities.Services;

internal class RuntimeProjectSettingsService : IRuntimeProjectSettingsService
{
    private bool _isLoaded;

    private readonly IUiSystemService _uiSystemService;
    /// <summary>
    /// Holds boxed values by key. It stays empty when no executor runtime is available.
    /// </summary>
    private readonly Dictionary<string, object> _settingKeyValues = new Dictionary<string, object>();

    public RuntimeProjectSettingsService(IUiSystemService uiSystemService)
    {
        _uiSystemService = uiSystemService;
    }

    public void Load(ActivityContext context)
    {
        if (_isLoaded)
        {
            return;
        }

        // Without this extension no project values are read, but the service is still marked
        // loaded and system settings are still pushed.
        var executorRuntime = context.GetExtension<IExecutorRuntime>();

        if (executorRuntime != null)
        {
            // LoadValue is private and generic, so it is found with NonPublic and Instance flags
            // and then closed over each setting's type.
            var loadMethod = GetType().GetMethod(nameof(LoadValue), BindingFlags.NonPublic | BindingFlags.Instance);

            foreach (var setting in GetProjectSettingsKeys())
            {
                // Example: a key typed bool with default false runs LoadValue<bool>(settings, key,
                // false).
                var value = loadMethod?.MakeGenericMethod(setting.Value.Item1).Invoke(this, new object[] { executorRuntime.Settings, setting.Key, setting.Value.Item2 });
                _settingKeyValues[setting.Key] = value;
            }
        }

        _isLoaded = true;

        OnLoaded(context);
    }

    public T GetValue<T>(string settingKey)
    {
        if (!_isLoaded)
        {
            throw new InvalidOperationException($"{nameof(RuntimeProjectSettingsService)} have not been loaded yet");
        }

        // A key that was never loaded throws KeyNotFoundException. T must match the stored type,
        // or the cast throws.
        return (T)_settingKeyValues[settingKey];
    }

    /// <summary>
    /// False when the key is missing or the stored bool is false.
    /// </summary>
    public bool IsEnabled(string key) => TryGetValue<bool>(key, out var value) && value;

    public bool TryGetValue<T>(string key, out T value)
    {
        // Unlike GetValue, this does not check loading, so before Load it returns false with a
        // default value.
        if (_settingKeyValues.TryGetValue(key, out var storedValue))
        {
            value = (T)storedValue;
            return true;
        }

        value = default;
        return false;
    }

    public bool IsScreenshotCaptureEnabled()
    {
        return IsEnabled(Property.CaptureScreenshots.Key);
    }

    private T LoadValue<T>(IActivitiesSettingsReader reader, string settingKey, object defaultValue)
    {
        // A missing key yields the registered default cast to T. A null default for a reference
        // type yields null.
        return reader.TryGetValue<T>(settingKey, out var result) ? result : (T)defaultValue;
    }

    private void OnLoaded(ActivityContext context)
    {
        // Each value falls back to its default when absent. The selector flag defaults to true and
        // the rest to false or empty.
        var systemSettings = new UiSystemSettings
        {
            EnforceSAPTimeout = context.GetSettingOrDefault(CoreProperty.GetKey("SAP", "EnforceHardTimeout"), false),
            EnableNativeWebView2 = context.GetSettingOrDefault(CoreProperty.GetKey("Browser", "NativeWebView2"), false),
            EnableSimulateClickWorkaroundForMV3 = context.GetSettingOrDefault(CoreProperty.GetKey("Browser", "EnableWorkaroundForSimulateClickMV3"), false),
            EnableWpf = context.GetSettingOrDefault(Property.Get("SearchStepsWnd", "WpfSelectors"), true),
            EnableSapAdditionalScaling = context.GetSettingOrDefault(CoreProperty.GetKey("SAP", "SapAdditionalScaling"), false),
            OpenChromeSettings = new OpenBrowserSettings
            {
                ExtraCmdLineArgs = context.GetSettingOrDefault(CoreProperty.GetKey("Browser", "ExtraCmdLineArgs_Chrome"), string.Empty),
                CustomExePath = context.GetSettingOrDefault(CoreProperty.GetKey("Browser", "CustomExePath_Chrome"), string.Empty),
                EnableOpenBrowserRetry = context.GetSettingOrDefault(CoreProperty.GetKey("Browser", "EnableOpenBrowserRetry_Chrome"), false)
            },
            OpenEdgeSettings = new OpenBrowserSettings
            {
                ExtraCmdLineArgs = context.GetSettingOrDefault(CoreProperty.GetKey("Browser", "ExtraCmdLineArgs_Edge"), string.Empty),
                CustomExePath = context.GetSettingOrDefault(CoreProperty.GetKey("Browser", "CustomExePath_Edge"), string.Empty),
                EnableOpenBrowserRetry = context.GetSettingOrDefault(CoreProperty.GetKey("Browser", "EnableOpenBrowserRetry_Edge"), false)
            }
        };

        _uiSystemService.SetSystemSettings(systemSettings);
    }

    /// <summary>
    /// Maps each setting key to the type it is read as and its default. A later entry with the same
    /// key replaces an earlier one.
    /// </summary>
    private static Dictionary<string, Tuple<Type, object>> GetProjectSettingsKeys()
    {
        var result = new Dictionary<string, Tuple<Type, object>>();

        // Because this is false, common sections are requested and the extra keys below are always
        // added.
        var ignoreCommonSections = false;

        ProjectSettings.GetProjectSettings(withCv: false, ignoreCommonSections).ForEach(section =>
        {
            section.Settings.ForEach(setting =>
            {
                // The setting's runtime type must be generic, and its first type argument becomes
                // the load type.
                result[setting.Key] = new Tuple<Type, object>(setting.GetType().GetGenericArguments()[0], setting.DefaultValue);
            });
        });

        if (!ignoreCommonSections)
        {
            // The explicit string type is required because a null default gives nothing to infer T
            // from.
            AddSettingToLoad<string>(result, CvProjectSetting.CaptionStyleImageName.GetKey(CvProjectSection.ImageBasedSelector), null);
            AddSettingToLoad<string>(result, CvProjectSetting.ExtractionMethodImageName.GetKey(CvProjectSection.ImageBasedSelector), null);
            // T is inferred as bool from the false default.
            AddSettingToLoad(result, CvProjectSetting.ScalingFactor.GetKey(CvProjectSection.ImageBasedSelector), false);
            AddSettingToLoad(result, CvProjectSetting.EnableInvertColour.GetKey(CvProjectSection.AdvancedImageSelector), false);
            AddSettingToLoad(result, "UiPath.OCR.Activities.UiPathScreenOCR.UseAccents", false);
            AddSettingToLoad(result, CoreProperty.GetKey("SAP", "EnableSapMonitoring"), false);
        }

        return result;
    }

    private static void AddSettingToLoad<T>(IDictionary<string, Tuple<Type, object>> storage, string key, T defaultValue)
    {
        // The indexer overwrites any entry from the sections with the same key.
        storage[key] = new Tuple<Type, object>(typeof(T), defaultValue);
    }
}
