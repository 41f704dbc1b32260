/*
 * Picks the browser type that selectors should use at runtime and stores a browser user data
 * folder path. The browser override comes from a value set on this instance, else an environment
 * variable read once and cached, else a project setting supplied per call. Setting a browser
 * stores it in the instance and also writes the environment variable. The user data folder set on
 * the instance takes precedence over a cross-workflow property.
 */
using System;
using System.Activities;
using JetBrains.Annotations;
using UiPath.Shared.Contracts;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.PropertySettings;

namespace UiPath.UIAutomationNext.Activities.Services
{
    [UsedImplicitly]
    internal class RuntimeBrowserService : IRuntimeBrowserService
    {
        public const string EnvVarName = "_UIA_RUNTIME_BROWSER_";
        public const string WfPropUserDataFolder = "UIA_BROWSER_USER_DATA_FOLDER_PATH";
        private readonly ISelectorService _selectorService;
        private readonly IEnvironmentService _environmentService;
        private NBrowserType? _browserTypeByActivity;
        private string _userDataFolderPath;

        public static string RuntimeBrowserKey => Property.RuntimeBrowser.Key;

        public RuntimeBrowserService(
            ISelectorService selectorService,
            IEnvironmentService environmentService)
        {
            _selectorService = selectorService;
            _environmentService = environmentService;
        }

        public bool TryUpdateIfRequired(IActivityContextWrapper context, string selector, out string updatedSelector, out NBrowserType runtimeBrowser)
        {
            runtimeBrowser = NBrowserType.None;
            updatedSelector = null;

            // Selectors that carry no browser type are never rewritten.
            var selectorBrowser = _selectorService.GetBrowserType(selector);
            if (selectorBrowser == NBrowserType.None ||
                runtimeBrowser == selectorBrowser)
            {
                return false;
            }

            // A null context falls back to None through the null-conditional chain, and no rewrite
            // happens then.
            runtimeBrowser = GetRuntimeBrowserInternal(() =>
                context?.GetSettingOrDefault(RuntimeBrowserKey, NBrowserType.None) ?? NBrowserType.None);

            if (runtimeBrowser == NBrowserType.None)
            {
                return false;
            }

            // Whether the rewrite succeeded is the return value. updatedSelector is filled by
            // reference and stays null if no rewrite is made.
            return _selectorService.TryChangeBrowserType(selector, runtimeBrowser, ref updatedSelector);
        }

        public NBrowserType GetRuntimeBrowser(ActivityContext context, string projectSettingsKey) =>
            GetRuntimeBrowserInternal(() => context.GetSettingOrDefault(projectSettingsKey, NBrowserType.None));

        public void SetRuntimeBrowser(NBrowserType browserType)
        {
            _browserTypeByActivity = browserType;
            _environmentService.TrySet(EnvVarName, browserType.ToString());
        }

        public string GetUserDataFolderPath(IActivityContextWrapper context)
        {
            // A value set through SetUserDataFolderPath wins. Otherwise the cross-workflow
            // property is used, and a non-string property value yields null.
            return _userDataFolderPath ?? context.GetCrossWorkflowProperty(WfPropUserDataFolder) as string;
        }

        public string GetUserDataFolderPath(ActivityContext context)
        {
            return GetUserDataFolderPath(context.AsWrapper());
        }

        public void SetUserDataFolderPath(string userDateFolderPath)
        {
            _userDataFolderPath = userDateFolderPath;
        }

        /// <summary>
        /// The first call caches the environment variable's parsed value, or None when it is absent
        /// or unparsable, and the variable is not read again. While the cached value is None, the
        /// project settings delegate is called on every request. For example, with no variable set,
        /// each call returns the current project setting.
        /// </summary>
        private NBrowserType GetRuntimeBrowserInternal(Func<NBrowserType> projectSettingsFunc)
        {
            if (!_browserTypeByActivity.HasValue)
            {
                if (_environmentService.TryGet(EnvVarName, out string value) &&
                    Enum.TryParse(value, out NBrowserType browserType))
                {
                    _browserTypeByActivity = browserType;
                }
                else
                {
                    _browserTypeByActivity = NBrowserType.None;
                }
            }

            return _browserTypeByActivity != NBrowserType.None
                ? _browserTypeByActivity.Value
                : projectSettingsFunc();
        }
    }
}
