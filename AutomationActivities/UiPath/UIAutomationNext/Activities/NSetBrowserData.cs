/*
 * Applies session data, given as a string, to a browser. The browser comes from the Browser
 * argument or else from the surrounding context item. ExecuteAsync resolves the browser, waits the
 * configured delay and passes the browser node with the data to the action service, without any
 * element search. Timeout and healing agent behaviour are hidden from the property grid.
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
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities;

[ActivityType(SelectionActivityType.BrowserData)]
[LocalizedActivityCategory]
[LocalizedDisplayName(nameof(Resources.ActivityNameSetBrowserData))]
[LocalizedDescription(nameof(Resources.ActivityDescriptionSetBrowserData))]
public class NSetBrowserData : BrowserActivityBase, IBrowserDataActivity
{
    public NSetBrowserData() : this(null)
    {
    }

    internal NSetBrowserData(IServiceResolver serviceResolver) : base(serviceResolver)
    {
    }

    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyBrowser))]
    [LocalizedDescription(nameof(Resources.PropertyBrowserTargetDescription))]
    [DefaultValue(null)]
    public InArgument<Browser> Browser { get; set; }

    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertySessionData))]
    [LocalizedDescription(nameof(Resources.PropertySessionDataSourceDescription))]
    public InArgument<string> SessionData { get; set; }

    [Browsable(false)]
    public override InArgument<double> Timeout { get; set; }

    [Browsable(false)]
    public override InArgument<NChildHealingAgentBehavior> HealingAgentBehavior
    {
        // Accessors defer to the base storage; the override only adds Browsable(false).
        get => base.HealingAgentBehavior;
        set => base.HealingAgentBehavior = value;
    }

    internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
    {
        var runtimeContext = PrepareRuntimeContext(context, cancellationToken);
        // An explicit Browser wins. Otherwise the context item is used only if it is a Browser,
        // and any other type becomes null.
        var browserArg = Browser.Get(context) ?? context.GetContextItem(true) as Browser;
        var sessionData = SessionData.Get(context);

        // With neither source giving a browser, the activity fails before any delay or service
        // call.
        if (browserArg is null)
            throw new BrowserNotFoundException();

        // Only a positive DelayBefore waits, passed to Task.Delay as milliseconds.
        if (runtimeContext.DelayBefore > 0)
            await Task.Delay(runtimeContext.DelayBefore, cancellationToken);
            
        // The node comes straight from the browser handle, so no search and no timeout are
        // involved.
        var data = new SetBrowserData
        {
            Activity = this,
            NodeX = browserArg.ToNodeX(),
            SessionData = sessionData
        };

        await ActivityActionService.Value.SetBrowserDataAsync(data, cancellationToken);

        return new ActivityResult(runtimeContext, data.NodeX);
    }
}
