/*
 * Holds the pointer position and button of a Java mouse move, enter or exit, filled from the
 * event's JSON payload.
 */
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class JavaMouseMotionArgs : NativeTriggerBaseArgs
{
    [JsonProperty("mouseLocationX")]
    public int X { get; set; }

    [JsonProperty("mouseLocationY")]
    public int Y { get; set; }

    [JsonProperty("mouseButton")]
    public int MouseButton { get; set; }

    public override string ToString() => $"X: {X}, Y: {Y}, Button: {MouseButton}";
}
