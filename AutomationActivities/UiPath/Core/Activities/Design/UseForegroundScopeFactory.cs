/*
 * Builds a UseForegroundScope activity whose Body is ready for editing. The Body is an
 * ActivityAction<object> whose handler is an empty Sequence with a localized display name. Unlike
 * the other factories, this setup runs whatever DesignerMetadata.HasSettings reports.
 */
namespace UiPath.Core.Activities.Design
{
    using System.Activities;
    using System.Activities.Presentation;
    using System.Activities.Statements;
    using System.Windows;
    using Properties;
    using UIAutomationNext.Attributes;
    using UIAutomationNext.Enums;

    [ActivityFiltering(ActivityFilterType.Header)]
    public sealed class UseForegroundScopeFactory : IActivityTemplateFactory<UseForegroundScope>
    {
        public UseForegroundScope Create(DependencyObject target, IDataObject dataObject)
        {
            var activity = new UseForegroundScope();
            {
                // Only Handler is set here, so the action's object argument is left unassigned.
                activity.Body = new ActivityAction<object>
                {
                    Handler = new Sequence
                    {
                        DisplayName = Properties.UiPath_Core_Activities_Design.DoDisplayName
                    }
                };
            }

            return activity;
        }
    }
}
