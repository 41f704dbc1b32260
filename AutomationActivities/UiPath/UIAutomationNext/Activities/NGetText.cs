using System.Activities;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models.ActivityActions;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities;

/// <summary>
/// Reads the text of the target element.
/// </summary>
[ActivityType(SelectionActivityType.GetText)]
[LocalizedActivityCategory]
[LocalizedDisplayName(nameof(Resources.ActivityNameGetText))]
public class NGetText : TargetBase
{
    public NGetText() : this(null)
    {
    }

    internal NGetText(IServiceResolver serviceResolver) : base(serviceResolver)
    {
    }

    [LocalizedCategory(nameof(Resources.CategoryOutput))]
    [LocalizedDisplayName(nameof(Resources.PropertyText))]
    public OutArgument<string> Text { get; set; }

    internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
    {
        var runtimeContext = PrepareRuntimeContext(context, cancellationToken);
        var data = new GetTextData { Activity = this };

        // ActivityStart sees the data before NodeX is set, since the search runs after it.
        ActivityStart(runtimeContext, data);
        // A search with no result or no target leaves NodeX null instead of throwing here, and
        // that null node still goes to GetTextAsync.
        data.NodeX = (await SearchAsync(runtimeContext, cancellationToken))?.Target?.UiNode;
        data.Timeout = runtimeContext.GetExecuteTimeout();

        var result = await ActivityActionService.Value.GetTextAsync(data, cancellationToken);
        // A null action result gives a null text value.
        return new ActivityResult<string>(runtimeContext, data.NodeX, result?.Text);
    }

    internal override void OnEndExecute(ActivityContext context, ActivityResult result)
    {
        base.OnEndExecute(context, result);

        if (result is ActivityResult<string> textResult)
        {
            // Skipped when Text is not bound.
            Text?.Set(context, textResult.Value);
        }
    }
}
