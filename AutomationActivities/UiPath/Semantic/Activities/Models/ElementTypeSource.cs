/*
 * Where an element's type was determined from: DOM variants, CV, element definitions, framework,
 * pattern or hierarchy. None is zero.
 */
namespace UiPath.Semantic.Activities.Models;

public enum ElementTypeSource
{
    None = 0,
    DOM,
    DOMLabelFor,
    DOMParent,
    DOMLabelParent,
    DOMSibling,
    DOMFeatures,
    CV,
    ElementDefinition,
    Framework,
    Pattern,
    Hierarchy
}
