/*
 * Calls an SAP transaction on the main window of the current application. The Transaction code is
 * required at design time, while Prefix is optional. At run time both values go into
 * SAPCallTransactionData and the start is reported. The main window's node and the execute timeout
 * are filled in next, and then the action service is awaited. No target search is done, so Target
 * and OutUiElement are hidden.
 */
using System.Activities;
using System.ComponentModel;
using UiPath.Core;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.Shared.Activities;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities;

[ActivityType(SelectionActivityType.NSAPCallTransaction)]
[LocalizedActivityCategory]
[LocalizedDisplayName(nameof(Resources.ActivityNameSAPCallTransaction))]
[LocalizedDescription(nameof(Resources.ActivityDescriptionSAPCallTransaction))]
public class NSAPCallTransaction : TargetBase
{
    /// <summary>
    /// Chains to the internal constructor with a null resolver.
    /// </summary>
    public NSAPCallTransaction() : this(null)
    {
    }

    internal NSAPCallTransaction(IServiceResolver serviceResolver) : base(serviceResolver)
    {
    }

    /// <summary>
    /// Gets or sets the input transaction code
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyTransaction))]
    [LocalizedDescription(nameof(Resources.PropertyTransactionDescription))]
    public InArgument<string> Transaction { get; set; }

    /// <summary>
    /// Gets or sets the prefix
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyPrefix))]
    [LocalizedDescription(nameof(Resources.PropertyPrefixDescription))]
    public InArgument<string> Prefix { get; set; }

    /// <summary>
    /// This is an auto-implemented override, so it stores its own value and does not forward to the
    /// base property.
    /// </summary>
    [Browsable(false)]
    public override OutArgument<UiElement> OutUiElement { get ; set ; }

    /// <summary>
    /// Hidden because the node comes from the main window, not from a target selection.
    /// </summary>
    [Browsable(false)]
    public override TargetAnchorable Target { get => base.Target; set => base.Target = value; }

    [Browsable(false)]
    public override InArgument<NChildHealingAgentBehavior> HealingAgentBehavior { get => base.HealingAgentBehavior; set => base.HealingAgentBehavior = value; }

    protected override void CacheMetadata(NativeActivityMetadata metadata)
    {
        base.CacheMetadata(metadata);
        // Base validation runs first. Only Transaction adds its own error; an empty Prefix is
        // allowed.
        if (Transaction.IsEmpty())
            metadata.AddValidationError(string.Format(
                   Resources.FieldMustBeSetMessage, Resources.PropertyTransaction));
    }

    internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
    {
        var runtimeContext = PrepareRuntimeContext(context, cancellationToken);

        var data = new SAPCallTransactionData()
        {
            Activity = this,
            Transaction = Transaction.Get<string>(context),
            Prefix = Prefix.Get<string>(context),
        };
        // The start is reported before the main window check, so a start is logged even when
        // NodeNotFoundException follows.
        ActivityStart(runtimeContext, data);

        // Both a null ApplicationRuntimeData and a null MainWindow end in NodeNotFoundException.
        data.NodeX = runtimeContext.ApplicationRuntimeData?.MainWindow is { } mainWindow ? mainWindow.NodeX : throw new NodeNotFoundException();
        // The timeout is set only after the start and the window lookup.
        data.Timeout = runtimeContext.GetExecuteTimeout();
        await ActivityActionService.Value.SAPCallTransactionAsync(data, cancellationToken);

        return new ActivityResult(runtimeContext, data.NodeX);
    }
}
