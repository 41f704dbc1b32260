using UiPath.Studio.Activities.Api;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Asks Studio which widgets and widget features it supports; a host without the widget service
/// supports none.
/// </summary>
internal class WidgetSupportInfoService : Contracts.IWidgetSupportInfoService
{
    private Studio.Activities.Api.Widgets.IWidgetSupportInfoService _hostService;

    public void Initialize(IWorkflowDesignApi api)
    {
        if (api != null && api.HasFeature("WidgetSupportInfoServiceV1"))
        {
            _hostService = api.WidgetSupportInfoService;
        }
    }

    public bool IsWidgetSupported(string widgetType) => _hostService?.IsWidgetSupported(widgetType) ?? false;

    public bool IsWidgetFeatureSupported(string widgetFeature) => _hostService?.IsWidgetFeatureSupported(widgetFeature) ?? false;
}
