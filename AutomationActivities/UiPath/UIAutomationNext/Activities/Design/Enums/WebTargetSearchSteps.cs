/*
 * Bit flags for the steps of a web target search; Selector and FuzzySelector combine by bitwise
 * OR, and None is zero.
 */
using System;
using UiPath.UIAutomationNext.Attributes;

namespace UiPath.UIAutomationNext.Activities.Design.Enums
{
    [Flags]
    internal enum WebTargetSearchSteps
    {
        [LocalizedDisplayName("None")]
        None = 0,

        [LocalizedDisplayName("TargetSearchStepSelector")]
        Selector = 1,

        [LocalizedDisplayName("TargetSearchStepFuzzySelector")]
        FuzzySelector = 2,
    }
}
