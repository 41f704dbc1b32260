/*
 * Element trigger args plus the optional index of the trigger's selector within a list of
 * selectors.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public abstract class NativeTriggerBaseArgs : UiElementTriggerArgs
{
    public int? SelectorIndex { get; set; }
}
