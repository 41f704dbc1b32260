using System.Drawing;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// A search of one selector below the application node that also reports, for the analysis of a
/// failed target, the ancestors that matched and the closest candidates.
/// </summary>
internal class AdvancedSelectorSearchRequest : SearchRequest
{
    public Point ApplicationLocation { get; set; }

    public string FriendlyName { get; set; }

    public NElementVisibility Visibility { get; set; }

    public NWaitForReady WaitForReady { get; set; }

    public IUiNodeX ParentNode { get; set; }

    public ISelectorData SelectorData { get; set; }
}
