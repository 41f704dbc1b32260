/*
 * Supplies Header-filtered designer factories for CopySelectedText and GetFromClipboard. Each one
 * creates a fresh activity and, only when DesignerMetadata.HasSettings is false, sets its
 * TimeoutMS to 5000.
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
    public sealed class CopySelectedTextFactory : IActivityTemplateFactory<CopySelectedText>
    {
        public CopySelectedText Create(DependencyObject target, IDataObject dataObject)
        {
            var activity = new CopySelectedText();

            if (!DesignerMetadata.HasSettings)
            {
                // This is a constant InArgument of 5000, not an expression. When settings exist,
                // this line is skipped and the activity keeps its own timeout.
                activity.TimeoutMS = new InArgument<int>(5000);
            }

            return activity;
        }
    }

    [ActivityFiltering(ActivityFilterType.Header)]
    public sealed class GetFromClipboardFactory : IActivityTemplateFactory<GetFromClipboard>
    {
        public GetFromClipboard Create(DependencyObject target, IDataObject dataObject)
        {
            var activity = new GetFromClipboard();

            if (!DesignerMetadata.HasSettings)
            {
                activity.TimeoutMS = new InArgument<int>(5000);
            }

            return activity;
        }
    }
}
