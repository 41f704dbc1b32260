using System;
using UiPath.Activities.Contracts;
using UiPath.Robot.Activities.Api;
using UiPath.Shared.Contracts;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.PropertySettings;

namespace UiPath.UIAutomationNext.Activities.Extensions
{
    internal static class ActivityContextExtensions
    {
        /// <summary>
        /// Forces the Lazy, so the service is created on first use here and then initialized with
        /// the context.
        /// </summary>
        public static IRuntimeActivityMonitorService InitActivityMonitorService(this IActivityContextWrapper context,
            Lazy<IRuntimeActivityMonitorService> service)
        {
            return InitActivityMonitorService(context, service.Value);
        }

        public static IRuntimeActivityMonitorService InitActivityMonitorService(this IActivityContextWrapper context,
            IRuntimeActivityMonitorService service)
        {
            service.Initialize(context);
            return service;
        }

        public static void LoadProjectSettings(this System.Activities.ActivityContext context,
            IRuntimeProjectSettingsService service)
        {
            service.Load(context);
        }

        public static IActivityContextWrapper AsWrapper(this System.Activities.ActivityContext context)
        {
            return new ActivityContextWrapper(context);
        }

        /// <summary>
        /// Retrieves the value of a project setting from the <see cref="System.Activities.ActivityContext"/> or returns the default value if the setting is not found.
        /// </summary>
        /// <typeparam name="T">The type of the setting value.</typeparam>
        /// <param name="context">The activity context.</param>
        /// <param name="setting">The setting to retrieve.</param>
        /// <returns>The value of the setting if found, otherwise the default value.</returns>
        public static T GetSettingOrDefault<T>(this System.Activities.ActivityContext context,
            ProjectSetting<T> setting)
        {
            return context.GetSettingOrDefault(setting.Key, setting.DefaultValue);
        }

        /// <summary>
        /// Adds or updates a value in the Properties dictionary of the native activity context with the specified value.
        /// If a value with the same key already exists, it is replaced with the new value.
        /// </summary>
        /// <param name="context">The native activity context.</param>
        /// <param name="value">The scope context to be added or updated.</param>
        public static void SetScopeContext(this System.Activities.NativeActivityContext context, object value)
        {
            context.Properties.Remove("ContextTarget");
            context.Properties.Add("ContextTarget", value);
        }
    }
}
