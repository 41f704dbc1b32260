/*
 * Carries a desktop key event's key, scan code, key action and modifier bits, filled from the
 * event's JSON payload.
 */
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class KeyPressArgs : NativeTriggerBaseArgs
{
    [JsonProperty("key")]
    public int Key { get; set; }

    [JsonProperty("scanCode")]
    public int ScanCode { get; set; }
        
    [JsonProperty("keyAction")]
    public int KeyAction { get; set; }
        
    [JsonProperty("modifiers")]
    internal int Modifiers { get; set; }
        
    /// <summary>
    /// Derived on every read from the internal raw integer, which Json.NET fills through its
    /// JsonProperty attribute.
    /// </summary>
    public NKeyModifiers KeyModifiers => (NKeyModifiers)Modifiers;

    public override string ToString() => $"Key: {Key}, ScanCode: {ScanCode}, KeyAction: {KeyAction}, KeyModifiers: {KeyModifiers}";
}
