/*
 * Sets which browser type is used at run time, after checking the chosen type against the allowed
 * runtime browser types. ExecuteAsync evaluates BrowserType and throws for a type not in the list.
 * It then reports the start and passes the type to the runtime browser service. It completes
 * synchronously and returns a result with no node.
 */
using System.Activities;
using System.ComponentModel;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Models.ActivityActions;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities;

[ActivityType(SelectionActivityType.SetRuntimeBrowser)]
[LocalizedActivityCategory]
[LocalizedDisplayName(nameof(Resources.ActivityNameSetRuntimeBrowser))]
[LocalizedDescription(nameof(Resources.ActivityDescriptionSetRuntimeBrowser))]
public class NSetRuntimeBrowser : BrowserActivityBase
{
    /// <summary>
    /// Lazy, so the service is first created when ExecuteAsync sets the browser.
    /// </summary>
    private readonly Lazy<IRuntimeBrowserService> _runtimeBrowserService;
        
    public NSetRuntimeBrowser() : this(null)
    {
    }

    internal NSetRuntimeBrowser(IServiceResolver serviceResolver) : base(serviceResolver)
    {
        _runtimeBrowserService = CreateService<IRuntimeBrowserService>(null);
    }

    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyBrowserType))]
    [LocalizedDescription(nameof(Resources.PropertyBrowserTypeDescription))]
    [DefaultValue(null)]
    public InArgument<NBrowserType> BrowserType { get; set; }
        
    [Browsable(false)]
    public override InArgument<NChildHealingAgentBehavior> HealingAgentBehavior { get => base.HealingAgentBehavior; set => base.HealingAgentBehavior = value; }
        
    internal override Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
    {
        var runtimeContext = PrepareRuntimeContext(context, cancellationToken);
            
        var data = new SetRuntimeBrowserData
        {
            Activity = this,
            BrowserType = context.Get(BrowserType)
        };
        
        // Validation runs before ActivityStart, so a rejected type fails without the start being
        // reported or the service being touched.
        if (!Constants.RuntimeBrowserTypes.Contains(data.BrowserType))
            throw new InvalidRuntimeBrowserTypeException(data.BrowserType);

        ActivityStart(runtimeContext, data);
        _runtimeBrowserService.Value.SetRuntimeBrowser(data.BrowserType);

        // No UI element is involved, so the result node is null and an already completed task is
        // returned.
        return Task.FromResult(new ActivityResult(runtimeContext, null));
    }
}
