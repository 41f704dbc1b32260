namespace UiPath.Semantic.Activities.Services.Js;

/// <summary>
/// What names an element on a page: the attribute it was read from and its text, whether it is a
/// label element (then tagged with the id it was given), the element's placeholder and the frame
/// that holds the label.
/// </summary>
internal class DetectAutoAnchorResult
{
    public string Attribute { get; set; }
    public string Value { get; set; }
    public bool IsLabel { get; set; }
    public string Placeholder { get; set; }
    public string IFrameId { get; set; }
}
