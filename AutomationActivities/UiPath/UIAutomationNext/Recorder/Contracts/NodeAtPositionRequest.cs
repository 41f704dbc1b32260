using System.Drawing;
using ElementPurpose = UiPath.Core.ElementPurpose;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Recorder.Contracts;

/// <summary>
/// A search for the element under a point: by which UI framework, which kind of element, for
/// which activity and purpose, leaving out the given windows.
/// </summary>
internal class NodeAtPositionRequest
{
    public Point Point { get; set; }

    public SelectorStrategy Strategy { get; set; }

    public SelectionType SelectionType { get; set; }

    public SelectionActivityType ActivityType { get; set; }

    public ElementPurpose ElementPurpose { get; set; }

    public int[] IgnoredWindowsHandles { get; set; }

    public override string ToString() =>
        $"{nameof(Point)}={Point}, {nameof(Strategy)}={Strategy}, {nameof(SelectionType)}={SelectionType}, {nameof(ActivityType)}={ActivityType}";
}
