/*
 * Holds the text ranges of a UI Automation text selection change.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class UiaTextSelectionChangedArgs : NativeTriggerBaseArgs
{
    [JsonProperty("textRanges")]
    public UiaTextRange[] TextRanges { get; set; }

    /// <summary>
    /// A null range list prints as an empty pair of brackets.
    /// </summary>
    public override string ToString() => $"TextRanges: [" + string.Join(",", TextRanges?.Select(x => x.ToString()) ?? Array.Empty<string>()) +"]";
}
