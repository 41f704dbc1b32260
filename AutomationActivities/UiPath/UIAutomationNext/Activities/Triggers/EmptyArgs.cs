/*
 * Trigger arguments for events that carry no data; ToString returns an empty string.
 */
namespace UiPath.UIAutomationNext.Activities.Triggers;

public class EmptyArgs : NativeTriggerBaseArgs
{
    public override string ToString() => string.Empty;
}
