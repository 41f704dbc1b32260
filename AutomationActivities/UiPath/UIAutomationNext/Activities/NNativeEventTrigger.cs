/*
 * Monitors native UI events on the target selector and on any extra selectors, and raises trigger
 * arguments of type T. CreateMonitor builds one SelectorTriggerNativeEventData per selector, all
 * sharing the configured event type and flags. It passes them to the factory and forwards each
 * native event as T through sendTrigger. At design time, validation requires EventType to be set,
 * and the visibility of MatchSync and IncludeChildren follows the chosen event type.
 */
using System;
using System.Activities;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Triggers;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Triggers;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.Platform.ObjectLibrary;
using UiPath.UIAutomationNext.Properties;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;
#nullable enable
namespace UiPath.UIAutomationNext.Activities;

[ActivityType(SelectionActivityType.NativeMonitor)]
[LocalizedActivityCategory]
[LocalizedDisplayName(nameof(Resources.ActivityNameNativeEventTrigger))]
[LocalizedDescription(nameof(Resources.ActivityDescriptionNativeEventTrigger))]
[Browsable(false)]
public class NNativeEventTrigger<T> : TriggerBase<T>, INativeEventTrigger, ITargetBase where T : Platform.Triggers.TriggerArgs
{
    public NNativeEventTrigger() : this(null)
    { }
    internal NNativeEventTrigger(IServiceResolver? serviceResolver) : base(serviceResolver)
    { }

    [Browsable(false)]
    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyEventType))]
    [LocalizedDescription(nameof(Resources.PropertyEventTypeDescription))]
    [DefaultValue(NNativeEventType.None)]
    public NNativeEventType EventType { get; set; }

    [Browsable(false)]
    [DefaultValue(null)]
    public string? AvailableEventTypes { get; set; }
    
    [Browsable(true)]
    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertyMatchSync))]
    [LocalizedDescription(nameof(Resources.PropertyMatchSyncDescription))]
    [DefaultValue(false)]
    public bool MatchSync { get; set; }

    [Browsable(true)]
    [LocalizedCategory(nameof(Resources.CategoryOptions))]
    [LocalizedDisplayName(nameof(Resources.PropertyIncludeChildren))]
    [LocalizedDescription(nameof(Resources.PropertyIncludeChildrenDescription))]
    [DefaultValue(null)]
    public InArgument<bool> IncludeChildren { get; set; }

    [Browsable(true)]
    [LocalizedCategory(nameof(Resources.CategoryInput))]
    [LocalizedDisplayName(nameof(Resources.PropertySelectors))]
    [LocalizedDescription(nameof(Resources.PropertySelectorsDescription))]
    [DefaultValue(null)]
    public InArgument<IEnumerable<string>?> Selectors { get; set; }

    protected override void CacheMetadata(NativeActivityMetadata metadata)
    {
        base.CacheMetadata(metadata);
        // None is the default value, so a newly placed activity fails validation until an event
        // type is chosen.
        if (EventType == NNativeEventType.None)
            metadata.AddValidationError(string.Format(Resources.FieldMustBeSetMessage, Resources.PropertyEventType));
    }

    internal override IEventMonitor CreateMonitor(
        NativeActivityContext context,
        IEventMonitorFactory factory,
        IRuntimeContext runtimeContext,
        Action<T> sendTrigger)
    {
        // The extra selectors are read here for converting events, and read again separately in
        // GetTriggerSelectors when building the triggers.
        var selectors = Selectors?.Get(context)?.ToArray();
        var monitor = factory.Create(GetTriggers(context));
        // The handler captures selectors and sendTrigger, so each native event produces exactly
        // one sendTrigger call with the converted arguments.
        monitor.OnNativeEvent += (_, ev) =>
        {
            var arguments = ev.GetTriggerArguments<T>(selectors);
            sendTrigger(arguments);
        };
        return monitor;
    }

    /// <summary>
    /// Filtering is enabled exactly for the event types that EventType.IsCollapsible reports.
    /// </summary>
    public bool IsFilteringEnabled() => EventType.IsCollapsible();

    /// <summary>
    /// The LINQ query is deferred, so selectors and IncludeChildren are read only when the factory
    /// enumerates it, once per selector. For example, a target plus two extra selectors gives three
    /// entries, all with SearchInvisibleChildren true.
    /// </summary>
    private IEnumerable<SelectorTriggerNativeEventData> GetTriggers(ActivityContext context)
        => GetTriggerSelectors(context)
            .Select(selector => new SelectorTriggerNativeEventData
            {
                Selector = selector,
                EventType = EventType,
                MatchSync = MatchSync,
                MatchChildren = IncludeChildren.Get(context),
                SearchInvisibleChildren = true
            });

    private IEnumerable<string> GetTriggerSelectors(ActivityContext context)
    {
        // The target's full selector always comes first. Target is cast to the concrete Target
        // type to reach FullSelector, and the cast throws if Target is of another type.
        yield return ((Target)Target).FullSelector;
        // When Selectors is unset or evaluates to null, only the target selector is produced.
        var additionalSelectors = Selectors?.Get(context);
        if (additionalSelectors is not null)
        {
            foreach (var selector in additionalSelectors)
                yield return selector;
        }
    }

    /// <summary>
    /// Sets the Browsable attribute value of MatchSync and IncludeChildren from the current
    /// EventType, overriding their declared Browsable(true), before the base filter decides.
    /// </summary>
    protected override bool CustomTypeDescriptorFilterProperty(PropertyDescriptor prop)
    {
        if (prop.Name == nameof(MatchSync))
            prop.Attributes[typeof(BrowsableAttribute)]?.SetValue(EventType.IsMatchSyncSupported());
        else if (prop.Name == nameof(IncludeChildren))
            prop.Attributes[typeof(BrowsableAttribute)]?.SetValue(EventType.IsIncludeChildrenSupported());

        return base.CustomTypeDescriptorFilterProperty(prop);
    }

    #region Explicit implementation
    /// <summary>
    /// Maps the interface's DisplayName straight onto the activity's own DisplayName, both for
    /// reading and writing.
    /// </summary>
    string ITargetBase.DisplayName
    {
        get => DisplayName;
        set => DisplayName = value;
    }
    #endregion
}
