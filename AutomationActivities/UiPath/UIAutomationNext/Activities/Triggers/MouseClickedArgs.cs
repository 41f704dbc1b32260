/*
 * Carries a desktop mouse button event from its JSON payload: the position, button, press or
 * release action and modifier bits.
 */
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class MouseClickedArgs : NativeTriggerBaseArgs
{
    [JsonProperty("x")]
    public int X { get; set; }

    [JsonProperty("y")]
    public int Y { get; set; }

    [JsonProperty("mouseButton")]
    public int MouseButton { get; set; }

    [JsonProperty("mouseAction")]
    internal int MouseAction { get; set; }

    /// <summary>
    /// Action 0 reads as pressed; any other value, such as 1, reads as not pressed.
    /// </summary>
    public bool IsMouseButtonPressed => MouseAction == 0;

    [JsonProperty("modifiers")]
    internal int Modifiers { get; set; }

    /// <summary>
    /// The raw modifier bits are cast to the enum without a check.
    /// </summary>
    public NKeyModifiers KeyModifiers => (NKeyModifiers)Modifiers;

    public override string ToString() => $"X: {X}, Y: {Y}, Button: {MouseButton}, IsMouseButtonPressed: {IsMouseButtonPressed}, KeyModifiers: {KeyModifiers}";
}
