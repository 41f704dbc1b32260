/*
 * An interactive element whose type and highlight region come from the constructor, with labels
 * and description labels set at creation and the description built from them on first read.
 */
using System.Drawing;
using System.Linq;
using UiPath.Semantic.Activities.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Models;

internal class SemanticInteractiveElement : SemanticElement, ISemanticInteractiveElement
{
    private string _description;

    public SemanticInteractiveElement(NSemanticElementType elementType, Rectangle highlightRegion)
    {
        ElementType = elementType;
        HighlightRegion = highlightRegion;
    }

    public override Rectangle HighlightRegion { get; }

    public override NSemanticElementType ElementType { get; }

    public string[] Labels { get; init; }

    public string[] DescriptionLabels { get; init; }

    /// <summary>
    /// Computed once; an empty result is cached too, since ??= only reruns on null.
    /// </summary>
    public override string Description => _description ??= GetDescription();

    /// <summary>
    /// Null or empty description labels give an empty string; otherwise the list goes to
    /// ToSemanticDescription.
    /// </summary>
    private string GetDescription() => DescriptionLabels?.ToList() is { Count: > 0 } descriptorLabels
        ? descriptorLabels.ToSemanticDescription()
        : string.Empty;
}
