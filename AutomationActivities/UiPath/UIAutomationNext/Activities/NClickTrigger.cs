using System;
using System.Activities;
using System.ComponentModel;
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Triggers;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Triggers;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities;

// Trigger that watches a mouse click on a target element and starts the workflow when it happens.
// Hidden from the activity list.
[Browsable(false)]
public class NClickTrigger : TriggerBase<MonitorClickEventArgs>
{
    /// <summary>
    /// The resolver may be null; the base class is passed null in that case.
    /// </summary>
    public NClickTrigger() : this(null) { }
    internal NClickTrigger(IServiceResolver serviceResolver) : base(serviceResolver)
    { }

    /// <summary>
    /// Mouse button to watch for.
    /// <u><b>Default value</b></u>: <c>Left</c>
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyMouseButton))]
    [LocalizedDescription(nameof(Resources.PropertyMouseButtonDescription))]
    [DefaultValue(null)]
    public InArgument<NMouseButton> Button { get; set; }

    /// <summary>
    /// Combination modifiers (SHIFT, ALT, CTRL, WIN) that should be held during the click.
    /// <u><b>Default value</b></u>: <c>None</c>
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyKeyModifiers))]
    [DefaultValue(null)]
    public InArgument<NKeyModifiers> KeyModifiers { get; set; }

    /// <summary>
    /// If set, the click does not reach the application.
    /// <u><b>Default value</b></u>: <c>False</c>
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyBlockEvent))]
    [LocalizedDescription(nameof(Resources.PropertyBlockEventDescription))]
    [DefaultValue(null)]
    public InArgument<bool> BlockEvent { get; set; }

    /// <summary>
    /// If set, clicks on child elements also trigger the event.
    /// <u><b>Default value</b></u>: <c>False</c>
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyIncludeChildren))]
    [LocalizedDescription(nameof(Resources.PropertyIncludeChildrenDescription))]
    [DefaultValue(null)]
    public InArgument<bool> IncludeChildren { get; set; }

    /// <summary>
    /// When the click starts the trigger.
    /// <u><b>Default value</b></u>: <c>When</c>
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyTriggerMode))]
    [DefaultValue(null)]
    public InArgument<NClickTriggerMode> Mode { get; set; }

    /// <summary>
    /// Builds the click monitor from the evaluated arguments and forwards each mouse event to the
    /// workflow as trigger arguments.
    /// </summary>
    internal override IEventMonitor CreateMonitor(NativeActivityContext context, IEventMonitorFactory factory, IRuntimeContext runtimeContext, Action<MonitorClickEventArgs> sendTrigger)
    {
        var monitor = factory.Create(new TriggerClickData
        {
            Button = Button.Get(context),
            BlockEvent = BlockEvent.Get(context),
            KeyModifier = KeyModifiers.Get(context),
            MatchChildren = IncludeChildren.Get(context),
            Mode = Mode.Get(context),
            Selector = Target.FullSelector,
        });
        monitor.OnMouseEvent += (_, ev) => sendTrigger.Invoke(new MonitorClickEventArgs(ev.EventInfo));
        return monitor;
    }
}
