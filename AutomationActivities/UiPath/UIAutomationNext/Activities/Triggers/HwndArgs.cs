/*
 * Carries a window handle that arrives as a hexadecimal string.
 */
using System;
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class HwndArgs : NativeTriggerBaseArgs
{
    [JsonProperty("hwnd")]
    public string HwndAsString { get; set; }

    /// <summary>
    /// Parsed as base 16 on every read, ToString included: "1A2B" gives 6699, and non-hex text
    /// throws.
    /// </summary>
    public IntPtr Hwnd => new IntPtr(Convert.ToInt64(HwndAsString, 16));

    public override string ToString() => $"Hwnd: {Hwnd}, AsString: {HwndAsString}";
}
