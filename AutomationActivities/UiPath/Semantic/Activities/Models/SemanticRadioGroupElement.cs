/*
 * A radio group: an interactive element of type RadioGroup that also exposes its member
 * interactive elements, given with its highlight region at construction, as read-only semantic
 * elements.
 */
using System.Collections.Generic;
using System.Drawing;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Models;

internal class SemanticRadioGroupElement : SemanticInteractiveElement, ISemanticGroupElement
{
    public SemanticRadioGroupElement(
        Rectangle highlightRegion,
        IReadOnlyCollection<ISemanticInteractiveElement> elements)
        : base(NSemanticElementType.RadioGroup, highlightRegion)
    {
        Elements = elements;
    }

    public IReadOnlyCollection<ISemanticElement> Elements { get; }
}
