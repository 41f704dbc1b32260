using System;
using System.Activities;
using System.ComponentModel;
using System.Linq;
using UiPath.Activities.Contracts;
using UiPath.Activities.RuntimeGovernance;
using UiPath.UIAutomationNext.Attributes;
using UiPath.Robot.Activities.Api;
using UiPath.Shared.Contracts;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.PropertySettings;

namespace UiPath.UIAutomationNext.Activities.Extensions
{
    internal static class ActivityContextExtensions
    {
        private static readonly System.Reflection.MethodInfo s_getSettingOrDefault = typeof(ActivityContextExtensions).GetMethods()
            .Single(m => m.Name == nameof(GetSettingOrDefault) && m.GetParameters().Length == 3);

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

        public static T GetSettingOrDefault<T>(this IActivityContextWrapper context, ProjectSetting<T> setting) =>
            context.GetSettingOrDefault(setting.Key, setting.DefaultValue);

        /// <summary>
        /// The workflow runtime that runs the wrapped context, or null outside of one.
        /// </summary>
        public static IWorkflowRuntime GetWorkflowRuntime(this IActivityContextWrapper context) =>
            context.GetExtension<IWorkflowRuntime>();

        /// <summary>
        /// The value of the data context property, matched without case; when there is none,
        /// null, or an error if one was asked for.
        /// </summary>
        public static object FindDataContextProperty(this IActivityContextWrapper context, string propertyName, bool throwIfNotFound)
        {
            var value = context.FindDataContextProperty(propertyName, ignoreCase: true);
            if (value == null && throwIfNotFound)
            {
                throw new InvalidOperationException($"The workflow has no property {propertyName} here.");
            }

            return value;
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
        /// The value of the project setting with the key, as the robot's executor reads the
        /// project's settings; the default without an executor or without the setting.
        /// </summary>
        public static T GetSettingOrDefault<T>(this System.Activities.ActivityContext context, string settingKey, T defaultValue)
        {
            var settings = context.GetExtension<IExecutorRuntime>()?.Settings;
            return settings != null && settings.TryGetValue<T>(settingKey, out var value) ? value : defaultValue;
        }

        /// <summary>
        /// Gives each argument of the object that the workflow left unset, and that names a
        /// project setting, the value of that setting.
        /// </summary>
        public static void ApplyPropertySettings(this System.Activities.ActivityContext context, object activity)
        {
            if (activity == null)
            {
                return;
            }

            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(activity))
            {
                var settingName = property.Attributes.OfType<NextArgumentSettingAttribute>().FirstOrDefault()?.SettingName;
                if (settingName == null || property.IsReadOnly || !typeof(InArgument).IsAssignableFrom(property.PropertyType)
                    || (property.GetValue(activity) as InArgument)?.Expression != null)
                {
                    continue;
                }

                var setting = Property.FindByName(settingName);
                var valueType = property.PropertyType.GetGenericArguments().FirstOrDefault();
                if (setting == null || valueType == null)
                {
                    continue;
                }

                var defaultValue = valueType.IsInstanceOfType(setting.Value.DefaultValue)
                    ? setting.Value.DefaultValue
                    : valueType.IsValueType ? Activator.CreateInstance(valueType) : null;
                var value = s_getSettingOrDefault.MakeGenericMethod(valueType).Invoke(null, new[] { context, setting.Value.Key, defaultValue });
                property.SetValue(activity, Activator.CreateInstance(typeof(InArgument<>).MakeGenericType(valueType), value));
            }
        }

        /// <summary>
        /// The item that the enclosing scope hands its children: an application card's window, a
        /// browser or an element.
        /// </summary>
        public static object GetContextItem(this System.Activities.ActivityContext context, bool checkAppCard = true) =>
            context.AsWrapper().FindDataContextProperty(NApplicationCard.UiaContextItemName, true);

        public static IGovernanceService GetGovernanceService(this System.Activities.ActivityContext context) =>
            context.GetExtension<IGovernanceService>();

        public static IHealingAgentGovernanceService GetHealingAgentGovernanceService(this System.Activities.ActivityContext context) =>
            context.GetExtension<IHealingAgentGovernanceService>();

        /// <summary>
        /// Sets an output to a value of another type that converts to it; nothing for no output.
        /// </summary>
        public static void SetArgumentValue(this System.Activities.ActivityContext context, OutArgument argument, object value)
        {
            if (argument != null)
            {
                context.Set(argument, value);
            }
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
