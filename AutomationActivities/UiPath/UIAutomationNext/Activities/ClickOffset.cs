using System.Activities;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities;

/// <summary>
/// Where a click falls on its target, as older workflows kept it on the activity; loading one moves
/// it into the target's point offset.
/// </summary>
public class ClickOffset
{
    public NPosition OffsetPosition { get; set; }

    public InArgument<int> OffsetX { get; set; }

    public InArgument<int> OffsetY { get; set; }
}
