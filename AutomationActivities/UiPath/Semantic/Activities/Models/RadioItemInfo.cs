/*
 * Radio item pairing a UI element with its selected state; the label comes from the element's
 * anchor text.
 */
namespace UiPath.Semantic.Activities.Models;

internal record RadioItemInfo : IRadioItemInfo
{
    public IRawUiNodeElement Element { get; init; }

    public bool IsSelected { get; init; }

    public string Label => Element.Anchor?.ContentText;
}
