using System.Activities;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// Applies the browser chosen for the run to the selectors of the browser activities.
    /// </summary>
    internal interface IRuntimeBrowserService
    {
        bool TryUpdateIfRequired(IActivityContextWrapper context, string selector, out string updatedSelector, out NBrowserType runtimeBrowser);

        NBrowserType GetRuntimeBrowser(ActivityContext context, string projectSettingsKey);

        void SetRuntimeBrowser(NBrowserType browserType);

        string GetUserDataFolderPath(IActivityContextWrapper context);

        string GetUserDataFolderPath(ActivityContext context);

        void SetUserDataFolderPath(string userDateFolderPath);
    }
}
