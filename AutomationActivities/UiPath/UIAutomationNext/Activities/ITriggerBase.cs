/*
 * Trigger contract holding a scheduling mode and whether it is available.
 */
using UiPath.Platform.Triggers;

namespace UiPath.UIAutomationNext.Activities;

internal interface ITriggerBase
{
    TriggerActionSchedulingMode SchedulingMode { get; set; }

    bool IsSchedulingModeAvailable { get; set; }
}
