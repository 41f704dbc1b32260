/*
 * Holds a Java mouse press, release or click from its JSON payload: the screen position, button
 * number, click count and raw modifier bits.
 */
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class JavaMouseActionArgs : NativeTriggerBaseArgs
{
    [JsonProperty("locationOnScreenX")]
    public int X { get; set; }

    [JsonProperty("locationOnScreenY")]
    public int Y { get; set; }

    [JsonProperty("button")]
    public int Button { get; set; }

    [JsonProperty("clickCount")]
    public int ClickCount { get; set; }

    [JsonProperty("modifiers")]
    internal int Modifiers { get; set; }

    /// <summary>
    /// Reinterprets the raw modifier integer as NKeyModifiers on every read, with no range check.
    /// </summary>
    public NKeyModifiers KeyModifiers => (NKeyModifiers)Modifiers;

    public override string ToString() => $"X: {X}, Y: {Y}, Button: {Button}, ClickCount: {ClickCount}, KeyModifiers: {KeyModifiers}";
}
