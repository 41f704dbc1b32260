/*
 * Project settings read at runtime. Load takes an ActivityContext, and GetValue reads a typed
 * value by key. The core interface adds enabled checks, try-style typed reads and a
 * screenshot-capture flag.
 */
using System.Activities;

namespace UiPath.UIAutomationNext.Contracts
{
    internal interface IRuntimeProjectSettingsService : IProjectSettingsServiceCore
    {
        void Load(ActivityContext context);

        T GetValue<T>(string settingKey);
    }
    internal interface IProjectSettingsServiceCore
    {
        bool IsEnabled(string key);

        bool TryGetValue<T>(string key, out T value);

        bool IsScreenshotCaptureEnabled();
    }
}
