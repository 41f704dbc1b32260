/*
 * Expands a path in an SAP ALV tree that is located through the target search. Path must be set at
 * design time. At run time it goes into SAPExpandTreeData and the start is reported. The target is
 * then searched, its node and the execute timeout are filled in, and the action service is
 * awaited. The result returns the node that was found.
 */
using System.Activities;
using System.ComponentModel;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.Shared.Activities;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities;

[ActivityType(SelectionActivityType.NSAPExpandALVTree)]
[LocalizedActivityCategory]
[LocalizedDisplayName(nameof(Resources.AcitivityNameSAPExpandALVTree))]
[LocalizedDescription(nameof(Resources.ActivityDescriptionSAPExpandALVTree))]
public class NSAPExpandALVTree : TargetBase
{
    public NSAPExpandALVTree() : this(null)
    {
    }

    internal NSAPExpandALVTree(IServiceResolver serviceResolver) : base(serviceResolver)
    {
    }

    /// <summary>
    /// Gets or sets the tree path
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyTreePath))]
    [LocalizedDescription(nameof(Resources.PropertyTreePathDescription))]
    [DefaultValue(null)]
    public InArgument<string> Path { get; set; }

    protected override void CacheMetadata(NativeActivityMetadata metadata)
    {
        base.CacheMetadata(metadata);

        // Base validation runs first. Path is the only extra required field.
        if (Path.IsEmpty())
            metadata.AddValidationError(string.Format(
               Resources.FieldMustBeSetMessage, Resources.PropertyTreePath));
    }

    internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
    {
        var runtimeContext = PrepareRuntimeContext(context, cancellationToken);

        var data = new SAPExpandTreeData()
        {
            Activity = this,
            Path = Path.Get<string>(context),
        };

        // The start is reported before the search, so a search failure comes after it.
        ActivityStart(runtimeContext, data);

        var searchResult = await SearchAsync(runtimeContext, cancellationToken); // use search for this activity
        data.NodeX = searchResult.Target.UiNode;
        data.Timeout = runtimeContext.GetExecuteTimeout();
        // The service call is only awaited; its outcome is not used, and data.NodeX forms the
        // result.
        await ActivityActionService.Value.SAPExpandALVTreeAsync(data, cancellationToken);

        return new ActivityResult(runtimeContext, data.NodeX);
    }
}
