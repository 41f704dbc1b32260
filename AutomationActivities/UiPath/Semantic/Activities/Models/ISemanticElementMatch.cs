/*
 * Anchor-matching element match that also exposes its semantic element.
 */
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Models;

internal interface ISemanticElementMatch : IElementMatch
{
    /// <summary>
    /// The underlying element
    /// </summary>
    ISemanticElement Element { get; }
}
