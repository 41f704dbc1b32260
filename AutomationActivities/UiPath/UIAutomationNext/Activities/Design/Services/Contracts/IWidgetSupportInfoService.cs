using UiPath.Studio.Activities.Api;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts
{
    /// <summary>
    /// A service that provides info about other compatible widgets and their features.
    /// </summary>
    internal interface IWidgetSupportInfoService
    {
        /// <summary>
        /// Initialize the service.
        /// </summary>
        /// <param name="api">The API that the service should use for interacting with Studio.</param>
        void Initialize(IWorkflowDesignApi api);

        /// <summary>
        /// <paramref name="widgetType"/> is the name of an activity or widget from a package like
        /// <c>UiPath.WebAPI.Activities.ApiActivity</c>, <c>UiPath.Orchestrator.Activities.GetQueueItemData</c>, etc.
        /// If the current version of the other (versionless) widget supports this, it returns <see langword="true"/>.
        /// </summary>
        bool IsWidgetSupported(string widgetType);

        /// <summary>
        /// <paramref name="widgetFeature"/> describes a feature like <see cref="PackageFeatures.ApiActivityForWebAppTesting"/>,
        /// <see cref="PackageFeatures.ReleaseQueueItem"/>. If the current version of the other (versionless) widget supports this,
        /// it returns <see langword="true"/>.
        /// </summary>
        bool IsWidgetFeatureSupported(string widgetFeature);
    }
}
