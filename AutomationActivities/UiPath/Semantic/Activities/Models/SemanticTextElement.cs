/*
 * A text element: its description is its Text, its type is Text and it highlights its own region.
 */
using System.Drawing;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Models;

internal class SemanticTextElement : SemanticElement, ISemanticTextElement
{
    public string Text { get; init; }

    public override Rectangle HighlightRegion => Region;

    public override NSemanticElementType ElementType => NSemanticElementType.Text;

    public override string Description => Text;
}
