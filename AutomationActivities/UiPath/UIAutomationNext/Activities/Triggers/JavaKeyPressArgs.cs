/*
 * Carries a Java key event from its JSON payload: the typed character, key code, extended key
 * code, key location and modifier bits.
 */
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class JavaKeyPressArgs : NativeTriggerBaseArgs
{
    [JsonProperty("keyChar")]
    public string KeyChar { get; set; }

    [JsonProperty("keyCode")]
    public int KeyCode { get; set; }

    [JsonProperty("extendedKeyCode")]
    public int ExtendedKeyCode { get; set; }

    [JsonProperty("keyLocation")]
    public string Location { get; set; }

    /// <summary>
    /// Internal, yet Json.NET still fills it because the JsonProperty attribute marks it.
    /// </summary>
    [JsonProperty("modifiers")]
    internal int Modifiers { get; set; }

    /// <summary>
    /// Cast without any check, so bits the enum does not name pass through unchanged.
    /// </summary>
    public NKeyModifiers KeyModifiers => (NKeyModifiers)Modifiers;

    public override string ToString() => $"KeyCode: {KeyCode}, KeyChar: {KeyChar}, ExtendedKeyCode: {ExtendedKeyCode}, Location: {Location}, KeyModifiers: {KeyModifiers}";
}
