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
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities;

/// <summary>
/// Reads the session data (cookies, storage) of a browser, the counterpart of Set Browser Data.
/// </summary>
[ActivityType(SelectionActivityType.BrowserData)]
[LocalizedActivityCategory]
public class NGetBrowserData : BrowserActivityBase, IBrowserDataActivity
{
    /// <summary>
    /// The public constructor hands a null resolver to the base class.
    /// </summary>
    public NGetBrowserData() : this(null)
    {
    }

    internal NGetBrowserData(IServiceResolver serviceResolver) : base(serviceResolver)
    {
    }

    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyBrowser))]
    [LocalizedDescription(nameof(Resources.PropertyBrowserTargetDescription))]
    [DefaultValue(null)]
    public InArgument<Browser> Browser { get; set; }

    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyBrowserType))]
    public InArgument<NBrowserType> BrowserType { get; set; }

    [LocalizedCategory(nameof(Resources.CategoryOutput))]
    [LocalizedDisplayName(nameof(Resources.PropertySessionData))]
    public OutArgument<string> SessionData { get; set; }

    /// <summary>
    /// Hidden from the property grid; ExecuteAsync here does not read Timeout.
    /// </summary>
    [Browsable(false)]
    public override InArgument<double> Timeout { get; set; }

    [Browsable(false)]
    public override InArgument<NChildHealingAgentBehavior> HealingAgentBehavior
    {
        get => base.HealingAgentBehavior;
        set => base.HealingAgentBehavior = value;
    }

    /// <summary>
    /// Uses the Browser argument when given, otherwise the browser from the enclosing scope; with
    /// neither, BrowserNotFoundException is thrown.
    /// </summary>
    internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
    {
        var runtimeContext = PrepareRuntimeContext(context, cancellationToken);
        // The Browser argument wins over the scope's context item; a context item that is not a
        // Browser becomes null through the as cast.
        var browserArg = Browser.Get(context) ?? context.GetContextItem(true) as Browser;

        if (browserArg is null)
            throw new BrowserNotFoundException();

        // Zero or a negative DelayBefore skips the wait; cancellation during the wait ends it with
        // an exception.
        if (runtimeContext.DelayBefore > 0)
            await Task.Delay(runtimeContext.DelayBefore, cancellationToken);

        var data = new GetBrowserData
        {
            Activity = this,
            NodeX = browserArg.ToNodeX()
        };

        var sessionData = await ActivityActionService.Value.GetBrowserDataAsync(data, cancellationToken);

        // The browser node is the result node, and the session data string is the value
        // OnEndExecute writes out.
        return new ActivityResult<string>(runtimeContext, data.NodeX, sessionData);
    }

    internal override void OnEndExecute(ActivityContext context, ActivityResult result)
    {
        base.OnEndExecute(context, result);

        if (result is ActivityResult<string> sessionDataResult)
        {
            // An unbound SessionData is skipped rather than set.
            SessionData?.Set(context, sessionDataResult.Value);
        }
    }
}
