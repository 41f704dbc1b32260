/*
 * Builds an OpenBrowser activity for the designer. Without DesignerMetadata settings it presets a
 * new session, the IE browser and the UiaExtension communication method; otherwise it keeps the
 * activity's own defaults.
 */
namespace UiPath.Core.Activities.Design
{
    using System.Activities;
    using System.Activities.Presentation;
    using System.Windows;

    public sealed class OpenBrowserFactory : IActivityTemplateFactory<OpenBrowser>
    {
        public OpenBrowser Create(DependencyObject target, IDataObject dataObject)
        {
            var activity = new OpenBrowser();

            if (!DesignerMetadata.HasSettings)
            {
                activity.NewSession = true;
                activity.BrowserType = BrowserType.IE;
                activity.CommunicationMethod = CommMethod.UiaExtension;
            }

            return activity;
        }
    }
}
