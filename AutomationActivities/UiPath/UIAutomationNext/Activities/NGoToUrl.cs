using System.Activities;
using System.ComponentModel;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.UIAutomationNext.Extensions;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities;

/// <summary>
/// Opens an address in the browser tab of the card it runs in.
/// </summary>
[ActivityType(SelectionActivityType.GoToUrl)]
[LocalizedActivityCategory]
[LocalizedDisplayName(nameof(Resources.ActivityNameGoToUrl))]
[LocalizedDescription(nameof(Resources.ActivityDescriptionGoToUrl))]
public class NGoToUrl : BrowserActivityBase
{
    public NGoToUrl() : this(null)
    {
    }

    internal NGoToUrl(IServiceResolver serviceResolver) : base(serviceResolver)
    {
    }

    [RequiredArgument]
    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyUrl))]
    [LocalizedDescription(nameof(Resources.PropertyUrlDescription))]
    [DefaultValue(null)]
    public InArgument<string> Url { get; set; }

    [Browsable(false)]
    public override InArgument<NChildHealingAgentBehavior> HealingAgentBehavior { get => base.HealingAgentBehavior; set => base.HealingAgentBehavior = value; }

    internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
    {
        var runtimeContext = PrepareRuntimeContext(context, cancellationToken);
        // The timeout clock starts here, so the time spent on the tab lookup is taken off the
        // budget handed to the action.
        var timeoutToken = new TimeoutToken(Timeout.GetAsMilliseconds(context), cancellationToken);

        var browserTab = GetBrowserTab(runtimeContext.ApplicationRuntimeData);
        if (browserTab is null)
        {
            throw new UiAutomationException(Resources.ExceptionNoBrowserTab);
        }

        // Timeout holds the milliseconds remaining at this point, cast to int; the DelayBefore
        // wait below is not deducted from it.
        var data = new GoToUrlData
        {
            Activity = this,
            Url = Url.Get(context),
            NodeX = browserTab,
            Timeout = (int)timeoutToken.GetRemainingMilliseconds(),
        };

        // ActivityStart gets the complete data, before the delay and the navigation.
        ActivityStart(runtimeContext, data);

        if (runtimeContext.DelayBefore > 0)
            await Task.Delay(runtimeContext.DelayBefore, cancellationToken);

        await ActivityActionService.Value.GoToUrlAsync(data, cancellationToken);

        // Navigation produces no value, so the plain result carries only the tab node.
        return new ActivityResult(runtimeContext, data.NodeX);
    }
}
