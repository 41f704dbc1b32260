/*
 * Carries a text-selection change: the selected text, anchor and focus offsets, and for each end a
 * client rectangle and a serialized node. The edge coordinates and node strings are internal,
 * filled by Newtonsoft through their JsonProperty attributes, and exposed as Rectangle values and
 * lazily deserialized UiElement objects.
 */
using Newtonsoft.Json;
using System.Drawing;
using UiPath.Core;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class WebTextSelectionChangedArgs : NativeTriggerBaseArgs
{
    /// <summary>
    /// Caches for the deserialized elements; once set they are not refreshed if the node data
    /// changes.
    /// </summary>
    private UiElement _focusElement;
    private UiElement _anchorElement;

    [JsonProperty("selectedText")]
    public string SelectedText { get; set; }

    [JsonProperty("anchorOffset")]
    public int AnchorOffset { get; set; }

    [JsonProperty("focusOffset")]
    public int FocusOffset { get; set; }

    // client boundingRectangle
    [JsonProperty("anchorLeft")]
    internal int AnchorLeft { get; set; }

    [JsonProperty("anchorTop")]
    internal int AnchorTop { get; set; }

    [JsonProperty("anchorRight")]
    internal int AnchorRight { get; set; }

    [JsonProperty("anchorBottom")]
    internal int AnchorBottom { get; set; }
    /// <summary>
    /// FromLTRB derives size from the edges: left 10, top 20, right 110, bottom 70 gives Width 100
    /// and Height 50.
    /// </summary>
    public Rectangle AnchorClientBounds => Rectangle.FromLTRB(AnchorLeft, AnchorTop, AnchorRight, AnchorBottom);

    [JsonProperty("focusLeft")]
    internal int FocusLeft { get; set; }

    [JsonProperty("focusTop")]
    internal int FocusTop { get; set; }

    [JsonProperty("focusRight")]
    internal int FocusRight { get; set; }

    [JsonProperty("focusBottom")]
    internal int FocusBottom { get; set; }

    public Rectangle FocusClientBounds => Rectangle.FromLTRB(FocusLeft, FocusTop, FocusRight, FocusBottom);


    [JsonProperty("anchorNodeData")]
    internal string AnchorNodeData { get; set; }

    /// <summary>
    /// Deserializes on first access and caches the result; a null result is not cached, so
    /// Deserialize runs again on the next access.
    /// </summary>
    public UiElement AnchorElement => _anchorElement ?? (_anchorElement = UiElement.Deserialize(AnchorNodeData));

    [JsonProperty("focusNodeData")]
    internal string FocusNodeData { get; set; }

    public UiElement FocusElement => _focusElement ?? (_focusElement = UiElement.Deserialize(FocusNodeData));

    public override string ToString()
    {
        return $"SelectedText: {SelectedText}, AnchorOffset: {AnchorOffset}, FocusOffset: {FocusOffset}, AnchorClientBounds: {AnchorClientBounds}, FocusClientBounds: {FocusClientBounds}";
    }
}
