using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Widgets
{
    /// <summary>
    /// Both checks take plain strings. Feature names correspond to WidgetFeatures.
    /// </summary>
    [FeatureRequirement(FeaturesSupport.WidgetSupportInfoServiceV1)]
    public interface IWidgetSupportInfoService
    {
        /// <summary>
        /// Determines whether a widget type is supported by Authority when executing a workflow.
        /// </summary>
        /// <param name="widgetType">The widget type.</param>
        /// <returns>True if the widget type is supported by Authority, false otherwise.</returns>
        bool IsWidgetSupported(string widgetType);

        /// <summary>
        /// Determines whether a widget feature is supported by Authority when executing a workflow.
        /// <see cref="WidgetFeatures"/>
        /// </summary>
        /// <param name="widgetFeature">The widget feature.</param>
        ///  <returns>True if the widget feature is supported by Authority, false otherwise.</returns>
        bool IsWidgetFeatureSupported(string widgetFeature);
    }
}
