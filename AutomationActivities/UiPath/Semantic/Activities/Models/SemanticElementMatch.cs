/*
 * Turns a semantic element into a UI node match, passing its node and region to the base with a
 * default score of 1 and keeping the element.
 */
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Models;

internal class SemanticElementMatch : UiNodeElementMatch, ISemanticElementMatch
{
    public SemanticElementMatch(ISemanticElement element, double score = 1d)
        : base(element.UiNode, element.Region, score)
    {
        Element = element;
    }

    public ISemanticElement Element { get; }
}
