/*
 * Trigger contract that adds four members to the target, object-reference, sync-object and
 * scheduling members: a native event type, the available types, a sync flag and a children
 * argument.
 */
using System.Activities;

using UiPath.Platform.ObjectLibrary;
using UiPath.Platform.SyncObjects;
using UiPath.UIAutomationNext.Triggers;

namespace UiPath.UIAutomationNext.Activities;

internal interface INativeEventTrigger : ITargetBase, IHasObjectReferences, IHasSyncObjects, ITriggerBase
{
    NNativeEventType EventType { get; set; }

    string AvailableEventTypes { get; set; }

    bool MatchSync { get; set; }

    InArgument<bool> IncludeChildren { get; set; }
}
