/*
 * Selects an item, given as text, in the UI element found by the target search. ExecuteAsync
 * evaluates Item and AlterIfDisabled, reports the start and searches. When a target is found by
 * the primary search step, it passes the node and timeout to SelectItemActionAsync, which forwards
 * to the action service. The virtual members let a derived activity replace the arguments or the
 * select step.
 */
using System.Activities;
using System.ComponentModel;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models.ActivityActions;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities;

[ActivityType(SelectionActivityType.SelectItem)]
[LocalizedActivityCategory]
[LocalizedDisplayName(nameof(Resources.ActivityNameSelectItem))]
[LocalizedDescription(nameof(Resources.ActivityDescriptionSelectItem))]
public class NSelectItem : TargetBase
{

    public NSelectItem() : this(null)
    {
    } 

    internal NSelectItem(IServiceResolver serviceResolver) : base(serviceResolver)
    {
    }

    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyItem))]
    [LocalizedDescription(nameof(Resources.PropertyItemDescription))]
    public virtual InArgument<string> Item { get; set; }

    [Browsable(false)]
    [DefaultValue(null)]
    public List<string> Items { get; set; }

    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyAlterIfDisabled))]
    [LocalizedDescription(nameof(Resources.PropertyAlterIfDisabledDescription))]
    [NextArgumentSetting(nameof(AlterIfDisabled))]
    [DefaultValue(null)]
    public virtual InArgument<bool> AlterIfDisabled { get; set; }

    internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken token)
    {
        var runtimeContext = PrepareRuntimeContext(context, token);

        var data = new SelectItemData
        {
            Activity = this,
            Item = Item.Get(context),
            AlterIfDisabled = AlterIfDisabled.Get(context),
        };

        ActivityStart(runtimeContext, data);
        
        var result = await SearchAsync(runtimeContext, token);

        // With no result or no target the select is skipped and no exception is raised here; the
        // returned result carries the NodeX the data object was created with.
        if (result?.Target is not null)
        {
            // A target matched only by a non-primary search step is treated as not found, so
            // selection runs only on an element matched by the primary step.
            if (result.IsIdentifiedWithNonPrimarySearchStep())
                throw new NodeNotFoundException();
            data.NodeX = result.Target.UiNode;
            data.Timeout = runtimeContext.GetExecuteTimeout();
            await SelectItemActionAsync(data, token);
        }
            
        return new ActivityResult(runtimeContext, data.NodeX);
    }

    /// <summary>
    /// Overriding this replaces only the select call, while search and data building stay in
    /// ExecuteAsync.
    /// </summary>
    internal virtual Task SelectItemActionAsync(SelectItemData data, CancellationToken token)
    {
        return ActivityActionService.Value.SelectItemAsync(data, token);
    }
}
