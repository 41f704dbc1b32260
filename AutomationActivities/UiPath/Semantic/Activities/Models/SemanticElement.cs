/*
 * Base for on-screen semantic elements: subclasses supply highlight region, type and description,
 * while UI node, region, raw element and the required Id and ParentId are set once at creation.
 */
using System.Drawing;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Models;

internal abstract class SemanticElement : ISemanticElement
{
    public abstract Rectangle HighlightRegion { get; }

    public abstract NSemanticElementType ElementType { get; }
    
    public abstract string Description { get; }

    public IUiNodeX UiNode { get; init; }

    public Rectangle Region { get; init; }
    
    public IRawUiNodeElement RawElement { get; init; }
    
    public required int Id { get; init; }

    public required int ParentId { get; init; }
}
