/*
 * A container element: it highlights its own region, has the Container type and always has an
 * empty description.
 */
using System.Drawing;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Models;

internal class SemanticContainerElement : SemanticElement
{
    public override Rectangle HighlightRegion => Region;

    public override NSemanticElementType ElementType => NSemanticElementType.Container;

    public override string Description => string.Empty;
}
