/*
 * Contract turning a cached DOM, the indexes of its extra attributes and a root element into a
 * list of pattern DOM elements.
 */
using System.Collections.Generic;

using UiPath.Semantic.Activities.Patterns;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Js;

namespace UiPath.Semantic.Activities.Shared.Patterns.Contracts
{
    internal interface IPatternDomElementFactory
    {
        IList<PatternDomElement> From(DOMCache dom, WebElementDataExtraAttributesIndexes extraAttributesIndexes, WebElementData rootElement);
    }
}
