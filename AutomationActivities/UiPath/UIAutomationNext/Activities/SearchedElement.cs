using System.Activities;
using UiPath.Core;

namespace UiPath.UIAutomationNext.Activities;

/// <summary>
/// The element that a scroll goes on until it appears: its target, how long each search waits,
/// and where the found element is written.
/// </summary>
public class SearchedElement
{
    public TargetAnchorable Target { get; set; }

    public InArgument<double> Timeout { get; set; }

    public OutArgument<UiElement> OutUiElement { get; set; }
}
