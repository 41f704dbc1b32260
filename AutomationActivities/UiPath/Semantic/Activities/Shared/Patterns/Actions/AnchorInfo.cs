/*
 * Anchor of a given type for a target element id, with attributes taken from the source pattern
 * value.
 */
using UiPath.Semantic.Activities.Patterns.Contracts;

namespace UiPath.Semantic.Activities.Shared.Patterns.Actions;

internal record AnchorInfo(string TargetId, AnchorType Type, IPatternValue SourceValue) :
    IActionAttributes
{
    public IEnumerable<PatternValueAttribute> GetAttributes() => SourceValue.GetAttributes();
}
