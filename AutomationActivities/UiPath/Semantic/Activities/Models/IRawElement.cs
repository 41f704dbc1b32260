/*
 * Base raw element: its text, UI element type and bounding rectangle.
 */
using System.Drawing;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Models;

internal interface IRawElement
{
    string Text { get; }
    UIElementType ElementType { get; }
    Rectangle Area { get; }
}
