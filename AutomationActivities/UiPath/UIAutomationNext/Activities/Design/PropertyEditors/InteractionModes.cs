/*
 * Provides a fixed list of ten interaction modes as LocalizedEnum entries. Each entry gives
 * resource key names for its display text and description, plus the variable name that stands for
 * the mode.
 */
using System.Collections.Generic;
using UiPath.Shared;

namespace UiPath.UIAutomationNext.Activities.Design.PropertyEditors;

internal static class InteractionModes
{
    /// <summary>
    /// The array is built once, when the class initializes, and is shared by every reader;
    /// enumerating it yields the ten entries in the order declared here.
    /// </summary>
    public static IEnumerable<LocalizedEnum> All = new[]
    {
        new LocalizedEnum
        {
            // Name and Description hold resource keys, not text. Variable names do not always
            // follow the key stem: the RightClick entry maps to SimulateRightClick.
            Name = "SimulateClickDisplayName",
            Description = "SimulateClickDescription",
            VariableName = "SimulateClick"
        },
        new LocalizedEnum
        {
            Name = "WindowMessagesDisplayName",
            Description = "WindowMessagesDescription",
            VariableName = "WindowMessages"
        },
        new LocalizedEnum
        {
            Name = "HardwareEventsDisplayName",
            Description = "HardwareEventsDescription",
            VariableName = "HardwareEvents"
        },
        new LocalizedEnum
        {
            Name = "NoSimulateDisplayName",
            Description = "NoSimulateDescription",
            VariableName = "NoSimulate"
        },
        new LocalizedEnum
        {
            Name = "CurrentThreadRequestDisplayName",
            Description = "CurrentThreadRequestDescription",
            VariableName = "CurrentThreadRequest"
        },
        new LocalizedEnum
        {
            Name = "RightClickDisplayName",
            Description = "RightClickDescription",
            VariableName = "SimulateRightClick"
        },
        new LocalizedEnum
        {
            Name = "InteractiveDisplayName",
            Description = "InteractiveDescription",
            VariableName = "Interactive"
        },
        new LocalizedEnum
        {
            Name = "WindowAPIDisplayName",
            Description = "WindowAPIDescription",
            VariableName = "WindowAPI"
        },
        new LocalizedEnum
        {
            Name = "ControlAPIDisplayName",
            Description = "ControlAPIDescription",
            VariableName = "ControlAPI"
        },
        new LocalizedEnum
        {
            Name = "NullTargetDisplayName",
            Description = "NullTargetDescription",
            VariableName = ""
        },
    };
}
