/*
 * Builds a BrowserScope activity for the designer and, only when DesignerMetadata.HasSettings is
 * false, presets its browser type to IE; otherwise the activity keeps its own defaults.
 */
namespace UiPath.Core.Activities.Design
{
    using System.Activities;
    using System.Activities.Presentation;
    using System.Windows;

    public sealed class BrowserScopeFactory : IActivityTemplateFactory<BrowserScope>
    {
        public BrowserScope Create(DependencyObject target, IDataObject dataObject)
        {
            var activity = new BrowserScope();

            if (!DesignerMetadata.HasSettings)
            {
                activity.BrowserType = BrowserType.IE;
            }

            return activity;
        }
    }
}
