using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Models;

/// <summary>
/// What a target descriptor is made from: the node, and, for an anchor, the target that owns it.
/// </summary>
internal class GetTargetDescriptorElementRequest
{
    public IUiNodeX Node { get; set; }

    /// <summary>The element type to give the target; null lets it be read from the node.</summary>
    public UIElementType? ElementType { get; set; }

    public SelectorModel Selector { get; set; }

    public ITargetAnchorable OwnerTarget { get; set; }

    public IDriverComputerVisionElement CVElementInfo { get; set; }

    public bool EnableSelectItemDiscovery { get; set; }
}
