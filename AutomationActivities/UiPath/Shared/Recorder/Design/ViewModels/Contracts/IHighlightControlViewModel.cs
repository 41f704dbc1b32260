/*
 * Extends the base highlight with what an element highlight needs: role flags, badge layout,
 * rendering, state, pinning, grouping, snapshot inclusion, an optional offset point, and hover,
 * resize and animation flags. Both events pass the highlight itself as sender.
 */
using System.Drawing;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Enums;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface IHighlightControlViewModel : IHighlightBaseViewModel
{
    event HighlightControlEventHandler SelectedChanged;

    event HighlightElementBadgeEventHandler ElementBadgeSizeChanged;

    /// <summary>
    /// These members share names with IHighlightOptions, the input of
    /// IHighlightControlBuilder.CreateHighlight.
    /// </summary>
    ElementType ElementType { get; }

    bool IsTarget { get; }

    bool IsAnchor { get; }

    ElementBadgePosition ElementBadgePosition { get; set; }

    Size ElementBadgeSize { get; set; }

    ElementRenderingType RenderingType { get; set; }

    ElementState ElementState { get; set; }

    IOffsetPointViewModel OffsetPoint { get; set; }

    PinType PinType { get; set; }

    int GroupId { get; }

    bool IsIncludedInSnapshot { get; }

    string InfoMessage { get; }

    string ElementTypeName { get; }

    float AppZoomFactor { get; set; }

    bool IsWindow { get; }

    bool IsAnchoringVisible { get; set; }

    bool IsMouseOver { get; set; }

    bool IsMouseOverResize { get; }

    bool IsResizable { get; }

    bool IsResizeVisible { get; }

    bool IsSelected { get; set; }

    bool IsAnimationEnabled { get; }

    bool IsSnapshotMode { get; set; }

    bool IsIconVisible { get; }
}
