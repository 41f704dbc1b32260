/*
 * Runs one browser navigation step, the chosen Action, on the browser tab taken from the current
 * application data. ExecuteAsync prepares the runtime context and a timeout token, looks up the
 * tab, and fills a NavigateBrowserData record. It then reports the start, waits the configured
 * delay and hands the record to the action service. A generic COM failure from the service becomes
 * a message that names the action. The result carries data.NodeX, which starts out as the tab
 * node.
 */
using System.Activities;
using System.ComponentModel;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.Shared;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.UIAutomationNext.Extensions;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities;

[ActivityType(SelectionActivityType.NavigateBrowser)]
[LocalizedActivityCategory]
[LocalizedDisplayName(nameof(Resources.ActivityNameNavigateBrowser))]
[LocalizedDescription(nameof(Resources.ActivityDescriptionNavigateBrowser))]
public class NNavigateBrowser : BrowserActivityBase
{
    /// <summary>
    /// Passes a null resolver to the internal constructor, so both construction paths set the same
    /// Back default.
    /// </summary>
    public NNavigateBrowser() : this(null)
    {
    }

    internal NNavigateBrowser(IServiceResolver serviceResolver) : base(serviceResolver)
    {
        // DefaultValueAttribute does not assign the property, so the Back value it declares must
        // also be set here.
        Action = NNavigateBrowserAction.Back;
    }

    /// <summary>
    /// Gets or sets the action to be performed to navigate
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyAction))]
    [LocalizedDescription(nameof(Resources.PropertyNavigateBrowserActionDescription))]
    [DefaultValue(NNavigateBrowserAction.Back)]
    public NNavigateBrowserAction Action { get; set; }

    /// <summary>
    /// Hidden from the property grid. The override only forwards to the base property.
    /// </summary>
    [Browsable(false)]
    public override InArgument<NChildHealingAgentBehavior> HealingAgentBehavior { get => base.HealingAgentBehavior; set => base.HealingAgentBehavior = value; }

    internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
    {
        var runtimeContext = PrepareRuntimeContext(context, cancellationToken);

        var timeout = Timeout.GetAsMilliseconds(context);

        var applicationData = runtimeContext.ApplicationRuntimeData;

        // The token is built before the tab lookup. The Timeout given to the service is whatever
        // remains of it when the record is filled, cast to int.
        var timeoutToken = new TimeoutToken(timeout, cancellationToken);

        var browserTab = GetBrowserTab(applicationData);
        // A missing tab fails before ActivityStart, so no start is reported for this case.
        if (browserTab is null)
        {
            throw new UiAutomationException(Resources.ExceptionNoBrowserTab);
        }

        var data = new NavigateBrowserData
        {
            Activity = this,
            Action = Action,
            NodeX = browserTab,
            BrowserType = applicationData.TargetApplication.BrowserType,
            Timeout = (int)timeoutToken.GetRemainingMilliseconds(),
        };

        ActivityStart(runtimeContext, data);

        // The delay runs only when it is positive. It observes the cancellation token, so a cancel
        // during the wait ends the activity with TaskCanceledException.
        if (runtimeContext.DelayBefore > 0)
            await Task.Delay(runtimeContext.DelayBefore, cancellationToken);

        try
        {
            await ActivityActionService.Value.NavigateBrowserAsync(data, cancellationToken);
        }
        catch (UiAutomationException ex)
        {
            // Every UiAutomationException from the service is traced at Error level first,
            // including the ones rethrown unchanged below.
            ex.Trace(System.Diagnostics.TraceEventType.Error);
            // A generic E_FAIL is replaced by a new exception whose message holds the localized
            // action name. The original exception is not attached as an inner exception.
            if (ex.IsComExceptionGenericEFail)
            {
                var action = LocalizedEnum<NNavigateBrowserAction>.GetLocalizedValue(Action);
                throw new UiAutomationException(string.Format(Resources.NavigateBrowserActionNotSupported, action.Name));
            }
            // A bare throw keeps the original stack trace for all other automation failures.
            throw;
        }

        return new ActivityResult(runtimeContext, data.NodeX);
    }

    /// <summary>The activity's name with the localized name of its action.</summary>
    internal string GetComposedDisplayName()
        => $"{Resources.ActivityNameNavigateBrowser}: {LocalizedEnum<NNavigateBrowserAction>.GetLocalizedValue(Action).Name}";
}
