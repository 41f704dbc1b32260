/*
 * Runs a trigger that watches for a hotkey on the activity's target and turns each matching
 * keyboard event into a trigger. Validation requires Key to be set. At run time, CreateMonitor
 * reads the key, modifiers, block flag, include-children flag and mode from the context. It strips
 * special-key markers from the key and packs these values, with the target's full selector, into
 * TriggerHotkeyData. The factory builds a monitor from that data, and each keyboard event it
 * raises is wrapped and passed to the sendTrigger callback.
 */
using System;
using System.Activities;
using System.ComponentModel;
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Triggers;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Triggers;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities;

[Browsable(false)]
[ActivityType(SelectionActivityType.KeyboardTrigger)]
#pragma warning disable CS0618 // Type or member is obsolete
[LocalizedActivityCategory]
#pragma warning restore CS0618 // Type or member is obsolete
[LocalizedDisplayName(nameof(Resources.ActivityNameKeyboardTrigger))]
[LocalizedDescription(nameof(Resources.ActivityDescriptionKeyboardTrigger))]
public class NKeyboardTrigger : TriggerBase<MonitorKeyboardEventArgs>
{
    /// <summary>
    /// Passes a null service resolver on to the internal constructor.
    /// </summary>
    public NKeyboardTrigger() : this(null) { }
    internal NKeyboardTrigger(IServiceResolver serviceResolver) : base(serviceResolver)
    { }

    /// <summary>
    /// Hotkey to watch for.
    /// <u><b>Default value</b></u>: <c>empty</c>
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyKey))]
    [LocalizedDescription(nameof(Resources.PropertyKeyDescription))]
    [DefaultValue(null)]
    public InArgument<string> Key { get; set; }

    /// <summary>
    /// Combination modifiers (SHIFT, ALT, CTRL, WIN) that should be used along with the main key.
    /// <u><b>Default value</b></u>: <c>None</c>
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyKeyModifiers))]
    [LocalizedDescription(nameof(Resources.PropertyKeyModifiersTriggerDescription))]
    [DefaultValue(null)]
    public InArgument<NKeyModifiers> KeyModifiers { get; set; }

    /// <summary>
    /// If set, prevents the event to be trigger anymore.
    /// <u><b>Default value</b></u>: <c>False</c>
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyBlockEvent))]
    [LocalizedDescription(nameof(Resources.PropertyBlockEventDescription))]
    [DefaultValue(null)]
    public InArgument<bool> BlockEvent { get; set; }

    /// <summary>
    /// If set, child elements are also considered to trigger the event.
    /// <u><b>Default value</b></u>: <c>False</c>
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyIncludeChildren))]
    [LocalizedDescription(nameof(Resources.PropertyIncludeChildrenDescription))]
    [DefaultValue(null)]
    public InArgument<bool> IncludeChildren { get; set; }

    /// <summary> 
    /// Specifies the key activation mode for a key binding trigger. 
    /// <u><b>Default value</b></u>: <c>Down</c> 
    /// </summary>
    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyTriggerMode))]
    [LocalizedDescription(nameof(Resources.PropertyKeyTriggerModeDescription))]
    [DefaultValue(null)]
    public InArgument<NKeyTriggerMode> Mode { get; set; }

    protected override void CacheMetadata(NativeActivityMetadata metadata)
    {
        base.CacheMetadata(metadata);
        // Only Key is checked here, so a missing key is reported as a validation error before the
        // trigger runs. The other options get no such check.
        if (Key.IsEmpty())
        {
            metadata.AddValidationError(Resources.FieldMustBeSetMessage.Format(Resources.PropertyKey));
        }
    }
    internal override IEventMonitor CreateMonitor(NativeActivityContext context, IEventMonitorFactory factory, IRuntimeContext runtimeContext, Action<MonitorKeyboardEventArgs> sendTrigger)
    {
        // The key text goes through the helper before use, so the monitor gets the key without its
        // special-key markers rather than the raw argument value.
        var hotkey = SpecialKeyHelper.RemoveSpecialKeyMarkers(Key.Get(context));
        // All argument values are read once, when the monitor is created. Later changes to the
        // arguments do not reach a monitor that already exists. Selector ties the hotkey to the
        // target element, and MatchChildren decides whether its child elements also count.
        var eventData = new TriggerHotkeyData
        {
            Key = hotkey,
            BlockEvent = BlockEvent.Get(context),
            KeyModifier = KeyModifiers.Get(context),
            MatchChildren = IncludeChildren.Get(context),
            Mode = Mode.Get(context),
            Selector = Target.FullSelector,
        };
        var monitor = factory.Create(eventData);

        // The sender is ignored. Each event's EventInfo is copied into a new
        // MonitorKeyboardEventArgs before being handed to sendTrigger.
        monitor.OnKeyboardEvent += (_, ev) => sendTrigger.Invoke(new MonitorKeyboardEventArgs(ev.EventInfo));

        // The monitor is returned with the handler already attached.
        return monitor;
    }
}
